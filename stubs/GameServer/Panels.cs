// Server stand-in logic for the panels' requests (see Program.cs): equipment, exp books, smelting, recasting, card rebirth
// and decomposing, sweeps.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // an item of the role's bags (items, cardBagItems) or slots (equipItems) by its id, with the list holding it
    static JObject FindItem(JObject role, string mongodbID, out JArray list, params string[] bags)
    {
        foreach (string bag in bags)
        {
            list = (JArray)(role[bag] ??= new JArray());
            JObject item = (JObject)list.FirstOrDefault(i => (string)i["mongodbID"] == mongodbID);
            if (item != null)
                return item;
        }
        list = null;
        return null;
    }

    // putting on: the bag's piece goes to the slot, the piece that was there back to the same bag
    static void OnPlayerChangeEquipMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject on = FindItem(role, (string)data["putOnEquipMoneodbID"], out JArray bag, "items", "cardBagItems");
        JObject off = FindItem(role, (string)data["tackOffEquipMongodbID"], out JArray equips, "equipItems");
        if (on == null)
        {
            reply["result"] = "noitem";
            return;
        }
        on.Remove();
        on["panelPos"] = data["putOnEquippanelPos"];
        ((JArray)role["equipItems"]).Add(on);
        if (off != null)
        {
            off.Remove();
            off["panelPos"] = -1;
            bag.Add(off);
        }
        SaveRole(account, role);
        reply["putOnEquipMoneodbID"] = on["mongodbID"];
        reply["putOnEquippanelPos"] = on["panelPos"];
        reply["tackOffEquipMongodbID"] = off != null ? off["mongodbID"] : "-1";
    }

    // taking off: the slot's piece goes back to its bag (cards, slots 6-9, to the card bag)
    static void OnPlayerTackOffEquipMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject off = FindItem(role, (string)data["tackOffEquipMongodbID"], out JArray equips, "equipItems");
        if (off == null)
        {
            reply["result"] = "noitem";
            return;
        }
        off.Remove();
        int pos = (int)off["panelPos"];
        off["panelPos"] = -1;
        ((JArray)(role[pos >= 6 && pos <= 9 ? "cardBagItems" : "items"] ??= new JArray())).Add(off);
        SaveRole(account, role);
        reply["tackOffEquipMongodbID"] = off["mongodbID"];
    }

    // selling a bag item: its ItemData sell price per piece
    static void OnPlayerSellItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject item = FindItem(role, (string)data["sellItemMongodbID"], out JArray bag, "items");
        JObject row = item == null ? null : (JObject)Table("ItemData").FirstOrDefault(r => (int)r["id"] == (int)item["id"]);
        if (row == null)
        {
            reply["result"] = "noitem";
            return;
        }
        item.Remove();
        role["money"] = (int)role["money"] + (int)row["sell"] * Math.Max(1, (int)item["curNum"]);
        SaveRole(account, role);
        reply["money"] = role["money"];
        reply["sellItemMongodbID"] = item["mongodbID"];
    }

    // using bag items (SpecialUseItem): exp books (type 0) give a card their exp, levelled by CardLevel up to the
    // card's and the role's level
    static void OnUseSpecialuseitemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject param = (JObject)data["param"];
        JObject role = LoadRole(account.roleId);
        JObject item = FindItem(role, (string)param["itemmongoid"], out JArray bag, "items");
        JObject row = item == null ? null : (JObject)Table("SpecialUseItem").FirstOrDefault(r => (int)r["id"] == (int)item["id"]);
        JObject card = FindItem(role, (string)param["cardmongoid"], out JArray cards, "cardBagItems", "equipItems");
        if (row != null && (int)row["type"] == 6)
        {
            UseSelectBox(account, role, item, row, param, reply);
            return;
        }
        int use = int.Parse((string)param["usenum"]);
        if (row != null && (int)row["type"] == 5 && (int)item["curNum"] >= use)
        {
            UseEnergyItem(account, role, item, row, use, reply);
            return;
        }
        if (row == null || (int)item["curNum"] < use || (int)row["type"] != 0 || card == null)
        {
            reply["result"] = "notfounditem";
            return;
        }
        item["curNum"] = (int)item["curNum"] - use;
        if ((int)item["curNum"] == 0)
            item.Remove();
        int max = Math.Min((int)Table("CardData").First(r => (int)r["id"] == (int)card["id"])["levelMax"], (int)role["level"]);
        int level = (int)card["cardLevel"], exp = (int)card["cardExp"] + (int)row["num"] * use;
        JArray levels = Table("CardLevel");
        for (JToken need; level < max && (need = levels.FirstOrDefault(r => (int)r["level"] == level)) != null && exp >= (int)need["exp"]; level++)
            exp -= (int)need["exp"];
        card["cardLevel"] = level;
        card["cardExp"] = level >= max ? 0 : exp;
        SaveRole(account, role);
        reply["type"] = row["type"];
        reply["num"] = use;
    }

    // sweeping a cleared stage: each pass costs the stage's energy (SceneInfoData) and one of its passes of the day;
    // below the config's sweep VIP level the stage needs its three stars. Each pass pays as a fought win: the stage's
    // drop bag rolled into the bag, its money and exp.
    static void OnQuickPassScene(Session s, Account account, JObject data, JObject reply)
    {
        int id = (int)data["sceneID"];
        JObject role = LoadRole(account.roleId);
        JObject row = (JObject)Table("SceneInfoData").FirstOrDefault(r => (int)r["id"] == id);
        JObject info = (JObject)((JArray)(role["sceneInfos"] ?? new JArray())).FirstOrDefault(i => (int)i["id"] == id);
        JObject config = Config();
        int count = Math.Min((int)data["count"], info == null ? 0 : (int)info["passNum"]);
        Regain(role);
        if (row == null || info == null || (int)role["mainProgerss"] < id) reply["result"] = "needpass";
        else if ((int)(role["vipLevel"] ?? 0) < (int)(config["saodanglv"] ?? 0) && System.Numerics.BitOperations.PopCount((uint)(int)info["starIndex"] & 7) < 3) reply["result"] = "passstarinsufficient";
        else if ((int)role["level"] < (int)row["limitLevel"]) reply["result"] = "limitlevel";
        else if (count < 1) reply["result"] = "notimes";
        else if ((int)role["energy"] < (int)row["energy"] * count) reply["result"] = "noenergy";
        if ((string)reply["result"] != "ok")
            return;
        Spend(role, "energy", (int)row["energy"] * count);
        info["passNum"] = (int)info["passNum"] - count;
        SetDaily(role, "passPost", Daily(role, "passPost") + count);
        HolidayStagesPassed(account, role, count);
        JArray passes = new JArray();
        for (int i = 0; i < count; i++)
        {
            int money = (int)role["money"];
            RollStageDrops(account, row);
            JArray items = (JArray)JObject.Parse(GiveStageDrops(account, role))["items"];
            int exp = StagePay(role);
            passes.Add(new JObject { ["items"] = items, ["drops"] = new JArray(), ["money"] = (int)role["money"] - money, ["addExp"] = exp });
        }
        SaveRole(account, role);
        reply["newEnergy"] = role["energy"];
        reply["passNum"] = info["passNum"];
        reply["money"] = role["money"];
        reply["passResult"] = passes;
    }

    // smelting bag equipment that was never raised: each piece gives its ItemData value in lkkitousen points
    static void OnSmeltItemMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JArray table = Table("ItemData");
        List<JObject> pieces = data["itemmongoids"].Select(id => FindItem(role, (string)id, out JArray bag, "items")).ToList();
        if (pieces.Count == 0 || pieces.Any(i => i == null || (int)(i["baseLevel"] ?? 0) > 0 || (int)(i["advLevel"] ?? 0) > 0 || (int)(i["auenchexp"] ?? 0) > 0))
        {
            reply["result"] = "noitem";
            return;
        }
        foreach (JObject piece in pieces)
        {
            piece.Remove();
            role["lkkitousenPoint"] = (int)role["lkkitousenPoint"] + (int)table.First(r => (int)r["id"] == (int)piece["id"])["value"];
        }
        SaveRole(account, role);
        reply["lkkitousenPoint"] = role["lkkitousenPoint"];
        reply["additems"] = null;
    }

    // recasting a raised piece: its intensify, refine and star levels go back to 0 and the money spent on it returns
    static void OnItemRecastMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject piece = FindItem(role, (string)data["itemmongoid"], out JArray bag, "items");
        if (piece == null)
        {
            reply["result"] = "noitem";
            return;
        }
        role["money"] = (int)role["money"] + (int)(piece["intensifyCost"] ?? 0);
        foreach (string level in new[] { "baseLevel", "advLevel", "auenchexp", "intensifyCost" })
            piece[level] = 0;
        piece["auenchcastinfo"] = "";
        SaveRole(account, role);
        reply["money"] = role["money"];
        reply["gold"] = role["gold"];
        reply["updateItems"] = new JArray(piece);
    }

    // a card's rebirth: back to level 1 with no exp, the exp it had taken (CardLevel) returned as the smallest exp
    // books (SpecialUseItem type 0)
    static void OnCardRebirthMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject card = FindItem(role, (string)data["cardmongoid"], out JArray cards, "cardBagItems");
        if (card == null || (int)card["cardLevel"] <= 1)
        {
            reply["result"] = "carderror";
            return;
        }
        int exp = (int)card["cardExp"] + Table("CardLevel").Where(r => (int)r["level"] < (int)card["cardLevel"]).Sum(r => (int)r["exp"]);
        JObject book = (JObject)Table("SpecialUseItem").Where(r => (int)r["type"] == 0).OrderBy(r => (int)r["num"]).First();
        card["cardLevel"] = 1;
        card["cardExp"] = 0;
        JObject books = (JObject)((JArray)(role["items"] ??= new JArray())).FirstOrDefault(i => (int)i["id"] == (int)book["id"]);
        if (books == null)
            ((JArray)role["items"]).Add(books = new JObject { ["id"] = book["id"], ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
        books["curNum"] = (int)books["curNum"] + exp / (int)book["num"];
        SaveRole(account, role);
        reply["money"] = role["money"];
        reply["gold"] = role["gold"];
        reply["newcard"] = card;
        reply["updateItems"] = new JArray(books);
    }

    // decomposing unequipped cards up to level 9: each gives its CardData value in lucky-draw points
    static void OnCardDecomposeMessage(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JArray table = Table("CardData");
        List<JObject> cards = data["cardmongoids"].Select(id => FindItem(role, (string)id, out JArray bag, "cardBagItems")).ToList();
        if (cards.Count == 0 || cards.Any(c => c == null || (int)c["cardLevel"] > 9))
        {
            reply["result"] = "carderror";
            return;
        }
        foreach (JObject card in cards)
        {
            card.Remove();
            role["luckydrawPoint"] = (int)role["luckydrawPoint"] + (int)table.First(r => (int)r["id"] == (int)card["id"])["value"];
        }
        SaveRole(account, role);
        reply["luckydrawPoint"] = role["luckydrawPoint"];
        reply["battlepoint"] = role["battleinfo"]?["battle_point"] ?? 0;
    }
}
