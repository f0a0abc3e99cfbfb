// Stands in for the game server's city siege: taking a city (CitySiegeParam), the siege point shop
// (CitySiegeMoneyExchange), the friends' cities list, robbing another role's city and buying tokens, plunders and helps.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the next city in line falls: the role's progress moves on and the city's gold, money and item are given
    static void OnEndFightCityMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int city = (int)data["cityType"];
        JObject row = (JObject)Table("CitySiegeParam").FirstOrDefault(r => (int)r["id"] == city);
        reply["items"] = new JObject { ["items"] = new JArray() }.ToString(Formatting.None);
        if (row == null || (int)role["level"] < (int)row["limitLevel"])
        {
            reply["result"] = "levelerror";
            return;
        }
        if ((int)(role["citySiegeProgerss"] ?? 0) != city)
        {
            reply["result"] = "progersserror";
            return;
        }
        // a won fight spends an attack token (the client's SiegePanel lets none start without one)
        Regain(role);
        if ((int)(role["citySiegeTokenNum"] ?? 0) < 1)
        {
            reply["result"] = "notoken";
            return;
        }
        Spend(role, "citySiegeTokenNum", 1);
        role["citySiegeProgerss"] = city + 1;
        role["gold"] = (int)role["gold"] + (int)row["fightGold"];
        role["money"] = (int)role["money"] + (int)row["fightMoney"];
        if ((int)row["fightItemNum"] > 0)
        {
            reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["fightItemID"], (int)row["fightItemNum"])) }.ToString(Formatting.None);
        }
        SaveRole(account, role);
        reply["newprogerss"] = role["citySiegeProgerss"];
        reply["newGold"] = role["gold"];
        reply["newMoney"] = role["money"];
    }

    // siege points buy the table's item
    static void OnExchangeCitySiegePointMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("CitySiegeMoneyExchange").FirstOrDefault(r => (int)r["id"] == (int)data["itemid"]);
        int points = (int)(role["citySiegeMoney"] ?? 0);
        reply["citysiegepoint"] = points;
        if (row == null || points < (int)row["point"])
        {
            reply["result"] = row == null ? "nodata" : "nopoint";
            return;
        }
        role["citySiegeMoney"] = points - (int)row["point"];
        reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["id"], (int)row["itemnum"])) }.ToString(Formatting.None);
        SaveRole(account, role);
        reply["citysiegepoint"] = role["citySiegeMoney"];
    }

    // the cities of the role's friends that have taken a city
    static void OnRequestFriendCityNumInfo(Session s, Account account, JObject data, JObject reply)
    {
        JArray list = new JArray(), friends = RoleList(LoadRole(account.roleId), "friends");
        foreach (Account other in accounts.Values.Where(a => a.roleId != "" && friends.Any(f => (string)f == a.roleId)))
        {
            JObject role = LoadRole(other.roleId);
            int progress = (int)(role["citySiegeProgerss"] ?? 0);
            if (progress == 0)
                continue;
            list.Add(new JObject
            {
                ["roleID"] = other.roleId, ["name"] = role["name"], ["pro"] = role["sex"]?.ToString(), ["level"] = role["level"],
                ["vipLevel"] = role["vipLevel"] ?? 0, ["citySiegeProgerss"] = progress, ["cityNum"] = progress,
                ["plundercityNum"] = ((JArray)role["citySiegePlunders"])?.Count ?? 0, ["plunderInfoList"] = Plunders(role),
                ["onLine"] = sessions.Any(o => o.path == "/game" && o.userID == other.userID),
                ["lastsavetime"] = File.GetLastWriteTimeUtc(RoleFile(other.roleId)).Subtract(new System.DateTime(1970, 1, 1)).Ticks / 10000000,
            });
        }
        reply["infolist"] = list;
    }

    // a role's plundered cities as the client's CastellanRobberyInfo, each held since its plunder (tooccupybegintime:
    // the seconds since, as SiegeCityInfo.UpdateOccupyTime counts them)
    static JArray Plunders(JObject role)
    {
        JArray plunders = (JArray)role["citySiegePlunders"]?.DeepClone() ?? new JArray();
        foreach (JToken p in plunders)
            p["city"]["tooccupybegintime"] = Now() - (long)(p["time"] ?? Now());
        return plunders;
    }

    // at a start: a help fight left unfinished (the fight's leave button sends no end) is over; the city to rob is found
    static void SiegeEntering(Account account, JObject role)
    {
        role.Remove("helpFight");
        FindRobbery(account, role);
    }

    // the city to rob: among the other roles' taken cities that nobody has plundered, the richest (its money a
    // citysiegegivemoneyminute, as InitOccupyInfo reckons the owner's: the stage money at its level times the city's
    // moneyCoefficient); kept in the save's castellanRobberyInfoList (one city, which FinishPlunderCityMsg then fights for)
    static void FindRobbery(Account account, JObject role)
    {
        JArray cities = Table("CitySiegeParam");
        JObject best = null;
        foreach (Account other in accounts.Values.Where(a => a.roleId != "" && a.roleId != account.roleId))
        {
            JObject owner = LoadRole(other.roleId);
            JArray plunders = (JArray)owner["citySiegePlunders"] ?? new JArray();
            for (int city = 0; city < (int)(owner["citySiegeProgerss"] ?? 0) && city < cities.Count; city++)
            {
                int money = (int)(SceneMoney(owner) * (float)cities.First(r => (int)r["id"] == city)["moneyCoefficient"]);
                if (plunders.Any(p => (int)p["city"]["citytype"] == city) || best != null && (int)best["city"]["money"] >= money)
                    continue;
                best = new JObject
                {
                    ["city"] = new JObject { ["citytype"] = city, ["money"] = money, ["victorytimeType"] = 2 },
                    ["rolemongodbid"] = other.roleId, ["rolename"] = owner["name"], ["rolebattlepoint"] = owner["battleinfo"]?["battle_point"] ?? 0,
                };
            }
        }
        // another city than the one offered before is new robbery news (the save's flag lights the activity hub)
        JToken before = ((JArray)role["castellanRobberyInfoList"])?.FirstOrDefault();
        role["haveNewRobberyInfo"] = best != null && (before == null || (string)before["rolemongodbid"] != (string)best["rolemongodbid"] || (int)before["city"]["citytype"] != (int)best["city"]["citytype"]);
        role["castellanRobberyInfoList"] = best == null ? new JArray() : new JArray(best);
    }

    // the robbery's end (it costs a plunder either way): a won one takes the city's money for citySiegeAllTimes2 minutes
    // at 60% (what the robbery view promises) and marks the owner's city plundered; then the next city to rob is found
    static void OnFinishPlunderCityMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config();
        JObject target = (JObject)((JArray)role["castellanRobberyInfoList"])?.FirstOrDefault();
        Regain(role);
        reply["getitems"] = new JObject { ["getitems"] = new JArray() }.ToString(Formatting.None);
        reply["jjcPoint"] = role["jjcMoney"] ?? 0;
        reply["money"] = role["money"];
        if (role["helpFight"] is JObject help)
        {
            HelpEnd(account, role, help, (int)data["win"] == 1, reply);
            return;
        }
        if (target == null || (int)(role["citySiegePlunderNum"] ?? 0) < 1)
        {
            reply["result"] = target == null ? "nodata" : "noplunder";
            return;
        }
        Spend(role, "citySiegePlunderNum", 1);
        if ((int)data["win"] == 1)
        {
            int minutes = (int)config["citySiegeAllTimes2"] / (int)config["citysiegegivemoneyminute"];
            int money = (int)((int)target["city"]["money"] * minutes * 0.6f);
            role["money"] = (int)role["money"] + money;
            Account owner = accounts.Values.First(a => a.roleId == (string)target["rolemongodbid"]);
            JObject robbed = LoadRole(owner.roleId);
            ((JArray)(robbed["citySiegePlunders"] ??= new JArray())).Add(new JObject
            {
                ["city"] = new JObject { ["citytype"] = target["city"]["citytype"], ["money"] = target["city"]["money"], ["plunderState"] = 1, ["victorytimeType"] = 2 },
                ["rolemongodbid"] = account.roleId, ["rolename"] = role["name"], ["rolebattlepoint"] = role["battleinfo"]?["battle_point"] ?? 0, ["time"] = Now(),
            });
            SaveRole(owner, robbed);
            reply["plundermoney"] = money;
        }
        else
        {
            reply["result"] = "lose";
        }
        FindRobbery(account, role);
        SaveRole(account, role);
        reply["money"] = role["money"];
    }

    // a friend's plundered city helped: one of the day's helps (the VIP level's dailyMaxHelpFriend and those bought), kept
    // until the fight's end (FinishPlunderCityMsg)
    static void OnHelpFriendCityMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        Account friend = accounts.Values.FirstOrDefault(a => a.roleId != "" && a.roleId == (string)data["friendRoleID"] && RoleList(role, "friends").Any(f => (string)f == a.roleId));
        JToken plunder = friend == null ? null : ((JArray)LoadRole(friend.roleId)["citySiegePlunders"])?.FirstOrDefault(p => (int)p["city"]["citytype"] == (int)data["cityType"]);
        long helps = (int)Table("VIPAward").First(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0))["dailyMaxHelpFriend"] + Daily(role, "dailyBuyHelpFriendTimes");
        reply["result"] = plunder == null ? "noplunder" : Daily(role, "dailyHelpFriendTimes") >= helps ? "notimes" : "ok";
        if ((string)reply["result"] == "ok")
        {
            SetDaily(role, "dailyHelpFriendTimes", Daily(role, "dailyHelpFriendTimes") + 1);
            role["helpFight"] = new JObject { ["friend"] = friend.roleId, ["citytype"] = data["cityType"] };
            SaveRole(account, role);
        }
    }

    // the help's end: won, the friend's city is rid of its plunderer
    static void HelpEnd(Account account, JObject role, JObject help, bool won, JObject reply)
    {
        role.Remove("helpFight");
        SaveRole(account, role);
        Account friend = accounts.Values.First(a => a.roleId == (string)help["friend"]);
        JObject helped = LoadRole(friend.roleId);
        JArray plunders = (JArray)helped["citySiegePlunders"] ?? new JArray();
        if (!won)
        {
            reply["result"] = "lose";
            return;
        }
        plunders.Where(p => (int)p["city"]["citytype"] == (int)help["citytype"]).ToList().ForEach(p => p.Remove());
        SaveRole(friend, helped);
    }

    // the attack tokens back to their maximum, once more a day up to the VIP level's dailyTokenLimit
    static void OnBuyToken(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["result"] = BuyDaily(account, role, "buyToken", VIPCOSTTYPE.token, "dailyTokenLimit", "buymax");
        if ((string)reply["result"] == "ok")
        {
            role["citySiegeTokenNum"] = (int)Config()["citysiegetokenmaxnum"];
            SaveRole(account, role);
        }
    }

    // one more plunder, at most GameConfig citysiegeplunderbuymax a day
    static void OnBuyPlunderNum(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        long bought = Daily(role, "buyPlunder");
        int cost = VipCost((int)VIPCOSTTYPE.city, bought);
        reply["result"] = bought >= (int)Config()["citysiegeplunderbuymax"] ? "buymax" : (int)role["gold"] < cost ? "nogold" : "ok";
        if ((string)reply["result"] == "ok")
        {
            Regain(role);
            role["gold"] = (int)role["gold"] - cost;
            SetDaily(role, "buyPlunder", bought + 1);
            role["citySiegePlunderNum"] = (int)(role["citySiegePlunderNum"] ?? 0) + 1;
            SaveRole(account, role);
        }
    }

    // one more help of a friend's city today, up to the VIP level's dailyMaxBuyHelpFriend
    static void OnBuyHelpFriendTimes(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = BuyDaily(account, LoadRole(account.roleId), "dailyBuyHelpFriendTimes", VIPCOSTTYPE.buycityhelp, "dailyMaxBuyHelpFriend", "buymax");
    }

    // adds to the bag (a stack of that item, or a new one) and returns the stack as the client's ItemSaveInfo
    static JObject AddItem(JObject role, int id, int num)
    {
        JArray bag = (JArray)(role["items"] ??= new JArray());
        JObject item = (JObject)bag.FirstOrDefault(i => (int)i["id"] == id);
        if (item == null)
            bag.Add(item = new JObject { ["id"] = id, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
        item["curNum"] = (int)item["curNum"] + num;
        return item;
    }
}
