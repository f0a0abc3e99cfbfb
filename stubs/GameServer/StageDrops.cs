using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// a story stage's drops: entering rolls the stage's drop bag (SceneInfoData.dropBag -> DropBagData, fixed items) for the
// enemies to drop; a won end puts them in the bag and reports them, and pays the stage's money and exp
public static partial class GameServer
{
    static readonly Dictionary<string, JArray> stageDrops = new Dictionary<string, JArray>();

    static string RollStageDrops(Account account, JObject row)
    {
        JObject bag = (JObject)Table("DropBagData").FirstOrDefault(r => (int)r["id"] == ((int?)row["dropBag"] ?? 0));
        JArray items = new JArray();
        for (int i = 0; bag != null && i < 10; i++)
            if ((int?)bag["type" + i] == 1)
                items.Add(new JObject { ["id"] = bag["itemid" + i], ["curNum"] = new System.Random().Next((int)bag["minnum" + i], (int)bag["maxnum" + i] + 1) });
        stageDrops[account.roleId] = items;
        return new JObject { ["items"] = items }.ToString(Formatting.None);
    }

    static string GiveStageDrops(Account account, JObject role)
    {
        stageDrops.Remove(account.roleId, out JArray items);
        return new JObject { ["items"] = new JArray((items ?? new JArray()).Select(i => AddItem(role, (int)i["id"], (int)i["curNum"]))) }.ToString(Formatting.None);
    }

    // a won stage's money and exp by the role's level, as the client reckons them (Player.GetSceneDropMoney, GetSceneExp from
    // GameConfig sceneMoneyC1-C8, sceneExpC5-C8 and the PlayerLevel row); the exp raises the role and its cards in slots 6-9
    static int StagePay(JObject role)
    {
        JObject c = Config();
        int n = (int)role["level"];
        float F(string key) => (float)(c[key] ?? 0);
        float money = SceneMoney(role);
        JToken level = Table("PlayerLevel").FirstOrDefault(r => (int)r["id"] == n);
        int exp = level == null ? 0 : (int)((int)level["exp"] * (F("sceneExpC5") * System.Math.Pow(F("sceneExpC6"), n - 1) + F("sceneExpC7") * System.Math.Pow(F("sceneExpC8"), n - 1)));
        role["money"] = (int)role["money"] + (int)money;
        GainExp(role, exp);
        return exp;
    }

    static float SceneMoney(JObject role)
    {
        JObject c = Config();
        int n = (int)role["level"];
        float F(string key) => (float)(c[key] ?? 0);
        return (float)((F("sceneMoneyC1") * System.Math.Pow(F("sceneMoneyC2"), n) + n * F("sceneMoneyC3") + n * n * F("sceneMoneyC4"))
            * (F("sceneMoneyC5") * System.Math.Pow(F("sceneMoneyC6"), n - 1) + F("sceneMoneyC7") * System.Math.Pow(F("sceneMoneyC8"), n - 1)));
    }

    // the role's exp, then the same exp for each card in slots 6-9 up to its and the role's level (Player.GetExp, Card.GetExp:
    // a level's exp is what leaving it needs)
    static void GainExp(JObject role, int exp)
    {
        if ((int)role["level"] < (int)(Config()["player_max_level"] ?? 100))
        {
            (int level, int held) = Raise(Table("PlayerLevel"), "id", (int)role["level"], (int)(role["exp"] ?? 0), exp, int.MaxValue);
            role["level"] = level;
            role["exp"] = held;
        }
        foreach (JObject card in ((JArray)(role["equipItems"] ?? new JArray())).Cast<JObject>().Where(i => (int)i["panelPos"] >= 6 && (int)i["panelPos"] <= 9))
        {
            int top = System.Math.Min((int)Table("CardData").First(r => (int)r["id"] == (int)card["id"])["levelMax"], (int)role["level"]);
            (int level, int held) = Raise(Table("CardLevel"), "level", (int)card["cardLevel"], (int)(card["cardExp"] ?? 0), exp, top);
            card["cardLevel"] = level;
            card["cardExp"] = level >= top ? 0 : held;
        }
    }

    static (int level, int held) Raise(JArray table, string key, int level, int held, int exp, int top)
    {
        held += exp;
        for (JToken need; level < top && (need = table.FirstOrDefault(r => (int)r[key] == level)) != null && held >= (int)need["exp"]; level++)
            held -= (int)need["exp"];
        return (level, held);
    }

    // buying a stage's passes again once they are used up: the VIP level's buyscenecount a stage a day, priced by VIPCostData
    // row resetscene by the stage's purchases today
    static void OnAddSceneCountMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject info = (JObject)((JArray)(role["sceneInfos"] ?? new JArray())).FirstOrDefault(i => (int)i["id"] == (int)data["sceneid"]);
        JToken row = Table("SceneInfoData").FirstOrDefault(r => (int)r["id"] == (int)data["sceneid"]);
        JToken vip = Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0));
        int bought = info == null ? 0 : (int)(info["intraday_buy_count"] ?? 0), cost = VipCost((int)VIPCOSTTYPE.resetscene, bought);
        reply["newgold"] = role["gold"];
        if (info == null || row == null) reply["result"] = "notfound";
        else if ((int)info["passNum"] > 0) reply["result"] = "have";
        else if (bought >= (int)(vip?["buyscenecount"] ?? 0)) reply["result"] = "MaxCount";
        else if ((int)role["gold"] < cost) reply["result"] = "insuffcientgold";
        if ((string)reply["result"] != "ok")
            return;
        role["gold"] = (int)role["gold"] - cost;
        info["passNum"] = row["passtimes"];
        info["intraday_buy_count"] = bought + 1;
        SaveRole(account, role);
        reply["sceneinfo"] = info;
        reply["newgold"] = role["gold"];
    }
}
