// Stands in for the game server's city siege: taking a city (CitySiegeParam), the siege point shop
// (CitySiegeMoneyExchange) and the friends' cities list.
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

    // the cities of the other roles (the stand-in keeps no friendships: every other role that has taken a city)
    static void OnRequestFriendCityNumInfo(Session s, Account account, JObject data, JObject reply)
    {
        JArray list = new JArray();
        foreach (Account other in accounts.Values.Where(a => a.roleId != "" && a.roleId != account.roleId))
        {
            JObject role = LoadRole(other.roleId);
            int progress = (int)(role["citySiegeProgerss"] ?? 0);
            if (progress == 0)
                continue;
            list.Add(new JObject
            {
                ["roleID"] = other.roleId, ["name"] = role["name"], ["pro"] = role["sex"]?.ToString(), ["level"] = role["level"],
                ["vipLevel"] = role["vipLevel"] ?? 0, ["citySiegeProgerss"] = progress, ["cityNum"] = progress,
                ["onLine"] = sessions.Any(o => o.path == "/game" && o.userID == other.userID),
                ["lastsavetime"] = File.GetLastWriteTimeUtc(RoleFile(other.roleId)).Subtract(new System.DateTime(1970, 1, 1)).Ticks / 10000000,
            });
        }
        reply["infolist"] = list;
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
