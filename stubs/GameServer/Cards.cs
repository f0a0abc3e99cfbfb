// Server stand-in logic for the cards: advancing (CardAdvLevel), awakening (CardAwakeData), training (CardLevel's
// ceilings, GameConfig's train materials), god weapons (godweaponData, godweaponIntensifyData, godweaponStarData),
// destiny skills (DestinyData, DestinyLevelData) and titles (TitleAttrData). A card's stones are its scraps (ItemData
// type 100 whose icon is the card).
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly Random cardRandom = new Random();

    static JObject Config()
    {
        return JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(versionFolder, "..", "..", "Tables", "GameConfig.json")));
    }

    // a had card of the role, in its card bag or a card slot
    static JObject OwnCard(JObject role, string mongodbID)
    {
        JObject card = FindItem(role, mongodbID, out JArray list, "cardBagItems", "equipItems");
        return card != null && (bool)(card["haveCard"] ?? true) ? card : null;
    }

    static int ItemCount(JObject role, int id)
    {
        return id == 0 ? 0 : ((JArray)(role["items"] ?? new JArray())).Where(i => (int)i["id"] == id).Sum(i => Math.Max(1, (int)i["curNum"]));
    }

    // takes num pieces of item id from the bag (the client takes the same from its bag)
    static void TakeItems(JObject role, int id, int num)
    {
        foreach (JObject item in ((JArray)role["items"]).Where(i => (int)i["id"] == id).ToList())
        {
            if (num <= 0)
                break;
            int take = Math.Min(num, Math.Max(1, (int)item["curNum"]));
            num -= take;
            item["curNum"] = (int)item["curNum"] - take;
            if ((int)item["curNum"] <= 0)
                item.Remove();
        }
    }

    static int ScrapOf(int cardID)
    {
        JToken scrap = Table("ItemData").FirstOrDefault(r => (int)r["itemType"] == 100 && (int)r["icon"] == cardID);
        return scrap != null ? (int)scrap["id"] : 0;
    }

    // GameConfig's factor for the card's star (card_adv_factor, card_awake_factor)
    static double StarFactor(JObject config, string key, JObject cardRow)
    {
        JToken f = ((JArray)(config[key] ?? new JArray())).FirstOrDefault(x => (int)x["star"] == (int)cardRow["star"]);
        return f != null ? (double)f["factor"] : 1.0;
    }

    // advancing a card: the next CardAdvLevel row's card level, stones, strengthening stones (30003) and money
    static void OnCardAdvLevelUpMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject card = OwnCard(role, (string)data["mongoID"]);
        JObject cardRow = card == null ? null : (JObject)Table("CardData").FirstOrDefault(r => (int)r["id"] == (int)card["id"]);
        int adv = card == null ? 0 : (int)(card["cardAdvLevel"] ?? 0);
        JObject next = (JObject)Table("CardAdvLevel").FirstOrDefault(r => (int)r["level"] == adv + 1);
        if (cardRow == null || next == null || adv >= (int)cardRow["advLevelMax"])
        {
            reply["result"] = "maxadvlevel";
            return;
        }
        double factor = StarFactor(Config(), "card_adv_factor", cardRow);
        int stones = (int)((int)next["stoneNum"] * factor), stuff = (int)((int)next["stuffNum"] * factor), money = (int)((int)next["money"] * factor);
        int scrap = ScrapOf((int)card["id"]);
        if ((int)card["cardLevel"] < (int)next["levelLimit"]) reply["result"] = "levelError";
        else if (ItemCount(role, 30003) < stuff) reply["result"] = "stuffError";
        else if (ItemCount(role, scrap) < stones) reply["result"] = "stoneError";
        else if ((int)role["money"] < money) reply["result"] = "moneyError";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, 30003, stuff);
        TakeItems(role, scrap, stones);
        role["money"] = (int)role["money"] - money;
        card["cardAdvLevel"] = adv + 1;
        card["intensifyCost"] = (int)(card["intensifyCost"] ?? 0) + money;
        SaveRole(account, role);
        reply["mongodbID"] = card["mongodbID"];
        reply["advLevel"] = adv + 1;
        reply["money"] = role["money"];
        reply["stoneNum"] = stones;
        reply["stuffNum"] = stuff;
    }

    // awakening a card that can awaken (CardData canAwake): the next CardAwakeData row's card level, awakening pills
    // (30007), stones and money
    static void OnCardAwakeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject card = OwnCard(role, (string)data["mongoID"]);
        JObject cardRow = card == null ? null : (JObject)Table("CardData").FirstOrDefault(r => (int)r["id"] == (int)card["id"]);
        int level = card == null ? 0 : (int)(card["cardSkillLevel"] ?? 0);
        JObject next = (JObject)Table("CardAwakeData").FirstOrDefault(r => (int)r["level"] == level + 1);
        if (cardRow == null || next == null || !(bool)cardRow["canAwake"])
        {
            reply["result"] = "maxadvlevel";
            return;
        }
        double factor = StarFactor(Config(), "card_awake_factor", cardRow);
        int stones = (int)((int)next["stoneNum"] * factor), stuff = (int)((int)next["stuffNum"] * factor), money = (int)((int)next["money"] * factor);
        int scrap = ScrapOf((int)card["id"]);
        if ((int)card["cardLevel"] < (int)next["levelLimit"]) reply["result"] = "levelError";
        else if (ItemCount(role, 30007) < stuff) reply["result"] = "stuffError";
        else if (ItemCount(role, scrap) < stones) reply["result"] = "stoneError";
        else if ((int)role["money"] < money) reply["result"] = "moneyError";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, 30007, stuff);
        TakeItems(role, scrap, stones);
        role["money"] = (int)role["money"] - money;
        card["cardSkillLevel"] = level + 1;
        SaveRole(account, role);
        reply["mongodbID"] = card["mongodbID"];
        reply["skillLevel"] = level + 1;
        reply["money"] = role["money"];
        reply["stoneNum"] = stones;
        reply["stuffNum"] = stuff;
    }

    static readonly string[] trainKeys = { "trainHP", "trainATK", "trainPDEF", "trainMDEF" };
    static readonly string[] trainLevelKeys = { "hp", "atk", "pdef", "mdef" };

    // training a card: type 0 costs trainBaseStuffNum of trainStuffID, type 1 also trainSoulStoneNum of its stones
    // (trainSoulStuffNum material) and rolls no loss. Each attribute moves by up to a tenth of the card level's
    // ceiling, kept within 0..ceiling; the roll waits in the save (cardTrain) until it is applied.
    static void OnCardTrainMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        JObject card = OwnCard(role, (string)data["mongodbID"]);
        int type = (int)data["type"];
        if (card == null)
        {
            reply["result"] = "nocard";
            return;
        }
        JObject ceiling = (JObject)Table("CardLevel").FirstOrDefault(r => (int)r["level"] == (int)card["cardLevel"]);
        int stuff = type == 1 ? (int)config["trainSoulStuffNum"] : (int)config["trainBaseStuffNum"];
        int stones = type == 1 ? (int)config["trainSoulStoneNum"] : 0;
        int scrap = ScrapOf((int)card["id"]);
        if (ceiling == null || (int)card["cardLevel"] < (int)(config["openCardFeedLevel"] ?? 0)) reply["result"] = "cardlevelerror";
        else if (ItemCount(role, (int)config["trainStuffID"]) < stuff) reply["result"] = "nostuffnum";
        else if (ItemCount(role, scrap) < stones) reply["result"] = "nostonenum";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, (int)config["trainStuffID"], stuff);
        TakeItems(role, scrap, stones);
        JObject roll = new JObject { ["mongodbID"] = card["mongodbID"] };
        for (int i = 0; i < 4; i++)
        {
            int max = (int)ceiling[trainKeys[i]], had = (int)(card[trainKeys[i]] ?? 0);
            int step = Math.Max(1, max / 10);
            int change = cardRandom.Next(type == 1 ? 0 : -step / 2, step + 1);
            roll[trainLevelKeys[i]] = Math.Max(-had, Math.Min(max - had, change));
        }
        role["cardTrain"] = roll;
        card["trainCost1"] = (int)(card["trainCost1"] ?? 0) + stuff;
        card["trainCost2"] = (int)(card["trainCost2"] ?? 0) + stones;
        SaveRole(account, role);
        foreach (string key in trainLevelKeys)
            reply[key] = roll[key];
        reply["stuffNum"] = stuff;
        reply["stoneNum"] = stones;
    }

    // keeping the waiting roll: the card's trained attributes become their sums
    static void OnCardTrainApplyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject roll = role["cardTrain"] as JObject;
        JObject card = roll == null ? null : OwnCard(role, (string)roll["mongodbID"]);
        if (roll == null)
        {
            reply["result"] = "nosavetraininfo";
            return;
        }
        if (card == null)
        {
            reply["result"] = "nocard";
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            card[trainKeys[i]] = (int)(card[trainKeys[i]] ?? 0) + (int)roll[trainLevelKeys[i]];
            reply[trainLevelKeys[i]] = card[trainKeys[i]];
        }
        role.Remove("cardTrain");
        SaveRole(account, role);
        reply["mongodbID"] = card["mongodbID"];
    }
}
