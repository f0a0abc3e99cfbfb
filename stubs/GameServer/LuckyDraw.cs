// The game-server stand-in's lucky draw: the gold draw (paid with GameConfig.goldluckydraw_consumeItem items, free
// goldluckyfreecount times a day, goldluckyfreetime minutes apart), the gold draw of the jewel table (paid with gold, free
// once each jewelluckyfreetime hours) and the ten draws (12 rolls, the result window's 12 places); each rolls its drop bag
// (DropBagData) and adds draw points, which buy the LuckyDrawPointExchange rows.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static void OnLuckyDrawMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        JObject gold = (JObject)config["goldluckydraw"], jewel = (JObject)config["jewelluckydraw"];
        int type = (int)data["type"];
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        bool opened = (int)(role["mainProgerss"] ?? 0) >= 4;
        JObject info = (JObject)(role[type == 1 ? "goldLuckyDraw" : "jewelLuckyDraw"] ??= new JObject { ["freeCount"] = 0, ["lastFreeTime"] = 0 });
        bool free = type == 1 ? opened && (int)info["freeCount"] < (int)gold["goldluckyfreecount"] && now >= (long)info["lastFreeTime"] + 60 * (int)gold["goldluckyfreetime"]
            : type == 2 && opened && now >= (long)info["lastFreeTime"] + 3600 * (int)jewel["jewelluckyfreetime"];
        int cost = free ? 0 : type == 1 ? (int)gold["money"] : type == 2 ? (int)jewel["money"] : (int)jewel["continuousmoney"];
        int stuff = (int)config["goldluckydraw_consumeItem"];
        JObject stack = (JObject)((JArray)(role["items"] ?? new JArray())).FirstOrDefault(i => (int)i["id"] == stuff);
        reply["type"] = type;
        reply["money"] = role["gold"];
        if (type < 1 || type > 3) reply["result"] = "nodata";
        else if (type == 1 && cost > 0 && (stack == null || (int)stack["curNum"] < cost)) reply["result"] = "nomoney";
        else if (type != 1 && (int)role["gold"] < cost) reply["result"] = "noGold";
        if ((string)reply["result"] != "ok")
            return;
        if (type == 1 && cost > 0)
            stack["curNum"] = (int)stack["curNum"] - cost;
        else
            role["gold"] = (int)role["gold"] - cost;
        if (free)
        {
            info["lastFreeTime"] = now;
            if (type == 1) info["freeCount"] = (int)info["freeCount"] + 1;
        }
        role["luckydrawPoint"] = (int)(role["luckydrawPoint"] ?? 0) + (type == 1 ? (int)gold["luckydrawpoint"] : type == 2 ? (int)jewel["jewelluckydrawpoint"] : (int)jewel["continueluckydrawpoint"]);
        JArray awards = new JArray(), items = new JArray();
        foreach (JObject award in RollLuckyDraw(config, type))
        {
            awards.Add(award);
            JObject got = AddItem(role, (int)award["id"], (int)award["num"]);
            if (!items.Any(i => i == got)) items.Add(got);
        }
        SaveRole(account, role);
        reply["free"] = free;
        reply["freeCount"] = role["goldLuckyDraw"]?["freeCount"] ?? 0;
        reply["lastFreeTime"] = info["lastFreeTime"];
        reply["luckyDrawPoint"] = role["luckydrawPoint"];
        reply["money"] = role["gold"];
        reply["items"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["awards"] = new JObject { ["awards"] = awards }.ToString(Formatting.None);
    }

    // the awards of a lucky draw of the type (1 gold, 2 jewel, 3 ten jewel draws): its drop bag rolled once, or 12 times for
    // the ten draws (the result window's 12 places)
    static JObject[] RollLuckyDraw(JObject config, int type)
    {
        JObject gold = (JObject)config["goldluckydraw"], jewel = (JObject)config["jewelluckydraw"];
        int bagId = type == 1 ? (int)gold["drapbag"] : type == 2 ? (int)jewel["drapbag"] : (int)jewel["continuousdrapbag"];
        return Enumerable.Range(0, type == 3 ? 12 : 1).SelectMany(n => RollDropBag(bagId).Cast<JObject>()).ToArray();
    }

    // a drop bag's roll: every fixed slot (type 1) and one random slot (type 2) picked by weight, each min..max of its item
    static JArray RollDropBag(int id)
    {
        JObject bag = (JObject)Table("DropBagData").FirstOrDefault(r => (int)r["id"] == id);
        JArray got = new JArray();
        if (bag == null)
            return got;
        Random random = new Random();
        int[] slots = Enumerable.Range(0, 10).ToArray();
        Func<int, JObject> roll = i => new JObject { ["id"] = bag["itemid" + i], ["num"] = random.Next((int)bag["minnum" + i], (int)bag["maxnum" + i] + 1) };
        foreach (int i in slots.Where(i => (int?)bag["type" + i] == 1))
            got.Add(roll(i));
        int[] randoms = slots.Where(i => (int?)bag["type" + i] == 2).ToArray();
        int pick = random.Next(randoms.Sum(i => (int)bag["weight" + i]));
        foreach (int i in randoms)
        {
            if ((pick -= (int)bag["weight" + i]) < 0)
            {
                got.Add(roll(i));
                break;
            }
        }
        return got;
    }

    // draw points for a LuckyDrawPointExchange row's equipment: each piece its own bag entry
    static void OnExchangeLuckyDrawPoint(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("LuckyDrawPointExchange").FirstOrDefault(r => (int)r["id"] == (int)data["itemid"]);
        int points = (int)(role["luckydrawPoint"] ?? 0);
        reply["luckydrawpoint"] = points;
        reply["items"] = new JObject { ["items"] = new JArray() }.ToString(Formatting.None);
        if (row == null || points < (int)row["luckydrawpoint"])
        {
            reply["result"] = row == null ? "nodata" : "nopoint";
            return;
        }
        role["luckydrawPoint"] = points - (int)row["luckydrawpoint"];
        JArray bag = (JArray)(role["items"] ??= new JArray()), got = new JArray();
        for (int n = 0; n < (int)row["itemnum"]; n++)
        {
            JObject item = new JObject { ["id"] = row["id"], ["mongodbID"] = NewId(), ["curNum"] = 1, ["panelPos"] = -1 };
            bag.Add(item);
            got.Add(item);
        }
        SaveRole(account, role);
        reply["luckydrawpoint"] = role["luckydrawPoint"];
        reply["items"] = new JObject { ["items"] = got }.ToString(Formatting.None);
    }
}
