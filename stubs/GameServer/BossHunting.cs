// Server stand-in: the wealth-god hunt (全民乱斗). On the weekdays of GameConfig's bosshunting_day, from bosshunting_begintime for
// bosshunting_time hours, a role of bosshunting_level may hunt bosshunting_huntnum times a day (dailyBossHunting, plus bought
// dailyBuyBossHunting). Each role fights its own boss line: BossHuntingData rows by level, its bossHP carried over between hunts.
// A hunt's end (with the hunt's token) keeps the levels cleared, the damage into the current level and the best renown
// (all damage / bosshunting_pointfix), which also adds to the role's bountyMoney; the renown and kill awards taken. Kept in
// <data>/bosshunting.json.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static string HuntFile()
    {
        return Path.Combine(dataFolder, "bosshunting.json");
    }

    static JObject LoadHunts()
    {
        return File.Exists(HuntFile()) ? JObject.Parse(File.ReadAllText(HuntFile())) : new JObject();
    }

    static JObject Hunt(JObject all, string roleId)
    {
        return (JObject)(all[roleId] ??= new JObject { ["levelmax"] = 0, ["costhp"] = 0, ["pointmax"] = 0, ["token"] = 0 });
    }

    // "ok" in the hunt's hours, "errortime" outside them (or on another weekday), "errorlevel" below the level
    static string HuntCheck(JObject role, JObject config, bool hoursOnly)
    {
        DateTime now = DateTime.UtcNow;
        if ((int)role["level"] < (int)config["bosshunting_level"])
        {
            return "errorlevel";
        }
        if (((int)config["bosshunting_day"] & 1 << (int)now.DayOfWeek) == 0)
        {
            return "errortime";
        }
        int begin = (int)config["bosshunting_begintime"];
        return !hoursOnly || (now.Hour >= begin && now.Hour < begin + (int)config["bosshunting_time"]) ? "ok" : "errortime";
    }

    static int HuntRank(JObject all, string roleId, string field)
    {
        int mine = (int)Hunt(all, roleId)[field];
        return mine <= 0 ? 0 : 1 + all.Properties().Count(p => (int)p.Value[field] > mine);
    }

    static void HuntReply(JObject all, string roleId, JObject reply)
    {
        reply["pointrank"] = HuntRank(all, roleId, "pointmax");
        reply["levelrank"] = HuntRank(all, roleId, "levelmax");
    }

    static void OnGetBossHuntingInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config(), all = LoadHunts();
        reply["result"] = HuntCheck(role, config, false);
        JObject hunt = Hunt(all, account.roleId);
        reply["levelmax"] = hunt["levelmax"];
        reply["costhp"] = hunt["costhp"];
        reply["pointmax"] = hunt["pointmax"];
        reply["serverlevelmax"] = all.Properties().Max(p => (int)p.Value["levelmax"]);
        // the role's army's place on the army hunt board (OnGetArmybosshuntingRank's), 0 off it, -1 with no army
        string army = ArmyOf(role);
        reply["armyBossRank"] = army == "0" ? -1 : ArmyHuntBoard(all).FindIndex(e => (string)e.army["id"] == army) + 1;
        reply["pointaward"] = hunt["pointaward"] ?? new JArray();
        reply["levelaward"] = hunt["levelaward"] ?? new JArray();
        HuntReply(all, account.roleId, reply);
    }

    // a renown award (type 1: the row whose pointAward is awardindex, reached by the role's best renown) or a kill award (type 2:
    // levelAward, reached by the server's highest level cleared), each once a role: its item (id 1 is money)
    static void OnGetBossAward(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), all = LoadHunts();
        JObject hunt = Hunt(all, account.roleId);
        int type = (int)data["type"], index = (int)data["awardindex"];
        string field = type == 1 ? "point" : "level";
        JObject row = (JObject)Table("BossHuntingData").FirstOrDefault(r => (int)r[field + "Award"] > 0 && (int)r[field + "Award"] == index);
        int reached = type == 1 ? (int)hunt["pointmax"] : all.Properties().Max(p => (int)p.Value["levelmax"]);
        JArray taken = RoleList(hunt, field + "award");
        reply["type"] = type;
        reply["awardindex"] = index;
        reply["money"] = role["money"];
        if (row == null)
            reply["result"] = "noawardinfo";
        else if (taken.Any(t => (int)t == index))
            reply["result"] = "haveget";
        else if (reached < index)
            reply["result"] = "noinfo";
        if ((string)reply["result"] != "ok")
            return;
        int item = (int)row[field + "ItemID"], num = (int)row[field + "ItemNum"];
        JArray items = new JArray();
        if (item == 1)
            role["money"] = (int)role["money"] + num;
        else if (item > 0)
            items.Add(AddItem(role, item, num));
        taken.Add(index);
        SaveRole(account, role);
        File.WriteAllText(HuntFile(), all.ToString());
        reply["money"] = role["money"];
        reply["awards"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["showItems"] = new JObject { ["awards"] = item > 1 ? new JArray(new JObject { ["id"] = item, ["num"] = num }) : new JArray() }.ToString(Formatting.None);
    }

    static void OnRequestBossHuntingMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config(), all = LoadHunts();
        JObject hunt = Hunt(all, account.roleId);
        reply["result"] = HuntCheck(role, config, true);
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        if ((int)hunt["levelmax"] >= (int)config["bosshunting_bosslevel_max"])
        {
            reply["result"] = "maxlevel";
            return;
        }
        if (Daily(role, "dailyBossHunting") >= (int)config["bosshunting_huntnum"] + Daily(role, "dailyBuyBossHunting"))
        {
            reply["result"] = "errornum";
            return;
        }
        JArray limits = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject count = (JObject)limits.FirstOrDefault(l => (string)l["behaviorName"] == "dailyBossHunting");
        if (count == null)
        {
            limits.Add(count = new JObject { ["behaviorName"] = "dailyBossHunting", ["time"] = 0, ["award"] = 0 });
        }
        count["time"] = (long)count["time"] + 1;
        SaveRole(account, role);
        hunt["token"] = new Random().Next(1, int.MaxValue);
        reply["token"] = hunt["token"];
        reply["award"] = null;
        File.WriteAllText(HuntFile(), all.ToString());
    }

    // the hunt's end: bosslevel is the level the boss stood at, costhp the damage into it
    static void OnEndBossHuntingMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config(), all = LoadHunts();
        JObject hunt = Hunt(all, account.roleId);
        if ((int)hunt["token"] == 0 || (int)hunt["token"] != (int)data["token"])
        {
            reply["result"] = "errortoken";
            return;
        }
        hunt["token"] = 0;
        hunt["levelmax"] = Math.Max((int)hunt["levelmax"], (int)data["bosslevel"] - 1);
        hunt["costhp"] = data["costhp"];
        JArray levels = Table("BossHuntingData");
        long damage = (int)hunt["costhp"] + levels.Where(r => (int)r["id"] <= (int)hunt["levelmax"]).Sum(r => (long)r["bossHP"]);
        int point = (int)(damage / (int)config["bosshunting_pointfix"]);
        role["bountyMoney"] = (int)(role["bountyMoney"] ?? 0) + Math.Max(0, point - (int)hunt["pointmax"]);
        hunt["pointmax"] = Math.Max((int)hunt["pointmax"], point);
        SaveRole(account, role);
        File.WriteAllText(HuntFile(), all.ToString());
        reply["bountymoney"] = role["bountyMoney"];
        reply["items"] = "";
        HuntReply(all, account.roleId, reply);
    }

    // buying one more of a day's tries for gold: at most the VIP level's VIPAward column, priced by the VIPCostData row of the
    // client's VIPCOSTTYPE (tiers gradeN/costN by how many were bought today); counted in the role's daily limits
    static string BuyTimes(Account account, string limit, string vipColumn, int costRow, string[] results)
    {
        JObject role = LoadRole(account.roleId);
        long bought = Daily(role, limit);
        JToken vip = Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0));
        if (bought >= (int)(vip?[vipColumn] ?? 0))
        {
            return results[0];
        }
        int cost = VipCost(costRow, bought);
        if ((int)role["gold"] < cost)
        {
            return results[1];
        }
        role["gold"] = (int)role["gold"] - cost;
        JArray limits = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject count = (JObject)limits.FirstOrDefault(l => (string)l["behaviorName"] == limit);
        if (count == null)
        {
            limits.Add(count = new JObject { ["behaviorName"] = limit, ["time"] = 0, ["award"] = 0 });
        }
        count["time"] = (long)count["time"] + 1;
        SaveRole(account, role);
        return "ok";
    }

    static void OnBuyHuntingNum(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = BuyTimes(account, "dailyBuyBossHunting", "buybosshunting", (int)VIPCOSTTYPE.boss, new[] { "buymax", "nogold" });
        reply["gold"] = LoadRole(account.roleId)["gold"];
    }

    static void OnBuytransportationfoodplundernumMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = BuyTimes(account, "buytransportationfoodplunder", "buytransportationfoodplunder", (int)VIPCOSTTYPE.grabgrain, new[] { "maxnum", "insuffcientgold" });
        reply["gold"] = LoadRole(account.roleId)["gold"];
    }

    static void OnBuytransportationfoodrevengenumMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = BuyTimes(account, "buytransportationfoodrevenge", "buytransportationfoodrevenge", (int)VIPCOSTTYPE.grabgrainrevenge, new[] { "maxnum", "insuffcientgold" });
        reply["gold"] = LoadRole(account.roleId)["gold"];
    }
}
