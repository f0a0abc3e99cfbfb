// Server stand-in logic for the welfare panels (see Program.cs): the holiday event of the server tables, its welfare and
// task rows (login days, stages passed), exchanges and discounts; the loop sign-in event; the red-packet event's window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // a server table the client also fetches (/version/ServerTables/<name>.txt); none when not served
    static JArray ServerTable(string name)
    {
        string file = Path.Combine(versionFolder, "ServerTables", name + ".txt");
        return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
    }

    // the holiday of the server table runs: the stand-in answers its window as open from today
    static void OnGetNowHolidayIDMsg(Session s, Account account, JObject data, JObject reply)
    {
        JToken holiday = ServerTable("holidaydate").FirstOrDefault();
        if (holiday == null)
        {
            reply["result"] = "nodata";
            return;
        }
        DateTime today = DateTime.Today;
        reply["actholidayid"] = holiday["id"];
        reply["startDate"] = int.Parse(today.ToString("yyyyMMdd"));
        reply["endDate"] = reply["getDate"] = int.Parse(today.AddDays(7).ToString("yyyyMMdd"));
        reply["openState"] = reply["getState"] = "True";
        // each day the role enters during the holiday counts a login day (datebehaviorList holidaylogin<id>: the days 1..n)
        JObject role = LoadRole(account.roleId);
        JObject logins = HolidayBehavior(role, holiday, "login", new JArray());
        long day = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        if ((long?)role["holidayloginday"] == day)
            return;
        ((JArray)logins["content"]).Add(((JArray)logins["content"]).Count + 1);
        role["holidayloginday"] = day;
        SaveRole(account, role);
        _ = Push(s, "update_DataBehavior", logins.ToString(Formatting.None));
    }

    // the role's record of a holiday behaviour (datebehaviorList holiday<kind><id>), made with `content` when it has none
    static JObject HolidayBehavior(JObject role, JToken holiday, string kind, JArray content)
    {
        string name = "holiday" + kind + holiday["id"];
        JArray behaviors = (JArray)(role["datebehaviorList"] ??= new JArray());
        JObject behavior = (JObject)behaviors.FirstOrDefault(b => (string)b["behaviorName"] == name);
        if (behavior == null)
            behaviors.Add(behavior = new JObject { ["id"] = holiday["id"], ["type"] = "holiday", ["behaviorName"] = name, ["content"] = content, ["enddate"] = 0 });
        return behavior;
    }

    // a stage passed during the holiday counts toward its stage tasks (datebehaviorList holidaymainFB<id>: the count so far)
    static void HolidayStagesPassed(Account account, JObject role, int count)
    {
        JToken holiday = ServerTable("holidaydate").FirstOrDefault();
        if (holiday == null)
            return;
        JObject passed = HolidayBehavior(role, holiday, "mainFB", new JArray(0));
        passed["content"][0] = (int)passed["content"][0] + count;
        Session s = GameSession(account);
        if (s != null)
            _ = Push(s, "update_DataBehavior", passed.ToString(Formatting.None));
    }

    // a holiday welfare or task row (holidayAwardDate type 1 or 2): its awards (all, or the one picked) once its behaviour
    // is done, up to obtainTime times (holidayinfo type 1)
    static readonly string[] holidayBehaviors = { "singlepay", "totalPay", "jjc", "pvp", "jyFB", "friendpk", "plundercity", "mainFB", "chaotingBounty", "lkkitousenreset", "lkkitousen", "login", "YunyouReset", "rollmoneytree" };

    static void OnGetBehaviorAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JToken holiday = ServerTable("holidaydate").FirstOrDefault();
        JToken row = ServerTable("holidayAwardDate").FirstOrDefault(r => (int)r["id"] == (int)data["id"]);
        JArray infos = (JArray)(role["holidayinfo"] ??= new JArray());
        JObject info = (JObject)infos.FirstOrDefault(i => (int)i["type"] == 1 && (int)i["id"] == (int)data["id"]);
        if (holiday == null || row == null || (int)row["holidayId"] != (int)holiday["id"])
        {
            reply["result"] = row == null ? "errorHolidayAwardID" : "errorHolidayID";
            return;
        }
        string name = "holiday" + holidayBehaviors[(int)row["AwardType"] - 1] + holiday["id"];
        JToken done = ((JArray)(role["datebehaviorList"] ?? new JArray())).FirstOrDefault(b => (string)b["behaviorName"] == name)?["content"];
        int need = (int)row["necessaryNum"];
        bool finished = done != null && ((int)row["AwardType"] == 12 ? done.Any(v => (int)v == need) : done.Any(v => (int)v >= need));
        if (info != null && (int)row["obtainTime"] != -1 && (int)info["getTimes"] >= (int)row["obtainTime"])
            reply["result"] = "errornotimes";
        else if (!finished)
            reply["result"] = (int)row["AwardType"] == 12 ? "errornologin" : "errorAwardType";
        if ((string)reply["result"] != "ok")
            return;
        JArray given = new JArray();
        for (int i = 1; i <= 4; i++)
        {
            int id = (int)row["awardID" + i];
            if (id > 0 && ((int)row["seleteMod"] == 0 || id == (int)data["selectID"]))
                given.Add(AddItem(role, id, (int)row["awardNum" + i]));
        }
        if (info == null)
            infos.Add(info = new JObject { ["id"] = row["id"], ["type"] = 1, ["getTimes"] = 0 });
        info["getTimes"] = (int)info["getTimes"] + 1;
        SaveRole(account, role);
        reply["items"] = new JObject { ["items"] = given }.ToString(Formatting.None);
        reply["holidayinfo"] = info;
    }

    // a holiday exchange or discount: the row's price (NeedawardType1 0: bag items, else money 1 or gold 2) for its first
    // award, up to obtainTime times (holidayinfo type 2); the client finds rows by id alone, as the server does
    static void OnGetHolidayExchangeAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JToken row = ServerTable("holidayexchangeAwardDate").FirstOrDefault(r => (int)r["id"] == (int)data["id"]);
        JArray infos = (JArray)(role["holidayinfo"] ??= new JArray());
        JObject info = (JObject)infos.FirstOrDefault(i => (int)i["type"] == 2 && (int)i["id"] == (int)data["id"]);
        JArray bag = (JArray)(role["items"] ??= new JArray());
        // what pays: the role's purse (its field) or the bag's item (its curNum)
        string purse = row == null || (int)row["NeedawardType1"] == 0 ? null : (int)row["NeedawardID1"] == 1 ? "money" : "gold", field = purse ?? "curNum";
        JObject price = row == null ? null : purse != null ? role : (JObject)bag.FirstOrDefault(i => (int)i["id"] == (int)row["NeedawardID1"]);
        if (row == null)
            reply["result"] = "errorHolidayAwardID";
        else if (info != null && (int)row["obtainTime"] != -1 && (int)info["getTimes"] >= (int)row["obtainTime"])
            reply["result"] = "errornotimes";
        else if (price == null || (int)price[field] < (int)row["NeedawardNum1"])
            reply["result"] = "errornostuff";
        if ((string)reply["result"] != "ok")
            return;
        price[field] = (int)price[field] - (int)row["NeedawardNum1"];
        if (purse == null && (int)price["curNum"] == 0)
            price.Remove();
        JObject award = (JObject)bag.FirstOrDefault(i => (int)i["id"] == (int)row["awardID1"]);
        if (award == null)
            bag.Add(award = new JObject { ["id"] = row["awardID1"], ["mongodbID"] = NewId(), ["curNum"] = 0, ["panelPos"] = -1 });
        award["curNum"] = (int)award["curNum"] + (int)row["awardNum1"];
        if (info == null)
            infos.Add(info = new JObject { ["id"] = row["id"], ["type"] = 2, ["getTimes"] = 0 });
        info["getTimes"] = (int)info["getTimes"] + 1;
        SaveRole(account, role);
        reply["items"] = new JObject { ["items"] = new JArray(award) }.ToString(Formatting.None);
        reply["holidayinfo"] = info;
        // a price in money or gold: the client sets the purse (its item id) to what is left
        reply["consumeItemType"] = row["NeedawardType1"];
        reply["consumeItemID"] = purse == null ? row["NeedawardID1"] : purse == "money" ? 30070 : 30040;
        reply["consumeItemNum"] = purse == null ? row["NeedawardNum1"] : role[purse];
    }
    // the battle-score race: open for a week from today, the asker's place among the roles by battle points
    static void OnGetBattlePointRaceMsg(Session s, Account account, JObject data, JObject reply)
    {
        List<string> ranked = accounts.Values.Where(a => a.roleId != "").Select(a => LoadRole(a.roleId))
            .OrderByDescending(r => (long)(r["battleinfo"]?["battle_point"] ?? 0)).Select(r => (string)r["mongodbID"]).ToList();
        reply["serverBeginDay"] = int.Parse(DateTime.Today.ToString("yyyyMMdd"));
        reply["myRank"] = ranked.IndexOf(account.roleId) + 1;
    }

    // the players' ranking (type 1 battle points, 2 level), ten a page, with the asker's place
    static void OnRequestPlayerLeaderBoardMsg(Session s, Account account, JObject data, JObject reply)
    {
        Func<JObject, long> score = r => (int)data["type"] == 2 ? (long)r["level"] : (long)(r["battleinfo"]?["battle_point"] ?? 0);
        List<JObject> roles = accounts.Values.Where(a => a.roleId != "").Select(a => LoadRole(a.roleId)).OrderByDescending(score).ToList();
        int first = (Math.Max(1, (int)data["pagenum"]) - 1) * 10;
        reply["firstindex"] = first < roles.Count ? first + 1 : -1;
        reply["myIndex"] = roles.FindIndex(r => (string)r["mongodbID"] == account.roleId) + 1;
        reply["leaderboardlist"] = new JArray(roles.Skip(first).Take(10).Select(r => new JObject
        {
            ["rolemongoid"] = r["mongodbID"], ["rolename"] = r["name"], ["pro"] = r["sex"].ToString(), ["fashion_id"] = 0,
            ["level"] = r["level"], ["battlepoint"] = score(r), ["armyid"] = "0", ["armyname"] = "",
        }));
    }
}

// the red-packet event (Events.json redPacketDays), open from today to its last day's end (hours as yyyyMMddHH): the
// role's packet points (a recharge's, PaySuccessMsg.redPacketPoint); no request of the client opens a packet, so none
// is opened
public static partial class GameServer
{
    static void OnGetRedPacketTimeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        DateTime today = DateTime.UtcNow.Date;
        reply["beginTime"] = int.Parse(today.ToString("yyyyMMdd") + "00");
        reply["endTime"] = int.Parse(today.AddDays((int)Events()["redPacketDays"] - 1).ToString("yyyyMMdd") + "23");
        reply["packetPoint"] = role["packetPoint"] ?? 0;
        reply["luckyPacketList"] = new JArray();
        reply["luxuryPacketList"] = new JArray();
    }
}

// the loop sign-in event (Events.json loopSign: its days' award groups), open from today: each day the role enters
// counts a signed day; the days' awards are taken in order, each once (one item picked where a group offers several)
public static partial class GameServer
{
    static JObject LoopSign()
    {
        return (JObject)Events()["loopSign"];
    }

    static void OnRequestLoopSignAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject loop = LoopSign();
        long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        int days = (int?)role["loopsigndays"] ?? 0;
        if ((long?)role["loopsignday"] != today && days < (int)loop["days"])
        {
            role["loopsigndays"] = days + 1;
            role["loopsignday"] = today;
            SaveRole(account, role);
        }
        reply["data"] = new JObject { ["grouplist"] = loop["groups"] };
        reply["startdate"] = int.Parse(DateTime.Today.ToString("yyyyMMdd"));
        reply["enddate"] = int.Parse(DateTime.Today.AddDays((int)loop["days"] - 1).ToString("yyyyMMdd"));
        reply["signdays"] = role["loopsigndays"];
        reply["getdays"] = (int?)role["loopsigngetawarddays"] ?? 0;
    }

    static void OnGetLoopSignAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JArray groups = (JArray)LoopSign()["groups"];
        int got = (int?)role["loopsigngetawarddays"] ?? 0;
        JToken group = got < groups.Count ? groups[got] : null;
        JToken pick = group?["itemlist"].ElementAtOrDefault((int)data["itemindex"]);
        reply["gold"] = role["gold"];
        if (groups.Take(got).Any(g => (int)g["id"] == (int)data["groupid"]))
            reply["result"] = "haveget";
        else if (group == null || (int)group["id"] != (int)data["groupid"] || pick == null || got >= ((int?)role["loopsigndays"] ?? 0))
            reply["result"] = "notfinish";
        if ((string)reply["result"] != "ok")
            return;
        int what = (int)pick["item"], num = (int)pick["num"];
        JObject given;
        if (what == 1 || what == 2)
        {
            string field = what == 1 ? "money" : "gold";
            role[field] = (int)role[field] + num;
            given = new JObject { ["type"] = field, ["value"] = role[field].ToString() };
        }
        else
            given = new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, what, num)) }.ToString(Formatting.None) };
        role["loopsigngetawarddays"] = got + 1;
        SaveRole(account, role);
        reply["getdays"] = got + 1;
        reply["gold"] = role["gold"];
        reply["getitems"] = new JObject { ["getitems"] = new JArray(given) }.ToString(Formatting.None);
    }
}
