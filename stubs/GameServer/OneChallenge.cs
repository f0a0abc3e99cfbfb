// Server stand-in: one-on-one boss duels (LkkBossData), a few a day (GameConfig dailyLkkBossNum + bought duels).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the next boss after the role's progress or an earlier one, while the day's duels last
    static void OnBeginLkkBoss(Session s, Account account, JObject data, JObject reply)
    {
        int id = (int)data["requestId"];
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        JObject row = (JObject)Table("LkkBossData").FirstOrDefault(r => (int)r["id"] == id);
        JObject config = Config();
        reply["requestId"] = id;
        if (role == null) reply["result"] = "nodata";
        else if (row == null || id > (int)role["lkkBossProgerss"] + 1) reply["result"] = "errorid";
        else if ((int)role["level"] < (int)config["openLkkBossLevel"]) reply["result"] = "errorlevel";
        else if (Daily(role, "lkkBossNum") >= (int)(config["dailyLkkBossNum"] ?? 0) + Daily(role, "buyLkkBossNum")) reply["result"] = "errornum";
        else
        {
            tokens[account.roleId] = new Random().Next(1, int.MaxValue);
            reply["token"] = tokens[account.roleId];
        }
    }

    // a won duel counts one of the day's duels and gives the boss's pass item; the first win of a boss moves the
    // progress on and gives its first-win points (firstItemID, sent as the new total)
    static void OnEndLkkBoss(Session s, Account account, JObject data, JObject reply)
    {
        int id = (int)data["requestId"];
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        JObject row = (JObject)Table("LkkBossData").FirstOrDefault(r => (int)r["id"] == id);
        reply["requestId"] = id;
        reply["isVictory"] = data["isVictory"];
        if (role == null || row == null)
        {
            reply["result"] = "noinfo";
            return;
        }
        if (!tokens.Remove(account.roleId, out int token) || token != (int)data["token"])
        {
            reply["result"] = "errortoken";
            return;
        }
        if ((int)data["isVictory"] != 1)
        {
            return;
        }
        SetDaily(role, "lkkBossNum", Daily(role, "lkkBossNum") + 1);
        if (id > (int)role["lkkBossProgerss"])
        {
            role["lkkBossProgerss"] = id;
            role["lkkitousenPoint"] = (int)(role["lkkitousenPoint"] ?? 0) + (int)row["firstItemNum"];
            reply["firstType"] = row["firstItemID"];
            reply["firstNum"] = role["lkkitousenPoint"];
        }
        int itemId = (int)row["passItemID"];
        JArray bag = (JArray)(role["items"] ??= new JArray());
        JObject item = (JObject)bag.FirstOrDefault(b => (int)b["id"] == itemId);
        if (item == null) bag.Add(item = new JObject { ["id"] = itemId, ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
        item["curNum"] = (int)item["curNum"] + (int)row["passItemNum"];
        reply["awardType"] = itemId;
        reply["awardNum"] = row["passItemNum"];
        reply["awardItem"] = new JObject { ["items"] = new JArray(item) }.ToString(Formatting.None);
        SaveRole(account, role);
    }

    // one more duel today, for gold (VIPCostData row VIPCOSTTYPE.lkkBoss), up to the VIP level's buyLkkBossNum
    static void OnBuyLkkBossNum(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account != null && account.roleId != "" ? LoadRole(account.roleId) : null;
        if (role == null)
        {
            reply["result"] = "nodata";
            return;
        }
        reply["result"] = BuyDaily(account, role, "buyLkkBossNum", VIPCOSTTYPE.lkkBoss, "buyLkkBossNum", "buymax");
        reply["nowGold"] = role["gold"];
    }
}
