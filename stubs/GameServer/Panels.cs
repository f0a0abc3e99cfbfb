// Server stand-in logic for the panels' requests (see Program.cs): equipment, bag items, smelting, recasting, sweeps.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the stand-in runs no loop sign-in event
    static void OnRequestLoopSignAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = "notinfo";
    }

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
        int use = int.Parse((string)param["usenum"]);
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
}
