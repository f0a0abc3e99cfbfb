// Server stand-in logic for the new-server days (see Program.cs): the stand-in's server opens the day the role first asks,
// each day the role enters counts online; a day's award group (BeginningAwardData row day-1, BeginningAwardGroup) once.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the day of the event (1..awardMax) and its length; day 0 and each entered day's info pushed as the client keeps them
    static void OnGetBeginningTimeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        long first = (long?)role["beginningFirstDay"] ?? today;
        role["beginningFirstDay"] = first;
        int day = (int)(today - first) + 1;
        JArray days = (JArray)(role["beginningDays"] ??= new JArray());
        if (!days.Any(d => (int)d == day))
            days.Add(day);
        SaveRole(account, role);
        reply["awardTime"] = day;
        reply["awardMax"] = Table("BeginningAwardData").Count;
        _ = Push(s, "send_beginningaward_info", new JObject { ["day"] = 0, ["playerLevel"] = role["level"] ?? 1 }.ToString(Formatting.None));
        foreach (int d in days)
            _ = Push(s, "send_beginningaward_info", new JObject { ["day"] = d, ["online"] = 1 }.ToString(Formatting.None));
    }

    // a day's group: the day reached, the group among the day's awards, not yet taken, its condition met (1 online that day,
    // 4 role level); gives its items (1 money, 2 gold, else the bag)
    static void OnGetBeginningAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int day = (int)data["getDay"], groupId = (int)data["groupId"];
        long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        int nowDay = role["beginningFirstDay"] == null ? 0 : (int)(today - (long)role["beginningFirstDay"]) + 1;
        JToken row = Table("BeginningAwardData").FirstOrDefault(r => (int)r["id"] == day - 1);
        JToken group = Table("BeginningAwardGroup").FirstOrDefault(g => (int)g["id"] == groupId);
        JArray limits = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject taken = (JObject)limits.FirstOrDefault(a => (string)a["behaviorName"] == "beginningAward");
        bool online = ((JArray)role["beginningDays"] ?? new JArray()).Any(d => (int)d == day);
        if (row == null || day < 1 || day > nowDay)
            reply["result"] = "errorday";
        else if (group == null || !Enumerable.Range(1, 12).Any(i => (int?)row["award" + i] == groupId))
            reply["result"] = "errorgetday";
        else if (taken != null && taken["content"].Any(c => (int)c == groupId))
            reply["result"] = "haveget";
        else if ((int)group["awardType"] == 1 ? !online : (int)group["awardType"] != 4 || ((int?)role["level"] ?? 1) < (int)group["awardLimit"])
            reply["result"] = "unfinish";
        if ((string)reply["result"] != "ok")
            return;
        JArray items = new JArray(), shown = new JArray();
        for (int i = 0; i < 4; i++)
        {
            int id = (int)group["item" + i], num = (int)group["num" + i];
            if (id < 0)
                continue;
            if (id == 1 || id == 2)
            {
                string field = id == 1 ? "money" : "gold";
                reply[field] = role[field] = ((int?)role[field] ?? 0) + num;
            }
            else
            {
                items.Add(AddItem(role, id, num));
                shown.Add(new JObject { ["id"] = id, ["num"] = num });
            }
        }
        if (taken == null)
            limits.Add(taken = new JObject { ["behaviorName"] = "beginningAward", ["time"] = 0, ["award"] = 0, ["content"] = new JArray() });
        ((JArray)taken["content"]).Add(groupId);
        SaveRole(account, role);
        reply["awards"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["showItems"] = new JObject { ["awards"] = shown }.ToString(Formatting.None);
    }
}
