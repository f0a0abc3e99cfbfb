// The game-server stand-in's group purchase: its window runs from today for a week. Each MultiServerPurchaseData
// row is a commodity sold for its cost times its discount in gold, less up to costcoupon of the buyer's coupons, at
// most exchangecount times a role; a purchase gives the goods and recoupon coupons. The sales of all roles are
// counted together (grouppurchase.json in the data folder): a buyer is owed the coupons of each tier (purchasenumN,
// couponN) from the one their first purchase reaches, once the count reaches it. GroupPurchaseCouponExchangeData rows
// sell coupons for gold, singleplayermaxnum times a role and maxnum times in all.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    const int groupPurchaseTiers = 4;

    static string GroupPurchaseFile()
    {
        return Path.Combine(dataFolder, "grouppurchase.json");
    }

    // {"commodities": {id: {"total", "buyers": {roleId: {"buynum", "firstawardnum", "claimed": [purchasenum]}}}},
    //  "exchanges": {id: {"total", "roles": {roleId: count}}}}
    static JObject GroupPurchases()
    {
        return File.Exists(GroupPurchaseFile()) ? JObject.Parse(File.ReadAllText(GroupPurchaseFile()))
            : new JObject { ["commodities"] = new JObject(), ["exchanges"] = new JObject() };
    }

    static JObject GroupEntry(JObject all, string kind, int id, JObject empty)
    {
        JObject list = (JObject)all[kind];
        return (JObject)(list[id.ToString()] ??= empty);
    }

    // the window as yyyyMMddHH hours of the server's time (UTC, as the client reads it): today's first hour to the same
    // hour a week on
    static (int start, int end) GroupPurchaseWindow()
    {
        DateTime today = DateTime.UtcNow.Date;
        return (int.Parse(today.ToString("yyyyMMddHH")), int.Parse(today.AddDays(7).ToString("yyyyMMddHH")));
    }

    static bool GroupPurchaseOpen()
    {
        (int start, int end) = GroupPurchaseWindow();
        int now = int.Parse(DateTime.UtcNow.ToString("yyyyMMddHH"));
        return now >= start && now < end;
    }

    // the commodity's sales as the client reads them (GroupPruchase_CommodityInfo); buyerinfo only for a role that bought
    static JObject CommodityInfo(JObject row, JObject sales, string roleId)
    {
        JObject info = new JObject { ["id"] = row["id"], ["totalsellcount"] = sales["total"], ["buyerinfo"] = null };
        JObject buyer = (JObject)sales["buyers"][roleId];
        if (buyer != null)
        {
            JArray award = new JArray();
            for (int i = 0; i < groupPurchaseTiers; i++)
            {
                int num = (int)row["purchasenum" + i];
                if (num >= (int)buyer["firstawardnum"] && num <= (int)sales["total"] && !buyer["claimed"].Any(c => (int)c == num))
                    award.Add(new JObject { ["purchasenum"] = num, ["coupon"] = row["coupon" + i] });
            }
            info["buyerinfo"] = new JObject { ["rolemongoid"] = roleId, ["buynum"] = buyer["buynum"], ["firstawardnum"] = buyer["firstawardnum"], ["award"] = award };
        }
        return info;
    }

    // the commodity asked for while the window is open, with all the sales and its own ("notdobusiness" / "notcommodity")
    static JObject Commodity(JObject data, JObject reply, out JObject all, out JObject sales)
    {
        JObject row = (JObject)Table("MultiServerPurchaseData").FirstOrDefault(r => (int)r["id"] == (int)(data["id"] ?? 0));
        all = GroupPurchases();
        sales = row == null ? null : GroupEntry(all, "commodities", (int)row["id"], new JObject { ["total"] = 0, ["buyers"] = new JObject() });
        if (!GroupPurchaseOpen())
            reply["result"] = "notdobusiness";
        else if (row == null)
            reply["result"] = "notcommodity";
        return row;
    }

    // startDay: the server's first day, so the window is read as open from today
    static void OnGetMultiServerPurchaseTimeMsg(Session s, Account account, JObject data, JObject reply)
    {
        (int start, int end) = GroupPurchaseWindow();
        reply["startDay"] = 1;
        reply["startTime"] = start;
        reply["endTime"] = end;
    }

    static void OnRequestCommodityMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject row = Commodity(data, reply, out _, out JObject sales);
        if ((string)reply["result"] == "ok")
            reply["commodityInfo"] = CommodityInfo(row, sales, account.roleId);
    }

    static void OnBuyCommodityMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject row = Commodity(data, reply, out JObject all, out JObject sales);
        if ((string)reply["result"] != "ok")
            return;
        JObject role = LoadRole(account.roleId);
        JObject buyer = (JObject)sales["buyers"][account.roleId];
        int coupons = (int)(role["groupPruchaseCoupon"] ?? 0);
        int paidCoupons = Math.Min((int)row["costcoupon"], coupons);
        int price = (int)((int)row["cost"] * (float)row["discount"]) - paidCoupons;
        if (buyer != null && (int)buyer["buynum"] >= (int)row["exchangecount"])
            reply["result"] = "buymaxnum";
        else if ((int)role["gold"] < price)
            reply["result"] = "nogold";
        if ((string)reply["result"] != "ok")
        {
            reply["gold"] = role["gold"];
            return;
        }
        sales["total"] = (int)sales["total"] + 1;
        if (buyer == null)
        {
            // the first tier this purchase reaches (none beyond the last)
            int first = Enumerable.Range(0, groupPurchaseTiers).Select(i => (int)row["purchasenum" + i]).Where(n => n >= (int)sales["total"]).DefaultIfEmpty(int.MaxValue).Min();
            sales["buyers"][account.roleId] = buyer = new JObject { ["buynum"] = 0, ["firstawardnum"] = first, ["claimed"] = new JArray() };
        }
        buyer["buynum"] = (int)buyer["buynum"] + 1;
        role["gold"] = (int)role["gold"] - price;
        role["groupPruchaseCoupon"] = coupons - paidCoupons + (int)row["recoupon"];
        JArray got = new JArray(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["itemid"], (int)row["itemnum"])) }.ToString(Formatting.None) });
        if ((int)row["recoupon"] > 0)
            got.Add(new JObject { ["type"] = "groupPruchaseCoupon", ["value"] = role["groupPruchaseCoupon"].ToString() });
        File.WriteAllText(GroupPurchaseFile(), all.ToString());
        SaveRole(account, role);
        reply["commodityInfo"] = CommodityInfo(row, sales, account.roleId);
        reply["gold"] = role["gold"];
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }

    // a tier's coupons, once, for a buyer owed them
    static void OnGetCouponMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject row = Commodity(data, reply, out JObject all, out JObject sales);
        if ((string)reply["result"] != "ok")
            return;
        JObject role = LoadRole(account.roleId);
        JToken owed = ((JArray)CommodityInfo(row, sales, account.roleId)["buyerinfo"]?["award"])?.FirstOrDefault(a => (int)a["purchasenum"] == (int)data["purchasenum"]);
        if (owed == null)
            reply["result"] = "noaward";
        else
        {
            ((JArray)sales["buyers"][account.roleId]["claimed"]).Add(owed["purchasenum"]);
            role["groupPruchaseCoupon"] = (int)(role["groupPruchaseCoupon"] ?? 0) + (int)owed["coupon"];
            File.WriteAllText(GroupPurchaseFile(), all.ToString());
            SaveRole(account, role);
        }
        reply["groupPruchaseCoupon"] = role["groupPruchaseCoupon"] ?? 0;
    }

    static JObject CouponExchange(JObject all, JObject row)
    {
        return GroupEntry(all, "exchanges", (int)row["id"], new JObject { ["total"] = 0, ["roles"] = new JObject() });
    }

    static void OnRequestGroupPruchaseCouponExchangeListMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject all = GroupPurchases();
        reply["exchangeInfos"] = new JArray(Table("GroupPurchaseCouponExchangeData").Select(r =>
        {
            JObject done = CouponExchange(all, (JObject)r);
            return new JObject { ["id"] = r["id"], ["selfexchangenum"] = done["roles"][account.roleId] ?? 0, ["exchangenum"] = done["total"] };
        }));
    }

    static void OnGroupPruchaseCouponExchangeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject row = (JObject)Table("GroupPurchaseCouponExchangeData").FirstOrDefault(r => (int)r["id"] == (int)(data["id"] ?? 0));
        JObject role = LoadRole(account.roleId);
        JObject all = GroupPurchases();
        JObject done = row == null ? null : CouponExchange(all, row);
        int self = done == null ? 0 : (int)(done["roles"][account.roleId] ?? 0);
        if (!GroupPurchaseOpen())
            reply["result"] = "notdobusiness";
        else if (row == null)
            reply["result"] = "nodata";
        else if (self >= (int)row["singleplayermaxnum"] || (int)done["total"] >= (int)row["maxnum"])
            reply["result"] = "nonum";
        else if ((int)role["gold"] < (int)row["gold"])
            reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - (int)row["gold"];
            role["groupPruchaseCoupon"] = (int)(role["groupPruchaseCoupon"] ?? 0) + (int)row["coupon"];
            done["total"] = (int)done["total"] + 1;
            done["roles"][account.roleId] = ++self;
            File.WriteAllText(GroupPurchaseFile(), all.ToString());
            SaveRole(account, role);
            reply["newInfo"] = new JObject { ["totalexchangenum"] = done["total"], ["singleexchangenum"] = self };
        }
        reply["gold"] = role["gold"];
        reply["groupPruchaseCoupon"] = role["groupPruchaseCoupon"] ?? 0;
    }
}
