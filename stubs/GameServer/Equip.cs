// Server stand-in logic for the equipment windows: intensifying (GameConfig item_AddMoneyC1..C4 by the piece's
// star, itemStarC1..C7), refining (EquipRefine's stones by star, GameConfig itemRefineC1..C4, C9), forging stars
// (QuenchStarExpData's stuff and exp) and composing (ComposeStuff recipes, stones into the next stone).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly Random equipRandom = new Random();

    // a piece of equipment of the role (bag or slots) with its ItemData row
    static JObject OwnEquip(JObject role, string mongodbID, out JObject row)
    {
        JObject item = FindItem(role, mongodbID, out JArray list, "items", "equipItems");
        row = item == null ? null : (JObject)Table("ItemData").FirstOrDefault(r => (int)r["id"] == (int)item["id"]);
        return row != null && (int)row["itemType"] >= 0 && (int)row["itemType"] <= 5 ? item : null;
    }

    static float Conf(JObject config, string key)
    {
        return (float)(config[key] ?? 0);
    }

    // the price of the next intensify level (as EquipIntensifyPanel.GetIntensifyNeedMoney reckons it)
    static int IntensifyPrice(JObject config, int baseLevel, int star)
    {
        float c1 = Conf(config, "item_AddMoneyC1"), c2 = Conf(config, "item_AddMoneyC2"), c3 = Conf(config, "item_AddMoneyC3"), c4 = Conf(config, "item_AddMoneyC4");
        float level = baseLevel;
        float factor = star >= 2 && star <= 7 ? Conf(config, "itemStarC" + (star - 1)) : Conf(config, "itemStarC7");
        return (int)((c1 * (float)Math.Pow(c2, level / 2) / (1 + (float)Math.Pow(c2, 0.5f)) + level * (c3 / 4 + 0.5f) + level * level * c4 / 8) * factor);
    }

    // intensifying n times at most (one for the single button): each time the price of the level reached; a lucky
    // strike (one in ten) gives two levels; never past twice the role's level
    static int Intensify(Account account, JObject data, JObject reply, int times, out int crit)
    {
        crit = 0;
        JObject role = LoadRole(account.roleId);
        JObject item = OwnEquip(role, (string)data["mongodbID"], out JObject row);
        if (item == null)
        {
            reply["result"] = "noitem";
            return 0;
        }
        JObject config = Config();
        int level = (int)(item["baseLevel"] ?? 0), max = (int)role["level"] * 2, money = (int)role["money"], done = 0;
        if (level >= max)
            reply["result"] = "levelError";
        else if (money < IntensifyPrice(config, level, (int)row["star"]))
            reply["result"] = "moneyError";
        if ((string)reply["result"] != "ok")
            return 0;
        while (done < times && level < max && money >= IntensifyPrice(config, level, (int)row["star"]))
        {
            int price = IntensifyPrice(config, level, (int)row["star"]);
            money -= price;
            item["intensifyCost"] = (int)(item["intensifyCost"] ?? 0) + price;
            bool lucky = equipRandom.Next(10) == 0 && level + 2 <= max;
            crit += lucky ? 1 : 0;
            level += lucky ? 2 : 1;
            done++;
        }
        item["baseLevel"] = level;
        role["money"] = money;
        SaveRole(account, role);
        reply["mongodbID"] = item["mongodbID"];
        reply["baseLevelNum"] = level;
        reply["money"] = money;
        return done;
    }

    static void OnEpuipIntensifyMsg(Session s, Account account, JObject data, JObject reply)
    {
        Intensify(account, data, reply, 1, out int crit);
    }

    // the series: up to nine times while the gold lasts
    static void OnEquipSequenceIntensifyMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["num"] = Intensify(account, data, reply, 9, out int crit);
        reply["crit"] = crit;
    }

    // refining: EquipRefine's row of the refine level gives the stones by the piece's star (4-8: item1..item5), the
    // price is GameConfig's itemRefineC1..C4, C9 of the next level; never past the role's level
    static void OnEpuipRefineMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject item = OwnEquip(role, (string)data["mongodbID"], out JObject row);
        int adv = item == null ? 0 : (int)(item["advLevel"] ?? 0), star = row == null ? 0 : (int)row["star"];
        JObject refine = (JObject)Table("EquipRefine").FirstOrDefault(r => (int)r["id"] == adv);
        if (item == null || refine == null || star < 4 || star > 8 || (int)row["advAttr0"] == -1)
        {
            reply["result"] = "norefine";
            return;
        }
        JObject config = Config();
        float level = adv + 1;
        int price = (int)((Conf(config, "itemRefineC1") * (float)Math.Pow(Conf(config, "itemRefineC2"), level) + level * Conf(config, "itemRefineC3")
            + (float)Math.Pow(level, 2) * Conf(config, "itemRefineC4")) * Conf(config, "itemRefineC9"));
        int stuff = (int)refine["item" + (star - 3)], num = (int)refine["num" + (star - 3)];
        if (adv >= (int)role["level"]) reply["result"] = "levelError";
        else if (ItemCount(role, stuff) < num) reply["result"] = "stuffError";
        else if ((int)role["money"] < price) reply["result"] = "moneyError";
        if ((string)reply["result"] != "ok")
            return;
        TakeItems(role, stuff, num);
        role["money"] = (int)role["money"] - price;
        item["advLevel"] = adv + 1;
        item["intensifyCost"] = (int)(item["intensifyCost"] ?? 0) + price;
        SaveRole(account, role);
        reply["mongodbID"] = item["mongodbID"];
        reply["advLevelNum"] = adv + 1;
        reply["money"] = role["money"];
        reply["stuffNum"] = num;
        reply["stuffExcelID"] = stuff;
    }

    // the stars a forging exp reaches (QuenchStarExpData: id is the star, exp the total that reaches it)
    static int ForgedStars(JArray exps, int exp)
    {
        return exps.Count(r => (int)r["exp"] <= exp);
    }

    // forging a star n times at most: each time the next star's stuff (castType1 1: money, 2: gold, else the item
    // castItemID1) for oneUpExp, twice as much on a lucky strike (one in five); six-star pieces stop at three stars,
    // finer ones at five. Answers false with the reply's result when not even one forging can be paid.
    static bool Forge(Account account, JObject data, JObject reply, int times, out JObject item, out List<(int id, int left)> paid, out int crits)
    {
        paid = new List<(int, int)>();
        crits = 0;
        JObject role = LoadRole(account.roleId);
        item = OwnEquip(role, (string)data["id"], out JObject row);
        JArray exps = Table("QuenchStarExpData");
        if (item == null || (int)row["star"] < 6 || (int)row["id"] / 10000 != 1 || exps.Count == 0)
        {
            reply["result"] = "noequip";
            return false;
        }
        if ((int)role["level"] < (int)(Config()["equipAddStar_open_level"] ?? 0))
        {
            reply["result"] = "levelError";
            return false;
        }
        int max = (int)row["star"] == 6 ? 3 : 5;
        int exp = (int)(item["auenchexp"] ?? 0), top = (int)exps.First(r => (int)r["id"] == Math.Min(max, exps.Count))["exp"];
        JArray spent = JArray.Parse((string)item["auenchcastinfo"] ?? "[]");
        for (int done = 0; done < times && exp < top; done++)
        {
            JObject next = (JObject)exps.First(r => (int)r["id"] == ForgedStars(exps, exp) + 1);
            int kind = (int)next["castType1"], num = (int)next["castNum1"];
            string key = kind == 1 ? "money" : kind == 2 ? "gold" : null;
            int id = kind == 1 ? 1 : kind == 2 ? 2 : (int)next["castItemID1"];
            int have = key != null ? (int)role[key] : ItemCount(role, id);
            if (have < num)
            {
                if (done == 0)
                    reply["result"] = "noItemnum";
                break;
            }
            if (key != null)
                role[key] = have - num;
            else
                TakeItems(role, id, num);
            paid.Add((id, have - num));
            JObject cast = (JObject)spent.FirstOrDefault(c => (int)c["castID"] == id);
            if (cast == null)
                spent.Add(cast = new JObject { ["castID"] = id, ["castNum"] = 0 });
            cast["castNum"] = (int)cast["castNum"] + num;
            bool lucky = equipRandom.Next(5) == 0;
            crits += lucky ? 1 : 0;
            exp = Math.Min(top, exp + (int)next["oneUpExp"] * (lucky ? 2 : 1));
        }
        if (exp >= top && paid.Count == 0)
            reply["result"] = "maxstar";
        if ((string)reply["result"] != "ok")
            return false;
        item["auenchexp"] = exp;
        item["auenchcastinfo"] = spent.ToString(Newtonsoft.Json.Formatting.None);
        SaveRole(account, role);
        reply["exp"] = exp;
        reply["castinfo"] = item["auenchcastinfo"];
        return true;
    }

    static void OnStartAuenchStarMsg(Session s, Account account, JObject data, JObject reply)
    {
        if (!Forge(account, data, reply, 1, out JObject item, out List<(int id, int left)> paid, out int crits))
            return;
        reply["castid"] = paid[0].id;
        reply["castcurcount"] = paid[0].left;
        reply["isCratical"] = crits > 0 ? "True" : "False";
        reply["seleteMod"] = data["seleteMod"];
    }

    // five forgings at once: what is left of each stuff paid
    static void OnStartAuenchStarSomeTimesMsg(Session s, Account account, JObject data, JObject reply)
    {
        if (!Forge(account, data, reply, 5, out JObject item, out List<(int id, int left)> paid, out int crits))
            return;
        reply["castlist"] = new JArray(paid.GroupBy(p => p.id).Select(g => new JObject { ["castID"] = g.Key, ["castNum"] = g.Last().left }));
        reply["hitnum"] = crits;
    }

    // composing five pieces of one star: their ComposeStuff points are the chance in a hundred of a piece one star
    // finer (a recipe of that star, or a luck of 100 at this star, makes it sure); else a piece of the same star, the
    // star's luck (GameConfig epuipcomposeluckpoint) and the star's lkkitousen points (composeequipfailgivelkkitousenPoint)
    static void OnComposeItemMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JArray items = Table("ItemData");
        List<JObject> stuff = ((JArray)data["composeStuffIDs"] ?? new JArray()).Select(id => FindItem(role, (string)id, out JArray list, "items")).ToList();
        List<JObject> rows = stuff.Select(st => st == null ? null : (JObject)items.FirstOrDefault(r => (int)r["id"] == (int)st["id"])).ToList();
        string recipeID = (string)data["recipemongoid"] ?? "-1";
        JObject recipe = recipeID == "-1" ? null : FindItem(role, recipeID, out JArray bag, "items");
        JObject recipeRow = recipe == null ? null : (JObject)items.FirstOrDefault(r => (int)r["id"] == (int)recipe["id"]);
        if (stuff.Count != 5 || stuff.Distinct().Count() != 5 || rows.Any(r => r == null || (int)r["itemType"] < 0 || (int)r["itemType"] > 5)
            || (recipeID != "-1" && (recipeRow == null || (int)recipeRow["itemType"] != 33)))
        {
            reply["result"] = "itemtypeError";
            return;
        }
        int star = (int)rows[0]["star"];
        Func<int, List<JToken>> pieces = st => items.Where(r => (int)r["itemType"] >= 0 && (int)r["itemType"] <= 5 && (int)r["star"] == st).ToList();
        if (rows.Any(r => (int)r["star"] != star) || (recipeRow != null && (int)recipeRow["star"] != star + 1) || pieces(star + 1).Count == 0)
        {
            reply["result"] = "itemstarError";
            return;
        }
        JArray lucks = (JArray)(role["equipcompose_luckpointlist"] ??= new JArray());
        JObject luck = (JObject)lucks.FirstOrDefault(l => (int)l["star"] == star);
        JArray composeStuff = Table("ComposeStuff");
        int points = rows.Sum(r => (int)(composeStuff.FirstOrDefault(c => (int)c["itemid"] == (int)r["id"])?["point"] ?? 0));
        bool sure = recipe != null || (luck != null && (int)luck["luckpoint"] >= 100);
        bool won = sure || equipRandom.Next(100) < points;
        List<JToken> choice = pieces(won ? star + 1 : star);
        JToken made = choice[equipRandom.Next(choice.Count)];
        foreach (JObject st in stuff)
            st.Remove();
        if (recipe != null)
            TakeItems(role, (int)recipe["id"], 1);
        if (!won)
        {
            JObject config = Config();
            if (luck == null)
                lucks.Add(luck = new JObject { ["star"] = star, ["luckpoint"] = 0 });
            luck["luckpoint"] = (int)luck["luckpoint"] + (int)(((JArray)config["epuipcomposeluckpoint"]).FirstOrDefault(l => (int)l["star"] == star)?["luckpoint"] ?? 0);
            role["lkkitousenPoint"] = (int)(role["lkkitousenPoint"] ?? 0) + (int)(config["composeequipfailgivelkkitousenPoint"]?["star" + star] ?? 0);
        }
        else if (recipe == null && luck != null && (int)luck["luckpoint"] >= 100)
            luck["luckpoint"] = 0;
        JObject piece = new JObject { ["id"] = made["id"], ["mongodbID"] = NewId(), ["curNum"] = 1, ["panelPos"] = -1 };
        ((JArray)role["items"]).Add(piece);
        SaveRole(account, role);
        reply["items"] = new JObject { ["items"] = new JArray(piece) }.ToString(Newtonsoft.Json.Formatting.None);
        reply["lkkitousenPoint"] = role["lkkitousenPoint"] ?? 0;
    }

    // composing soul stones: five of a stack of one star make a stone one star finer (a soul stone of that star);
    // a stone of ComposeStuff group 8 or more succeeds one time in nine unless a recipe of that star is given, which
    // then goes too. All at once: as many fives as the stack and the recipes allow.
    static void ComposeStones(Account account, JObject data, JObject reply, bool all)
    {
        JObject role = LoadRole(account.roleId);
        JArray items = Table("ItemData");
        JObject stack = FindItem(role, (string)data["stonemongoid"], out JArray bag, "items");
        JObject row = stack == null ? null : (JObject)items.FirstOrDefault(r => (int)r["id"] == (int)stack["id"]);
        string recipeID = (string)data["recipemongoid"] ?? "-1";
        JObject recipe = recipeID == "-1" ? null : FindItem(role, recipeID, out bag, "items");
        JObject recipeRow = recipe == null ? null : (JObject)items.FirstOrDefault(r => (int)r["id"] == (int)recipe["id"]);
        if (row == null || (int)row["itemType"] != 34 || (recipeID != "-1" && (recipeRow == null || (int)recipeRow["itemType"] != 33)) || (all && recipe == null))
        {
            reply["result"] = "itemtypeError";
            return;
        }
        int star = (int)row["star"];
        List<JToken> finer = items.Where(r => (int)r["itemType"] == 34 && (int)r["star"] == star + 1).ToList();
        if (finer.Count == 0 || (recipeRow != null && (int)recipeRow["star"] != star + 1))
        {
            reply["result"] = "itemstarError";
            return;
        }
        int times = all ? Math.Min((int)stack["curNum"] / 5, ItemCount(role, (int)recipe["id"])) : 1;
        if ((int)stack["curNum"] < 5)
        {
            reply["result"] = "itemtypeError";
            return;
        }
        JToken group = Table("ComposeStuff").FirstOrDefault(c => (int)c["itemid"] == (int)row["id"])?["groupid"];
        JObject made = null;
        for (int n = 0; n < times; n++)
        {
            bool won = recipe != null || group == null || (int)group < 8 || equipRandom.Next(9) == 0;
            if (won)
                made = AddItem(role, (int)finer[equipRandom.Next(finer.Count)]["id"], 1);
        }
        stack["curNum"] = (int)stack["curNum"] - 5 * times;
        if ((int)stack["curNum"] <= 0)
            stack.Remove();
        if (recipe != null)
            TakeItems(role, (int)recipe["id"], times);
        SaveRole(account, role);
        reply["stone"] = (int)stack["curNum"] > 0 ? stack : null;
        reply["money"] = role["money"];
        reply["items"] = new JObject { ["items"] = made != null ? new JArray(made) : new JArray() }.ToString(Newtonsoft.Json.Formatting.None);
        reply["lkkitousenPoint"] = role["lkkitousenPoint"] ?? 0;
        if (all)
            reply["composeNum"] = times;
    }

    static void OnComposeStoneMsg(Session s, Account account, JObject data, JObject reply)
    {
        ComposeStones(account, data, reply, false);
    }

    static void OnComposeAllStoneMsg(Session s, Account account, JObject data, JObject reply)
    {
        ComposeStones(account, data, reply, true);
    }
}
