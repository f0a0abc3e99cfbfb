// The game-server stand-in's gold and currency shops: energy bought with gold, silver notes exchanged for gold,
// the money tree, the flash sale and the discount packs.
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // what one energy purchase gives (TopPanel.GoBuyTLMakesurePanel shows 20 a purchase)
    const int boughtEnergy = 20;

    // energy for gold: VIPAward.energyTime purchases a day (daily "energyTime"), each for the gold of VIPCostData row energy (0)
    static void OnBuyEnergy(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        long bought = Daily(role, "energyTime");
        int cost = VipCost((int)VIPCOSTTYPE.energy, bought);
        if (bought >= (int)(vip["energyTime"] ?? 0)) reply["result"] = "noTimes";
        else if ((int)role["gold"] < cost) reply["result"] = "noGold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["energy"] = (int)role["energy"] + boughtEnergy;
            SetDaily(role, "energyTime", ++bought);
            SaveRole(account, role);
        }
        reply["gold"] = role["gold"];
        reply["energy"] = role["energy"];
        reply["times"] = bought;
    }

    // silver notes for gold: a PayData row of type 3 (cost: notes, num: gold)
    static void OnPaysilvernote2goldmsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("PayData").FirstOrDefault(r => (int)r["id"] == (int)data["id"] && (int)r["type"] == 3);
        if (row == null) reply["result"] = "nodata";
        else if ((int)(role["silvernote"] ?? 0) < (int)row["cost"]) reply["result"] = "nosilver";
        else
        {
            role["silvernote"] = (int)role["silvernote"] - (int)row["cost"];
            role["gold"] = (int)role["gold"] + (int)row["num"];
            SaveRole(account, role);
        }
        reply["gold"] = role["gold"];
        reply["silvernote"] = role["silvernote"] ?? 0;
        reply["vipexp"] = role["vipExp"] ?? 0;
        reply["vipLevel"] = role["vipLevel"] ?? 0;
    }

    // whether the next shake is free, and the gold of the next paid one
    static void OnBeginShakeMoneyTreeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        long toll = Daily(role, "tollMoneyTree");
        reply["free"] = Daily(role, "moneyTree") - toll < 3;
        reply["goldNum"] = VipCost((int)VIPCOSTTYPE.shakemoney, toll);
    }

    // shaking the money tree: each shake gives GameConfig.shakemoneygetmoney times the tree's level in money; three a day
    // are free (daily "moneyTree" less the paid "tollMoneyTree"), the others cost the gold of VIPCostData row shakemoney
    // and are VIPAward.moneyTree a day
    static void OnEndShakeMoneyTreeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        int n = (int)data["nums"];
        long shakes = Daily(role, "moneyTree"), toll = Daily(role, "tollMoneyTree");
        bool free = shakes - toll < 3;
        int paid = free ? n - 1 : n, cost = 0;
        for (int i = 0; i < paid; i++)
            cost += VipCost((int)VIPCOSTTYPE.shakemoney, toll + i);
        if (n != 1 && n != 10) reply["result"] = "errornum";
        else if (toll + paid > (int)(vip["moneyTree"] ?? 0)) reply["result"] = "insuffcientNum";
        else if ((int)role["gold"] < cost) reply["result"] = "insuffcientGold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["money"] = (int)role["money"] + n * (int)Config()["shakemoneygetmoney"] * (int)(role["shakemoneylevel"] ?? 1);
            if (free)
                role["freeshakemoneytreeTime"] = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            SetDaily(role, "moneyTree", shakes + n);
            SetDaily(role, "tollMoneyTree", toll + paid);
            SaveRole(account, role);
        }
        reply["money"] = role["money"];
        reply["gold"] = role["gold"];
        reply["addGold"] = 0;
        reply["lastfreetime"] = role["freeshakemoneytreeTime"] ?? 0;
        reply["shakenum"] = Daily(role, "moneyTree");
        reply["tollshakenum"] = Daily(role, "tollMoneyTree");
    }

    // the tree's next level: GameConfig.shakemoneylvupopenlv[level-1] is the role level it needs, shakemoneylvupcostgold its price
    static void OnShakeMoneyLevelUp(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        JArray open = (JArray)config["shakemoneylvupopenlv"];
        int level = (int)(role["shakemoneylevel"] ?? 1), cost = (int)config["shakemoneylvupcostgold"];
        if (level > open.Count || (int)role["level"] < (int)open[level - 1]) reply["result"] = "errorlevel";
        else if ((int)role["gold"] < cost) reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["shakemoneylevel"] = ++level;
            SaveRole(account, role);
        }
        reply["shakeLevel"] = level;
        reply["gold"] = role["gold"];
    }

    // the flash sale (FlashSaleData, its groups FlashSaleGroupData) and the discount packs (DiscountSaleData,
    // DiscountSaleGroupData): the first row's sale runs from today for as many days as the row's dates span; each group
    // sells one of its items (1: money, 2: gold, else an item) for its gold, exchangecount times a sale (the discount
    // packs: a day). The role's counts are its save's flashsaleflaglist / discountSaleFlagList, begun again (isNewData)
    // for another sale (the discount packs: another day), which saleflashkey / salediscountkey name.
    static JObject SaleRow(string kind)
    {
        return (JObject)Table(kind + "SaleData").FirstOrDefault();
    }

    static int SaleStop(JObject row)
    {
        System.Func<JToken, System.DateTime> hour = d => System.DateTime.ParseExact(d.ToString(), "yyyyMMddHH", null);
        return int.Parse(System.DateTime.UtcNow.Date.Add(hour(row["stopdate"]) - hour(row["begindate"])).ToString("yyyyMMddHH"));
    }

    // the sale's groups as the client reads them (FlashSaleGroup / DiscountSaleGroup)
    static JArray SaleGroups(string kind, JObject row)
    {
        JArray groups = Table(kind + "SaleGroupData");
        JArray list = new JArray();
        for (int i = 0; i < 10; i++)
        {
            JObject g = (JObject)groups.FirstOrDefault(r => (int)r["id"] == (int)row["groupid" + i]);
            if (g == null)
                continue;
            JObject group = new JObject { ["id"] = g["id"], ["exchangecount"] = g["exchangecount"], ["itemlist"] = new JArray() };
            foreach (string f in new[] { "consumegold", "costgold", "discount" })
                if (g[f] != null)
                    group[f] = g[f];
            for (int j = 0; j < 4; j++)
                if ((int)g["item" + j] > 0)
                    ((JArray)group["itemlist"]).Add(new JObject { ["item"] = g["item" + j], ["num"] = g["num" + j] });
            list.Add(group);
        }
        return list;
    }

    // the role's purchase counts of the sale now on (begun again for another sale), and whether they were begun again
    static JArray SaleFlags(JObject role, string kind, JObject row, out bool again)
    {
        string list = kind == "Flash" ? "flashsaleflaglist" : "discountSaleFlagList";
        string key = row["id"] + (kind == "Flash" ? "" : "/" + System.DateTime.UtcNow.ToString("yyyyMMdd"));
        again = (string)role["sale" + kind.ToLowerInvariant() + "key"] != key;
        if (again)
        {
            role[list] = new JArray();
            role["sale" + kind.ToLowerInvariant() + "key"] = key;
        }
        return (JArray)(role[list] ??= new JArray());
    }

    static void SaleInfo(string kind, Account account, JObject reply)
    {
        JObject row = SaleRow(kind);
        if (row == null)
        {
            reply["result"] = "notinfo";
            return;
        }
        JObject role = LoadRole(account.roleId);
        SaleFlags(role, kind, row, out bool again);
        SaveRole(account, role);
        reply["data"] = new JObject { ["stopdate"] = SaleStop(row), ["text"] = row["text"], ["grouplist"] = SaleGroups(kind, row) };
        reply["isNewData"] = again;
    }

    // one item of a group of the sale on (itemindex), for the group's gold, within its count
    static void SaleBuy(string kind, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = SaleRow(kind);
        JObject group = row == null ? null : (JObject)SaleGroups(kind, row).FirstOrDefault(g => (int)g["id"] == (int)data["groupid"]);
        JToken item = group?["itemlist"].ElementAtOrDefault((int)data["itemindex"]);
        JArray flags = row == null ? null : SaleFlags(role, kind, row, out _);
        JObject flag = (JObject)flags?.FirstOrDefault(f => (int)f["index"] == (int)data["groupid"]);
        int price = group == null ? 0 : (int)(group["consumegold"] ?? group["costgold"]);
        if (item == null)
            reply["result"] = "notinfo";
        else if (flag != null && (int)flag["count"] >= (int)group["exchangecount"])
            reply["result"] = "maxnum";
        else if ((int)role["gold"] < price)
            reply["result"] = kind == "Flash" ? "nogold" : "insuffcientgold";
        if ((string)reply["result"] != "ok")
        {
            reply["gold"] = role["gold"];
            return;
        }
        role["gold"] = (int)role["gold"] - price;
        JObject got;
        if ((int)item["item"] == 1 || (int)item["item"] == 2)
        {
            string field = (int)item["item"] == 1 ? "money" : "gold";
            role[field] = (int)role[field] + (int)item["num"];
            got = new JObject { ["type"] = field, ["value"] = role[field].ToString() };
        }
        else
            got = new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, (int)item["item"], (int)item["num"])) }.ToString(Newtonsoft.Json.Formatting.None) };
        if (flag == null)
            flags.Add(flag = new JObject { ["index"] = group["id"], ["count"] = 0 });
        flag["count"] = (int)flag["count"] + 1;
        SaveRole(account, role);
        reply["gold"] = role["gold"];
        reply["getitems"] = new JObject { ["getitems"] = new JArray(got) }.ToString(Newtonsoft.Json.Formatting.None);
    }

    static void OnRequesetFlashSaltMsg(Session s, Account account, JObject data, JObject reply)
    {
        SaleInfo("Flash", account, reply);
    }

    static void OnRequesetDiscountSaltMsg(Session s, Account account, JObject data, JObject reply)
    {
        SaleInfo("Discount", account, reply);
    }

    static void OnBuyIteminFlashSaltMsg(Session s, Account account, JObject data, JObject reply)
    {
        SaleBuy("Flash", account, data, reply);
    }

    static void OnBuyIteminDiscountSaltMsg(Session s, Account account, JObject data, JObject reply)
    {
        SaleBuy("Discount", account, data, reply);
    }
}
