// The game-server stand-in's point exchange and VIP daily welfare (see Program.cs): an AnyExchangeData row's goods for its
// points (and second price), at most the row's exchangeTime a day (0: no limit; PlayerSaveInfo.dailyLimitList
// "anyExchange" [row id, taken]) from the row's level; and the welfare of the role's VIP level (VipWelfareData row of that
// level) once a day per VIP level (the day's "vipWelfare" award: the level last taken), its goods pushed as "additem";
// and the bounty and siege tokens bought for gold in the confirm window (AnyMoneyExchangeMessage).
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the save's field of each currency type as the client's Player.GetMoneyNum numbers them
    static readonly string[] moneyFields = { null, "money", "gold", "jjcMoney", "bountyMoney", "lkkitousenPoint", "luckydrawPoint",
        "armyPoint", "silvernote", "kofPoint", "groupPruchaseCoupon", "warcontribution" };

    static void OnAnyExchangeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("AnyExchangeData").FirstOrDefault(r => (int)r["id"] == (int)data["id"]);
        int n = (int)data["exchangenum"];
        if (row == null || n < 1)
        {
            reply["result"] = "nodata";
            return;
        }
        string field = moneyFields[(int)row["conchType"]], field2 = moneyFields[(int)row["conchType2"]];
        int cost = (int)row["conchNum"] * n, cost2 = (int)row["conchNum2"] * n;
        JObject atom = DailyAtom(role, "anyExchange");
        JArray taken = (JArray)((JArray)(atom["content2"] ??= new JArray())).FirstOrDefault(c => (int)c[0] == (int)row["id"]);
        int done = taken == null ? 0 : (int)taken[1];
        if ((int)role["level"] < (int)row["needLevel"])
            reply["result"] = "nolevel";
        else if ((int)row["exchangeTime"] > 0 && done + n > (int)row["exchangeTime"])
            reply["result"] = "notime";
        else if ((int)(role[field] ?? 0) < cost || (field2 != null && (int)(role[field2] ?? 0) < cost2))
            reply["result"] = "nopoint";
        if ((string)reply["result"] != "ok")
            return;
        role[field] = (int)role[field] - cost;
        if (field2 != null)
            role[field2] = (int)role[field2] - cost2;
        if (taken == null)
            ((JArray)atom["content2"]).Add(taken = new JArray(row["id"], 0));
        taken[1] = done + n;
        reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["item"], (int)row["itemNum"] * n)) }.ToString(Formatting.None);
        SaveRole(account, role);
        reply["conchType"] = row["conchType"];
        reply["conchNum"] = role[field];
        reply["conchType2"] = row["conchType2"];
        reply["conchNum2"] = field2 != null ? role[field2] : 0;
        reply["itemindex"] = row["id"];
        reply["exchangetime"] = done + n;
    }

    static void OnGetVIPWelfareMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int level = (int)(role["vipLevel"] ?? 0);
        JObject row = (JObject)Table("VipWelfareData").FirstOrDefault(r => (int)r["id"] == level);
        JObject atom = DailyAtom(role, "vipWelfare");
        if (row == null)
            reply["result"] = "viplevel";
        else if ((int)atom["award"] >= level)
            reply["result"] = "received";
        if ((string)reply["result"] != "ok")
            return;
        // the row's five awards (GiveRowAwards gives three a row: the last two given as a row of their own)
        JObject last = new JObject();
        for (int i = 0; i < 2; i++)
            foreach (string key in new[] { "awardType", "item", "num" })
                last[key + i] = row[key + (i + 3)];
        GiveRowAwards(role, row);
        GiveRowAwards(role, last);
        atom["time"] = (long)atom["time"] + 1;
        atom["award"] = level;
        SaveRole(account, role);
        for (int i = 0; i < 5; i++)
        {
            int type = (int)row["awardType" + i], id = (int)row["item" + i];
            if (type == 0)
                _ = Push(s, "additem", ((JArray)role["items"]).First(item => (int)item["id"] == id).ToString(Formatting.None));
            else if (type > 0 && FakeItem.GetFackItemByAwarkType((ENUM_EXCEL_AWARD_TYPE)type) != 0)
                _ = Push(s, "additem", new JObject { ["id"] = FakeItem.GetTrueItemID(FakeItem.GetFackItemByAwarkType((ENUM_EXCEL_AWARD_TYPE)type)), ["curNum"] = row["num" + i] }.ToString(Formatting.None));
        }
    }

    // the confirm window's token bought for gold (ExchangeOrUseMakeSurePanel: 1 a siege token 30033, 2 a bounty token 30081):
    // VIPCostData token/bounty's price of the day's next one, at most VIPAward dailyTokenLimit / dailyBountyCountLimit a day
    // (dailyLimitList "anyMoneyExchange" [type, bought])
    static void OnAnyMoneyExchangeMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int type = (int)data["exchangeType"];
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0));
        JObject atom = DailyAtom(role, "anyMoneyExchange");
        JArray bought = (JArray)((JArray)(atom["content2"] ??= new JArray())).FirstOrDefault(c => (int)c[0] == type);
        int done = bought == null ? 0 : (int)bought[1], cost = VipCost(type == 1 ? VIPCOSTTYPE.token : VIPCOSTTYPE.bounty, done);
        reply["exchangeType"] = type;
        reply["exchangeTime"] = done;
        reply["nowGold"] = role["gold"] ?? 0;
        if ((type != 1 && type != 2) || vip == null)
            reply["result"] = "nodata";
        else if (cost < 0 || done >= (int)vip[type == 1 ? "dailyTokenLimit" : "dailyBountyCountLimit"])
            reply["result"] = "notime";
        else if ((int)(role["gold"] ?? 0) < cost)
            reply["result"] = "nogold";
        if ((string)reply["result"] != "ok")
            return;
        role["gold"] = (int)role["gold"] - cost;
        if (bought == null)
            ((JArray)atom["content2"]).Add(bought = new JArray(type, 0));
        bought[1] = done + 1;
        reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, type == 1 ? 30033 : 30081, 1)) }.ToString(Formatting.None);
        SaveRole(account, role);
        reply["exchangeTime"] = done + 1;
        reply["nowGold"] = role["gold"];
    }
}
