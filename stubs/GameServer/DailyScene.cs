// Server stand-in: daily dungeons (DailySceneData), each type once a day on its open weekdays (openTime bit per weekday).
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly string[] difficulties = { "normal", "hard", "hero", "epic" };

    static void OnDailySceneEnterMsg(Session s, Account account, JObject data, JObject reply)
    {
        int type = (int)data["type"], level = (int)data["difficylty"];
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        JObject row = (JObject)Table("DailySceneData").FirstOrDefault(r => (int)r["id"] == type);
        reply["type"] = type;
        reply["difficylty"] = level;
        if (role == null || row == null || level < 1 || level > 4) reply["result"] = "errortype";
        else if (((int)row["openTime"] & (1 << (int)DateTime.UtcNow.DayOfWeek)) == 0) reply["result"] = "errortime";
        else if ((int)role["level"] < (int)row[difficulties[level - 1] + "NL"]) reply["result"] = "errorlevel";
        else if (DailyContent(role).Any(t => (int)t == type)) reply["result"] = "errorenter";
        else
        {
            tokens[account.roleId] = new Random().Next(1, int.MaxValue);
            reply["token"] = tokens[account.roleId];
        }
    }

    // a won run with the enter token pays the difficulty's reward: type 1 money, 3 draw points, 2 and 4 items (AD x AN)
    static void OnDailySceneEndMsg(Session s, Account account, JObject data, JObject reply)
    {
        int type = (int)data["type"], level = (int)data["difficylty"];
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        JObject row = (JObject)Table("DailySceneData").FirstOrDefault(r => (int)r["id"] == type);
        reply["type"] = type;
        reply["items"] = "";
        if (role == null || row == null || level < 1 || level > 4)
        {
            reply["result"] = "errortype";
            return;
        }
        if (!tokens.Remove(account.roleId, out int token) || token != (int)data["token"]) reply["result"] = "errortoken";
        else if ((int)data["victory"] != 1) reply["result"] = "notvictory";
        else
        {
            string prefix = difficulties[level - 1];
            int num = (int)row[prefix + "AN"], itemId = (int)row[prefix + "AD"];
            if (type == 1) role["money"] = (int)role["money"] + num;
            else if (type == 3) role["luckydrawPoint"] = (int)(role["luckydrawPoint"] ?? 0) + num;
            else if (itemId > 0)
            {
                JArray bag = (JArray)(role["items"] ??= new JArray());
                JObject item = (JObject)bag.FirstOrDefault(b => (int)b["id"] == itemId);
                if (item == null) bag.Add(item = new JObject { ["id"] = itemId, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
                item["curNum"] = (int)item["curNum"] + num;
                reply["items"] = new JObject { ["items"] = new JArray(item) }.ToString(Formatting.None);
                reply["itemNum"] = num;
            }
            DailyContent(role).Add(type);
            SaveRole(account, role);
        }
        reply["money"] = role["money"];
        reply["luckydrawPoint"] = role["luckydrawPoint"] ?? 0;
    }

    // the types cleared today: content of the "dailyScene" daily behaviour
    static JArray DailyContent(JObject role)
    {
        if (Daily(role, "dailyScene") == 0)
        {
            SetDaily(role, "dailyScene", 1);
        }
        JObject atom = (JObject)((JArray)role["dailyLimitList"]).First(a => (string)a["behaviorName"] == "dailyScene");
        return (JArray)(atom["content"] ??= new JArray());
    }
}
