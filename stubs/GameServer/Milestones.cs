// Server stand-in logic for the activity milestones (see Program.cs): an ActivityAwardData row of the activity once its progress
// (grain carried, bounty stars of the day) reaches the row's condition, once (PlayerSaveInfo.activityawardflaglist); the bounty
// star awards and the KOF kill awards of the same window, once a day.
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // each itemN: -1 money, -2 gold (the client's fake item ids), above 0 the item to the bag
    static void OnGetActivityAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        string name = (string)data["activityname"];
        int condition = (int)data["condition"];
        JToken row = Table("ActivityAwardData").FirstOrDefault(r => (string)r["activityname"] == name && (int)r["condition"] == condition);
        JArray flags = (JArray)(role["activityawardflaglist"] ??= new JArray());
        int progress = name == "transportationfood" ? (int)Grain(LoadGrain(), account.roleId, Config())["foodnum"]
            : name == "bountyStarAward" ? ((int?)role["daytotalfinishbountystarnum"] ?? 0) : 0;
        if (row == null)
            reply["result"] = "noinfo";
        else if (flags.Any(f => (string)f["activityname"] == name && (int)f["flag"] == condition))
            reply["result"] = "haveget";
        else if (progress < condition)
            reply["result"] = "unfinish";
        if ((string)reply["result"] != "ok")
            return;
        JArray got = new JArray(), items = new JArray();
        for (int i = 0; i < 4; i++)
        {
            int id = (int)row["item" + i], num = (int)row["num" + i];
            if (num <= 0)
                continue;
            if (id == -1 || id == -2)
            {
                string field = id == -1 ? "money" : "gold";
                role[field] = ((int?)role[field] ?? 0) + num;
                got.Add(new JObject { ["type"] = field, ["value"] = role[field].ToString() });
            }
            else if (id > 0)
                items.Add(AddItem(role, id, num));
        }
        if (items.Count > 0)
            got.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = items }.ToString(Formatting.None) });
        flags.Add(new JObject { ["activityname"] = name, ["flag"] = condition });
        SaveRole(account, role);
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }

    // a KOF kill award (MultiServerKofData killNum >= 0): once a day when the day's KOF kills (kofTeamKill) reach it (daily
    // count "multiserverKofGetAward", its content the rows taken); item 30077 (CommonItemID.kofPoint) KOF points, else the item
    static void OnGetMultiserverKofAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int id = (int)data["dataId"];
        JToken row = Table("MultiServerKofData").FirstOrDefault(r => (int)r["id"] == id && (int)r["killNum"] >= 0);
        JArray taken = (JArray)(DailyAtom(role, "multiserverKofGetAward")["content"] ??= new JArray());
        reply["dataId"] = id;
        if (row == null)
            reply["result"] = "noinfo";
        else if (taken.Any(t => (int)t == id))
            reply["result"] = "haveget";
        else if (((int?)role["kofTeamKill"] ?? 0) < (int)row["killNum"])
            reply["result"] = "numerror";
        if ((string)reply["result"] != "ok")
            return;
        JArray items = new JArray();
        for (int i = 0; i < 4; i++)
        {
            int item = (int)row["item" + i], num = (int)row["num" + i];
            if (item == 30077 && num > 0)
                role["kofPoint"] = ((int?)role["kofPoint"] ?? 0) + num;
            else if (item > 0 && num > 0)
                items.Add(AddItem(role, item, num));
        }
        taken.Add(id);
        SaveRole(account, role);
        reply["items"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["kofPoint"] = role["kofPoint"] ?? 0;
    }
}
