// Server stand-in: the grain event (运粮/抢粮). Between GameConfig's transportationfood_begintime and its end hour, on the
// weekdays of transportationfood_day, every role of transportationfoodminlevel carries grain that grows by
// transportationautogetfoodnum (and transportationautogetconstfoodnum, which cannot be taken) a second. A won plunder takes
// transportationgetfoodnum of the target's grain and adds transportationgetconstfoodnum of that as safe grain. Each role's grain
// and the roles that plundered it are kept in <data>/transportationfood.json; the plunder counts in the role's daily limits and
// the robbed role gets a plunder notice (in its save, and pushed while online).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static JObject LoadGrain()
    {
        return File.Exists(GrainFile()) ? JObject.Parse(File.ReadAllText(GrainFile())) : new JObject();
    }

    static string GrainFile()
    {
        return Path.Combine(dataFolder, "transportationfood.json");
    }

    // the event's window today (UTC, as the servertime push), or null when it does not run today
    static (DateTime start, DateTime end)? GrainWindow(JObject config)
    {
        DateTime now = DateTime.UtcNow;
        if (((int)config["transportationfood_day"] & 1 << (int)now.DayOfWeek) == 0)
        {
            return null;
        }
        DateTime start = now.Date.AddHours((int)config["transportationfood_begintime"]);
        return (start, start.AddHours((int)config["transportationfood_time"]));
    }

    // a role's grain now: what it had plus what it carried since the last count
    static JObject Grain(JObject all, string roleId, JObject config)
    {
        JObject g = (JObject)(all[roleId] ??= new JObject { ["foodnum"] = 0, ["constfoodnum"] = 0, ["time"] = 0L, ["enemies"] = new JArray() });
        var window = GrainWindow(config);
        if (window != null)
        {
            long start = new DateTimeOffset(window.Value.start).ToUnixTimeSeconds();
            long end = Math.Min(new DateTimeOffset(window.Value.end).ToUnixTimeSeconds(), DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            long from = Math.Max(start, (long)g["time"]);
            if (end > from)
            {
                g["foodnum"] = (int)g["foodnum"] + (int)((end - from) * (float)config["transportationautogetfoodnum"]);
                g["constfoodnum"] = (int)g["constfoodnum"] + (int)((end - from) * (int)config["transportationautogetconstfoodnum"]);
                g["time"] = end;
            }
        }
        return g;
    }

    static JObject GrainRow(string roleId, JObject g)
    {
        JObject role = LoadRole(roleId);
        return new JObject
        {
            ["rolemongoid"] = roleId, ["name"] = role["name"], ["battlepoint"] = role["battleinfo"]?["battle_point"] ?? 0, ["level"] = role["level"],
            ["foodnum"] = g["foodnum"], ["constfoodnum"] = g["constfoodnum"], ["viplevel"] = role["viplevel"] ?? 0,
            ["pro"] = ((int)role["sex"]).ToString(), ["fashion_id"] = -1,
        };
    }

    // the roles in the event (level high enough), each with its grain, richest first
    static List<(string roleId, JObject grain)> GrainRoles(JObject all, JObject config)
    {
        return accounts.Values.Where(a => a.roleId != "" && (int)LoadRole(a.roleId)["level"] >= (int)config["transportationfoodminlevel"])
            .Select(a => (a.roleId, Grain(all, a.roleId, config)))
            .OrderByDescending(r => (int)r.Item2["foodnum"] + (int)r.Item2["constfoodnum"]).ToList();
    }

    static string GrainCheck(Account account, JObject config)
    {
        if (account == null || account.roleId == "")
        {
            return "notplayer";
        }
        if ((int)LoadRole(account.roleId)["level"] < (int)config["transportationfoodminlevel"])
        {
            return "insuffcientlevel";
        }
        // before today's window the event has not started ("error"); on other days and after it, it is over ("notopen")
        var window = GrainWindow(config);
        return window != null && DateTime.UtcNow < window.Value.start ? "error" : window == null || DateTime.UtcNow > window.Value.end ? "notopen" : "ok";
    }

    // the transports to plunder (up to 8 others) and the player's own
    static void OnRequestTFListMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject config = Config();
        reply["result"] = GrainCheck(account, config);
        if (account == null || (string)reply["result"] == "insuffcientlevel" || (string)reply["result"] == "notplayer")
        {
            return;
        }
        JObject all = LoadGrain();
        List<(string roleId, JObject grain)> roles = GrainRoles(all, config);
        reply["myinfo"] = GrainRow(account.roleId, Grain(all, account.roleId, config));
        reply["index"] = roles.FindIndex(r => r.roleId == account.roleId) + 1;
        reply["selectlist"] = new JArray(roles.Where(r => r.roleId != account.roleId).Take(8).Select(r => GrainRow(r.roleId, r.grain)));
        File.WriteAllText(GrainFile(), all.ToString());
    }

    // the player's own transport and place
    static void OnRequestMyInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject config = Config();
        if (account == null || account.roleId == "")
        {
            reply["result"] = "error";
            return;
        }
        JObject all = LoadGrain();
        List<(string roleId, JObject grain)> roles = GrainRoles(all, config);
        reply["info"] = GrainRow(account.roleId, Grain(all, account.roleId, config));
        reply["index"] = roles.FindIndex(r => r.roleId == account.roleId) + 1;
        reply["cacheinfos"] = null;
        File.WriteAllText(GrainFile(), all.ToString());
    }

    // the roles that plundered the player (whom it may take revenge on)
    static void OnRequestTFEnemyInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject config = Config();
        JObject all = LoadGrain();
        if (account == null || account.roleId == "")
        {
            reply["result"] = "error";
            return;
        }
        reply["enemylist"] = new JArray(((JArray)Grain(all, account.roleId, config)["enemies"]).Select(e => GrainRow((string)e, Grain(all, (string)e, config))));
        File.WriteAllText(GrainFile(), all.ToString());
    }

    // the target's save, for the fight (type 0 plunder, 1 revenge)
    static void OnRequestBePlunderRoleInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        string other = (string)data["otherRoleID"];
        reply["result"] = GrainCheck(account, Config());
        if ((string)reply["result"] != "ok")
        {
            return;
        }
        if (other == account.roleId)
        {
            reply["result"] = "notplunderself";
        }
        else if (!accounts.Values.Any(a => a.roleId != "" && a.roleId == other))
        {
            reply["result"] = "notplayer";
        }
        else
        {
            reply["otherplayer"] = LoadRole(other);
        }
    }

    // the fight's end: a won plunder (or revenge) moves the grain; either way it counts in the day's plunders
    static void OnSendPlunderResultMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject config = Config();
        string other = (string)data["plunderroleid"];
        reply["result"] = GrainCheck(account, config);
        if ((string)reply["result"] != "ok" || other == account.roleId || !accounts.Values.Any(a => a.roleId != "" && a.roleId == other))
        {
            reply["result"] = (string)reply["result"] == "ok" ? "notplunderself" : reply["result"];
            return;
        }
        JObject all = LoadGrain();
        JObject mine = Grain(all, account.roleId, config), theirs = Grain(all, other, config);
        JObject role = LoadRole(account.roleId);
        int taken = 0, safe = 0;
        if ((int)data["win"] == 1)
        {
            taken = (int)((int)theirs["foodnum"] * (float)config["transportationgetfoodnum"]);
            safe = (int)(taken * (float)config["transportationgetconstfoodnum"]);
            theirs["foodnum"] = (int)theirs["foodnum"] - taken;
            mine["foodnum"] = (int)mine["foodnum"] + taken;
            mine["constfoodnum"] = (int)mine["constfoodnum"] + safe;
            JArray enemies = (JArray)theirs["enemies"];
            if (!enemies.Any(e => (string)e == account.roleId))
            {
                enemies.Add(account.roleId);
            }
            if ((int)data["type"] == 1)
            {
                ((JArray)mine["enemies"]).Where(e => (string)e == other).ToList().ForEach(e => e.Remove());
            }
            // the robbed role's record: type 3, who, how much
            JObject notice = new JObject { ["noticeType"] = 3, ["userName"] = role["name"], ["contentInt"] = taken, ["noticeTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            JObject robbed = LoadRole(other);
            ((JArray)(robbed["plunderNoticeList"] ??= new JArray())).Add(notice);
            File.WriteAllText(RoleFile(other), robbed.ToString());
            Account victim = accounts.Values.First(a => a.roleId == other);
            Session online = sessions.FirstOrDefault(o => o.path == "/game" && o.userID == victim.userID);
            if (online != null)
            {
                _ = Push(online, "plunder_notice", notice.ToString(Formatting.None));
            }
        }
        string limit = (int)data["type"] == 1 ? "transportationfoodrevenge" : "transportationfoodplunder";
        JArray limits = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject count = (JObject)limits.FirstOrDefault(l => (string)l["behaviorName"] == limit);
        if (count == null)
        {
            limits.Add(count = new JObject { ["behaviorName"] = limit, ["time"] = 0, ["award"] = 0 });
        }
        count["time"] = (long)count["time"] + 1;
        SaveRole(account, role);
        File.WriteAllText(GrainFile(), all.ToString());
        reply["selffoodnum"] = mine["foodnum"];
        reply["selfconstfoodnum"] = mine["constfoodnum"];
        reply["beplunderfoodnum"] = theirs["foodnum"];
        reply["plunderfoodnum"] = taken + safe;
        reply["gold"] = role["gold"];
        reply["award"] = new JArray();
    }
}
