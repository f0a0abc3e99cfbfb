// Server stand-in logic for the recharge-based welfare (see Program.cs): the first-recharge and VIP3 gifts (GameConfig
// totalgivejssgmoney1/2, vipgiftaward, vip3giftaward), the month cards' day's gold and the recharge and spending rebates
// (BuyGoldAwardInfo, CostGoldAwardInfo; the award group each event runs is in Events.json beside the server).
// Nothing here is paid: the role's recharge (giveJssgMoney), VIP level and cards are what the save already holds.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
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
        JArray items = new JArray(config["vipgiftaward"].Select(a => AddItem(role, (int)a["itemID"], (int)a["itemNum"])));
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
        JObject item = AddItem(role, (int)award["itemID"], (int)award["itemNum"]);
        role["vip3gift"] = 1;
        SaveRole(account, role);
        reply["awarditems"] = new JObject { ["items"] = new JArray(item) }.ToString(Formatting.None);
        reply["vipGiftSate"] = 1;
    }

    // a month card's day: its day's gold (Events.json by card type) while it has days left, once a day
    static void OnGetMonthCardAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int type = (int)data["montycardtype"];
        JObject card = (JObject)((JArray)(role["monthcardlist"] ?? new JArray())).FirstOrDefault(c => (int)c["type"] == type);
        JToken dailyGold = Events()["monthCardDailyGold"][type.ToString()];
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

    // the server's event settings (Events.json beside the server)
    static JObject Events()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Events.json")));
    }

    // a rebate event's rows: its award group (Events.json) in the table, open from today for a week
    static void RebateInfo(Account account, string table, string ev, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int group = (int)Events()["rebateGroups"][ev];
        if (!Table(table).Any(r => (int)r["awardgroup"] == group))
        {
            reply["result"] = "noinfo";
            return;
        }
        reply["awardgroup"] = group;
        reply["startdate"] = int.Parse(System.DateTime.Today.ToString("yyyyMMdd")) * 100;
        reply["enddate"] = int.Parse(System.DateTime.Today.AddDays(7).ToString("yyyyMMdd")) * 100;
        reply["finishFlag"] = (int?)role[ev + "finishflag"] ?? 0;
        reply["getFlag"] = (int?)role[ev + "getflag"] ?? 0;
    }

    // a rebate row's award, once: a single recharge's row when its bit of the role's finish flag is set, an
    // accumulated one when the role's recharged or spent gold (the finish flag) reaches its costnum
    static void RebateClaim(Account account, string table, string ev, bool accumulated, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int group = (int)Events()["rebateGroups"][ev];
        JToken row = Table(table).FirstOrDefault(r => (int)r["id"] == (int)data["awardID"] && (int)r["awardgroup"] == group && (int)r["index"] == (int)data["index"]);
        int finish = (int?)role[ev + "finishflag"] ?? 0, got = (int?)role[ev + "getflag"] ?? 0;
        if (row == null || (accumulated ? finish < (int)row["costnum"] : (finish & 1 << (int)row["index"]) == 0))
            reply["result"] = "notfinish";
        else if ((got & 1 << (int)row["index"]) != 0)
            reply["result"] = "haveget";
        if ((string)reply["result"] != "ok")
        {
            reply["gold"] = role["gold"];
            return;
        }
        JArray items = new JArray(), given = new JArray();
        for (int i = 0; i < 4; i++)
        {
            int what = (int)row["item" + i], num = (int)row["num" + i];
            string field = what == 1 ? "money" : what == 2 ? "gold" : null;
            if (what <= 0 || num <= 0)
                continue;
            if (field != null)
            {
                role[field] = (int)role[field] + num;
                given.Add(new JObject { ["type"] = field, ["value"] = role[field].ToString() });
            }
            else
                items.Add(AddItem(role, what, num));
        }
        if (items.Count > 0)
            given.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = items }.ToString(Formatting.None) });
        role[ev + "getflag"] = got | 1 << (int)row["index"];
        SaveRole(account, role);
        reply[ev + "getflag"] = role[ev + "getflag"];
        reply["getitems"] = new JObject { ["getitems"] = given }.ToString(Formatting.None);
        reply["gold"] = role["gold"];
    }

    static void OnRequestBuyGoldSingleAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateInfo(account, "BuyGoldAwardInfo", "buygoldsingleaward", reply); }
    static void OnRequestBuyGoldAccumulateAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateInfo(account, "BuyGoldAwardInfo", "buygoldaccumulateaward", reply); }
    static void OnRequestCostGoldDailyAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateInfo(account, "CostGoldAwardInfo", "costgolddailyaward", reply); }
    static void OnRequestCostGoldAccumulateAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateInfo(account, "CostGoldAwardInfo", "costgoldaccumulateaward", reply); }
    static void OnGetBuyGoldSingleAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateClaim(account, "BuyGoldAwardInfo", "buygoldsingleaward", false, data, reply); }
    static void OnGetBuyGoldAccumulateAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateClaim(account, "BuyGoldAwardInfo", "buygoldaccumulateaward", true, data, reply); }
    static void OnGetCostGoldDailyAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateClaim(account, "CostGoldAwardInfo", "costgolddailyaward", true, data, reply); }
    static void OnGetCostGoldAccumulateAwardMsg(Session s, Account account, JObject data, JObject reply) { RebateClaim(account, "CostGoldAwardInfo", "costgoldaccumulateaward", true, data, reply); }

    // the first-pay pack's gift (Events.json firstPayGiftGold): once the pack is the role's (firstpaygift 1), taken once
    static void OnGetFirstPayGift(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["gold"] = role["gold"];
        if (((int?)role["firstpaygift"] ?? 0) != 1)
            reply["result"] = "noFirsrpayGift";
        else if (((int?)role["getfirstpaygiftDate"] ?? 0) > 0)
            reply["result"] = "haveget";
        if ((string)reply["result"] != "ok")
            return;
        System.DateTime today = System.DateTime.Today;
        role["getfirstpaygiftDate"] = int.Parse(today.ToString("yyyyMMdd"));
        role["gold"] = (int)role["gold"] + (int)Events()["firstPayGiftGold"];
        SaveRole(account, role);
        reply["gold"] = role["gold"];
        reply["year"] = today.Year;
        reply["month"] = today.Month;
        reply["day"] = today.Day;
    }
}
