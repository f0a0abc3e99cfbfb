// Server stand-in: campaign stages (sceneType 1) and boss come-on bosses (sceneType 2) end with the stage end message.
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // a won campaign stage costs its energy (SceneInfoData), one of its passes and one of the day's campaign runs
    // (VIPAward dailycampaigncount + bought runs); the first win moves the campaign progress on and gives the stage's gold
    static void CampaignEnd(Account account, JObject data, JObject reply)
    {
        int id = (int)data["sceneID"];
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        JObject scene = (JObject)Table("CampaignSceneData").FirstOrDefault(r => (int)r["id"] == id);
        JObject row = (JObject)Table("SceneInfoData").FirstOrDefault(r => (int)r["id"] == id);
        reply["sceneID"] = id;
        reply["items"] = "";
        if (role == null || scene == null || row == null || id > (int)role["campaignProgerss"] + 1 || (int)scene["needScenePass"] > (int)role["mainProgerss"])
        {
            reply["result"] = "nodata";
            return;
        }
        JArray infos = (JArray)(role["sceneInfos"] ??= new JArray());
        JObject info = (JObject)infos.FirstOrDefault(i => (int)i["id"] == id);
        JObject vip = (JObject)Table("VIPAward").First(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0));
        Regain(role);
        if ((int)data["victory"] != 1) reply["result"] = "fail";
        else if ((int)role["energy"] < (int)row["energy"]) reply["result"] = "noenergy";
        else if (info != null && (int)info["passNum"] <= 0 || Daily(role, "passCampaign") >= (int)vip["dailycampaigncount"] + Daily(role, "dailyBuyCampaign")) reply["result"] = "notimes";
        else
        {
            if (info == null)
            {
                infos.Add(info = new JObject { ["id"] = id, ["passNum"] = (int)row["passtimes"], ["starIndex"] = 0, ["intraday_buy_count"] = 0 });
            }
            info["passNum"] = (int)info["passNum"] - 1;
            Spend(role, "energy", (int)row["energy"]);
            SetDaily(role, "passCampaign", Daily(role, "passCampaign") + 1);
            if (id > (int)role["campaignProgerss"])
            {
                role["campaignProgerss"] = id;
                role["gold"] = (int)role["gold"] + (int)scene["gold"];
            }
            SaveRole(account, role);
        }
        reply["energy"] = role["energy"];
        reply["money"] = role["money"];
        reply["mainProgerss"] = role["mainProgerss"];
        reply["passNum"] = info != null ? info["passNum"] : row["passtimes"];
        reply["starIndex"] = info != null ? info["starIndex"] : 0;
    }

    // the bosses that have come: one for each cleared campaign stage that has a BossComeonData row; the killed ones are kept
    static void OnRequestBossComeonInfo(Session s, Account account, JObject data, JObject reply)
    {
        if (account == null || account.roleId == "")
        {
            reply["result"] = "nodata";
            return;
        }
        JObject role = LoadRole(account.roleId);
        reply["bossComeonList"] = new JArray(Table("BossComeonData").Where(r => (int)r["campaignid"] <= (int)role["campaignProgerss"]).Select(r => r["id"]));
        reply["bossComeonKilledList"] = role["bossComeonKilledList"] ?? new JArray();
    }

    // a won boss stage (BossComeonSceneData) costs its energy, marks its boss killed and gives its items (itemNum*1 to itemNum*2 each)
    static void BossComeOnEnd(Account account, JObject data, JObject reply)
    {
        int id = (int)data["sceneID"];
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        JObject scene = (JObject)Table("BossComeonSceneData").FirstOrDefault(r => (int)r["id"] == id);
        JArray killed = role == null ? null : (JArray)(role["bossComeonKilledList"] ??= new JArray());
        JObject boss = role == null ? null : (JObject)Table("BossComeonData").FirstOrDefault(r => (int)r["sceneid"] == id && (int)r["campaignid"] <= (int)role["campaignProgerss"] && !killed.Any(k => (int)k == (int)r["id"]));
        reply["sceneID"] = id;
        reply["items"] = "";
        if (boss == null || scene == null)
        {
            reply["result"] = "nodata";
            return;
        }
        Regain(role);
        if ((int)data["victory"] != 1) reply["result"] = "fail";
        else if ((int)role["energy"] < (int)scene["energy"]) reply["result"] = "noenergy";
        else
        {
            Spend(role, "energy", (int)scene["energy"]);
            killed.Add(boss["id"]);
            JArray bag = (JArray)(role["items"] ??= new JArray());
            JArray got = new JArray();
            for (int i = 0; i < 3; i++)
            {
                int itemId = (int)scene["itemID" + i];
                if (itemId <= 0) continue;
                JObject item = (JObject)bag.FirstOrDefault(b => (int)b["id"] == itemId);
                if (item == null) bag.Add(item = new JObject { ["id"] = itemId, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
                item["curNum"] = (int)item["curNum"] + new System.Random().Next((int)scene["itemNum" + i + "1"], (int)scene["itemNum" + i + "2"] + 1);
                got.Add(item);
            }
            reply["items"] = new JObject { ["items"] = got }.ToString(Formatting.None);
            SaveRole(account, role);
        }
        reply["energy"] = role["energy"];
        reply["money"] = role["money"];
        reply["mainProgerss"] = role["mainProgerss"];
    }

    // one more campaign run today, for gold (VIPCostData row VIPCOSTTYPE.buycampaign), up to the VIP level's dailybuycampaigncount
    static void OnBuyCampaignTimesMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        if (role == null)
        {
            reply["result"] = "nodata";
            return;
        }
        reply["result"] = BuyDaily(account, role, "dailyBuyCampaign", VIPCOSTTYPE.buycampaign, "dailybuycampaigncount", "notimes");
        reply["gold"] = role["gold"];
        reply["times"] = Daily(role, "dailyBuyCampaign");
    }

    // buys one more of a daily behaviour for gold: "ok", the VIP level's limit reached (full), or "nogold"
    static string BuyDaily(Account account, JObject role, string name, VIPCOSTTYPE costType, string vipLimit, string full)
    {
        long bought = Daily(role, name);
        int cost = VipCost((int)costType, bought);
        if (bought >= (int)Table("VIPAward").First(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0))[vipLimit]) return full;
        if ((int)role["gold"] < cost) return "nogold";
        role["gold"] = (int)role["gold"] - cost;
        SetDaily(role, name, bought + 1);
        SaveRole(account, role);
        return "ok";
    }

    // the price of the (index+1)-th purchase: the first tier whose grade is above index, else the last tier
    static int VipCost(int type, long index)
    {
        JObject row = (JObject)Table("VIPCostData").FirstOrDefault(r => (int)r["id"] == type);
        int cost = 0;
        for (int i = 0; row != null && row["grade" + i] != null && (int)row["grade" + i] != -1; i++)
        {
            cost = (int)row["cost" + i];
            if (index < (int)row["grade" + i]) break;
        }
        return row == null ? 999999 : cost;
    }

    // the role's count of a daily behaviour (PlayerSaveInfo.dailyLimitList)
    static long Daily(JObject role, string name)
    {
        JToken atom = ((JArray)(role["dailyLimitList"] ?? new JArray())).FirstOrDefault(a => (string)a["behaviorName"] == name);
        return atom == null ? 0 : (long)atom["time"];
    }

    static void SetDaily(JObject role, string name, long times)
    {
        JArray list = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject atom = (JObject)list.FirstOrDefault(a => (string)a["behaviorName"] == name);
        if (atom == null)
        {
            list.Add(atom = new JObject { ["behaviorName"] = name, ["award"] = 0 });
        }
        atom["time"] = times;
    }
}
