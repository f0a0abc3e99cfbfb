// The cross-server 3v3 (KOF) of the game-server stand-in: a match puts the role with the two others nearest in battle
// point (other roles, then the JjcRobotData robots) against the next three; the match's token is begun (one of the
// day's fights: GameConfig multiserver_kof_join_num + the ones bought) and ended with the client's result, which pays
// KOF points (kofPoint, spent in the KOF shop) and adds to the contest's score (kofScore, ranked among the roles) and to
// the opponents the role's teams have beaten (kofTeamKill, the award tiers' killNum). Fights are bought with gold, KOF
// points spent in the KOF shop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // what a fight pays: KOF points won / lost, and per opponent beaten
    const int kofWinPoint = 30, kofLosePoint = 10, kofKillPoint = 5;
    // the role's match (token) and whether it is begun
    static readonly Dictionary<string, int> kofMatches = new Dictionary<string, int>();
    static readonly HashSet<string> kofFights = new HashSet<string>();

    static long KofLeft(JObject role)
    {
        return (int)(Config()["multiserver_kof_join_num"] ?? 0) + Daily(role, "multiserverKofBuyNum") - Daily(role, "multiserverKofNum");
    }

    // a role or a robot as the client's MultiserverKofPlayerInfo
    static JObject KofPlayer(JObject role)
    {
        return new JObject
        {
            ["roleMongoId"] = role["mongodbID"], ["roleName"] = role["name"], ["roleSex"] = role["sex"].ToString(),
            ["roleLevel"] = role["level"], ["weaponType"] = role["weapontype"] ?? 0, ["battlePoint"] = role["battleinfo"]?["battle_point"] ?? 0,
            ["equipItems"] = role["equipItems"] ?? new JArray(), ["destinyList"] = role["destinyList"] ?? new JArray(),
            ["titleList"] = role["titleEquipList"] ?? new JArray(),
        };
    }

    static JObject KofRobot(JObject robot)
    {
        return new JObject
        {
            ["roleMongoId"] = "robot" + robot["id"], ["roleName"] = robot["name"], ["roleSex"] = robot["sex"].ToString(),
            ["roleLevel"] = robot["level"], ["weaponType"] = robot["weapontype"], ["battlePoint"] = robot["battlepoint"],
        };
    }

    static IEnumerable<JObject> OtherRoles(Account account)
    {
        return Directory.GetFiles(Path.Combine(dataFolder, "roles"), "*.json").Where(f => Path.GetFileNameWithoutExtension(f) != account.roleId)
            .Select(f => JObject.Parse(File.ReadAllText(f)));
    }

    static void OnGetMultiserverKofInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int score = (int)(role["kofScore"] ?? 0);
        reply["point"] = score;
        reply["pointRank"] = score > 0 ? OtherRoles(account).Count(r => (int)(r["kofScore"] ?? 0) > score) + 1 : 0;
        reply["teamKillNum"] = role["kofTeamKill"] ?? 0;
    }

    static void OnRequestMultiserverKofMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        if ((int)role["level"] < (int)Config()["multiserver_kof_open_level"] || KofLeft(role) <= 0)
        {
            reply["result"] = "notpk";
            return;
        }
        long mine = (long?)role["battleinfo"]?["battle_point"] ?? 0;
        List<JObject> near = OtherRoles(account).Select(KofPlayer).Concat(Table("JjcRobotData").Select(r => KofRobot((JObject)r)))
            .OrderBy(p => Math.Abs((long)p["battlePoint"] - mine)).Take(5).ToList();
        if (near.Count < 5)
        {
            reply["result"] = "errormatch";
            return;
        }
        kofMatches[account.roleId] = new Random().Next(1, int.MaxValue);
        kofFights.Remove(account.roleId);
        reply["myTeam"] = new JArray(near.Take(2));
        reply["otherTeam"] = new JArray(near.Skip(2));
        reply["token"] = kofMatches[account.roleId];
    }

    // the match's fight begins: one of the day's fights
    static void OnBeginMultiserverKofMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        if (!kofMatches.TryGetValue(account.roleId, out int token) || token != (int)data["token"] || KofLeft(role) <= 0)
        {
            reply["result"] = "errortoken";
            return;
        }
        SetDaily(role, "multiserverKofNum", Daily(role, "multiserverKofNum") + 1);
        SaveRole(account, role);
        kofFights.Add(account.roleId);
        reply["token"] = token;
    }

    // the contest's board: the roles by their score (kofScore), ten a page (pages from 1), taken now
    static void OnGetMultiserverKofListMsg(Session s, Account account, JObject data, JObject reply)
    {
        int page = Math.Max(1, (int)data["page"]);
        var board = Board(r => (int)(r["kofScore"] ?? 0));
        reply["page"] = page;
        reply["pointRank"] = MyPlace(board, account);
        reply["rankTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        reply["rankList"] = new JArray(board.Skip((page - 1) * 10).Take(10).Select(e => new JObject
        {
            ["roleMongoId"] = e.role["mongodbID"], ["roleName"] = e.role["name"], ["roleSex"] = e.role["sex"].ToString(), ["fashionId"] = -1,
            ["vipLevel"] = e.role["vipLevel"] ?? 0, ["battlePoint"] = e.role["battleinfo"]?["battle_point"] ?? 0, ["point"] = e.score,
            ["killNum"] = e.role["kofTeamKill"] ?? 0, ["serverID"] = "1",
        }));
    }

    static void OnEndMultiserverKofMsg(Session s, Account account, JObject data, JObject reply)
    {
        if (!kofFights.Remove(account.roleId) || !kofMatches.Remove(account.roleId, out int token) || token != (int)data["token"])
        {
            reply["result"] = "errortoken";
            return;
        }
        JObject role = LoadRole(account.roleId);
        int won = (int)data["isVictory"], kills = Math.Max(0, Math.Min(3, (int)data["teamKillNum"]));
        int pay = (won == 1 ? kofWinPoint : kofLosePoint) + kills * kofKillPoint;
        role["kofPoint"] = (int)(role["kofPoint"] ?? 0) + pay;
        role["kofScore"] = (int)(role["kofScore"] ?? 0) + pay;
        role["kofTeamKill"] = (int)(role["kofTeamKill"] ?? 0) + kills;
        SaveRole(account, role);
        reply["isVictory"] = won;
        reply["point"] = role["kofPoint"];
    }

    // the KOF shop (MultiserverKofShopData): buyNum times the row's items for its points (and material), at most the
    // row's buyNum a day (0: no limit; PlayerSaveInfo.dailyLimitList "multiserverKofBuyItem" [dataId, bought])
    static void OnBuyMultiserverKofItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("MultiserverKofShopData").FirstOrDefault(r => (int)r["id"] == (int)data["dataId"]);
        int n = (int)data["buyNum"];
        reply["newPoint"] = role["kofPoint"] ?? 0;
        if (row == null) { reply["result"] = "noiteminfo"; return; }
        JArray list = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject atom = (JObject)list.FirstOrDefault(a => (string)a["behaviorName"] == "multiserverKofBuyItem");
        if (atom == null)
            list.Add(atom = new JObject { ["behaviorName"] = "multiserverKofBuyItem", ["time"] = 1, ["award"] = 0, ["content2"] = new JArray() });
        JArray bought = (JArray)atom["content2"].FirstOrDefault(c => (int)c[0] == (int)row["id"]);
        int done = bought == null ? 0 : (int)bought[1], cost = (int)row["costPoint"] * n, stuff = (int)row["costStuff"], stuffNum = (int)row["costNum"] * n;
        JObject stack = stuff > 0 ? (JObject)((JArray)(role["items"] ?? new JArray())).FirstOrDefault(i => (int)i["id"] == stuff) : null;
        if (n < 1) reply["result"] = "errornum";
        else if ((int)row["buyNum"] > 0 && done + n > (int)row["buyNum"]) reply["result"] = "maxnum";
        else if ((int)(role["kofPoint"] ?? 0) < cost) reply["result"] = "nomoney";
        else if (stuff > 0 && (stack == null || (int)stack["curNum"] < stuffNum)) reply["result"] = "nostuff";
        if ((string)reply["result"] != "ok")
            return;
        role["kofPoint"] = (int)role["kofPoint"] - cost;
        if (stack != null)
            stack["curNum"] = (int)stack["curNum"] - stuffNum;
        if (bought == null)
            ((JArray)atom["content2"]).Add(bought = new JArray(row["id"], 0));
        bought[1] = done + n;
        reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["itemId"], (int)row["itemNum"] * n)) }.ToString(Newtonsoft.Json.Formatting.None);
        SaveRole(account, role);
        reply["buyNum"] = n;
        reply["costNum"] = stuffNum;
        reply["costStuff"] = stuff;
        reply["dataId"] = row["id"];
        reply["newPoint"] = role["kofPoint"];
    }

    // a bought fight: VIPAward.buyMultiserverKof a day, each for the gold of VIPCostData row crossPK (16)
    static void OnBuyMultiserverKofNumMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        int bought = (int)Daily(role, "multiserverKofBuyNum"), cost = VipCost(VIPCOSTTYPE.crossPK, bought);
        if (cost < 0 || bought >= (int)(vip["buyMultiserverKof"] ?? 0)) reply["result"] = "buymax";
        else if ((int)(role["gold"] ?? 0) < cost) reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            SetDaily(role, "multiserverKofBuyNum", bought + 1);
            SaveRole(account, role);
        }
        reply["newGold"] = role["gold"] ?? 0;
    }
}
