// The cross-server ranking arena (multiserver jjc) of the game-server stand-in: one ladder (crossrank.json in the data
// folder) of robots (the JjcRobotData rows, entity type 0) and roles (1); a role joins at its foot when it first looks.
// Places go by tens into the five tiers (rankingtype 4 = places 1-10 ... 0 = from 41 on) with an index in the tier.
// A season is the current month. Challenges come back one every multiServerJJC_recover_hour hours up to
// multiServerJJC_Max_Count; a fight that moves the role up swaps the two places and pays as the arena does.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static string CrossLadderFile()
    {
        return Path.Combine(dataFolder, "crossrank.json");
    }

    static JArray CrossLadder(Account account)
    {
        JArray ladder = File.Exists(CrossLadderFile()) ? JArray.Parse(File.ReadAllText(CrossLadderFile()))
            : new JArray(Table("JjcRobotData").Select(r => new JObject { ["type"] = 0, ["id"] = r["id"].ToString() }));
        if (!ladder.Any(e => (string)e["id"] == account.roleId && (int)e["type"] == 1))
        {
            ladder.Add(new JObject { ["type"] = 1, ["id"] = account.roleId });
            JObject role = LoadRole(account.roleId);
            role["jjcBestPlace"] = ladder.Count;
            SaveRole(account, role);
        }
        File.WriteAllText(CrossLadderFile(), ladder.ToString());
        return ladder;
    }

    static int CrossTier(int place)
    {
        return 4 - Math.Min(4, (place - 1) / 10);
    }

    // a place as the client's RankInfo
    static JObject CrossRankInfo(JArray ladder, int place)
    {
        JObject entry = (JObject)ladder[place - 1];
        int tier = CrossTier(place);
        JObject info = new JObject
        {
            ["index"] = place - (4 - tier) * 10, ["rankingtype"] = tier, ["entitytype"] = entry["type"], ["rolemongodbid"] = entry["id"],
            ["cardExcelid0"] = -1, ["cardExcelid1"] = -1, ["cardExcelid2"] = -1, ["cardExcelid3"] = -1, ["fashion_id"] = -1,
        };
        if ((int)entry["type"] == 0)
        {
            JObject robot = Robot((string)entry["id"]);
            info["rolename"] = robot["name"];
            info["sex"] = robot["sex"].ToString();
            info["roleBattlePoint"] = robot["battlepoint"];
            info["serverID"] = "-1";
            return info;
        }
        JObject role = LoadRole((string)entry["id"]);
        CrossHistory(role, info);
        info["rolename"] = role["name"];
        info["sex"] = role["sex"].ToString();
        info["roleBattlePoint"] = role["battleinfo"]?["battle_point"] ?? 0;
        info["serverID"] = "1";
        return info;
    }

    // the role's best place ever (kept from its first look, bettered by its wins) as tier and index, and the history
    // awards (MultiserverJJCAward ids) it has taken
    static void CrossHistory(JObject role, JObject reply)
    {
        int best = (int)(role["jjcBestPlace"] ?? 0);
        reply["jjchistroyindexType"] = best > 0 ? CrossTier(best) : -1;
        reply["jjchistroyindex"] = best > 0 ? best - (4 - CrossTier(best)) * 10 : -1;
        reply["jjcRankAwardList"] = role["jjcRankAwardList"] ?? new JArray();
    }

    // the role with its challenges come back since the last one came back (a new role starts full)
    static JObject CrossRole(Account account)
    {
        JObject config = Config();
        int max = (int)config["multiServerJJC_Max_Count"], every = (int)config["multiServerJJC_recover_hour"] * 3600;
        JObject role = LoadRole(account.roleId);
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), last = (long)(role["last_multiserver_jjc_recoverTime"] ?? 0L);
        int count = (int)(role["multiserver_jjc_Count"] ?? 0);
        if (last == 0)
        {
            count = max;
        }
        long back = every > 0 ? (now - last) / every : 0;
        if (count >= max || count + back >= max)
        {
            role["multiserver_jjc_Count"] = Math.Max(count, max);
            role["last_multiserver_jjc_recoverTime"] = now;
        }
        else
        {
            role["multiserver_jjc_Count"] = count + back;
            role["last_multiserver_jjc_recoverTime"] = last + back * every;
        }
        SaveRole(account, role);
        return role;
    }

    static int MonthDay(DateTime day)
    {
        return day.Year * 10000 + day.Month * 100 + day.Day;
    }

    static void OnRequstMultiserverJjcStatusMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = CrossRole(account);
        DateTime today = DateTime.UtcNow.Date, first = new DateTime(today.Year, today.Month, 1);
        reply["opstatus"] = "True";
        reply["showState"] = 0;
        reply["startTime"] = MonthDay(first);
        reply["endTime"] = MonthDay(first.AddMonths(1).AddDays(-1));
        reply["multiserver_jjc_Count"] = role["multiserver_jjc_Count"];
        CrossHistory(role, reply);
    }

    static void OnRequsetGetMultiServerJJCRecoverTimeAndCount(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = CrossRole(account);
        reply["multiserver_jjc_Count"] = role["multiserver_jjc_Count"];
        reply["multiserver_jjc_lastTime"] = role["last_multiserver_jjc_recoverTime"];
    }

    // the reply, then the ladder (thirteen places about the role's own) as the push replay_jjcranking_list
    static void OnRequstRankListInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JArray ladder = CrossLadder(account);
        JObject role = CrossRole(account);
        int me = ladder.IndexOf(ladder.First(e => (string)e["id"] == account.roleId && (int)e["type"] == 1)) + 1;
        int from = Math.Max(1, Math.Min(me - 10, ladder.Count - 12));
        JObject list = new JObject
        {
            ["result"] = "ok",
            ["multiserver_jjc_lastTime"] = role["last_multiserver_jjc_recoverTime"],
            ["rankings"] = new JArray(Enumerable.Range(from, Math.Min(13, ladder.Count - from + 1)).Select(p => CrossRankInfo(ladder, p))),
        };
        reply["multiserver_jjc_lastTime"] = role["last_multiserver_jjc_recoverTime"];
        // the cross server answers after the request's reply
        Task.Run(async () =>
        {
            await Task.Delay(50);
            await Push(s, "replay_jjcranking_list", list.ToString(Formatting.None));
        });
    }

    static void OnRequstStartMultiserverJjcMsg(Session s, Account account, JObject data, JObject reply)
    {
        JArray ladder = CrossLadder(account);
        JObject role = CrossRole(account);
        int place = (4 - (int)data["beAttackType"]) * 10 + (int)data["beAttackIndex"];
        JObject config = Config();
        if ((int)role["level"] < (int)config["multiServerJJC_join_level"]) reply["result"] = "errorlevel";
        else if ((int)role["multiserver_jjc_Count"] <= 0) reply["result"] = "errorMultiserverJjcJoinNum";
        else if (place < 1 || place > ladder.Count || (string)ladder[place - 1]["id"] == account.roleId) reply["result"] = "errorBeAttacker";
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        JObject entry = (JObject)ladder[place - 1];
        jjcFights["cross" + account.roleId] = place;
        reply["myroleinfo"] = role.ToString(Formatting.None);
        reply["beattackEnityType"] = entry["type"];
        reply["beattackroleinfo"] = ((int)entry["type"] == 0 ? Robot((string)entry["id"]) : LoadRole((string)entry["id"])).ToString(Formatting.None);
        reply["multiserver_jjc_lastTime"] = role["last_multiserver_jjc_recoverTime"];
    }

    // battleResult 1: the role won a better place, the two places swap
    static void OnRequstEndMultiserverJjcMsg(Session s, Account account, JObject data, JObject reply)
    {
        int place = (4 - (int)data["beAttackType"]) * 10 + (int)data["beAttackIndex"];
        if (!jjcFights.Remove("cross" + account.roleId, out int begun) || begun != place)
        {
            reply["result"] = "nobattle";
            return;
        }
        JArray ladder = CrossLadder(account);
        JObject role = CrossRole(account);
        int me = ladder.IndexOf(ladder.First(e => (string)e["id"] == account.roleId && (int)e["type"] == 1)) + 1;
        bool won = (int)data["battleResult"] == 1 && place < me;
        if (won)
        {
            JToken mine = ladder[me - 1], theirs = ladder[place - 1];
            ladder[me - 1] = theirs.DeepClone();
            ladder[place - 1] = mine.DeepClone();
            File.WriteAllText(CrossLadderFile(), ladder.ToString());
            role["jjcBestPlace"] = Math.Min(place, (int)(role["jjcBestPlace"] ?? place));
        }
        if ((int)role["multiserver_jjc_Count"] >= (int)Config()["multiServerJJC_Max_Count"])
        {
            role["last_multiserver_jjc_recoverTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        role["multiserver_jjc_Count"] = (int)role["multiserver_jjc_Count"] - 1;
        role["jjcMoney"] = (int)(role["jjcMoney"] ?? 0) + (won ? jjcWinPoint : jjcLosePoint);
        role["money"] = (int)(role["money"] ?? 0) + (won ? jjcWinMoney : jjcLoseMoney);
        SaveRole(account, role);
        reply["jjccount"] = role["multiserver_jjc_Count"];
        reply["multiserver_jjc_lastTime"] = role["last_multiserver_jjc_recoverTime"];
        reply["jjcMoney"] = role["jjcMoney"];
        reply["money"] = role["money"];
    }

    // bought challenges: VIPAward.buyMultiserverjjc a day, each for the gold of VIPCostData row crossRank (18)
    static void OnRequestBuyMultiserverJJCPKcount(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = CrossRole(account);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        long day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        int bought = (long?)role["crossBuyDay"] == day ? (int)role["crossBuyCount"] : 0, cost = VipCost(VIPCOSTTYPE.crossRank, bought);
        if (cost < 0 || bought >= (int)(vip["buyMultiserverjjc"] ?? 0)) reply["result"] = "buymax";
        else if ((int)(role["gold"] ?? 0) < cost) reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["crossBuyDay"] = day;
            role["crossBuyCount"] = bought + 1;
            role["multiserver_jjc_Count"] = (int)role["multiserver_jjc_Count"] + 1;
            SaveRole(account, role);
        }
        reply["gold"] = role["gold"] ?? 0;
        reply["multiserver_jjc_count"] = role["multiserver_jjc_Count"];
    }

    // a tier's board (rankType 4: places 1-10 ... 0: from 41 on), ten places a page from page 1: the reply, then the
    // places as the push replay_jjcrankInfo_list
    static void OnRequestGetRankShowInfo(Session s, Account account, JObject data, JObject reply)
    {
        JArray ladder = CrossLadder(account);
        int tier = Math.Max(0, Math.Min(4, (int)data["rankType"])), page = Math.Max(1, (int)data["page"]);
        int first = (4 - tier) * 10 + 1 + (page - 1) * 10, last = tier == 0 ? ladder.Count : Math.Min(ladder.Count, (4 - tier) * 10 + 10);
        JObject list = new JObject
        {
            ["result"] = "ok",
            ["rankings"] = new JArray(Enumerable.Range(first, Math.Max(0, Math.Min(10, last - first + 1))).Select(p => CrossRankInfo(ladder, p))),
        };
        Task.Run(async () =>
        {
            await Task.Delay(50);
            await Push(s, "replay_jjcrankInfo_list", list.ToString(Formatting.None));
        });
    }

    // a history award (MultiserverJJCAward row awardIndex): once, when the best place reached the row's tier and index;
    // it pays its gold (historyRanawardNum1)
    static void OnRequsetGetMultiServerJJCHistoryRankingAward(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("MultiserverJJCAward").FirstOrDefault(r => (int)r["id"] == (int)data["awardIndex"]);
        JObject history = new JObject();
        CrossHistory(role, history);
        int type = (int)history["jjchistroyindexType"], index = (int)history["jjchistroyindex"];
        JArray taken = (JArray)history["jjcRankAwardList"];
        if (row == null || (int)row["historyRankType"] == -1 || type < (int)row["historyRankType"] || type == (int)row["historyRankType"] && index > (int)row["historyRankIndex"])
        {
            reply["result"] = "notreach";
            return;
        }
        if (taken.Any(t => (int)t == (int)row["id"]))
        {
            reply["result"] = "errorGained";
            return;
        }
        taken.Add(row["id"]);
        role["jjcRankAwardList"] = taken;
        role["gold"] = (int)role["gold"] + (int)row["historyRanawardNum1"];
        SaveRole(account, role);
        reply["awardlist"] = taken;
        reply["gold"] = role["gold"];
    }
}
