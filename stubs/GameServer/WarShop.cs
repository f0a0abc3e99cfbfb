// The game-server stand-in's weapon-contest shop: six goods of its goods list (WarShop.json beside the server:
// id, itemId, itemNum, castId 11 = war contribution, castNum), drawn again each two hours (the even hours the client
// shows) or by hand (VIPAward.warcontributionshop a day, for a refresh token 30004 or 20 gold), each bought once.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    const int warShopGoods = 6, warShopRefreshGold = 20, warShopRefreshItem = 30004;

    static JArray WarShopList()
    {
        return JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WarShop.json")));
    }

    // the role's goods (the rows with their buyflag), drawn again when the two-hour slot has changed or when `again`
    static JArray WarShopGoods(JObject role, bool again)
    {
        long slot = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 7200;
        if (again || (long?)role["warShopSlot"] != slot || role["warShop"] == null)
        {
            Random random = new Random();
            role["warShop"] = new JArray(WarShopList().OrderBy(r => random.Next()).Take(warShopGoods)
                .Select(r => { r["buyflag"] = 0; return r; }));
            role["warShopSlot"] = slot;
        }
        return (JArray)role["warShop"];
    }

    static void OnRequestRefreshWarcontributionShop(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["shopdatas"] = WarShopGoods(role, false);
        SaveRole(account, role);
    }

    static void OnRequestManualRefreshWarcontributionShop(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        long done = Daily(role, "refreshWarContributionShop");
        JObject token = (JObject)((JArray)(role["items"] ?? new JArray())).FirstOrDefault(i => (int)i["id"] == warShopRefreshItem && (int)i["curNum"] > 0);
        // (the client's reply handler tests these two results with their trailing spaces)
        if (done >= (int)(vip["warcontributionshop"] ?? 0)) reply["result"] = "errorMaxCount ";
        else if (token == null && (int)role["gold"] < warShopRefreshGold) reply["result"] = "errorGold  ";
        else
        {
            if (token != null) token["curNum"] = (int)token["curNum"] - 1;
            else role["gold"] = (int)role["gold"] - warShopRefreshGold;
            SetDaily(role, "refreshWarContributionShop", ++done);
            reply["shopdatas"] = WarShopGoods(role, true);
            reply["updateInfo"] = new JArray(token != null ? new JObject { ["castID"] = warShopRefreshItem, ["castNum"] = token["curNum"] }
                : new JObject { ["castID"] = 2, ["castNum"] = role["gold"] });
            SaveRole(account, role);
        }
        reply["count"] = done;
    }

    // a good for its price: the purse's and the bag's new totals in updateInfo
    static void OnRequestBuyItemInWarcontributionShop(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject good = (JObject)WarShopGoods(role, false).FirstOrDefault(g => (int)g["id"] == (int)data["id"]);
        string purse = good == null ? null : (int)good["castId"] == 11 ? "warcontribution" : (int)good["castId"] == 2 ? "gold" : "money";
        if (good == null) reply["result"] = "errorNoBuyItem";
        else if ((int)good["buyflag"] != 0) reply["result"] = "errorIsBuy";
        else if ((int)(role[purse] ?? 0) < (int)good["castNum"]) reply["result"] = "errorNostuff";
        else
        {
            role[purse] = (int)role[purse] - (int)good["castNum"];
            good["buyflag"] = 1;
            JObject item = AddItem(role, (int)good["itemId"], (int)good["itemNum"]);
            reply["updateInfo"] = new JArray(new JObject { ["castID"] = good["castId"], ["castNum"] = role[purse] },
                new JObject { ["castID"] = item["id"], ["castNum"] = item["curNum"] });
            SaveRole(account, role);
        }
    }
}
