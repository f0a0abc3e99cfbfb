// Server stand-in logic for the bag's items and the stages' first-clear boxes.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // a cleared stage's box (SceneAwardData: money and gold), once; sceneAwards = the stages whose box is taken
    // (Player.SceneAwardInfo)
    static void OnGetSceneAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        int id = (int)data["sceneid"];
        JObject role = LoadRole(account.roleId);
        JObject box = (JObject)Table("SceneAwardData").FirstOrDefault(r => (int)r["id"] == id);
        JArray taken = (JArray)(role["sceneAwards"] ??= new JArray());
        if (box == null || (int)role["mainProgerss"] < id || taken.Any(t => (int)t == id))
        {
            reply["result"] = "notpass";
            return;
        }
        taken.Add(id);
        role["money"] = (int)role["money"] + (int)(box["money"] ?? 0);
        role["gold"] = (int)role["gold"] + (int)(box["gold"] ?? 0);
        SaveRole(account, role);
        JArray got = new JArray(new JObject { ["type"] = "money", ["value"] = role["money"].ToString() }, new JObject { ["type"] = "gold", ["value"] = role["gold"].ToString() });
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }

    // an energy item (SpecialUseItem type 5): its num of energy per piece; the reply's newValue is the new energy
    static void UseEnergyItem(Account account, JObject role, JObject item, JObject row, int use, JObject reply)
    {
        item["curNum"] = (int)item["curNum"] - use;
        if ((int)item["curNum"] == 0)
            item.Remove();
        role["energy"] = (int)role["energy"] + (int)row["num"] * use;
        SaveRole(account, role);
        reply["type"] = 5;
        reply["num"] = use;
        reply["newValue"] = role["energy"].ToString();
    }

    // a card summoned from its scraps (ItemData type 100 whose icon is the card): CardData stoneNeed pieces
    static void OnCardSummonMsg(Session s, Account account, JObject data, JObject reply)
    {
        int id = (int)data["excelID"];
        JObject role = LoadRole(account.roleId);
        JObject cardRow = (JObject)Table("CardData").FirstOrDefault(r => (int)r["id"] == id);
        JObject scrapRow = (JObject)Table("ItemData").FirstOrDefault(r => (int)r["itemType"] == 100 && (int)r["icon"] == id);
        JArray cards = (JArray)(role["cardBagItems"] ??= new JArray());
        JObject card = (JObject)cards.FirstOrDefault(c => (int)c["id"] == id);
        JObject scraps = scrapRow == null ? null : (JObject)((JArray)(role["items"] ??= new JArray())).FirstOrDefault(i => (int)i["id"] == (int)scrapRow["id"]);
        if (card != null && (bool)(card["haveCard"] ?? false))
            reply["result"] = "havecard";
        else if (cardRow == null || scraps == null || (int)scraps["curNum"] < (int)cardRow["stoneNeed"])
            reply["result"] = "notenoughcardstone";
        if ((string)reply["result"] != "ok")
            return;
        scraps["curNum"] = (int)scraps["curNum"] - (int)cardRow["stoneNeed"];
        if ((int)scraps["curNum"] == 0)
            scraps.Remove();
        if (card == null)
            cards.Add(card = new JObject { ["id"] = id, ["mongodbID"] = NewId(), ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0 });
        card["haveCard"] = true;
        SaveRole(account, role);
        reply["cards"] = new JObject { ["items"] = new JArray(card) }.ToString(Formatting.None);
        reply["stoneNum"] = cardRow["stoneNeed"];
    }
}
