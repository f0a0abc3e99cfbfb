// The weapon contest (vie) of the game-server stand-in: each role's round (vieRound) holds ten opponents on four
// layers (pos = round*100 + layer*10 + slot; layers of 1, 2, 3, 4 slots), the JjcRobotData robots from the weakest
// (first layer) to the strongest, kept in the role's save (vieEnemies) with their health left. An opponent can be
// fought on the first layer, or below a beaten one (slot k of a layer under slot k-1 or k of the layer before).
// A fight counts against multiServerVieForReward_PvP_Count a day; beating an opponent pays money and war contribution
// by its layer. A reset (one free a day, more bought) brings the opponents back and the day's fights again. A round
// won (a last-layer opponent beaten) gives its award (WarVieReaward -> DropBagData) and opens the next of four.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    const int vieMoney = 1000, viePoint = 10;

    // the role with its round (a first look sets up round 1) and today's fights
    static JObject VieRole(Account account)
    {
        JObject role = LoadRole(account.roleId);
        if (role["vieEnemies"] == null)
        {
            int[] layerOf = { 1, 2, 2, 3, 3, 3, 4, 4, 4, 4 }, slotOf = { 1, 1, 2, 1, 2, 3, 1, 2, 3, 4 };
            JArray robots = Table("JjcRobotData");
            role["vieRound"] = 1;
            role["vieEnemies"] = new JArray(Enumerable.Range(0, 10).Select(i => new JObject
            {
                ["robot"] = robots[robots.Count - 1 - i]["id"].ToString(), ["pos"] = 100 + layerOf[i] * 10 + slotOf[i], ["hpPrec"] = 100,
            }));
            role["vieAwards"] = new JArray();
        }
        long day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        if ((long?)role["vieDay"] != day)
        {
            role["vieDay"] = day;
            role["multiserver_vie_pk_count"] = 0;
            role["vieResets"] = 0;
            role["vieResetsBought"] = 0;
        }
        SaveRole(account, role);
        return role;
    }

    static JObject VieEnemy(JObject role, string id)
    {
        return (JObject)((JArray)role["vieEnemies"]).FirstOrDefault(e => "vie" + (string)e["robot"] == id);
    }

    // the reply, then the round as the push replay_get_MulVieReawardRoleInfo
    static void OnRequestGetMultiserverVieReawardRoleData(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        JObject round = new JObject
        {
            ["curRound"] = role["vieRound"],
            ["getawardList"] = role["vieAwards"],
            ["enemyList"] = new JArray(((JArray)role["vieEnemies"]).Select(e =>
            {
                JObject robot = Robot((string)e["robot"]);
                return new JObject
                {
                    ["mongoid"] = "vie" + e["robot"], ["name"] = robot["name"], ["sex"] = robot["sex"], ["level"] = robot["level"], ["fashionid"] = -1,
                    ["battlePoint"] = robot["battlepoint"], ["hpPrec"] = e["hpPrec"], ["pos"] = e["pos"], ["serverid"] = 0,
                };
            })),
        };
        // the cross server answers after the request's reply
        Task.Run(async () =>
        {
            await Task.Delay(50);
            await Push(s, "replay_get_MulVieReawardRoleInfo", new JObject { ["mulVR_RoleData"] = round }.ToString(Formatting.None));
        });
    }

    // what beating the opponent pays
    static void OnRequestGetRoleShowInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject enemy = VieEnemy(VieRole(account), (string)data["roleid"]);
        int layer = enemy == null ? 0 : (int)enemy["pos"] / 10 % 10;
        reply["showItemInfo"] = new JArray(new JObject { ["castID"] = 1, ["castNum"] = vieMoney * layer }, new JObject { ["castID"] = 11, ["castNum"] = viePoint * layer });
    }

    static void OnRequestGetStartViePVp(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        JObject enemy = VieEnemy(role, (string)data["roleid"]);
        JObject config = Config();
        int pos = enemy == null ? 0 : (int)enemy["pos"], layer = pos / 10 % 10, slot = pos % 10;
        bool open = layer == 1 || ((JArray)role["vieEnemies"]).Any(e => (int)e["hpPrec"] == 0 && (int)e["pos"] / 10 % 10 == layer - 1
            && ((int)e["pos"] % 10 == slot || (int)e["pos"] % 10 == slot - 1));
        if ((int)role["multiserver_vie_pk_count"] >= (int)config["multiServerVieForReward_PvP_Count"]) reply["result"] = "errorPvPCount";
        else if (enemy == null) reply["result"] = "errorEnemyInfo";
        else if ((int)enemy["hpPrec"] == 0) reply["result"] = "errorEnemyIsDead";
        else if (!open) reply["result"] = "errorViePVPpos";
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        JObject robot = Robot((string)enemy["robot"]);
        jjcFights["vie" + account.roleId] = pos;
        reply["beattackroleinfo"] = new JObject
        {
            ["mongodbID"] = data["roleid"], ["name"] = robot["name"], ["sex"] = robot["sex"], ["level"] = robot["level"], ["advlevel"] = robot["advlevel"],
            ["weapontype"] = robot["weapontype"], ["battleinfo"] = new JObject { ["battle_point"] = robot["battlepoint"] },
        }.ToString(Formatting.None);
    }

    // the opponent keeps the health it was left with; beaten (0) it pays
    static void OnRequestEndViePVp(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        JObject enemy = VieEnemy(role, (string)data["roleid"]);
        if (enemy == null || !jjcFights.Remove("vie" + account.roleId, out int pos) || pos != (int)enemy["pos"])
        {
            reply["result"] = "errorEnemyInfo";
            return;
        }
        int layer = pos / 10 % 10;
        enemy["hpPrec"] = Math.Max(0, Math.Min((int)enemy["hpPrec"], (int)data["hpprec"]));
        role["multiserver_vie_pk_count"] = (int)role["multiserver_vie_pk_count"] + 1;
        if ((int)enemy["hpPrec"] == 0)
        {
            role["money"] = (int)(role["money"] ?? 0) + vieMoney * layer;
            role["warcontribution"] = (int)(role["warcontribution"] ?? 0) + viePoint * layer;
        }
        SaveRole(account, role);
        reply["viepkcount"] = role["multiserver_vie_pk_count"];
        reply["updateItemInfo"] = new JArray(new JObject { ["castID"] = 1, ["castNum"] = role["money"] ?? 0 }, new JObject { ["castID"] = 11, ["castNum"] = role["warcontribution"] ?? 0 });
    }

    // a reset: the round's opponents back to full health and the day's fights again; one a day is free, more are bought
    static void OnRequestRefreshMVR(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        if ((int)role["vieResets"] >= 1 + (int)role["vieResetsBought"])
        {
            reply["result"] = "errorRefreshCount";
            return;
        }
        role["vieResets"] = (int)role["vieResets"] + 1;
        role["multiserver_vie_pk_count"] = 0;
        foreach (JObject enemy in (JArray)role["vieEnemies"])
        {
            enemy["hpPrec"] = 100;
        }
        SaveRole(account, role);
        reply["refreshtime"] = role["vieResets"];
        reply["viepktime"] = 0;
    }

    // a bought reset: VIPAward.buyrefreshMultiserverVieCount a day, each for the gold of VIPCostData row vieWeapon (19)
    static void OnRequestBuyRefreshCount(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        int bought = (int)role["vieResetsBought"], cost = VipCost(VIPCOSTTYPE.vieWeapon, bought);
        if (cost < 0 || bought >= (int)(vip["buyrefreshMultiserverVieCount"] ?? 0)) reply["result"] = "errorBuyCount";
        else if ((int)(role["gold"] ?? 0) < cost) reply["result"] = "errorNoGold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["vieResetsBought"] = bought + 1;
            SaveRole(account, role);
        }
        reply["buycount"] = role["vieResetsBought"];
        reply["gold"] = role["gold"] ?? 0;
    }

    // the contest's red mark: the day's free reset not used, or the round won and its award not taken
    static void OnRequestMVRRedInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        bool awardLeft = VieRoundWon(role) && !((JArray)role["vieAwards"]).Any(a => (int)a == (int)role["vieRound"]);
        reply["isred"] = (int)role["vieResets"] == 0 || awardLeft ? 1 : 0;
    }

    // the round is won when an opponent of its last layer is beaten
    static bool VieRoundWon(JObject role)
    {
        return ((JArray)role["vieEnemies"]).Any(e => (int)e["pos"] / 10 % 10 == 4 && (int)e["hpPrec"] == 0);
    }

    // a won round's award: the drop bag of its WarVieReaward row (item 11: war contribution, else items to the bag)
    static void OnRequestGetViePassReaward(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        JArray got = (JArray)role["vieAwards"];
        int round = (int)role["vieRound"];
        if ((int)data["passNum"] != round || !VieRoundWon(role))
        {
            reply["result"] = "errorNoFinish";
            return;
        }
        if (got.Any(a => (int)a == round))
        {
            reply["result"] = "errorHaveGet";
            return;
        }
        JObject pass = (JObject)Table("WarVieReaward").FirstOrDefault(r => (int)r["id"] == round);
        JObject bag = pass == null ? null : (JObject)Table("DropBagData").FirstOrDefault(r => (int)r["id"] == (int)pass["passAwardDropID"]);
        JArray items = (JArray)(role["items"] ??= new JArray()), update = new JArray();
        for (int i = 0; bag != null && i < 10; i++)
        {
            int id = (int)(bag["itemid" + i] ?? -1), num = new Random().Next((int)(bag["minnum" + i] ?? 0), (int)(bag["maxnum" + i] ?? 0) + 1);
            if (id <= 0 || num <= 0) continue;
            if (id == 11)
            {
                role["warcontribution"] = (int)(role["warcontribution"] ?? 0) + num;
                update.Add(new JObject { ["castID"] = 11, ["castNum"] = role["warcontribution"] });
                continue;
            }
            JObject item = (JObject)items.FirstOrDefault(b => (int)b["id"] == id);
            if (item == null) items.Add(item = new JObject { ["id"] = id, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
            item["curNum"] = (int)item["curNum"] + num;
            update.Add(new JObject { ["castID"] = id, ["castNum"] = item["curNum"] });
        }
        got.Add(round);
        SaveRole(account, role);
        reply["getRewardlist"] = got;
        reply["updateItemInfo"] = update;
    }

    // on to the next of the four rounds, once this one is won and its award taken: its opponents at full health
    static void OnRequestGoNextPass(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = VieRole(account);
        int round = (int)role["vieRound"];
        if (!VieRoundWon(role) || round >= 4) reply["result"] = "errorNoFinish";
        else if (!((JArray)role["vieAwards"]).Any(a => (int)a == round)) reply["result"] = "errorNoGetAward";
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        role["vieRound"] = round + 1;
        foreach (JObject enemy in (JArray)role["vieEnemies"])
        {
            enemy["pos"] = (int)enemy["pos"] + 100;
            enemy["hpPrec"] = 100;
        }
        SaveRole(account, role);
    }
}
