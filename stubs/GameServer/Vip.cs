// VIP level gifts of the game-server stand-in: each VIP level's gift (VIPAward row: money, item0..2 / num0..2) once, for
// a role of that VIP level or more; the gifts taken are the bits of the save's vipgift (bit n: level n).
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static void OnGetVIPAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int level = (int)data["vipLevel"], taken = (int)(role["vipgift"] ?? 0);
        JObject row = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == level);
        bool gift = row != null && ((int)(row["money"] ?? 0) > 0 || Enumerable.Range(0, 3).Any(i => (int)(row["item" + i] ?? -1) > 0 && (int)(row["num" + i] ?? 0) > 0));
        if (!gift || level > 30)
            reply["result"] = "error";
        else if ((int)(role["vipLevel"] ?? 0) < level)
            reply["result"] = "low";
        else if ((taken >> level & 1) == 1)
            reply["result"] = "get";
        reply["vipAward"] = taken;
        if ((string)reply["result"] != "ok")
            return;
        JArray got = new JArray();
        if ((int)(row["money"] ?? 0) > 0)
        {
            role["money"] = (int)role["money"] + (int)row["money"];
            got.Add(new JObject { ["type"] = "money", ["value"] = role["money"].ToString() });
        }
        for (int i = 0; i < 3; i++)
        {
            if ((int)(row["item" + i] ?? -1) > 0 && (int)(row["num" + i] ?? 0) > 0)
                got.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["item" + i], (int)row["num" + i])) }.ToString(Formatting.None) });
        }
        role["vipgift"] = taken | 1 << level;
        SaveRole(account, role);
        reply["vipAward"] = role["vipgift"];
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }
}
