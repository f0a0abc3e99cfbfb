// Stands in for the game server's army war beyond the attack itself (Army.cs): the war hours and the day's attacks
// (GameConfig army_war_*: army_war_num a day, one more each army_war_recover_time hours from the begin hour, plus the
// bought ones), buying attacks (VIPAward buyArmyWarCount, VIPCostData row armyWar) and a destroyed camp's award (ArmyWarData
// <camp>Award1-4: money, gold, item, its number), once a day.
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
        JObject config = GameConfig();
        int hour = DateTime.UtcNow.Hour;
        return hour >= (int)config["army_war_begin_time"] && hour < (int)config["army_war_end_time"] ? null : "errortime";
    }

    // the attacks left today, as the client's Player.CanArmyWar counts them
    static long ArmyWarLeft(JObject role)
    {
        JObject config = GameConfig();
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
}
