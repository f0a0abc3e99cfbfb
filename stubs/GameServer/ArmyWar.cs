// Stands in for the game server's army war beyond the attack itself (Army.cs): the war hours and the day's attacks
// (GameConfig army_war_*: army_war_num a day, one more each army_war_recover_time hours from the begin hour, plus the
// bought ones), buying attacks (VIPAward buyArmyWarCount, VIPCostData row armyWar) and a destroyed camp's award (ArmyWarData
// <camp>Award1-4: money, gold, item, its number), once a day; an enemy whose five camps fell gives way to the next row's
// (finishId the last one beaten), whose award (award1 army points, award2 money, award3 of item 30014, as ArmyAwardPrefab
// shows them) each member takes once; the members' attacks and kills of the day; the army's red marks.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly string[] armyCamps = { "front", "left", "right", "main", "back" };

    // "errortime" outside the war hours, else null
    static string ArmyWarHours()
    {
        JObject config = Config();
        int hour = DateTime.UtcNow.Hour;
        return hour >= (int)config["army_war_begin_time"] && hour < (int)config["army_war_end_time"] ? null : "errortime";
    }

    // the attacks left today, as the client's Player.CanArmyWar counts them
    static long ArmyWarLeft(JObject role)
    {
        JObject config = Config();
        DateTime now = DateTime.UtcNow;
        double elapsed = (now - now.Date.AddHours((int)config["army_war_begin_time"])).TotalSeconds;
        long period = (int)config["army_war_recover_time"] * 3600L;
        long recovered = elapsed < 0 || period <= 0 ? 0 : (long)elapsed / period;
        return (int)config["army_war_num"] + recovered + Daily(role, "buyArmyWarNum") - Daily(role, "armyWarNum");
    }

    static void OnBuyArmyWarNumMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = ArmyWarHours() ?? BuyTimes(account, "buyArmyWarNum", "buyArmyWarCount", (int)VIPCOSTTYPE.armyWar, new[] { "buymax", "nogold" });
        reply["newGold"] = LoadRole(account.roleId)["gold"];
    }

    // awardId: the enemy level times 10 plus the camp (1 front ... 5 back); the camp must have fallen
    static void OnGetFinishEnemyAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject army = Armies()[ArmyOf(role)] as JObject;
        int id = (int)data["awardId"], level = id / 10, camp = id % 10;
        JObject war = army == null ? null : ArmyWar(army);
        JObject row = (JObject)Table("ArmyWarData").FirstOrDefault(r => (int)r["id"] == level);
        JObject taken = (JObject)((JArray)(role["dailyLimitList"] ??= new JArray())).FirstOrDefault(a => (string)a["behaviorName"] == "finishEnemyAward");
        reply["awardId"] = id;
        reply["items"] = new JObject { ["items"] = new JArray() }.ToString(Formatting.None);
        if (war == null) reply["result"] = "noinfo";
        else if (row == null || camp < 1 || camp > 5) reply["result"] = "errorinfo";
        else if (taken != null && ((JArray)(taken["content"] ?? new JArray())).Any(c => (int)c == id)) reply["result"] = "haveget";
        else if (level > (int)war["nowId"] || level == (int)war["nowId"] && !((JArray)war["finishEnemyList"]).Any(t => (int)t == camp)) reply["result"] = "notfinish";
        if ((string)reply["result"] != "ok")
            return;
        string name = armyCamps[camp - 1] + "Award";
        role["money"] = (int)role["money"] + (int)row[name + "1"];
        role["gold"] = (int)role["gold"] + (int)row[name + "2"];
        if ((int)row[name + "3"] > 0)
            reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row[name + "3"], (int)row[name + "4"])) }.ToString(Formatting.None);
        if (taken == null)
            ((JArray)role["dailyLimitList"]).Add(taken = new JObject { ["behaviorName"] = "finishEnemyAward", ["time"] = 0, ["award"] = 0 });
        ((JArray)(taken["content"] ??= new JArray())).Add(id);
        SaveRole(account, role);
        reply["money"] = role["money"];
        reply["gold"] = role["gold"];
    }

    // all five camps fallen: the enemy is beaten, the next row's (if any) comes with its camps full
    static void NextArmyWarEnemy(JObject war)
    {
        if (((JArray)war["enemyList"]).Any(t => (long)t > 0))
            return;
        war["finishId"] = war["nowId"];
        JObject next = (JObject)Table("ArmyWarData").Where(r => (int)r["id"] > (int)war["nowId"]).OrderBy(r => (int)r["id"]).FirstOrDefault();
        if (next == null)
            return;
        war["nowId"] = next["id"];
        war["enemyList"] = new JArray(Enumerable.Repeat((long)next["armyNum"], 5));
        war["finishEnemyList"] = new JArray();
    }

    // awardId: an ArmyWarData id; its place in the table must be beaten (the client's Player.JudgeAwardState)
    static void OnGetFinishWarAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject army = Armies()[ArmyOf(role)] as JObject;
        JObject war = army == null ? null : ArmyWar(army);
        JArray rows = Table("ArmyWarData");
        int id = (int)data["awardId"];
        JObject row = (JObject)rows.FirstOrDefault(r => (int)r["id"] == id);
        JArray taken = RoleList(role, "armyWarAward");
        reply["awardId"] = id;
        reply["items"] = new JObject { ["items"] = new JArray() }.ToString(Formatting.None);
        if (war == null) reply["result"] = "noinfo";
        else if (row == null) reply["result"] = "errorinfo";
        else if (taken.Any(t => (int)t == id)) reply["result"] = "haveget";
        else if (rows.IndexOf(row) + 1 > (int)war["finishId"]) reply["result"] = "notfinish";
        if ((string)reply["result"] != "ok")
            return;
        role["armyPoint"] = (int)role["armyPoint"] + (int)row["award1"];
        role["money"] = (int)role["money"] + (int)row["award2"];
        if ((int)row["award3"] > 0)
            reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, 30014, (int)row["award3"])) }.ToString(Formatting.None);
        taken.Add(id);
        SaveRole(account, role);
        reply["armyPoint"] = role["armyPoint"];
        reply["money"] = role["money"];
    }

    // the army's members who fought today, by their kills: attacks and kills (a role's day counts are today's once it entered today)
    static void OnGetArmyWarPlayerMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = Armies()[ArmyOf(LoadRole(account.roleId))] as JObject;
        long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        JObject[] fought = army == null ? new JObject[0] : ((JArray)army["members"]).Select(m => LoadRole((string)m))
            .Where(r => (long?)r["dailyDay"] == today && Daily(r, "armyWarNum") > 0)
            .OrderByDescending(r => Daily(r, "armyWarKill")).ThenByDescending(r => Daily(r, "armyWarNum")).ToArray();
        if (fought.Length == 0)
        {
            reply["result"] = "noinfo";
            return;
        }
        reply["infoList"] = new JArray(fought.Select(r => new JObject
        {
            ["mongoId"] = r["mongodbID"], ["playerName"] = r["name"], ["armyWarNum"] = Daily(r, "armyWarNum"), ["killEnemy"] = Daily(r, "armyWarKill"),
            ["level"] = r["level"], ["viplevel"] = r["vipLevel"] ?? 0, ["fashion_id"] = -1, ["pro"] = r["sex"],
        }));
        JObject me = fought.FirstOrDefault(r => (string)r["mongodbID"] == account.roleId);
        reply["myRank"] = me == null ? 0 : Array.IndexOf(fought, me) + 1;
        reply["myWarNum"] = me == null ? 0 : Daily(me, "armyWarNum");
        reply["myKillEnemy"] = me == null ? 0 : Daily(me, "armyWarKill");
    }
}
