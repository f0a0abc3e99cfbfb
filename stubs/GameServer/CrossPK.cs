// The cross-server 3v3 (KOF) of the game-server stand-in: a match puts the role with the two others nearest in battle
// point (other roles, then the JjcRobotData robots) against the next three; the match's token is begun (one of the
// day's fights: GameConfig multiserver_kof_join_num + the ones bought) and ended with the client's result, which pays
// KOF points (kofPoint, spent in the KOF shop) and adds to the contest's score (kofScore, ranked among the roles) and to
// the opponents the role's teams have beaten (kofTeamKill, the award tiers' killNum).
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
        return (int)(GameConfig()["multiserver_kof_join_num"] ?? 0) + Daily(role, "multiserverKofBuyNum") - Daily(role, "multiserverKofNum");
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
        if ((int)role["level"] < (int)GameConfig()["multiserver_kof_open_level"] || KofLeft(role) <= 0)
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
}
