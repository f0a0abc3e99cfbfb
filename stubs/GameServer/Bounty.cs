// Stands in for the game server's bounty tasks: a task drawn by weight from BountyTaskData, refreshed for gold (GameConfig
// bountyConsumeGold*, dearer with the day's refreshes, the special prices from 18:00 to 20:00), done for bounty tokens
// (GameConfig bountyTimesDaily, half from 12:00 to 14:00; tokens regained as Recovery.cs) and paid with the task's bounty
// money, money (the stage money of the role's level times moneyCoefficient) and award; the day's star steps' awards.
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly Random bountyDraw = new Random();

    static JObject BountyTask(int id)
    {
        return (JObject)Table("BountyTaskData").FirstOrDefault(r => (int)r["id"] == id);
    }

    static int DrawBounty()
    {
        JArray rows = Table("BountyTaskData");
        int roll = bountyDraw.Next(Math.Max(1, rows.Sum(r => (int)r["weight"])));
        foreach (JToken row in rows)
        {
            if ((roll -= (int)row["weight"]) < 0)
                return (int)row["id"];
        }
        return 0;
    }

    // the price tier of the next refresh (1-3): the day's refreshes so far, plus one
    static int BountyTier(JObject role)
    {
        return (int)Math.Min(3, Daily(role, "bountyRefresh") + 1);
    }

    static void OnGetBountyBrandMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        Regain(role);
        SaveRole(account, role);
        reply["bountyBrandCount"] = role["bountytokencount"];
        reply["refreshStartCostCount"] = BountyTier(role);
    }

    // the first task is drawn free; another costs the tier's gold; a five-star task stays
    static void OnRefreshBountyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config();
        JObject task = BountyTask((int)(role["bountytask"] ?? 0));
        int hour = DateTime.UtcNow.Hour, tier = BountyTier(role);
        string[] tiers = { "One", "Two", "Three" };
        int cost = task == null ? 0 : (int)config["bountyConsumeGold" + (hour >= 18 && hour < 20 ? "Special" : "Normal") + tiers[tier - 1]];
        reply["gold"] = role["gold"];
        reply["refreshStartcostCount"] = tier;
        if ((int)role["level"] < (int)config["bountyLimitLevel"]) reply["result"] = "limitlevel";
        else if (task != null && (int)task["quality"] >= 5) reply["result"] = "noRandom";
        else if ((int)role["gold"] < cost) reply["result"] = "nogold";
        else if (BountyTask(DrawBounty()) is JObject drawn)
        {
            role["gold"] = (int)role["gold"] - cost;
            role["bountytask"] = drawn["id"];
            if (task != null)
                SetDaily(role, "bountyRefresh", Daily(role, "bountyRefresh") + 1);
            SaveRole(account, role);
            reply["bountyID"] = drawn["id"];
            reply["gold"] = role["gold"];
            reply["refreshStartcostCount"] = BountyTier(role);
        }
        else reply["result"] = "noRandom";
    }

    static void OnAcceptBountyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config();
        Regain(role);
        JObject task = BountyTask((int)(role["bountytask"] ?? 0));
        int hour = DateTime.UtcNow.Hour;
        int need = (int)config["bountyTimesDaily"] / (hour >= 12 && hour < 14 ? 2 : 1);
        reply["bountyBrandCount"] = role["bountytokencount"];
        reply["refreshStartcostCount"] = BountyTier(role);
        reply["bountyMoney"] = role["bountyMoney"] ?? 0;
        reply["money"] = role["money"];
        if ((int)role["level"] < (int)config["bountyLimitLevel"]) reply["result"] = "limitlevel";
        else if ((int)(role["bountytask"] ?? 0) == 0) reply["result"] = "notask";
        else if (task == null) reply["result"] = "nodata";
        else if ((int)role["bountytokencount"] < need) reply["result"] = "limitCount";
        if ((string)reply["result"] != "ok")
            return;
        Spend(role, "bountytokencount", need);
        role["bountyMoney"] = (int)(role["bountyMoney"] ?? 0) + (int)task["conch"];
        role["money"] = (int)role["money"] + (int)(SceneMoney(role) * (float)task["moneyCoefficient"]);
        JArray got = new JArray();
        int num = (int)task["itemNum"];
        switch ((int)task["awardType"])
        {
            case 0:
                got.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, (int)task["item"], num)) }.ToString(Formatting.None) });
                break;
            case 1:
                role["money"] = (int)role["money"] + num;
                break;
            case 2:
                role["gold"] = (int)role["gold"] + num;
                got.Add(new JObject { ["type"] = "gold", ["value"] = role["gold"].ToString() });
                break;
            case 5:
                role["bountyMoney"] = (int)role["bountyMoney"] + num;
                break;
        }
        role["daytotalfinishbountynum"] = (int)(role["daytotalfinishbountynum"] ?? 0) + 1;
        role["daytotalfinishbountystarnum"] = (int)(role["daytotalfinishbountystarnum"] ?? 0) + (int)task["quality"];
        SetDaily(role, "countBounty", Daily(role, "countBounty") + 1);
        role["bountytask"] = DrawBounty();
        SaveRole(account, role);
        reply["bountyBrandCount"] = role["bountytokencount"];
        reply["bountyMoney"] = role["bountyMoney"];
        reply["money"] = role["money"];
        reply["newTaskID"] = role["bountytask"];
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }

    // a star step of the day's bounty tasks (the BountyTaskData row whose starAward is awardIndex), reached by the stars of the
    // day's finished tasks, once a day ("bountyStarAward"): its starItemID (money, gold, bounty money as their CommonItemID or
    // fake item id, else an item)
    static void OnGetBountyStarAward(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int index = (int)data["awardIndex"];
        JObject row = (JObject)Table("BountyTaskData").FirstOrDefault(r => (int)r["starAward"] > 0 && (int)r["starAward"] == index);
        JArray taken = (JArray)(DailyAtom(role, "bountyStarAward")["content"] ??= new JArray());
        reply["awardIndex"] = index;
        reply["awards"] = new JObject { ["items"] = new JArray() }.ToString(Formatting.None);
        reply["showItems"] = new JObject { ["awards"] = new JArray() }.ToString(Formatting.None);
        if (row == null) reply["result"] = "noawardinfo";
        else if (taken.Any(t => (int)t == index)) reply["result"] = "haveget";
        else if ((int)(role["daytotalfinishbountystarnum"] ?? 0) < index) reply["result"] = "nostar";
        if ((string)reply["result"] == "ok")
        {
            int item = (int)row["starItemID"], num = (int)row["starItemNum"];
            string field = item == (int)ENUM_FAKE_ITEM.money || item == CommonItemID.money ? "money"
                : item == (int)ENUM_FAKE_ITEM.gold || item == CommonItemID.gold ? "gold"
                : item == (int)ENUM_FAKE_ITEM.bountymoney || item == CommonItemID.bountyMoney ? "bountyMoney" : null;
            if (field != null)
                role[field] = (int)(role[field] ?? 0) + num;
            else if (item > 0)
            {
                reply["awards"] = new JObject { ["items"] = new JArray(AddItem(role, item, num)) }.ToString(Formatting.None);
                reply["showItems"] = new JObject { ["awards"] = new JArray(new JObject { ["id"] = item, ["num"] = num }) }.ToString(Formatting.None);
            }
            taken.Add(index);
            SaveRole(account, role);
        }
        reply["money"] = role["money"];
        reply["gold"] = role["gold"];
        reply["bounty"] = role["bountyMoney"] ?? 0;
    }
}
