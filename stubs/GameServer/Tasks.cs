// Tasks of the game-server stand-in: the day's tasks (DailyTaskData: a daily behaviour's count reached gives its awards
// and its score once a day; rows 12-15 are the score chests of 30, 60, 90 and 120 points) and the achievements
// (AchievementData: a behaviour's tiers, taskIndex 0, 1 ...; each tier's award once, in order).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the row's awards (awardType0..2: 0 item, 1 money, 2 gold, 3 arena points, 5 bounty money, 6 lucky-draw points;
    // -1 none) added to the role, as the client's getitems entries with the new totals
    static JArray GiveRowAwards(JObject role, JObject row)
    {
        JArray got = new JArray();
        string[] kinds = { null, "money", "gold", "jjcpoint", null, "bountymoney", "luckydrawpoint" };
        string[] fields = { null, "money", "gold", "jjcMoney", null, "bountyMoney", "luckydrawPoint" };
        for (int i = 0; i < 3; i++)
        {
            int type = (int)(row["awardType" + i] ?? -1), num = (int)(row["num" + i] ?? 0);
            if (type == 0 && num > 0)
                got.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["item" + i], num)) }.ToString(Formatting.None) });
            else if (type > 0 && type < kinds.Length && kinds[type] != null && num > 0)
            {
                role[fields[type]] = (int)(role[fields[type]] ?? 0) + num;
                got.Add(new JObject { ["type"] = kinds[type], ["value"] = role[fields[type]].ToString() });
            }
        }
        return got;
    }

    static JObject DailyAtom(JObject role, string name)
    {
        JArray list = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject atom = (JObject)list.FirstOrDefault(a => (string)a["behaviorName"] == name);
        if (atom == null)
            list.Add(atom = new JObject { ["behaviorName"] = name, ["time"] = 0, ["award"] = 0 });
        return atom;
    }

    static void OnRefreshDailyLimitListMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["list"] = new JObject { ["lists"] = role["dailyLimitList"] ?? new JArray() }.ToString(Formatting.None);
        reply["version"] = role["dailyLimitVersion"] ?? 0;
    }

    // a day's task: its behaviour done `times` today, its award not yet taken; a score chest: the day's score reached
    static void OnDailyLimitAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int id = (int)data["id"];
        JObject row = (JObject)Table("DailyTaskData").FirstOrDefault(r => (int)r["id"] == id);
        bool chest = id >= 12 && id <= 15;
        string name = row == null ? null : chest ? "dailyScore" + (id - 11) * 30 : (string)row["behaviorName"];
        JObject atom = name == null ? null : DailyAtom(role, name);
        if (row == null)
            reply["result"] = "okdata";
        else if ((int)row["level"] > (int)role["level"])
            reply["result"] = "notlevel";
        else if ((int)atom["award"] != 0)
            reply["result"] = "haveAward";
        else if (chest ? (int)(role["dailyLimitScore"] ?? 0) < (id - 11) * 30 : (long)atom["time"] < (int)row["times"])
            reply["result"] = "notenough";
        if ((string)reply["result"] != "ok")
        {
            reply["score"] = role["dailyLimitScore"] ?? 0;
            return;
        }
        atom["award"] = 1;
        role["dailyLimitScore"] = (int)(role["dailyLimitScore"] ?? 0) + (chest ? 0 : (int)row["score"]);
        role["dailyLimitVersion"] = (int)(role["dailyLimitVersion"] ?? 0) + 1;
        JArray got = GiveRowAwards(role, row);
        SaveRole(account, role);
        reply["score"] = role["dailyLimitScore"];
        if (got.Count == 0)
            reply["result"] = "oknotitem";
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }

    // the day's checklist (DailyBehaviourAwardData, week = today's weekday): a row's two awards (awardType 1 money,
    // 2 lucky-draw points, 3 bounty money, 4 arena money, else the item awardItemID) once its behaviour's count today reaches
    // finishnum; the rows taken today are the content of the daily count "dailyBehaviorAward" (emptied with the day's counts)
    static void OnDailyAwardDataMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("DailyBehaviourAwardData").FirstOrDefault(r => (int)r["id"] == (int)data["id"]);
        JObject taken = DailyAtom(role, "dailyBehaviorAward");
        JArray ids = (JArray)(taken["content"] ??= new JArray());
        if (row == null || (int)row["week"] != (int)DateTime.UtcNow.DayOfWeek)
            reply["result"] = "errorWeek";
        else if (ids.Any(i => (int)i == (int)row["id"]))
            reply["result"] = "errorAward";
        else if (Daily(role, (string)row["behaviourName"]) < (int)row["finishnum"])
            reply["result"] = "errorGet";
        if ((string)reply["result"] != "ok")
            return;
        string[] fields = { null, "money", "luckydrawPoint", "bountyMoney", "jjcMoney" };
        JArray items = new JArray();
        for (int i = 1; i <= 2; i++)
        {
            int type = (int)row["awardType_" + i], num = (int)row["awardNum_" + i];
            if (num <= 0)
                continue;
            if (type >= 1 && type <= 4)
                role[fields[type]] = (int)(role[fields[type]] ?? 0) + num;
            else
                items.Add(AddItem(role, (int)row["awardItemID_" + i], num));
        }
        ids.Add(row["id"]);
        SaveRole(account, role);
        for (int type = 1; type <= 4; type++)
            reply[fields[type]] = role[fields[type]] ?? 0;
        reply["item"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["getAward"] = new JArray(ids.Select(i => new JObject { ["id"] = i, ["getcount"] = 1 }));
    }

    // an achievement's count: the role's level and main progress are read from the save, other behaviours are counted
    static long AchieveTimes(JObject role, string name)
    {
        if (name == "playerLevel")
            return (int)role["level"];
        if (name == "mainProgerss")
            return (int)(role["mainProgerss"] ?? 0);
        JToken atom = ((JArray)(role["achievementList"] ?? new JArray())).FirstOrDefault(a => (string)a["behaviorName"] == name);
        return atom == null ? 0 : (long)atom["time"];
    }

    static JObject AchieveAtom(JObject role, string name)
    {
        JArray list = (JArray)(role["achievementList"] ??= new JArray());
        JObject atom = (JObject)list.FirstOrDefault(a => (string)a["behaviorName"] == name);
        if (atom == null)
            list.Add(atom = new JObject { ["behaviorName"] = name, ["time"] = 0, ["award"] = 0 });
        atom["time"] = AchieveTimes(role, name);
        return atom;
    }

    static void OnRefreshAchievementListMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        foreach (string name in Table("AchievementData").Select(r => (string)r["behaviorName"]).Distinct())
            AchieveAtom(role, name);
        SaveRole(account, role);
        reply["list"] = new JObject { ["lists"] = role["achievementList"] }.ToString(Formatting.None);
    }

    // an achievement tier: the tiers before it taken (award == taskIndex) and its count reached
    static void OnGetAchievementMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("AchievementData").FirstOrDefault(r => (int)r["id"] == (int)data["id"]);
        JObject atom = row == null ? null : AchieveAtom(role, (string)row["behaviorName"]);
        if (row == null)
            reply["result"] = "nodata";
        else if ((int)row["level"] > (int)role["level"])
            reply["result"] = "notlevel";
        else if ((int)atom["award"] != (int)row["taskIndex"])
            reply["result"] = "indexerror";
        else if ((long)atom["time"] < (int)row["times"])
            reply["result"] = "notenough";
        if ((string)reply["result"] != "ok")
            return;
        atom["award"] = (int)row["taskIndex"] + 1;
        JArray got = GiveRowAwards(role, row);
        SaveRole(account, role);
        if (got.Count == 0)
            reply["result"] = "oknotitem";
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }
}
