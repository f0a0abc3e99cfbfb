// The player's rank promotion (advance level) on the game-server stand-in: the next PlayerAdvLevel row's level, money
// and promotion stones (item 30003, as Player.CanPlayerAdvLevel counts them) are checked and spent.
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static void OnPlayerAdvLevelMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int next = (int)(role["advlevel"] ?? 0) + 1;
        JObject row = (JObject)Table("PlayerAdvLevel").FirstOrDefault(r => (int)r["id"] == next);
        JArray bag = (JArray)(role["items"] ??= new JArray());
        int stones = bag.Where(i => (int)i["id"] == 30003).Sum(i => (int)i["curNum"]);
        if (row == null) reply["result"] = "maxlevel";
        else if ((int)role["level"] < (int)row["levelLimit"]) reply["result"] = "limitlevel";
        else if ((int)role["money"] < (int)row["money"]) reply["result"] = "nomoney";
        else if (stones < (int)row["stuffNum"]) reply["result"] = "nostuff";
        reply["advlevel"] = role["advlevel"] ?? 0;
        reply["money"] = role["money"];
        if ((string)reply["result"] != "ok")
            return;
        int left = (int)row["stuffNum"];
        foreach (JObject stack in bag.Where(i => (int)i["id"] == 30003).Cast<JObject>().ToList())
        {
            int use = System.Math.Min(left, (int)stack["curNum"]);
            stack["curNum"] = (int)stack["curNum"] - use;
            left -= use;
            if ((int)stack["curNum"] == 0)
                stack.Remove();
        }
        role["money"] = (int)role["money"] - (int)row["money"];
        role["advlevel"] = next;
        SaveRole(account, role);
        reply["advlevel"] = next;
        reply["money"] = role["money"];
    }
}
