// The GM consoles' commands (TestPanel, CommandPanel) on the game-server stand-in. They change the saved role as their
// names say, but only for an account the server's operator has marked as a GM ("gm": true in accounts.json): for any
// other account they change nothing (result "nogm", the current values), so they are no way past a purchase.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the role of a GM account, or null (reply "nogm")
    static JObject GmRole(Account account, JObject reply)
    {
        if (account == null || !account.gm || account.roleId == "")
        {
            reply["result"] = "nogm";
            return null;
        }
        return LoadRole(account.roleId);
    }

    static void OnShowMeTheMoneyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        reply["money"] = 0;
        if (role == null)
            return;
        role["money"] = (int)role["money"] + (int)data["money"];
        SaveRole(account, role);
        reply["money"] = data["money"];
    }

    static void OnGmAddJewel(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply) ?? LoadRole(account.roleId);
        if ((string)reply["result"] == "ok")
        {
            role["gold"] = (int)role["gold"] + (int)data["gold"];
            SaveRole(account, role);
        }
        reply["gold"] = role["gold"];
    }

    static void OnGMAddEnergy(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply) ?? LoadRole(account.roleId);
        if ((string)reply["result"] == "ok")
        {
            role["energy"] = (int)role["energy"] + (int)data["energy"];
            SaveRole(account, role);
        }
        reply["energy"] = role["energy"];
    }

    // levels added, up to the last PlayerLevel row
    static void OnGmLevelUPMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        reply["upLevel"] = 0;
        if (role == null)
            return;
        int max = Table("PlayerLevel").Max(r => (int)r["id"]);
        int up = Math.Max(0, Math.Min((int)data["upLevel"], max - (int)role["level"]));
        role["level"] = (int)role["level"] + up;
        SaveRole(account, role);
        reply["upLevel"] = up;
    }

    // the next VIP level (VIPAward rows), its experience reached
    static void OnGMAddVIP(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply) ?? LoadRole(account.roleId);
        JObject next = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0) + 1);
        if ((string)reply["result"] == "ok" && next != null)
        {
            role["vipLevel"] = next["id"];
            role["vipExp"] = Math.Max((int)(role["vipExp"] ?? 0), (int)next["needExp"]);
            SaveRole(account, role);
        }
        reply["vipLevel"] = role["vipLevel"] ?? 0;
    }

    // an item of the ItemData table, with its intensify and refine levels
    static void OnGMCreateItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        JObject row = (JObject)Table("ItemData").FirstOrDefault(r => (int)r["id"] == (int)data["excelID"]);
        if (row == null || (int)data["num"] < 1)
        {
            reply["result"] = "noitemdata";
            return;
        }
        JObject item;
        if ((int)row["itemType"] <= 5)
        {
            // a piece of equipment: one piece each
            ((JArray)(role["items"] ??= new JArray())).Add(item = new JObject { ["id"] = row["id"], ["mongodbID"] = NewId(), ["curNum"] = 1, ["panelPos"] = -1, ["baseLevel"] = data["baseLevel"], ["advLevel"] = data["advLevel"] });
        }
        else
            item = AddItem(role, (int)row["id"], (int)data["num"]);
        SaveRole(account, role);
        reply["info"] = new JObject { ["items"] = new JArray(item) }.ToString(Formatting.None);
    }

    // a card of the CardData table (owned; a second copy stays the one card)
    static void OnGmCreateCardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        int id = (int)data["cardExcelID"];
        if (!Table("CardData").Any(r => (int)r["id"] == id))
        {
            reply["result"] = "nodata";
            return;
        }
        JArray cards = (JArray)(role["cardBagItems"] ??= new JArray());
        JObject card = (JObject)cards.FirstOrDefault(c => (int)c["id"] == id);
        if (card == null)
            cards.Add(card = new JObject { ["id"] = id, ["mongodbID"] = NewId(), ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0 });
        card["haveCard"] = true;
        SaveRole(account, role);
        reply["info"] = new JObject { ["items"] = new JArray(card) }.ToString(Formatting.None);
    }

    // a card of the role (by its mongodbID) set to a level, up to the role's
    static void OnGmCardLevelup(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        JObject card = FindItem(role, (string)data["cardid"], out JArray list, "cardBagItems", "equipItems");
        if (card == null)
        {
            reply["result"] = "nodata";
            return;
        }
        card["cardLevel"] = Math.Max(1, Math.Min((int)data["level"], (int)role["level"]));
        card["cardExp"] = 0;
        SaveRole(account, role);
        reply["mongoid"] = card["mongodbID"];
        reply["level"] = card["cardLevel"];
    }

    // the bag and the worn equipment emptied, the cards back to level 1 and not owned (as TestPanel.ClearBag does)
    static void OnGMClearBag(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        role["items"] = new JArray();
        role["equipItems"] = new JArray();
        foreach (JObject card in (JArray)(role["cardBagItems"] ?? new JArray()))
        {
            card["cardLevel"] = 1;
            card["cardExp"] = 0;
            card["cardAdvLevel"] = 0;
            card["cardSkillLevel"] = 0;
            card["haveCard"] = false;
        }
        SaveRole(account, role);
    }

    // every story stage opened (TestPanel.OpenAllScene sets the progress to 1000)
    static void OnGmSetMainProgerss(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        role["mainProgerss"] = 1000;
        SaveRole(account, role);
    }

    // the day's counts and task score start again
    static void OnGmResetStateMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        role["dailyLimitList"] = new JArray();
        role["dailyLimitScore"] = 0;
        SaveRole(account, role);
    }

    // the campaign bosses killed come back
    static void OnGMGiveMeABoss(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        role["bossComeonKilledList"] = new JArray();
        SaveRole(account, role);
        reply["bossComeonList"] = new JArray(Table("BossComeonData").Where(r => (int)r["campaignid"] <= (int)role["campaignProgerss"]).Select(r => r["id"]));
        reply["bossComeonKilledList"] = new JArray();
    }

    // the new-server days start again: the first day, the days entered and the day awards taken forgotten
    static void OnGMResetBeginning(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = GmRole(account, reply);
        if (role == null)
            return;
        role.Remove("beginningFirstDay");
        role.Remove("beginningDays");
        ((JArray)(role["dailyLimitList"] ?? new JArray())).Where(a => (string)a["behaviorName"] == "beginningAward").ToList().ForEach(a => a.Remove());
        SaveRole(account, role);
    }

    // a lucky draw of the type (1 gold, 2 jewel, 3 ten jewel draws) rolled to see its odds: nothing paid, nothing given
    static void OnGmTestluckdraw(Session s, Account account, JObject data, JObject reply)
    {
        int type = (int)data["type"];
        reply["type"] = type;
        if (GmRole(account, reply) == null)
            return;
        if (type < 1 || type > 3)
        {
            reply["result"] = "nodata";
            return;
        }
        JArray items = new JArray();
        foreach (JObject award in RollLuckyDraw(Config(), type))
            items.Add(new JObject { ["id"] = award["id"], ["curNum"] = award["num"] });
        reply["items"] = new JObject { ["items"] = items }.ToString(Formatting.None);
    }
}
