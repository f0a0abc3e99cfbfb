// The game-server stand-in's gold and currency shops: energy bought with gold (E14), silver notes exchanged for gold
// (E16), the money tree (E15), the timed sales that the stand-in runs none of (E6/E7).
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
            role["money"] = (int)role["money"] + n * (int)GameConfig()["shakemoneygetmoney"] * (int)(role["shakemoneylevel"] ?? 1);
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
        JObject config = GameConfig();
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

    // the flash sale and the discount packs: the stand-in runs no sale, which the client reads as "notinfo" (no shop cell)
    static void OnRequesetFlashSaltMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = "notinfo";
    }

    static void OnRequesetDiscountSaltMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = "notinfo";
    }
}
