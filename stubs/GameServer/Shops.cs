// The game-server stand-in's gold and currency shops: energy bought with gold (E14), silver notes exchanged for gold
// (E16), the timed sales that the stand-in runs none of (E6/E7).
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
}
