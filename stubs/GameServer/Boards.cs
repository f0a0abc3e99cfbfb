// Ranking boards of the game-server stand-in: the server's real roles ranked by what their saves hold (stage stars,
// main progress, campaign progress, arena place), ten a page (pages from 0), with the asker's own place; and the
// day's praises of the level / power board (GameConfig onedaypraisemaxnum a day, each paying the praiser).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // what a praise pays the praiser
    const int praiseMoney = 1000;

    // every role with its score, best first (ties by level), only those that scored
    static List<(JObject role, long score)> Board(Func<JObject, long> score)
    {
        return accounts.Values.Where(a => a.roleId != "").Select(a => LoadRole(a.roleId)).Select(r => (r, score(r)))
            .Where(e => e.Item2 > 0).OrderByDescending(e => e.Item2).ThenByDescending(e => (int)e.Item1["level"]).ToList();
    }

    static int MyPlace(List<(JObject role, long score)> board, Account account)
    {
        return board.FindIndex(e => (string)e.role["mongodbID"] == account.roleId) + 1;
    }

    static long Stars(JObject role)
    {
        return ((JArray)(role["sceneInfos"] ?? new JArray())).Sum(i => System.Numerics.BitOperations.PopCount((uint)(int)i["starIndex"] & 7));
    }

    // type 1: the stars of the story stages, 2: the main progress
    static void OnGetSceneRankInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        int type = (int)data["type"], page = Math.Max(0, (int)data["pagenum"]);
        var board = Board(r => type == 1 ? Stars(r) : (int)(r["mainProgerss"] ?? 0));
        reply["type"] = type;
        reply["firstindex"] = page * 10 + 1;
        reply["myRank"] = MyPlace(board, account);
        reply["sceneInfo"] = new JArray(board.Skip(page * 10).Take(10).Select(e => new JObject
        {
            ["roleId"] = e.role["mongodbID"], ["roleName"] = e.role["name"], ["point"] = e.score, ["battlePoint"] = e.role["battleinfo"]?["battle_point"] ?? 0,
            ["level"] = e.role["level"], ["viplevel"] = e.role["vipLevel"] ?? 0, ["fashion_id"] = -1, ["pro"] = e.role["sex"].ToString(),
        }));
    }

    // the campaign stages passed (campaign progress counts from 20000)
    static void OnGetCampaignSceneRankInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        int page = Math.Max(0, (int)data["pagenum"]);
        var board = Board(r => Math.Max(0, (int)(r["campaignProgerss"] ?? 0) - 19999));
        reply["firstindex"] = page * 10 + 1;
        reply["myRank"] = MyPlace(board, account);
        reply["sceneInfo"] = new JArray(board.Skip(page * 10).Take(10).Select(e => new JObject
        {
            ["roleId"] = e.role["mongodbID"], ["roleName"] = e.role["name"], ["pro"] = e.role["sex"].ToString(), ["fashion_id"] = -1,
            ["viplevel"] = e.role["vipLevel"] ?? 0, ["battlePoint"] = e.role["battleinfo"]?["battle_point"] ?? 0, ["process"] = e.score,
        }));
    }

    // the roles on the arena's ladder, by their place
    static void OnGetJJcRankingMsg(Session s, Account account, JObject data, JObject reply)
    {
        int page = Math.Max(0, (int)data["pagenum"]);
        JArray ladder = File.Exists(LadderFile()) ? JArray.Parse(File.ReadAllText(LadderFile())) : new JArray();
        List<(JObject entry, int place)> roles = ladder.Select((e, i) => ((JObject)e, i + 1)).Where(e => (int)e.Item1["type"] == 1 && accounts.Values.Any(a => a.roleId == (string)e.Item1["id"])).ToList();
        reply["pagenum"] = page;
        reply["myRank"] = roles.Where(e => (string)e.entry["id"] == account.roleId).Select(e => e.place).FirstOrDefault();
        reply["rankInfo"] = new JArray(roles.Skip(page * 10).Take(10).Select(e =>
        {
            JObject role = LoadRole((string)e.entry["id"]);
            return new JObject
            {
                ["roleId"] = role["mongodbID"], ["roleName"] = role["name"], ["index"] = e.place, ["battlePoint"] = role["battleinfo"]?["battle_point"] ?? 0,
                ["level"] = role["level"], ["viplevel"] = role["vipLevel"] ?? 0, ["armyName"] = "", ["type"] = 1, ["fashion_id"] = -1,
            };
        }));
    }

    // a praise of another role on the board: one of the day's (leaderboardpraise), paying the praiser
    static void OnLeaderBoardPraiseMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        Account other = accounts.Values.FirstOrDefault(a => a.roleId != "" && a.roleId == (string)data["praiseroleid"]);
        reply["money"] = role["money"];
        if (other == null || other == account)
            reply["result"] = "noplayer";
        else if (Daily(role, "leaderboardpraise") >= (int)(Config()["onedaypraisemaxnum"] ?? 0))
            reply["result"] = "nonum";
        if ((string)reply["result"] != "ok")
            return;
        SetDaily(role, "leaderboardpraise", Daily(role, "leaderboardpraise") + 1);
        role["money"] = (int)role["money"] + praiseMoney;
        SaveRole(account, role);
        JObject praised = LoadRole(other.roleId);
        reply["money"] = role["money"];
        reply["info"] = new JObject
        {
            ["rolemongoid"] = praised["mongodbID"], ["rolename"] = praised["name"], ["pro"] = praised["sex"].ToString(), ["fashion_id"] = 0,
            ["level"] = praised["level"], ["battlepoint"] = praised["battleinfo"]?["battle_point"] ?? 0, ["armyid"] = "0", ["armyname"] = "",
        };
    }

    // a role as a bounty board row (BoundTaskLeaderBoardInfo)
    static JObject BountyRow(JObject role)
    {
        return new JObject
        {
            ["roleId"] = role["mongodbID"], ["roleName"] = role["name"], ["pro"] = role["sex"].ToString(), ["fashion_id"] = -1, ["viplevel"] = role["vipLevel"] ?? 0,
            ["battlePoint"] = role["battleinfo"]?["battle_point"] ?? 0, ["tasknum"] = role["daytotalfinishbountynum"] ?? 0, ["starnum"] = role["daytotalfinishbountystarnum"] ?? 0,
        };
    }

    static void BountyBoard(Account account, JObject data, JObject reply, string field)
    {
        int page = Math.Max(0, (int)data["pagenum"]);
        var board = Board(r => (int)(r[field] ?? 0));
        reply["pageStartNum"] = page * 10 + 1;
        reply["myIndex"] = MyPlace(board, account);
        reply["leaderboard"] = new JArray(board.Skip(page * 10).Take(10).Select(e => BountyRow(e.role)));
    }

    // the bounty tasks finished today, and their stars
    static void OnRequestTaskNumLeaderBoard(Session s, Account account, JObject data, JObject reply)
    {
        BountyBoard(account, data, reply, "daytotalfinishbountynum");
    }

    static void OnRequestTaskStarNumLeaderBoard(Session s, Account account, JObject data, JObject reply)
    {
        BountyBoard(account, data, reply, "daytotalfinishbountystarnum");
    }

    // the grain event's roles, richest first (as its list)
    static void OnRequestTFRankingListMsg(Session s, Account account, JObject data, JObject reply)
    {
        int page = Math.Max(0, (int)data["pagenum"]);
        JObject config = Config(), all = LoadGrain();
        List<(string roleId, JObject grain)> roles = GrainRoles(all, config);
        reply["pageStartNum"] = page * 10 + 1;
        reply["myIndex"] = roles.FindIndex(r => r.roleId == account.roleId) + 1;
        reply["rankinglist"] = new JArray(roles.Skip(page * 10).Take(10).Select(r => GrainRow(r.roleId, r.grain)));
    }

    // the wealth-god hunt's roles by their best points (type 1) or their best level (type 2)
    static void OnRequestBossRankList(Session s, Account account, JObject data, JObject reply)
    {
        int page = Math.Max(0, (int)data["pagenum"]);
        string field = (int)data["type"] == 2 ? "levelmax" : "pointmax";
        JObject all = LoadHunts();
        var board = Board(r => all[(string)r["mongodbID"]] is JObject h ? (int)h[field] : 0);
        reply["pageStartNum"] = page * 10 + 1;
        reply["rank"] = MyPlace(board, account);
        reply["ranklist"] = new JArray(board.Skip(page * 10).Take(10).Select(e => new JObject
        {
            ["rolemongoid"] = e.role["mongodbID"], ["rolename"] = e.role["name"], ["pro"] = e.role["sex"].ToString(), ["fashion_id"] = -1,
            ["viplevel"] = e.role["vipLevel"] ?? 0, ["battlepoint"] = e.role["battleinfo"]?["battle_point"] ?? 0,
            ["levelmax"] = all[(string)e.role["mongodbID"]]["levelmax"], ["pointmax"] = all[(string)e.role["mongodbID"]]["pointmax"],
        }));
    }

    // an army's members' best hunt points together
    static int ArmyHuntPoints(JObject army, JObject hunts)
    {
        return ((JArray)(army["members"] ?? new JArray())).Sum(m => hunts[(string)m] is JObject h ? (int)h["pointmax"] : 0);
    }

    // the armies on the hunt board: those with points, by their members' best hunt points together
    static List<(JObject army, int points)> ArmyHuntBoard(JObject hunts)
    {
        return Armies().Properties().Select(p => (JObject)p.Value).Select(a => (a, ArmyHuntPoints(a, hunts))).Where(e => e.Item2 > 0)
            .OrderByDescending(e => e.Item2).ToList();
    }

    static void OnGetArmybosshuntingRank(Session s, Account account, JObject data, JObject reply)
    {
        JObject hunts = LoadHunts(), armies = Armies();
        string mine = account.roleId == "" ? null : ArmyOf(LoadRole(account.roleId));
        reply["myarmypoint"] = mine != null && armies[mine] is JObject my ? ArmyHuntPoints(my, hunts) : 0;
        reply["ranklist"] = new JArray(ArmyHuntBoard(hunts).Take(10).Select(e => new JObject { ["armyname"] = e.army["name"], ["point"] = e.points }));
    }
}
