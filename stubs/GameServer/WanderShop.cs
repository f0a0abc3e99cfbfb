// The game-server stand-in's wandering merchant: six goods of the WanderShop table, drawn again each two hours
// (the even hours the client shows) or by hand (VIPAward.wandershop a day, for a refresh token 30004 or 20 gold),
// each bought once for its price in gold (moneytype 0), lucky-draw points (1) or money (2).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    const int wanderGoods = 6, wanderRefreshGold = 20, wanderRefreshItem = 30004;

    // the role's goods ([{id, buyflag}]), drawn again when the two-hour slot has changed or when `again`
    static JArray WanderGoods(JObject role, bool again)
    {
        long slot = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 7200;
        if (again || (long?)role["wanderShopSlot"] != slot || role["wanderShop"] == null)
        {
            Random random = new Random();
            role["wanderShop"] = new JArray(Table("WanderShop").OrderBy(r => random.Next()).Take(wanderGoods)
                .Select(r => new JObject { ["id"] = r["id"], ["buyflag"] = 0 }));
            role["wanderShopSlot"] = slot;
        }
        return (JArray)role["wanderShop"];
    }

    static void OnRequestWanderShopList(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["infos"] = WanderGoods(role, false);
        SaveRole(account, role);
    }

    static void OnManualRefreshWanderShopList(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        long done = Daily(role, "refreshWanderShop");
        JObject token = (JObject)((JArray)(role["items"] ?? new JArray())).FirstOrDefault(i => (int)i["id"] == wanderRefreshItem && (int)i["curNum"] > 0);
        if (done >= (int)(vip["wandershop"] ?? 0)) reply["result"] = "maxcount";
        else if (token == null && (int)role["gold"] < wanderRefreshGold) reply["result"] = "insuffcientgold";
        else
        {
            if (token != null) token["curNum"] = (int)token["curNum"] - 1;
            else role["gold"] = (int)role["gold"] - wanderRefreshGold;
            SetDaily(role, "refreshWanderShop", ++done);
            reply["infos"] = WanderGoods(role, true);
            SaveRole(account, role);
        }
        reply["count"] = done;
        reply["gold"] = role["gold"];
    }

    static void OnBuyWanderShopItem(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject good = (JObject)WanderGoods(role, false).FirstOrDefault(g => (int)g["id"] == (int)data["id"]);
        JObject row = (JObject)Table("WanderShop").FirstOrDefault(r => (int)r["id"] == (int)data["id"]);
        int type = row == null ? 0 : (int)row["moneytype"];
        string purse = type == 0 ? "gold" : type == 1 ? "luckydrawPoint" : "money";
        reply["type"] = type;
        reply["money"] = role[purse] ?? 0;
        if (good == null || row == null) reply["result"] = "notid";
        else if ((int)good["buyflag"] != 0) reply["result"] = "buyed";
        else if ((int)(role[purse] ?? 0) < (int)row["money"]) reply["result"] = type == 0 ? "insuffcientgold" : type == 1 ? "insuffcientpoint" : "insuffcientmoney";
        if ((string)reply["result"] != "ok")
            return;
        role[purse] = (int)role[purse] - (int)row["money"];
        good["buyflag"] = 1;
        reply["items"] = new JArray(AddItem(role, (int)row["itemid"], (int)row["itemnum"]));
        SaveRole(account, role);
        reply["money"] = role[purse];
    }
}
