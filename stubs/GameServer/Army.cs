// Armies (part of the game-server stand-in), kept in <data>/armies.json: name, icon, level, members (role ids); each
// army's war: the enemy it is at (ArmyWarData id), the five enemy camps' troops left. A role's army is its save's armyinfo.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static JObject Armies()
    {
        string file = Path.Combine(dataFolder, "armies.json");
        return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
    }

    static void SaveArmies(JObject armies)
    {
        File.WriteAllText(Path.Combine(dataFolder, "armies.json"), armies.ToString());
    }

    static string ArmyOf(JObject role)
    {
        string id = (string)role["armyinfo"]?["armyId"];
        return string.IsNullOrEmpty(id) ? "0" : id;
    }

    static void JoinArmy(Account account, JObject role, JObject army)
    {
        ((JArray)army["members"]).Add(account.roleId);
        role["armyinfo"] = new JObject { ["armyId"] = army["id"], ["armname"] = army["name"], ["armyexittime"] = 0, ["applist"] = new JArray() };
        SaveRole(account, role);
    }

    static void OnCreateArmyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        int cost = (int?)JObject.Parse(File.ReadAllText(Path.Combine(versionFolder, "..", "..", "Tables", "GameConfig.json")))["army_need_create_gold"] ?? 0;
        if (role == null)
            reply["result"] = "Error";
        else if (ArmyOf(role) != "0")
            reply["result"] = "havearmy";
        else if (armies.Properties().Any(p => (string)p.Value["name"] == (string)data["name"]))
            reply["result"] = "haveName";
        else if ((int)role["gold"] < cost)
            reply["result"] = "noGold";
        else
        {
            string id = NewId();
            JObject army = new JObject { ["id"] = id, ["name"] = data["name"], ["iconid"] = data["iconid"], ["level"] = 1, ["leader"] = account.roleId, ["members"] = new JArray() };
            armies[id] = army;
            SaveArmies(armies);
            role["gold"] = (int)role["gold"] - cost;
            JoinArmy(account, role, army);
            reply["armyinfo"] = role["armyinfo"];
            reply["gold"] = role["gold"];
        }
    }

    // ten armies a page
    static void OnShowAllArmyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject[] all = Armies().Properties().Select(p => (JObject)p.Value).ToArray();
        reply["armynum"] = all.Length;
        reply["armyinfo"] = new JArray(all.Skip((int)data["page"] * 10).Take(10).Select(a => new JObject
        {
            ["name"] = a["name"], ["id"] = a["id"], ["level"] = a["level"], ["iconid"] = a["iconid"], ["num"] = ((JArray)a["members"]).Count,
        }));
        if (all.Length == 0)
            reply["result"] = "noarmy";
    }

    // isaccept 1 asks to join (taken in at once: every army accepts automatically here), 0 takes the request back
    static void OnAcceptArmyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = armies[(string)data["armyid"] ?? ""] as JObject;
        reply["armyinfo"] = new JObject { ["armyId"] = "0", ["applist"] = new JArray() };
        if (role == null || army == null || ((int)data["isaccept"] == 1 && ArmyOf(role) != "0"))
        {
            reply["result"] = "erroracceptparamter";
            return;
        }
        if ((int)data["isaccept"] == 1)
        {
            JoinArmy(account, role, army);
            SaveArmies(armies);
            reply["armyinfo"] = role["armyinfo"];
        }
    }

    static void OnGetArmypartInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = Armies()[(string)data["armyid"] ?? ""] as JObject;
        if (army == null)
        {
            reply["result"] = "noarmy";
            return;
        }
        reply["level"] = army["level"];
        reply["armyPoint"] = LoadRole(account.roleId)["armyPoint"];
    }

    // the army's war: the enemy it is at and the troops left in its five camps (a new enemy starts full)
    static JObject ArmyWar(JObject army)
    {
        if (army["war"] == null)
        {
            JObject row = (JObject)Table("ArmyWarData").FirstOrDefault();
            army["war"] = new JObject
            {
                ["nowId"] = row?["id"] ?? 0, ["finishId"] = 0,
                ["enemyList"] = new JArray(Enumerable.Repeat((long?)row?["armyNum"] ?? 0, 5)), ["finishEnemyList"] = new JArray(),
            };
        }
        return (JObject)army["war"];
    }

    static void OnGetArmyWarInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = role == null ? null : armies[ArmyOf(role)] as JObject;
        if (army == null)
        {
            reply["result"] = "noinfo";
            return;
        }
        reply.Merge(ArmyWar(army));
        SaveArmies(armies);
    }

    // an attack on a camp (requestType 1..5) of the army's current enemy: a token for its end
    static void OnRequestArmyWarMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = role == null ? null : armies[ArmyOf(role)] as JObject;
        JObject war = army == null ? null : ArmyWar(army);
        int type = (int)data["requestType"];
        if (war == null)
            reply["result"] = "noinfo";
        else if (ArmyWarHours() != null)
            reply["result"] = ArmyWarHours();
        else if (ArmyWarLeft(role) < 1)
            reply["result"] = "errornum";
        else if ((int)data["requestId"] != (int)war["nowId"])
            reply["result"] = "errorlevel";
        else if (type < 1 || type > 5 || (long)war["enemyList"][type - 1] <= 0)
            reply["result"] = "errortype";
        else
        {
            tokens[account.roleId] = new Random().Next(1, int.MaxValue);
            SetDaily(role, "armyWarNum", Daily(role, "armyWarNum") + 1);
            SaveRole(account, role);
            reply["token"] = tokens[account.roleId];
            reply["requestId"] = war["nowId"];
            reply["requestType"] = type;
            reply.Merge(war);
        }
    }

    // the attack's end: the troops killed leave the camp, the attacker gets the enemy's army points
    static void OnEndArmyWarMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = role == null ? null : armies[ArmyOf(role)] as JObject;
        JObject war = army == null ? null : ArmyWar(army);
        JObject row = war == null ? null : (JObject)Table("ArmyWarData").FirstOrDefault(r => (int)r["id"] == (int)war["nowId"]);
        int type = (int)data["requestType"];
        if (war == null || row == null)
            reply["result"] = "noarmyinfo";
        else if (!tokens.Remove(account.roleId, out int token) || token != (int)data["token"] || (int)data["requestId"] != (int)war["nowId"] || type < 1 || type > 5)
            reply["result"] = "errorinfo";
        else
        {
            JArray camps = (JArray)war["enemyList"];
            camps[type - 1] = Math.Max(0, (long)camps[type - 1] - Math.Max(0, (long)data["killEnemy"]));
            if ((long)camps[type - 1] == 0 && !((JArray)war["finishEnemyList"]).Any(t => (int)t == type))
                ((JArray)war["finishEnemyList"]).Add(type);
            role["armyPoint"] = (int)role["armyPoint"] + (int)row["armyPoint"];
            SaveRole(account, role);
            SaveArmies(armies);
            reply["armyPoint"] = role["armyPoint"];
        }
    }
}
