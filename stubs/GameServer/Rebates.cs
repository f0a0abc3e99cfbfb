// Server stand-in logic for the recharge-based welfare (see Program.cs): the first-recharge and VIP3 gifts (GameConfig
// totalgivejssgmoney1/2, vipgiftaward, vip3giftaward) and the month cards' day's gold (MonthCard.json beside the server).
// Nothing here is paid: the role's recharge (giveJssgMoney), VIP level and cards are what the save already holds.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static JObject Config()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(versionFolder, "..", "..", "Tables", "GameConfig.json")));
    }

    // an item of the bag given num more (a new stack when the role has none); the stack is returned with its total
    static JObject GiveBagItem(JObject role, int id, int num)
    {
        JArray bag = (JArray)(role["items"] ??= new JArray());
        JObject item = (JObject)bag.FirstOrDefault(i => (int)i["id"] == id);
        if (item == null)
            bag.Add(item = new JObject { ["id"] = id, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
        item["curNum"] = (int)item["curNum"] + num;
        return item;
    }

    // the first-recharge gift: every vipgiftaward item, once, when the role has recharged totalgivejssgmoney1 and is VIP 1
    static void OnGetVipGift(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        if (((int?)role["vipgift"] ?? 0) > 0)
            reply["result"] = "IsGetThisAward";
        else if (((int?)role["vipLevel"] ?? 0) < 1)
            reply["result"] = "errorviplevel";
        else if (((int?)role["giveJssgMoney"] ?? 0) < (int)config["totalgivejssgmoney1"])
            reply["result"] = "errorGiveMoney";
        if ((string)reply["result"] != "ok")
            return;
        JArray items = new JArray(config["vipgiftaward"].Select(a => GiveBagItem(role, (int)a["itemID"], (int)a["itemNum"])));
        role["vipgift"] = 1;
        SaveRole(account, role);
        reply["awarditems"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["vipGiftSate"] = 1;
    }

    // the VIP3 gift: the one vip3giftaward item the player picked, once, at VIP 3 with totalgivejssgmoney2 recharged
    static void OnGetVip3Gift(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        JToken award = config["vip3giftaward"].FirstOrDefault(a => (int)a["itemID"] == (int)data["itemID"]);
        if (((int?)role["vip3gift"] ?? 0) > 0)
            reply["result"] = "IsGetThisAward";
        else if (((int?)role["vipLevel"] ?? 0) < 3)
            reply["result"] = "errorviplevel";
        else if (((int?)role["giveJssgMoney"] ?? 0) < (int)config["totalgivejssgmoney2"])
            reply["result"] = "errorGiveMoney";
        else if (award == null)
            reply["result"] = "erroritem";
        if ((string)reply["result"] != "ok")
            return;
        JObject item = GiveBagItem(role, (int)award["itemID"], (int)award["itemNum"]);
        role["vip3gift"] = 1;
        SaveRole(account, role);
        reply["awarditems"] = new JObject { ["items"] = new JArray(item) }.ToString(Formatting.None);
        reply["vipGiftSate"] = 1;
    }

    // a month card's day: its day's gold (MonthCard.json by card type) while it has days left, once a day
    static void OnGetMonthCardAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int type = (int)data["montycardtype"];
        JObject card = (JObject)((JArray)(role["monthcardlist"] ?? new JArray())).FirstOrDefault(c => (int)c["type"] == type);
        JToken dailyGold = JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "MonthCard.json")))[type.ToString()];
        reply["type"] = type;
        if (card == null || dailyGold == null || (int)card["durationofdate"] <= 0)
            reply["result"] = "overdue";
        else if ((int)card["awardFlag"] == 1)
            reply["result"] = "Awarded";
        if ((string)reply["result"] != "ok")
            return;
        card["awardFlag"] = 1;
        role["gold"] = ((int?)role["gold"] ?? 0) + (int)dailyGold;
        SaveRole(account, role);
        reply["gold"] = role["gold"];
    }
}
