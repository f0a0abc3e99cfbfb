// Server stand-in logic for the lucky turntable (see Program.cs): its window open from today, its award rows
// (LuckyTurntableData), the normal and luxury spins (free lucky_turn_free_num / luxury_turn_free_num times a day, else
// gold by the day's count as the client prices them), each spin rolling a row by its weight: money (1), a share of the
// server's jackpot (2, in ten-thousandths) or an item; the points of the spins, their ranking and the spins' record.
// The jackpots and the record are the server's, in turntable.json.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly Random turnRandom = new Random();

    static string TurntableFile()
    {
        return Path.Combine(dataFolder, "turntable.json");
    }

    static JObject Turntable()
    {
        return File.Exists(TurntableFile()) ? JObject.Parse(File.ReadAllText(TurntableFile())) : new JObject { ["jackpot"] = 0, ["luxuryJackpot"] = 0, ["log"] = new JArray() };
    }

    // the ranking of the spins' points: type 1 from 1000 points, type 2 (the heroes' board) from 12888
    static System.Collections.Generic.List<(JObject role, long score)> TurnBoard(int type)
    {
        int least = type == 2 ? 12888 : 1000;
        return Board(r => (int)(r["luckyTurnPoint"] ?? 0) >= least ? (int)r["luckyTurnPoint"] : 0);
    }

    // YYYYMMDDHH: from today's first hour to the first hour of the seventh day after (that day shows the final ranking)
    static void OnGetLuckyTurnTimeMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["beginTime"] = int.Parse(DateTime.Today.ToString("yyyyMMdd")) * 100;
        reply["endTime"] = int.Parse(DateTime.Today.AddDays(7).ToString("yyyyMMdd")) * 100;
    }

    static void OnGetLuckyTurnDataMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["dataInfo"] = Table("LuckyTurntableData");
    }

    static void OnGetLuckyTurnInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), table = Turntable();
        reply["point"] = role["luckyTurnPoint"] ?? 0;
        reply["pointRank"] = MyPlace(TurnBoard(1), account);
        reply["jackpot"] = table["jackpot"];
        reply["luxuryJackpot"] = table["luxuryJackpot"];
        reply["luckyNumFree"] = Daily(role, "dailyLuckyTurntableFree");
        reply["luckyNum"] = Daily(role, "dailyLuckyTurntable");
        reply["luxuryNumFree"] = Daily(role, "dailyLuxuryTurntableFree");
        reply["luxuryNum"] = Daily(role, "dailyLuxuryTurntable");
    }

    // type 1/4 a free spin, 2/5 one paid spin, 3/6 ten paid spins, of the normal (1-3) or luxury (4-6) table
    static void OnLuckyTurntableMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config(), table = Turntable();
        int type = (int)data["type"];
        string kind = type <= 3 ? "lucky" : "luxury", pool = type <= 3 ? "jackpot" : "luxuryJackpot";
        string name = type <= 3 ? "dailyLuckyTurntable" : "dailyLuxuryTurntable";
        int spins = type == 3 || type == 6 ? 10 : 1;
        bool free = type == 1 || type == 4;
        long done = Daily(role, free ? name + "Free" : name);
        int cost = 0;
        for (int i = 0; !free && i < spins; i++)
            cost += Math.Min((int)config[kind + "_turn_cost_max"], (int)config[kind + "_turn_cost"] + (int)((done + i) / 10) * (int)config[kind + "_turn_cost_add"]);
        reply["type"] = type;
        if (type < 1 || type > 6) reply["result"] = "nodata";
        else if ((int)role["level"] < (int)config["lucky_turn_level_limit"]) reply["result"] = "levellimit";
        else if (free && done >= (int)config[kind + "_turn_free_num"]) reply["result"] = "nofree";
        else if ((int)role["gold"] < cost) reply["result"] = "nogold";
        if ((string)reply["result"] != "ok")
            return;
        role["gold"] = (int)role["gold"] - cost;
        SetDaily(role, free ? name + "Free" : name, done + spins);
        JArray rows = Table("LuckyTurntableData"), shown = new JArray(), items = new JArray(), logged = new JArray();
        bool jackpot = false;
        for (int n = 0; n < spins; n++)
        {
            table[pool] = (int)table[pool] + (int)config[kind + "_turn_jackpot"];
            int pick = turnRandom.Next(rows.Sum(r => (int)r[kind + "Prob"]));
            JToken row = rows.First(r => (pick -= (int)r[kind + "Prob"]) < 0);
            int id = (int)row[kind + "ItemID"], num = (int)row[kind + "ItemNum"];
            if (id == 1)
                role["money"] = (int)role["money"] + num;
            else if (id == 2)
            {
                num = (int)table[pool] * num / 10000;
                table[pool] = (int)table[pool] - num;
                role["gold"] = (int)role["gold"] + num;
                jackpot = true;
            }
            else
            {
                JObject got = AddItem(role, id, num);
                if (!items.Any(i => i == got)) items.Add(got);
            }
            shown.Add(new JObject { ["id"] = id, ["num"] = num });
            logged.Add(new JObject { ["itemID"] = id == 1 ? 30070 : id, ["itemNum"] = num });
        }
        role["luckyTurnPoint"] = (int)(role["luckyTurnPoint"] ?? 0) + spins * (int)config[kind + "_turn_point"];
        SaveRole(account, role);
        // the record: the spinner's own line (3, 4 with the jackpot) and the others' (1, 2 with the spinner's name)
        JObject entry = new JObject { ["roleId"] = account.roleId, ["name"] = role["name"], ["jackpot"] = jackpot, ["info1"] = logged };
        JArray log = (JArray)table["log"];
        log.Add(entry);
        while (log.Count > 100)
            log.RemoveAt(0);
        File.WriteAllText(TurntableFile(), table.ToString());
        foreach (Session o in sessions.Where(o => o.path == "/game" && o.userID != null))
            _ = Push(o, "turntable_log", TurnLog(entry, o.userID == account.userID).ToString(Formatting.None));
        reply["gold"] = role["gold"];
        reply["money"] = role["money"];
        reply["jackpot"] = table["jackpot"];
        reply["luxuryJackpot"] = table["luxuryJackpot"];
        reply["point"] = role["luckyTurnPoint"];
        reply["pointRank"] = MyPlace(TurnBoard(1), account);
        reply["showItem"] = shown;
        reply["items"] = new JObject { ["items"] = items }.ToString(Formatting.None);
    }

    // a record line as the client's TurnTableLog
    static JObject TurnLog(JToken entry, bool own)
    {
        int type = (own ? 3 : 1) + ((bool)entry["jackpot"] ? 1 : 0);
        return new JObject { ["type"] = type, ["info0"] = own ? "" : (string)entry["name"], ["info1"] = entry["info1"] };
    }

    static void OnGetLuckyTurnNotic(Session s, Account account, JObject data, JObject reply)
    {
        reply["noticlist"] = new JArray(((JArray)Turntable()["log"]).Select(e => TurnLog(e, (string)e["roleId"] == account.roleId)));
    }

    static JObject TurnRoleInfo((JObject role, long score) e)
    {
        return new JObject { ["rolename"] = e.role["name"], ["sex"] = e.role["sex"], ["fashion"] = -1, ["viplevel"] = e.role["vipLevel"] ?? 0, ["point"] = e.score };
    }

    // the final ranking's first five
    static void OnGetLuckyTurnEndShowMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["rankOneToFivelist"] = new JArray(TurnBoard(1).Take(5).Select(TurnRoleInfo));
    }

    // a page of a ranking (from 1): the first five with the first page, then ten places a page
    static void OnGetLuckyTurnRankMsg(Session s, Account account, JObject data, JObject reply)
    {
        int type = (int)data["type"], page = Math.Max(1, (int)data["pagenum"]);
        var board = TurnBoard(type);
        reply["type"] = type;
        reply["myRank"] = MyPlace(board, account);
        reply["rankOneToFivelist"] = new JArray(page == 1 ? board.Take(5).Select(TurnRoleInfo) : Enumerable.Empty<JObject>());
        reply["ranklist"] = new JArray(board.Skip(page == 1 ? 5 : (page - 1) * 10).Take(page == 1 ? 5 : 10).Select(e => new JObject { ["rolename"] = e.role["name"], ["point"] = e.score }));
    }
}
