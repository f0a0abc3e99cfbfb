// "One vs Thousand" (lkkitousen) on the server stand-in: the role's stage progress (lkkitousenProcess: stages passed,
// +100 once a stage is lost), its best (lkkitousenMaxProcess), the stage rewards of LkkitousenData (a stage has 9 bouts,
// bout i paying (i + 6) / 90 of the stage's money and points) and the server's best over all roles.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static void OnBeginLkkitousen(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int process = (int?)role["lkkitousenProcess"] ?? 0;
        if (process >= 100 || (int)data["process"] != process + 1 || Lkk((int)data["process"]) == null)
        {
            reply["result"] = "error";
        }
    }

    static void OnEndLkkitousen(Session s, Account account, JObject data, JObject reply)
    {
        int stage = (int)data["process"];
        LkkPay(account, stage, (int)data["win"] == 1 ? 9 : Math.Min((int)data["bout"], 9), reply);
        reply["servermaxpass"] = LkkServerMax();
        // the run's buffs are kept for the next stage; a passed stage keeps the role's best time of it
        JObject role = LoadRole(account.roleId);
        role["lkkBuffList"] = (int)role["lkkitousenProcess"] >= 100 ? new JArray() : data["buffList"] ?? new JArray();
        JObject times = (JObject)(role["lkkPassTimes"] ??= new JObject());
        if ((int)data["win"] == 1 && (int)data["totaltime"] > 0 && ((int?)times[stage.ToString()] ?? int.MaxValue) > (int)data["totaltime"])
            times[stage.ToString()] = data["totaltime"];
        SaveRole(account, role);
    }

    // the buffs the run has gathered
    static void OnGetLkkBuffListMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["buffList"] = LoadRole(account.roleId)["lkkBuffList"] ?? new JArray();
    }

    // a stage's fastest pass on the server (with the role's name) and the role's own
    static void OnGetLkkPassTimeMsg(Session s, Account account, JObject data, JObject reply)
    {
        string stage = ((int)data["processID"]).ToString();
        JObject best = accounts.Values.Where(a => a.roleId != "").Select(a => LoadRole(a.roleId)).Where(r => r["lkkPassTimes"]?[stage] != null)
            .OrderBy(r => (int)r["lkkPassTimes"][stage]).FirstOrDefault();
        reply["serverpasstime"] = best?["lkkPassTimes"][stage] ?? 0;
        reply["serverpasstimerolename"] = best?["name"] ?? "";
        reply["mypasstime"] = LoadRole(account.roleId)["lkkPassTimes"]?[stage] ?? 0;
    }

    // the ranking: roles by their best stage, then by the time they took to pass it
    static void OnGetlkkitousenListMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["lkkiouseninfolist"] = new JArray(accounts.Values.Where(a => a.roleId != "").Select(a => (a, r: LoadRole(a.roleId)))
            .Where(x => (int)(x.r["lkkitousenMaxProcess"] ?? 0) > 0)
            .Select(x => new JObject
            {
                ["rolemogoID"] = x.a.roleId, ["rolername"] = x.r["name"], ["passMax"] = x.r["lkkitousenMaxProcess"],
                ["passTime"] = x.r["lkkPassTimes"]?[((int)x.r["lkkitousenMaxProcess"]).ToString()] ?? 0,
                ["level"] = x.r["level"], ["viplevel"] = x.r["vipLevel"] ?? 0, ["battleScore"] = x.r["battleinfo"]?["battle_point"] ?? 0, ["sex"] = x.r["sex"] ?? 0, ["fashion"] = 0,
            })
            .OrderByDescending(o => (int)o["passMax"]).ThenBy(o => (int)o["passTime"]).Take(50));
    }

    // a passed stage's whole reward without fighting it again
    static void OnQuickLkkitousen(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int stage = (int)data["process"];
        int process = (int?)role["lkkitousenProcess"] ?? 0;
        if (process >= 100 || stage != process + 1 || stage > ((int?)role["lkkitousenMaxProcess"] ?? 0))
        {
            reply["result"] = "error";
            return;
        }
        LkkPay(account, stage, 9, reply);
    }

    // a new run from the first stage, paid in gold by the role's refreshes so far (VIPCostData row ovst = 2)
    static void OnRefreshlkkitousenMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int count = (int?)role["lkkitousenRefreshCount"] ?? 0;
        JObject row = (JObject)Table("VIPCostData").FirstOrDefault(r => (int)r["id"] == 2);
        int cost = 0;
        for (int i = 0; i < 20 && row != null && ((int?)row["grade" + i] ?? -1) != -1; i++)
        {
            cost = (int)row["cost" + i];
            if (count < (int)row["grade" + i]) break;
        }
        int gold = (int?)role["gold"] ?? 0;
        reply["gold"] = gold;
        if (gold < cost)
        {
            reply["result"] = "nogold";
            return;
        }
        role["gold"] = gold - cost;
        role["lkkitousenProcess"] = 0;
        role["lkkBuffList"] = new JArray();
        role["lkkitousenRefreshCount"] = count + 1;
        SaveRole(account, role);
        reply["gold"] = role["gold"];
        reply["lkkitousenProcess"] = 0;
    }

    static void OnGetLkkServerMaxpassMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["maxpass"] = LkkServerMax();
    }

    // pays the bouts won of the stage; all 9 pass it, fewer lose it
    static void LkkPay(Account account, int stage, int bouts, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject row = Lkk(stage);
        int money = 0, point = 0;
        for (int i = 0; i < bouts && row != null; i++)
        {
            money += (int)row["money"] * (i + 6) / 90;
            point += (int)row["lkkitousenpoint"] * (i + 6) / 90;
        }
        // every 3 bouts drop the stage's next bag (DropAllItemData) into the role's items
        JArray got = new JArray();
        JArray bag = (JArray)(role["items"] ??= new JArray());
        for (int b = 0; b < bouts / 3 && row != null; b++)
        {
            JObject drop = (JObject)Table("DropAllItemData").FirstOrDefault(r => (int)r["id"] == (int)row["dropbag" + b]);
            for (int i = 0; i < 10 && drop != null; i++)
            {
                if (((int?)drop["itemid" + i] ?? -1) == -1) continue;
                JObject item = (JObject)bag.FirstOrDefault(x => (int)x["id"] == (int)drop["itemid" + i]);
                if (item == null) bag.Add(item = new JObject { ["id"] = drop["itemid" + i], ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
                item["curNum"] = (int)item["curNum"] + (int)drop["num" + i];
                got.Remove(got.FirstOrDefault(x => (int)x["id"] == (int)item["id"]));
                got.Add(item.DeepClone());
            }
        }
        role["money"] = ((int?)role["money"] ?? 0) + money;
        role["lkkitousenPoint"] = ((int?)role["lkkitousenPoint"] ?? 0) + point;
        role["lkkitousenProcess"] = bouts == 9 ? stage : 100 + stage;
        if (bouts == 9)
        {
            role["lkkitousenMaxProcess"] = Math.Max((int?)role["lkkitousenMaxProcess"] ?? 0, stage);
        }
        SaveRole(account, role);
        reply["money"] = role["money"];
        reply["lkkitousenPoint"] = role["lkkitousenPoint"];
        reply["lkkitousenProcess"] = role["lkkitousenProcess"];
        reply["maxlkkitousenProcess"] = role["lkkitousenMaxProcess"] ?? 0;
        reply["items"] = new JObject { ["items"] = got }.ToString(Formatting.None);
    }

    static JObject Lkk(int stage)
    {
        return (JObject)Table("LkkitousenData").FirstOrDefault(r => (int)r["id"] == stage);
    }

    static int LkkServerMax()
    {
        return Directory.GetFiles(Path.Combine(dataFolder, "roles"), "*.json").Select(f => (int?)JObject.Parse(File.ReadAllText(f))["lkkitousenMaxProcess"] ?? 0).DefaultIfEmpty(0).Max();
    }
}
