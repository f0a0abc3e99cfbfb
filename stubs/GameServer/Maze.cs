// Server stand-in logic for the Surprise of Maze event (see Program.cs): its window, open from today for a week
// (Events.json surpriseMaze), rolls of the dice on the board of SurpriseOfMazeData (each cell's unit gives its drop bag),
// priced by the GameConfig surpriseMaze_roll_gold keys (the day's free rolls first), the point and round awards of
// SurpriseOfMazeAward (each once), the rankings by points and the server's notice of what the rolls gave.
// The role's maze is kept in its save (surpriseMaze); the day's rolls in its daily counts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static readonly Random mazeDice = new Random();
    // the award codes of the maze's tables (1 money, 2 gold, 3 arena money, ...), the save's fields they add to and their
    // items (CommonItemID)
    static readonly string[] mazeCurrencies = { null, "money", "gold", "jjcMoney", "bountyMoney", "lkkitousenPoint", "luckydrawPoint", "armyPoint", "silvernote" };
    static readonly int[] mazeCurrencyItems = { 0, 30070, 30040, 30071, 30072, 30090, 30073, 30074, 30100 };

    static JObject MazeSettings()
    {
        return (JObject)Events()["surpriseMaze"];
    }

    static JObject Maze(JObject role)
    {
        return (JObject)(role["surpriseMaze"] ??= new JObject { ["point"] = 0, ["round"] = 0, ["position"] = 0, ["pointTime"] = 0, ["awardPoints"] = new JArray(), ["awardRounds"] = new JArray() });
    }

    // the roles with maze points, best first (an earlier score first among equals)
    static List<JObject> MazeBoard()
    {
        return accounts.Values.Where(a => a.roleId != "").Select(a => LoadRole(a.roleId)).Where(r => (int?)r["surpriseMaze"]?["point"] > 0)
            .OrderByDescending(r => (int)r["surpriseMaze"]["point"]).ThenBy(r => (long)r["surpriseMaze"]["pointTime"]).ToList();
    }

    static int MazePlace(Account account)
    {
        return MazeBoard().FindIndex(r => (string)r["mongodbID"] == account.roleId) + 1;
    }

    // an award of the maze's tables: a currency code adds to the save (the entry carries what was added, under its code
    // where the client reads codes (one roll's award), else under its item), an item to the bag (the entry is its stack)
    static JObject MazeGive(JObject role, int id, int num, bool codes)
    {
        if (id > 0 && id < mazeCurrencies.Length)
        {
            role[mazeCurrencies[id]] = ((int?)role[mazeCurrencies[id]] ?? 0) + num;
            return new JObject { ["id"] = codes ? id : mazeCurrencyItems[id], ["curNum"] = num };
        }
        return (JObject)AddItem(role, id, num).DeepClone();
    }

    static void OnGetSurpriseMazeTimeMsg(Session s, Account account, JObject data, JObject reply)
    {
        DateTime today = DateTime.Today, end = today.AddDays((int)MazeSettings()["days"]);
        reply["afterOpenDay"] = 0;
        reply["startTime"] = int.Parse(today.ToString("yyyyMMdd"));
        reply["endTime"] = int.Parse(end.ToString("yyyyMMdd"));
        reply["surprisemazeend"] = (long)(end - new DateTime(1970, 1, 1)).TotalSeconds;
        reply["surprisemazeaward"] = 0;
    }

    static void OnSurpriseMazeOpenMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject maze = Maze(LoadRole(account.roleId));
        reply["point"] = maze["point"];
        reply["round"] = maze["round"];
        reply["position"] = maze["position"];
        reply["myIndex"] = MazePlace(account);
    }

    static void OnSurpriseMazeRollOneMsg(Session s, Account account, JObject data, JObject reply)
    {
        MazeRolls(s, account, 1, reply);
    }

    static void OnSurpriseMazeRollTenMsg(Session s, Account account, JObject data, JObject reply)
    {
        MazeRolls(s, account, 10, reply);
    }

    // one roll (the day's free one while it lasts) or ten, at the prices the panel shows and checks: a paid roll costs
    // surpriseMaze_roll_gold, raised by addGold each step of the day's rolls past the free ones, up to max; ten rolls
    // never take the free one (while it is left they cost ten times surpriseMaze_roll_gold)
    static void MazeRolls(Session s, Account account, int rolls, JObject reply)
    {
        JObject role = LoadRole(account.roleId), config = Config(), maze = Maze(role), settings = MazeSettings();
        long free = Daily(role, "rollsurpriseMazenumFree"), total = Daily(role, "rollsurpriseMazenum");
        int freeTime = (int)config["surpriseMaze_roll_gold_freeTime"], gold = (int)config["surpriseMaze_roll_gold"];
        Func<long, long> price = n => Math.Min((int)config["surpriseMaze_roll_gold_max"], gold + (n - freeTime) / (int)config["surpriseMaze_roll_gold_step"] * (int)config["surpriseMaze_roll_gold_addGold"]);
        long cost = free < freeTime ? (rolls == 1 ? 0 : gold * 10L) : Enumerable.Range(0, rolls).Sum(i => price(total + i));
        reply["gold"] = role["gold"];
        if ((int)role["gold"] < cost)
        {
            reply["result"] = "errorEnoughGold";
            return;
        }
        role["gold"] = (int)role["gold"] - (int)cost;
        if (rolls == 1 && free < freeTime)
            SetDaily(role, "rollsurpriseMazenumFree", ++free);
        SetDaily(role, "rollsurpriseMazenum", total += rolls);
        JArray dice = new JArray(), shown = new JArray(), given = new JArray();
        JArray board = Table("SurpriseOfMazeData"), units = Table("SurpriseOfMazeUnitData");
        string file = Path.Combine(dataFolder, "maze-notices.json");
        JArray notices = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        for (int n = 0; n < rolls; n++)
        {
            int roll = mazeDice.Next(1, 7), position = (int)maze["position"] + roll;
            if (position > board.Count)
            {
                position -= board.Count;
                maze["round"] = (int)maze["round"] + 1;
            }
            maze["position"] = position;
            dice.Add(roll);
            JToken unit = units.FirstOrDefault(u => (int)u["id"] == (int)board.First(c => (int)c["id"] == position)["UnitDataID"]);
            foreach (JToken award in RollDropBag((int)unit["awardID"]))
            {
                shown.Add(new JObject { ["id"] = award["id"], ["num"] = award["num"] });
                // the ten rolls' entries are read last to first, so the last stack of an item is the one kept
                given.Insert(0, MazeGive(role, (int)award["id"], (int)award["num"], rolls == 1));
                JObject notice = new JObject { ["rolename"] = role["name"], ["itemExcelid"] = award["id"], ["itemnum"] = award["num"], ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                notices.Add(notice);
                foreach (Session o in sessions.Where(o => o.path == "/game"))
                    _ = Push(o, "addnoticeinfo", notice.ToString(Formatting.None));
            }
        }
        while (notices.Count > (int)settings["notices"])
            notices.RemoveAt(0);
        File.WriteAllText(file, notices.ToString(Formatting.None));
        maze["point"] = (int)maze["point"] + rolls * (int)settings["rollPoint"];
        maze["pointTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        SaveRole(account, role);
        reply["rollnum"] = rolls == 1 ? dice[0] : dice;
        reply["endposition"] = maze["position"];
        reply["point"] = maze["point"];
        reply["round"] = maze["round"];
        reply["myIndex"] = MazePlace(account);
        reply["freetimes"] = free;
        reply["totaltimes"] = total;
        reply["showawarditems"] = shown;
        reply["awarditems"] = new JObject { ["items"] = given }.ToString(Formatting.None);
        reply["gold"] = role["gold"];
    }

    // what the maze's rolls gave, the oldest first
    static void OnGetNotic(Session s, Account account, JObject data, JObject reply)
    {
        string file = Path.Combine(dataFolder, "maze-notices.json");
        reply["noticlist"] = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
    }

    static void OnSurpriseMazeGetAwardInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject maze = Maze(LoadRole(account.roleId));
        reply["awardPointlist"] = maze["awardPoints"];
        reply["awardRoundlist"] = maze["awardRounds"];
    }

    static void OnSurpirseMazeGetRedMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject maze = Maze(LoadRole(account.roleId));
        reply["awardPointlist"] = maze["awardPoints"];
        reply["awardRoundlist"] = maze["awardRounds"];
        reply["mypoint"] = maze["point"];
        reply["myround"] = maze["round"];
    }

    // a point (type 1) or round (type 2) award of SurpriseOfMazeAward, once the role's points or rounds reach it, once
    static void OnSurpirseMazeGetAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), maze = Maze(role);
        int type = (int)data["type"], index = (int)data["point"];
        string kind = type == 1 ? "point" : "Round";
        JToken row = Table("SurpriseOfMazeAward").FirstOrDefault(r => (int?)r["award" + kind + "Index"] == index);
        JArray got = (JArray)maze[type == 1 ? "awardPoints" : "awardRounds"];
        reply["type"] = type;
        reply["awardlist"] = got;
        if (row == null || (type != 1 && type != 2) || (int)maze[type == 1 ? "point" : "round"] < index || got.Any(g => (int)g == index))
        {
            reply["result"] = "nogetAward";
            return;
        }
        JArray items = new JArray();
        for (int i = 1; i <= 3; i++)
            if ((int?)row["award" + kind + "Type" + i] > 0)
                items.Add(MazeGive(role, (int)row["award" + kind + "Type" + i], (int)row["award" + kind + "Num" + i], false));
        got.Add(index);
        SaveRole(account, role);
        reply["awardlist"] = got;
        reply["awarditems"] = new JObject { ["items"] = items }.ToString(Formatting.None);
    }

    // a page of the ranking by points (type 2, the heroes': those with superRankPoint points): the first five with their
    // looks, the rest of the asked places by name
    static void OnGetSurpriseMazeByRank(Session s, Account account, JObject data, JObject reply)
    {
        int type = (int)data["rankType"], first = Math.Max(6, (int)data["needRankStart"]), last = (int)data["needRankend"];
        List<JObject> board = MazeBoard().Where(r => type != 2 || (int)r["surpriseMaze"]["point"] >= (int)MazeSettings()["superRankPoint"]).ToList();
        reply["rankType"] = type;
        reply["myindex"] = board.FindIndex(r => (string)r["mongodbID"] == account.roleId) + 1;
        reply["rankOneToFivelist"] = new JArray(board.Take(5).Select((r, i) => new JObject
        {
            ["rankIndex"] = i + 1, ["id"] = r["mongodbID"], ["viplevel"] = r["vipLevel"] ?? 0, ["rolename"] = r["name"], ["point"] = r["surpriseMaze"]["point"],
            ["sex"] = r["sex"], ["level"] = r["level"], ["fashion"] = 0, ["pointTime"] = r["surpriseMaze"]["pointTime"],
        }));
        reply["ranklist"] = new JArray(board.Select((r, i) => (r, i)).Where(p => p.i + 1 >= first && p.i + 1 <= last).Select(p => new JObject
        {
            ["rankIndex"] = p.i + 1, ["rolename"] = p.r["name"], ["point"] = p.r["surpriseMaze"]["point"], ["pointTime"] = p.r["surpriseMaze"]["pointTime"],
        }));
    }
}
