// The arena (jjc) of the game-server stand-in: one ladder (arena.json in the data folder) of robots (JjcRobotData table,
// type 0) and roles (type 1); a role joins at its foot when it first looks. A won challenge of a better place swaps the
// two places. Each fight counts against the day's challenges (VIPAward.dailyJjcChallenge + the ones bought) and pays
// arena points (jjcMoney) and money.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // what a fight pays: arena points and money, won / lost
    const int jjcWinPoint = 10, jjcWinMoney = 1000, jjcLosePoint = 5, jjcLoseMoney = 500;
    // the role's open challenge: the place it attacks
    static readonly Dictionary<string, int> jjcFights = new Dictionary<string, int>();

    static string LadderFile()
    {
        return Path.Combine(dataFolder, "arena.json");
    }

    // the ladder, the role put at its foot if not on it yet
    static JArray Ladder(Account account)
    {
        JArray ladder = File.Exists(LadderFile()) ? JArray.Parse(File.ReadAllText(LadderFile()))
            : new JArray(Table("JjcRobotData").Select(r => new JObject { ["type"] = 0, ["id"] = r["id"].ToString() }));
        if (!ladder.Any(e => (string)e["id"] == account.roleId && (int)e["type"] == 1))
        {
            ladder.Add(new JObject { ["type"] = 1, ["id"] = account.roleId });
        }
        File.WriteAllText(LadderFile(), ladder.ToString());
        return ladder;
    }

    static int Place(JArray ladder, Account account)
    {
        return ladder.IndexOf(ladder.First(e => (string)e["id"] == account.roleId && (int)e["type"] == 1)) + 1;
    }

    // a place as the client's JJcRankingInfo
    static JObject RankingInfo(JArray ladder, int index)
    {
        JObject entry = (JObject)ladder[index - 1];
        JObject info = new JObject { ["index"] = index, ["type"] = entry["type"], ["rolemongodbid"] = entry["id"] };
        if ((int)entry["type"] == 0)
        {
            JObject robot = Robot((string)entry["id"]);
            info["rolename"] = robot["name"];
            info["sex"] = robot["sex"];
            info["fashion_id"] = -1;
            info["roleBattlePoint"] = robot["battlepoint"];
            return info;
        }
        JObject role = LoadRole((string)entry["id"]);
        JToken fashion = ((JArray)(role["equipItems"] ?? new JArray())).FirstOrDefault(i => (int)i["panelPos"] == 10);
        info["rolename"] = role["name"];
        info["sex"] = role["sex"];
        info["fashion_id"] = fashion != null ? fashion["id"] : -1;
        info["roleBattlePoint"] = role["battleinfo"]?["battle_point"] ?? 0;
        return info;
    }

    static JObject Robot(string id)
    {
        return (JObject)Table("JjcRobotData").First(r => r["id"].ToString() == id);
    }

    // the role with today's challenge counts (a new day starts them again)
    static JObject ArenaRole(Account account)
    {
        JObject role = LoadRole(account.roleId);
        long day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        if ((long?)role["jjcDay"] != day)
        {
            role["jjcDay"] = day;
            role["jjcCount"] = 0;
            role["jjcBuyCount"] = 0;
        }
        return role;
    }

    static int JjcLeft(JObject role)
    {
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        return (int)(vip["dailyJjcChallenge"] ?? 0) + (int)role["jjcBuyCount"] - (int)role["jjcCount"];
    }

    // a fight's pay; returns the role's new totals
    static void JjcPay(JObject role, bool won)
    {
        role["jjcCount"] = (int)role["jjcCount"] + 1;
        role["jjcMoney"] = (int)(role["jjcMoney"] ?? 0) + (won ? jjcWinPoint : jjcLosePoint);
        role["money"] = (int)(role["money"] ?? 0) + (won ? jjcWinMoney : jjcLoseMoney);
    }

    // the top five, then the six places up to the role's own
    static void OnRequestJJcRankingList(Session s, Account account, JObject data, JObject reply)
    {
        JArray ladder = Ladder(account);
        int me = Place(ladder, account);
        IEnumerable<int> shown = Enumerable.Range(1, Math.Min(5, ladder.Count))
            .Concat(Enumerable.Range(Math.Max(6, me - 5), Math.Max(0, Math.Min(ladder.Count, Math.Max(me, 11)) - Math.Max(6, me - 5) + 1)));
        reply["rankings"] = new JObject { ["rankings"] = new JArray(shown.Distinct().Select(i => RankingInfo(ladder, i))) }.ToString(Formatting.None);
    }

    static void OnBeginJJcBattle(Session s, Account account, JObject data, JObject reply)
    {
        JArray ladder = Ladder(account);
        JObject role = ArenaRole(account);
        int me = Place(ladder, account), index = (int)data["beAttackIndex"];
        if ((int)role["level"] < (int)Config()["jjcjoinlevel"]) reply["result"] = "insuffcientlevel";
        else if (JjcLeft(role) <= 0) reply["result"] = "insuffcientCount";
        else if (index < 1 || index > ladder.Count || index == me) reply["result"] = "beAttackBattleInfoError";
        else if (me > 10 && index <= 5) reply["result"] = "notin10ranking";
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        JObject entry = (JObject)ladder[index - 1];
        jjcFights[account.roleId] = index;
        reply["myroleinfo"] = role.ToString(Formatting.None);
        reply["robot"] = (int)entry["type"] == 0 ? 1 : 0;
        if ((int)entry["type"] == 0)
        {
            reply["robotinfo"] = Robot((string)entry["id"]).ToString(Formatting.None);
        }
        else
        {
            reply["beattackroleinfo"] = LoadRole((string)entry["id"]).ToString(Formatting.None);
        }
        reply["jjccount"] = role["jjcCount"];
        reply["jjcMoney"] = role["jjcMoney"];
    }

    // the end of the challenge begun: a win over a better place swaps the two places
    static void OnEndJJcBattle(Session s, Account account, JObject data, JObject reply)
    {
        if (!jjcFights.Remove(account.roleId, out int index) || index != (int)data["beAttackIndex"])
        {
            reply["result"] = "nobattle";
            return;
        }
        JArray ladder = Ladder(account);
        JObject role = ArenaRole(account);
        int me = Place(ladder, account);
        bool won = (bool)data["battleResult"];
        if (won && index < me)
        {
            JToken mine = ladder[me - 1], theirs = ladder[index - 1];
            ladder[me - 1] = theirs.DeepClone();
            ladder[index - 1] = mine.DeepClone();
            File.WriteAllText(LadderFile(), ladder.ToString());
        }
        JjcPay(role, won);
        // a fight of the day's pvp count (as the client's result window counts it)
        SetDaily(role, "pvp", Daily(role, "pvp") + 1);
        SaveRole(account, role);
        reply["jjccount"] = role["jjcCount"];
        reply["jjcMoney"] = role["jjcMoney"];
        reply["money"] = role["money"];
    }

    // bought challenges: VIPAward.dailyJjcbuy a day, each for the gold of VIPCostData row jjccount (8)
    static void OnBuyJoinJJcCountMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = ArenaRole(account);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        int bought = (int)role["jjcBuyCount"], cost = VipCost(VIPCOSTTYPE.jjccount, bought);
        if (cost < 0 || bought >= (int)(vip["dailyJjcbuy"] ?? 0)) reply["result"] = "maxcount";
        else if ((int)(role["gold"] ?? 0) < cost) reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["jjcBuyCount"] = bought + 1;
            SaveRole(account, role);
        }
        reply["gold"] = role["gold"] ?? 0;
        reply["buyCount"] = role["jjcBuyCount"];
    }

    // the gold the next purchase costs: the cost of the first tier (VIPCostData row of the type) whose grade is above
    // the purchases made; -1 without a row
    static int VipCost(VIPCOSTTYPE type, int bought)
    {
        JObject costs = (JObject)Table("VIPCostData").FirstOrDefault(r => (int)r["id"] == (int)type);
        int cost = -1;
        for (int i = 0; costs != null && i < 20 && (int)(costs["grade" + i] ?? -1) != -1; i++)
        {
            cost = (int)costs["cost" + i];
            if (bought < (int)costs["grade" + i]) break;
        }
        return cost;
    }

    // a worse place beaten without a fight, once for each challenge left today, at most five
    static void OnQuickChallenge(Session s, Account account, JObject data, JObject reply)
    {
        JArray ladder = Ladder(account);
        JObject role = ArenaRole(account);
        int me = Place(ladder, account), index = (int)data["beAttackIndex"];
        if (index <= me || index > ladder.Count) reply["result"] = "indexerror";
        else if (JjcLeft(role) <= 0) reply["result"] = "insuffcientCount";
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        JArray results = new JArray();
        for (int n = Math.Min(5, JjcLeft(role)); n > 0; n--)
        {
            JjcPay(role, true);
            results.Add(new JObject
            {
                ["result"] = "win",
                ["holidaitems"] = "null",
                ["award"] = new JArray(new JObject { ["type"] = "money", ["value"] = role["money"].ToString() }, new JObject { ["type"] = "jjcpoint", ["value"] = role["jjcMoney"].ToString() }),
            });
        }
        SaveRole(account, role);
        reply["jjccount"] = role["jjcCount"];
        reply["resultList"] = results;
    }
}
