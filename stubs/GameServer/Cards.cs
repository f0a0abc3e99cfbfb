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

    // learning a destiny skill's next level (DestinyLevelData): the role's level (destiny_open_level), the skill of the
    // kind shown, below its levelMax, the skill it needs at its level, the level's destiny stuff (destiny_stuff_id)
    static void OnDestinyLevelUpMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        int id = (int)data["destinyId"], type = (int)data["destinyType"];
        JObject skill = (JObject)Table("DestinyData").FirstOrDefault(r => (int)r["id"] == id);
        JArray kinds = (JArray)(role["destinyList"] ??= new JArray());
        Func<int, int> levelOf = d => (int)(kinds.SelectMany(k => k["destinyInfoList"]).FirstOrDefault(i => (int)i["destinyId"] == d)?["destinyLevel"] ?? 0);
        int level = levelOf(id);
        JArray levels = Table("DestinyLevelData");
        JObject next = (JObject)levels.FirstOrDefault(r => (int)r["destinyId"] == id && (int)r["destinyLevel"] == level + 1);
        JObject first = (JObject)levels.FirstOrDefault(r => (int)r["destinyId"] == id && (int)r["destinyLevel"] == 1);
        int stuffID = (int)config["destiny_stuff_id"];
        if ((int)role["level"] < (int)(config["destiny_open_level"] ?? 0)) reply["result"] = "playerlevelerror";
        else if (skill == null || first == null) reply["result"] = "destinyiderror";
        else if ((int)skill["destinyType"] != type) reply["result"] = "destinytypeerror";
        else if (next == null || level >= (int)skill["levelMax"]) reply["result"] = "destinylevelerror";
        else if ((int)first["needDestiny"] > 0 && levelOf((int)first["needDestiny"]) < (int)first["needDestinyLevel"]) reply["result"] = "needdestinyerror";
        else if (ItemCount(role, stuffID) < (int)next["stuffNum"]) reply["result"] = "stufferror";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, stuffID, (int)next["stuffNum"]);
        JObject kind = (JObject)kinds.FirstOrDefault(k => (int)k["destinyType"] == type);
        if (kind == null)
            kinds.Add(kind = new JObject { ["destinyType"] = type, ["destinyInfoList"] = new JArray() });
        JObject info = (JObject)kind["destinyInfoList"].FirstOrDefault(i => (int)i["destinyId"] == id);
        if (info == null)
            ((JArray)kind["destinyInfoList"]).Add(info = new JObject { ["destinyId"] = id });
        info["destinyLevel"] = level + 1;
        SaveRole(account, role);
        reply["destinyId"] = id;
        reply["destinyLevel"] = level + 1;
        reply["costStuffNum"] = next["stuffNum"];
    }

    // resetting every destiny skill for destiny_reset_cost gold: the stuff spent on their levels comes back
    static void OnDestinyResetMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        JArray kinds = (JArray)(role["destinyList"] ?? new JArray());
        JArray levels = Table("DestinyLevelData");
        if (kinds.Count == 0) reply["result"] = "destinyerror";
        else if ((int)role["gold"] < (int)config["destiny_reset_cost"]) reply["result"] = "golderror";
        if ((string)reply["result"] != "ok")
            return;
        int back = kinds.SelectMany(k => k["destinyInfoList"]).Sum(i => levels.Where(r => (int)r["destinyId"] == (int)i["destinyId"] && (int)r["destinyLevel"] <= (int)i["destinyLevel"]).Sum(r => (int)r["stuffNum"]));
        int stuffID = (int)config["destiny_stuff_id"];
        JArray bag = (JArray)(role["items"] ??= new JArray());
        JObject stuff = (JObject)bag.FirstOrDefault(i => (int)i["id"] == stuffID);
        if (stuff == null)
            bag.Add(stuff = new JObject { ["id"] = stuffID, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
        stuff["curNum"] = (int)stuff["curNum"] + back;
        role["gold"] = (int)role["gold"] - (int)config["destiny_reset_cost"];
        role["destinyList"] = new JArray();
        SaveRole(account, role);
        reply["gold"] = role["gold"];
        reply["items"] = new JObject { ["items"] = new JArray(stuff) }.ToString(Formatting.None);
    }

    // wearing an earned title (titlelist, TitleAttrData): it becomes the one worn
    static void OnUseTitleMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int id = (int)data["id"];
        if (!((JArray)(role["titlelist"] ?? new JArray())).Any(t => (int)t == id) || !Table("TitleAttrData").Any(r => (int)r["id"] == id))
        {
            reply["result"] = "notitle";
            return;
        }
        role["titleEquipList"] = new JArray(id);
        SaveRole(account, role);
        reply["equiptitleIDs"] = role["titleEquipList"];
    }

    // a had card's god weapon (CardData godweaponID, godweaponData) as the role keeps it (godweaponBag), a new one not yet woken
    static JObject GodWeapon(JObject role, JObject data, out JObject row)
    {
        int id = (int)data["godweaponid"], cardID = (int)data["cardid"];
        JObject cardRow = (JObject)Table("CardData").FirstOrDefault(r => (int)r["id"] == cardID);
        row = (JObject)Table("godweaponData").FirstOrDefault(r => (int)r["id"] == id);
        bool had = ((JArray)(role["cardBagItems"] ?? new JArray())).Concat((JArray)(role["equipItems"] ?? new JArray())).Any(c => (int)c["id"] == cardID && (bool)(c["haveCard"] ?? true));
        if (row == null || cardRow == null || (int)cardRow["godweaponID"] != id || !had)
            return null;
        JArray bag = (JArray)(role["godweaponBag"] ??= new JArray());
        JObject weapon = (JObject)bag.FirstOrDefault(w => (int)w["id"] == id);
        if (weapon == null)
            bag.Add(weapon = new JObject { ["id"] = id, ["activeState"] = 0, ["quality"] = row["quality"], ["starLevel"] = 0, ["intensifyExp"] = 0, ["consumeStuffs"] = new JArray() });
        return weapon;
    }

    static void OnRequestGetWeaponInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject weapon = GodWeapon(LoadRole(account.roleId), data, out JObject row);
        if (weapon == null)
            reply["result"] = "errorNoGodWeapon";
        else
            reply["godWeaponinfo"] = weapon;
    }

    // waking a god weapon: its activeStuffNum of activeStuffID; castinfo tells what is left
    static void OnRequsetActiveGodWeaponMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject weapon = GodWeapon(role, data, out JObject row);
        if (weapon == null) reply["result"] = "errorNoGodWeapon";
        else if ((int)weapon["activeState"] == 1) reply["result"] = "errorIsActive";
        else if (ItemCount(role, (int)row["activeStuffID"]) < (int)row["activeStuffNum"]) reply["result"] = "errorNoActiveStuff";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, (int)row["activeStuffID"], (int)row["activeStuffNum"]);
        weapon["activeState"] = 1;
        SaveRole(account, role);
        reply["godWeaponinfo"] = weapon;
        reply["castinfo"] = new JArray(new JObject { ["castID"] = row["activeStuffID"], ["castNum"] = ItemCount(role, (int)row["activeStuffID"]) });
    }

    // intensifying a woken god weapon with up to five stones (30142-30144, GameConfig's exp each): their exp, paid at
    // godWeaponInsentifyFactor money an exp point, up to twice the card's level in intensify levels
    static void OnRequsetIntensifyGodWeaponMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        JObject weapon = GodWeapon(role, data, out JObject row);
        int[] stones = { 30142, 30143, 30144 };
        int[] nums = { (int)data["stuffLowNum"], (int)data["stuffMidNum"], (int)data["stuffhighNum"] };
        int[] exps = { (int)config["godWeaponInsentifyExp_Low"], (int)config["godWeaponInsentifyExp_Middle"], (int)config["godWeaponInsentifyExp_High"] };
        int exp = nums[0] * exps[0] + nums[1] * exps[1] + nums[2] * exps[2];
        int money = (int)(exp * (double)config["godWeaponInsentifyFactor"]);
        int cardLevel = weapon == null ? 0 : ((JArray)role["cardBagItems"]).Concat((JArray)(role["equipItems"] ?? new JArray())).Where(c => (int)c["id"] == (int)data["cardid"]).Max(c => (int)c["cardLevel"]);
        int level = weapon == null ? 0 : Table("godweaponIntensifyData").Count(r => (int)r["quality"] == (int)weapon["quality"] && (int)r["exp"] <= (int)weapon["intensifyExp"]);
        if (weapon == null) reply["result"] = "errorNoGodWeapon";
        else if ((int)weapon["activeState"] != 1) reply["result"] = "errorNoActive";
        else if (level >= cardLevel * 2) reply["result"] = "errorIntensifyLevel";
        else if (nums.Any(n => n < 0) || nums.Sum() == 0 || nums.Sum() > 5) reply["result"] = "errorMaxStuffNum";
        else if (Enumerable.Range(0, 3).Any(k => ItemCount(role, stones[k]) < nums[k])) reply["result"] = "errorNoStuff";
        else if ((int)role["money"] < money) reply["result"] = "errorNoMeony";
        if ((string)reply["result"] != "ok")
            return;
        JArray cast = new JArray();
        for (int k = 0; k < 3; k++)
        {
            TakeItems(role, stones[k], nums[k]);
            if (nums[k] > 0)
                cast.Add(new JObject { ["castID"] = stones[k], ["castNum"] = ItemCount(role, stones[k]) });
        }
        role["money"] = (int)role["money"] - money;
        weapon["intensifyExp"] = (int)weapon["intensifyExp"] + exp;
        for (int k = 0; k < 3; k++)
            Consumed(weapon, stones[k], nums[k]);
        Consumed(weapon, 1, money);
        SaveRole(account, role);
        cast.Add(new JObject { ["castID"] = 1, ["castNum"] = role["money"] });
        reply["godWeaponinfo"] = weapon;
        reply["castinfo"] = cast;
    }

    // a star more for a woken god weapon (godweaponStarData of its quality, next star): its intensify level (needlevel),
    // castItemNum1 of castItemID1, castItemNum2 of the weapon's activeStuffID and castItemNum3 money
    static void OnRequsetUpStarGodWeaponMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject weapon = GodWeapon(role, data, out JObject row);
        JObject next = weapon == null ? null : (JObject)Table("godweaponStarData").FirstOrDefault(r => (int)r["quality"] == (int)weapon["quality"] && (int)r["star"] == (int)weapon["starLevel"] + 1);
        int level = weapon == null ? 0 : Table("godweaponIntensifyData").Count(r => (int)r["quality"] == (int)weapon["quality"] && (int)r["exp"] <= (int)weapon["intensifyExp"]);
        if (weapon == null) reply["result"] = "errorNoGodWeapon";
        else if ((int)weapon["activeState"] != 1) reply["result"] = "errorNoActive";
        else if (next == null || (int)weapon["starLevel"] >= 5) reply["result"] = "errorMaxStar";
        else if (level < (int)next["needlevel"]) reply["result"] = "errorLevel";
        else if (ItemCount(role, (int)next["castItemID1"]) < (int)next["castItemNum1"] || ItemCount(role, (int)row["activeStuffID"]) < (int)next["castItemNum2"]
            || (int)role["money"] < (int)next["castItemNum3"]) reply["result"] = "errorNoStuff";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, (int)next["castItemID1"], (int)next["castItemNum1"]);
        TakeItems(role, (int)row["activeStuffID"], (int)next["castItemNum2"]);
        role["money"] = (int)role["money"] - (int)next["castItemNum3"];
        weapon["starLevel"] = (int)weapon["starLevel"] + 1;
        Consumed(weapon, (int)next["castItemID1"], (int)next["castItemNum1"]);
        Consumed(weapon, (int)row["activeStuffID"], (int)next["castItemNum2"]);
        Consumed(weapon, 1, (int)next["castItemNum3"]);
        SaveRole(account, role);
        reply["godWeaponinfo"] = weapon;
        reply["castinfo"] = new JArray(new JObject { ["castID"] = next["castItemID1"], ["castNum"] = ItemCount(role, (int)next["castItemID1"]) },
            new JObject { ["castID"] = row["activeStuffID"], ["castNum"] = ItemCount(role, (int)row["activeStuffID"]) }, new JObject { ["castID"] = 1, ["castNum"] = role["money"] });
    }

    // what a god weapon's intensifying and stars took (consumeStuffs; castID 1 money), given back when it is recast
    static void Consumed(JObject weapon, int id, int num)
    {
        if (num <= 0)
            return;
        JArray stuffs = (JArray)(weapon["consumeStuffs"] ??= new JArray());
        JObject stuff = (JObject)stuffs.FirstOrDefault(c => (int)c["castID"] == id);
        if (stuff == null)
            stuffs.Add(stuff = new JObject { ["castID"] = id, ["castNum"] = 0, ["use"] = 0 });
        stuff["castNum"] = (int)stuff["castNum"] + num;
    }

    // gives back what the weapon took (and, resolved, what it resolves into: godweaponData resolveGetNum of resolveGetId,
    // or of money for resolveGetType 1); castinfo tells the new totals
    static JArray GiveBack(JObject role, JObject weapon, JObject row, bool resolve)
    {
        JArray bag = (JArray)(role["items"] ??= new JArray());
        JArray back = new JArray(((JArray)weapon["consumeStuffs"]).Where(c => (int)(c["use"] ?? 0) != 1));
        if (resolve && (int)row["resolveGetNum"] > 0)
            back.Add(new JObject { ["castID"] = (int)row["resolveGetType"] == 1 ? 1 : (int)row["resolveGetId"], ["castNum"] = row["resolveGetNum"] });
        JArray totals = new JArray();
        foreach (JToken stuff in back)
        {
            int id = (int)stuff["castID"];
            if (id == 1)
            {
                role["money"] = (int)role["money"] + (int)stuff["castNum"];
                continue;
            }
            JObject item = (JObject)bag.FirstOrDefault(i => (int)i["id"] == id);
            if (item == null)
                bag.Add(item = new JObject { ["id"] = id, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
            item["curNum"] = (int)item["curNum"] + (int)stuff["castNum"];
        }
        foreach (int id in back.Select(c => (int)c["castID"]).Where(id => id != 1).Distinct())
            totals.Add(new JObject { ["castID"] = id, ["castNum"] = ItemCount(role, id) });
        totals.Add(new JObject { ["castID"] = 1, ["castNum"] = role["money"] });
        weapon["consumeStuffs"] = new JArray();
        weapon["intensifyExp"] = 0;
        weapon["starLevel"] = 0;
        return totals;
    }

    // recasting a god weapon above intensify level 1: back to level 0 and no star, still woken, what it took given back
    static void OnRequsetRebornGodWeaponMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject weapon = GodWeapon(role, data, out JObject row);
        if (weapon == null) reply["result"] = "errorNoGodWeapon";
        else if ((int)weapon["activeState"] != 1 || (int)weapon["intensifyExp"] == 0) reply["result"] = "errorNoActive";
        if ((string)reply["result"] != "ok")
            return;
        reply["castinfo"] = GiveBack(role, weapon, row, false);
        SaveRole(account, role);
        reply["godWeaponinfo"] = weapon;
    }

    // resolving a woken god weapon of intensify level 1 at most: it sleeps again, what it took comes back with what it
    // resolves into
    static void OnRequsetReSolveGodWeaponMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject weapon = GodWeapon(role, data, out JObject row);
        int level = weapon == null ? 0 : Table("godweaponIntensifyData").Count(r => (int)r["quality"] == (int)weapon["quality"] && (int)r["exp"] <= (int)weapon["intensifyExp"]);
        if (weapon == null) reply["result"] = "errorNoGodWeapon";
        else if ((int)weapon["activeState"] != 1 || level > 1) reply["result"] = "errorNoActive";
        if ((string)reply["result"] != "ok")
            return;
        reply["castinfo"] = GiveBack(role, weapon, row, true);
        weapon["activeState"] = 0;
        SaveRole(account, role);
        reply["godWeaponinfo"] = weapon;
    }
}
