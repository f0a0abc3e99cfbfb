// Armies (part of the game-server stand-in), kept in <data>/armies.json: name, icon, level, members (role ids); each
// army's war: the enemy it is at (ArmyWarData id), the five enemy camps' troops left. A role's army is its save's armyinfo.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static JObject Armies()
    {
        string file = Path.Combine(dataFolder, "armies.json");
        return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
    }

    static void SaveArmies(JObject armies)
    {
        File.WriteAllText(Path.Combine(dataFolder, "armies.json"), armies.ToString());
    }

    static string ArmyOf(JObject role)
    {
        string id = (string)role["armyinfo"]?["armyId"];
        return string.IsNullOrEmpty(id) ? "0" : id;
    }

    static void JoinArmy(Account account, JObject role, JObject army)
    {
        ((JArray)army["members"]).Add(account.roleId);
        role["armyinfo"] = new JObject { ["armyId"] = army["id"], ["armname"] = army["name"], ["armyexittime"] = 0, ["applist"] = new JArray() };
        SaveRole(account, role);
    }

    static void OnCreateArmyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        int cost = (int?)Config()["army_need_create_gold"] ?? 0;
        if (role == null)
            reply["result"] = "Error";
        else if (ArmyOf(role) != "0")
            reply["result"] = "havearmy";
        else if ((int)role["level"] < (int)Config()["army_open_level"])
            reply["result"] = "noLevel";
        else if (!ArmyCooled(role))
            reply["result"] = "noCD";
        else if (armies.Properties().Any(p => (string)p.Value["name"] == (string)data["name"]))
            reply["result"] = "haveName";
        else if ((int)role["gold"] < cost)
            reply["result"] = "noGold";
        else
        {
            string id = NewId();
            JObject army = new JObject { ["id"] = id, ["name"] = data["name"], ["iconid"] = data["iconid"], ["level"] = 1, ["exp"] = 0, ["leader"] = account.roleId, ["members"] = new JArray(), ["isauto"] = 0, ["notice"] = "" };
            armies[id] = army;
            role["gold"] = (int)role["gold"] - cost;
            JoinArmy(account, role, army);
            SaveArmies(armies);
            reply["armyinfo"] = role["armyinfo"];
            reply["gold"] = role["gold"];
        }
    }

    // ten armies a page, the client's pages start at 1; autotype 1 lists the armies that take a request in by themselves
    static void OnShowAllArmyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject[] all = Armies().Properties().Select(p => (JObject)p.Value).Where(a => (int)data["autotype"] != 1 || (int?)a["isauto"] == 1).ToArray();
        reply["armynum"] = all.Length;
        reply["armyinfo"] = new JArray(all.Skip(Math.Max(0, (int)data["page"] - 1) * 10).Take(10).Select(a => new JObject
        {
            ["name"] = a["name"], ["id"] = a["id"], ["level"] = a["level"], ["iconid"] = a["iconid"], ["num"] = ((JArray)a["members"]).Count,
        }));
        if (all.Length == 0)
            reply["result"] = "noarmy";
    }

    // isaccept 1 asks to join: kept in the army's requests for its leaders, unless the army takes requests in by itself;
    // 0 takes the request back
    static void OnAcceptArmyMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = armies[(string)data["armyid"] ?? ""] as JObject;
        reply["armyinfo"] = new JObject { ["armyId"] = "0", ["applist"] = new JArray() };
        if (role == null || army == null)
        {
            reply["result"] = "erroracceptparamter";
            return;
        }
        JArray applist = RoleList((JObject)(role["armyinfo"] ??= new JObject { ["armyId"] = "0" }), "applist");
        JArray requests = RoleList(army, "requests");
        if ((int)data["isaccept"] != 1)
        {
            applist.Where(a => (string)a == (string)army["id"]).ToList().ForEach(a => a.Remove());
            requests.Where(r => (string)r == account.roleId).ToList().ForEach(r => r.Remove());
        }
        else if (ArmyOf(role) != "0")
            reply["result"] = "errorThisRoleHaveArmy";
        else if (!ArmyCooled(role))
            reply["result"] = "nocd";
        else if (requests.Any(r => (string)r == account.roleId))
            reply["result"] = "haveaccpet";
        else if (((JArray)army["members"]).Count >= ArmyMaxMembers(army))
            reply["result"] = "errorMemberIsFull";
        else if ((int?)army["isauto"] == 1)
        {
            AddMember(armies, army, account, role, false);
            reply["armyinfo"] = role["armyinfo"];
        }
        else
        {
            requests.Add(account.roleId);
            applist.Add(army["id"]);
        }
        SaveRole(account, role);
        SaveArmies(armies);
    }

    // the chat client of a member of the sender's army
    static bool ArmyMate(Session chat, JObject sender)
    {
        Account a = accounts.Values.FirstOrDefault(o => o.userID == chat.userID);
        return a != null && a.roleId != "" && ArmyOf(sender) != "0" && ArmyOf(LoadRole(a.roleId)) == ArmyOf(sender);
    }

    // the leader 1, a vice leader 2, a member 3
    static int ArmyClass(JObject army, string roleId)
    {
        return (string)army["leader"] == roleId ? 1 : RoleList(army, "vices").Any(v => (string)v == roleId) ? 2 : 3;
    }

    static int ArmyMaxMembers(JObject army)
    {
        JObject config = Config();
        return (int)army["level"] * (int)config["army_add_membernum_by_level"] + (int)config["army_begin_member_num"];
    }

    // a role that left an army waits army_cd_time seconds before it joins or founds another
    static bool ArmyCooled(JObject role)
    {
        long left = (long?)role["armyinfo"]?["armyexittime"] ?? 0;
        return left == 0 || DateTimeOffset.UtcNow.ToUnixTimeSeconds() - left >= (int)Config()["army_cd_time"];
    }

    // the role's army (null if none) with the role and all armies, for a request on it
    static JObject MyArmy(Account account, out JObject role, out JObject armies)
    {
        role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        armies = Armies();
        return role == null ? null : armies[ArmyOf(role)] as JObject;
    }

    // a line of the army's news (GetMemberBehivour): the last 30 are kept
    static void ArmyNews(JObject army, string eventname, string value1, string value2, int value3 = 0, int value4 = 0)
    {
        JArray news = RoleList(army, "news");
        news.Add(new JObject { ["eventname"] = eventname, ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["value1"] = value1, ["value2"] = value2, ["value3"] = value3, ["value4"] = value4 });
        while (news.Count > 30)
            news.RemoveAt(0);
    }

    // a role's army info changed: saved, and told to it at once if online (not when its own request's reply carries it:
    // the push and the reply would each open the army hall, two at once)
    static void SetArmyInfo(Account to, JObject role, JObject info, bool tell = true)
    {
        role["armyinfo"] = info;
        SaveRole(to, role);
        if (tell && GameSession(to) != null)
            _ = Push(GameSession(to), "role_armyinfo", info.ToString(Formatting.None));
    }

    // a role taken in: its other requests end
    static void AddMember(JObject armies, JObject army, Account to, JObject role, bool tell = true)
    {
        foreach (JProperty p in armies.Properties())
            RoleList((JObject)p.Value, "requests").Where(r => (string)r == to.roleId).ToList().ForEach(r => r.Remove());
        ((JArray)army["members"]).Add(to.roleId);
        ArmyNews(army, "addmemeber", (string)role["name"], (string)army["name"]);
        SetArmyInfo(to, role, new JObject { ["armyId"] = army["id"], ["armname"] = army["name"], ["armyexittime"] = 0, ["applist"] = new JArray() }, tell);
    }

    // a member gone (left or sent away): out of the army, its leave time kept for army_cd_time
    static void RemoveMember(JObject army, Account gone, JObject role)
    {
        ((JArray)army["members"]).Where(m => (string)m == gone.roleId).ToList().ForEach(m => m.Remove());
        RoleList(army, "vices").Where(m => (string)m == gone.roleId).ToList().ForEach(m => m.Remove());
        ArmyNews(army, "exitmemeber", (string)role["name"], (string)army["name"]);
        SetArmyInfo(gone, role, new JObject { ["armyId"] = "0", ["armname"] = "", ["armyexittime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["applist"] = new JArray() });
    }

    static JObject MemberInfo(JObject army, string roleId)
    {
        Account a = RoleAccount(roleId);
        JObject role = LoadRole(roleId);
        return new JObject
        {
            ["name"] = role["name"], ["id"] = roleId, ["vip"] = role["vipLevel"] ?? 0, ["battleSC"] = role["battleinfo"]?["battle_point"] ?? 0,
            ["gongxian"] = role["armyContribution"] ?? 0, ["onlintState"] = a != null && GameSession(a) != null ? 1 : 0, ["logofftime"] = AwayTime(a, role),
            ["classtype"] = ArmyClass(army, roleId), ["sex"] = role["sex"], ["fasionid"] = 0, ["level"] = role["level"],
        };
    }

    // members by rank, ten a page (pages start at 1)
    static JArray MemberPage(JObject army, int page)
    {
        return new JArray(((JArray)army["members"]).Select(m => (string)m).OrderBy(m => ArmyClass(army, m)).Skip(Math.Max(0, page - 1) * 10).Take(10).Select(m => MemberInfo(army, m)));
    }

    // the hall: the army, its first page of members, the asker's rank
    static void OnGetArmyInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null || (string)army["id"] != (string)data["id"])
        {
            reply["result"] = "noarmy";
            return;
        }
        reply["id"] = army["id"];
        reply["name"] = army["name"];
        reply["level"] = army["level"];
        reply["iconid"] = army["iconid"];
        reply["exp"] = army["exp"] ?? 0;
        reply["gonggao"] = army["notice"] ?? "";
        reply["membernum"] = ((JArray)army["members"]).Count;
        reply["memberinfo"] = MemberPage(army, 1);
        reply["classtype"] = ArmyClass(army, account.roleId);
        reply["isauto"] = army["isauto"] ?? 0;
    }

    static void OnGetSomeMemberInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null || (string)army["id"] != (string)data["armyid"])
        {
            reply["result"] = "errorarmy";
            return;
        }
        reply["memberCount"] = ((JArray)army["members"]).Count;
        reply["infoList"] = MemberPage(army, (int)data["page"]);
    }

    static void OnGetMemberBehivour(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null)
            reply["result"] = "error";
        else
            reply["behivour"] = RoleList(army, "news");
    }

    // upclass 1 hands the lead to the member, 2 makes it a vice leader, 3 takes that back: the leader's alone
    static void OnSetClass(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        string other = (string)data["roleid"];
        int up = (int)data["upclass"];
        if (army == null)
            reply["result"] = "noarmy";
        else if (!((JArray)army["members"]).Any(m => (string)m == other))
            reply["result"] = "errornomember";
        else if (ArmyClass(army, account.roleId) != 1)
            reply["result"] = "errorLeaderClass";
        else if (other == account.roleId)
            reply["result"] = "errorThisRole";
        else if (up == 2 && ArmyClass(army, other) == 2)
            reply["result"] = "errorThisClassIsExist";
        else if (up == 3 && ArmyClass(army, other) != 2)
            reply["result"] = "errorClass";
        else if (up < 1 || up > 3)
            reply["result"] = "errorUpRole";
        else
        {
            JArray vices = RoleList(army, "vices");
            vices.Where(v => (string)v == other).ToList().ForEach(v => v.Remove());
            if (up == 1)
                army["leader"] = other;
            else if (up == 2)
                vices.Add(other);
            if (up != 3)
                ArmyNews(army, "upclass", (string)LoadRole(other)["name"], (string)army["name"], up);
            SaveArmies(armies);
        }
    }

    // the leader or a vice leader sends a member of lower rank away
    static void OnKickMember(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        Account other = RoleAccount((string)data["roleid"]);
        if (army == null || other == null || !((JArray)army["members"]).Any(m => (string)m == other.roleId))
            reply["result"] = "errorNoMember";
        else if (other == account)
            reply["result"] = "errorRole";
        else if (ArmyClass(army, account.roleId) > 2 || ArmyClass(army, account.roleId) >= ArmyClass(army, other.roleId))
            reply["result"] = "errorRoleClass";
        else
        {
            RemoveMember(army, other, LoadRole(other.roleId));
            SaveArmies(armies);
        }
    }

    // the seconds since the role last entered the game, 0 while it is online
    static long AwayTime(Account a, JObject role)
    {
        return a == null || GameSession(a) != null ? 0 : DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)(role["logintime"] ?? 0L);
    }

    // a member takes the lead from a leader who has not entered the game for Events.json armyKickLead awayDays, for its gold
    static void OnKickLeadMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        Account leader = army == null ? null : RoleAccount((string)army["leader"]);
        JObject rule = (JObject)Events()["armyKickLead"];
        reply["gold"] = role?["gold"] ?? 0;
        if (army == null || leader == null)
            reply["result"] = "errorNoMember";
        else if (leader == account || DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)(LoadRole(leader.roleId)["logintime"] ?? 0L) < (int)rule["awayDays"] * 86400L)
            reply["result"] = "errorNoKick";
        else if ((int)role["gold"] < (int)rule["gold"])
            reply["result"] = "errorgold";
        else
        {
            role["gold"] = (int)role["gold"] - (int)rule["gold"];
            SaveRole(account, role);
            reply["gold"] = role["gold"];
            RoleList(army, "vices").Where(v => (string)v == account.roleId).ToList().ForEach(v => v.Remove());
            army["leader"] = account.roleId;
            ArmyNews(army, "upclass", (string)role["name"], (string)army["name"], 1);
            SaveArmies(armies);
        }
    }

    // a member leaves; the leader leaves only as the last one, and the army ends
    static void OnExitarmy(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null)
        {
            reply["result"] = "errorarmy";
            return;
        }
        if (ArmyClass(army, account.roleId) == 1 && ((JArray)army["members"]).Count > 1)
        {
            reply["result"] = "errorarmyhavemember";
            return;
        }
        RemoveMember(army, account, role);
        if (((JArray)army["members"]).Count == 0)
            armies.Remove((string)army["id"]);
        SaveArmies(armies);
        reply["armyinfo"] = role["armyinfo"];
    }

    // the requests to the army, ten a page, for its leaders
    static void OnGetAcceptinfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        JArray requests = army == null ? new JArray() : RoleList(army, "requests");
        reply["accepterCount"] = requests.Count;
        reply["acceptmemberlist"] = AcceptPage(requests, (int)data["page"]);
        if (requests.Count == 0)
            reply["result"] = "noacceptmember";
    }

    static JArray AcceptPage(JArray requests, int page)
    {
        return new JArray(requests.Skip(Math.Max(0, page - 1) * 10).Take(10).Select(r => LoadRole((string)r)).Select(o => new JObject
        {
            ["name"] = o["name"], ["id"] = o["mongodbID"], ["vip"] = o["vipLevel"] ?? 0, ["battleSC"] = o["battleinfo"]?["battle_point"] ?? 0, ["sex"] = o["sex"], ["fasionid"] = 0, ["level"] = o["level"],
        }));
    }

    // a leader takes a request in (isAccept 1) or turns it away (0)
    static void OnDealAcceptMember(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        Account asker = RoleAccount((string)data["roleid"]);
        JArray requests = army == null ? null : RoleList(army, "requests");
        JToken request = requests?.FirstOrDefault(r => asker != null && (string)r == asker.roleId);
        JObject other = asker == null ? null : LoadRole(asker.roleId);
        if (army == null || ArmyClass(army, account.roleId) > 2)
            reply["result"] = "errorClass";
        else if (request == null)
            reply["result"] = "errorNoAcceptmember";
        else if ((int)data["isAccept"] == 1 && ArmyOf(other) != "0")
        {
            request.Remove();
            reply["result"] = "errorThisRoleHaveArmy";
        }
        else if ((int)data["isAccept"] == 1 && ((JArray)army["members"]).Count >= ArmyMaxMembers(army))
            reply["result"] = "errorMemberIsFull";
        else
        {
            request.Remove();
            if ((int)data["isAccept"] == 1)
                AddMember(armies, army, asker, other);
            else
            {
                RoleList((JObject)other["armyinfo"], "applist").Where(a => (string)a == (string)army["id"]).ToList().ForEach(a => a.Remove());
                SetArmyInfo(asker, other, (JObject)other["armyinfo"]);
            }
            reply["acceptmemberlist"] = AcceptPage(requests, (int)data["page"]);
        }
        SaveArmies(armies);
    }

    static void OnSetAutoAccept(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null || ArmyClass(army, account.roleId) > 2)
        {
            reply["result"] = "Error";
            return;
        }
        army["isauto"] = (int)data["isAuto"] == 1 ? 1 : 0;
        SaveArmies(armies);
    }

    // the leader's notice, for army_Update_notice_gold
    static void OnUpdateNotice(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        int cost = (int)Config()["army_Update_notice_gold"];
        string text = ((string)data["content"] ?? "").Trim();
        reply["gold"] = role?["gold"] ?? 0;
        if (army == null)
            reply["result"] = "erroArmy";
        else if (ArmyClass(army, account.roleId) != 1)
            reply["result"] = "errorClass";
        else if (text.Length == 0 || text.Length > 100)
            reply["result"] = "errorUpdateNotice";
        else if ((int)role["gold"] < cost)
            reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            SaveRole(account, role);
            army["notice"] = text;
            SaveArmies(armies);
            reply["gold"] = role["gold"];
        }
    }

    // the day's offering of the army: its progress and who has offered (a new day starts empty)
    static JObject Sacrifice(JObject army)
    {
        long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        if ((long?)army["sacrifice"]?["day"] != today)
            army["sacrifice"] = new JObject { ["day"] = today, ["process"] = 0, ["members"] = new JArray(), ["awards"] = new JObject() };
        return (JObject)army["sacrifice"];
    }

    // the offering's award rows: those of the highest JisiAwardData army level not above the army's
    static int SacrificeLevel(JObject army)
    {
        return Table("JisiAwardData").Select(r => (int)r["armylevel"]).Where(l => l <= (int)army["level"]).DefaultIfEmpty(0).Max();
    }

    static JArray SacrificeAwards(JObject day, string roleId)
    {
        return RoleList((JObject)day["awards"], roleId);
    }

    static void OnGetSacrificeInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null || (string)army["id"] != (string)data["armyid"])
        {
            reply["result"] = "errorArmyID";
            return;
        }
        JObject day = Sacrifice(army);
        reply["level"] = army["level"];
        reply["exp"] = army["exp"] ?? 0;
        reply["process"] = day["process"];
        reply["getawardlevel"] = SacrificeAwards(day, account.roleId);
        reply["sacrifcemembernum"] = ((JArray)day["members"]).Count;
        reply["membernum"] = ((JArray)army["members"]).Count;
        reply["sacrificeLevel"] = SacrificeLevel(army);
        SaveArmies(armies);
    }

    // the army's red marks at the city's entry: whether the member may still offer today, the day's offering (its award
    // rows' level, progress, the steps the member has taken), the army's level, the requests waiting (for its leaders)
    // and the war's enemy and beaten camps
    static void OnGetRedInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null)
        {
            reply["result"] = "errorArmyID";
            return;
        }
        JObject day = Sacrifice(army), war = ArmyWar(army);
        reply["isSacrifice"] = ((JArray)day["members"]).Any(m => (string)m == account.roleId) ? 0 : 1;
        reply["getAward"] = SacrificeAwards(day, account.roleId);
        reply["sacrificeLevel"] = SacrificeLevel(army);
        reply["sacrificeprocess"] = day["process"];
        reply["armylevel"] = army["level"];
        reply["accepterCount"] = ArmyClass(army, account.roleId) < 3 ? RoleList(army, "requests").Count : 0;
        reply["nowId"] = war["nowId"];
        reply["finishEnemyList"] = war["finishEnemyList"];
        SaveArmies(armies);
    }

    // once a day a member offers by a JisiData row (1 for money, 2 and 3 for gold, jisilevel the VIP level it needs):
    // the day's progress, the army's exp (its level by ArmyExp) and the member's army points grow by the row's addnum1..3
    static void OnSacrificeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        JObject row = (JObject)Table("JisiData").FirstOrDefault(r => (int)r["id"] == (int)data["jisitype"]);
        JObject day = army == null ? null : Sacrifice(army);
        string cost = (int?)data["jisitype"] == 1 ? "money" : "gold";
        if (army == null || row == null || (string)army["id"] != (string)data["armyid"])
            reply["result"] = "errorArmyID";
        else if (((JArray)day["members"]).Any(m => (string)m == account.roleId))
            reply["result"] = "haveSacrifice";
        else if ((int)(role["vipLevel"] ?? 0) < (int)row["jisilevel"])
            reply["result"] = "errorVip";
        else if ((int)(role[cost] ?? 0) < (int)row["castnum"])
            reply["result"] = "no" + cost;
        else
        {
            role[cost] = (int)role[cost] - (int)row["castnum"];
            role["armyPoint"] = (int)(role["armyPoint"] ?? 0) + (int)row["addnum3"];
            role["armyContribution"] = (int)(role["armyContribution"] ?? 0) + (int)row["addnum3"];
            ((JArray)day["members"]).Add(account.roleId);
            day["process"] = (int)day["process"] + (int)row["addnum1"];
            army["exp"] = (int)(army["exp"] ?? 0) + (int)row["addnum2"];
            army["level"] = Table("ArmyExp").Where(r => (int)r["needexp"] <= (int)army["exp"]).Select(r => (int)r["level"]).DefaultIfEmpty(1).Max();
            ArmyNews(army, "sacrifice", (string)role["name"], DateTimeOffset.UtcNow.ToString("HH:mm"), (int)row["id"], (int)row["addnum1"]);
            SaveRole(account, role);
            SaveArmies(armies);
            reply["type"] = row["id"];
            reply["money"] = role["money"];
            reply["gold"] = role["gold"];
            reply["armyPoint"] = role["armyPoint"];
            reply["exp"] = army["exp"];
            reply["level"] = army["level"];
            reply["process"] = day["process"];
            reply["sacrifcemembernum"] = ((JArray)day["members"]).Count;
            reply["membernum"] = ((JArray)army["members"]).Count;
            reply["items"] = "";
        }
    }

    // a member who offered today takes, once, the award of a progress step (awardlevel: its jisiProcess) the army has reached
    static void OnGetSacrificeAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        JObject day = army == null ? null : Sacrifice(army);
        int step = (int)data["awardlevel"];
        JObject row = army == null ? null : (JObject)Table("JisiAwardData").FirstOrDefault(r => (int)r["armylevel"] == SacrificeLevel(army) && (int)r["jisiProcess"] == step);
        reply["money"] = role?["money"] ?? 0;
        reply["gold"] = role?["gold"] ?? 0;
        reply["myarmypt"] = role?["armyPoint"] ?? 0;
        if (row == null || (int)day["process"] < step || !((JArray)day["members"]).Any(m => (string)m == account.roleId) || SacrificeAwards(day, account.roleId).Any(a => (int)a == step))
        {
            reply["result"] = "errorhavegetaward ";
            return;
        }
        SacrificeAwards(day, account.roleId).Add(step);
        JArray items = new JArray();
        for (int i = 1; i <= 3; i++)
            if ((int)row["itemid" + i] != 0)
                items.Add(AddItem(role, (int)row["itemid" + i], (int)row["itemnum" + i]));
        SaveRole(account, role);
        SaveArmies(armies);
        reply["awards"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        reply["getAwardLevelList"] = SacrificeAwards(day, account.roleId);
    }

    // what a shop row gives: item id 1 is money, 2 (point shop: luckydrawPoint, forever shop: gold), else an item in the bag
    static string ArmyShopGive(JObject role, int itemId, int num, string second)
    {
        string field = itemId == 1 ? "money" : itemId == 2 ? second : null;
        if (field != null)
        {
            role[field] = (int)(role[field] ?? 0) + num;
            return "";
        }
        return new JObject { ["items"] = new JArray(AddItem(role, itemId, num)) }.ToString(Formatting.None);
    }

    // the point shop (ArmyPointShopData): buyNum times the row for its army points and gold, at most the row's buyNum a day
    // (PlayerSaveInfo.dailyLimitList "buyArmyPointItem" [dataId, bought]), from the row's army level
    static void OnBuyArmyPointItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        JObject row = (JObject)Table("ArmyPointShopData").FirstOrDefault(r => (int)r["id"] == (int)data["dataId"]);
        int n = (int)data["buyNum"];
        reply["newPoint"] = role?["armyPoint"] ?? 0;
        reply["newGold"] = role?["gold"] ?? 0;
        if (row == null || n < 1) { reply["result"] = "noiteminfo"; return; }
        JArray list = (JArray)(role["dailyLimitList"] ??= new JArray());
        JObject atom = (JObject)list.FirstOrDefault(a => (string)a["behaviorName"] == "buyArmyPointItem");
        if (atom == null)
            list.Add(atom = new JObject { ["behaviorName"] = "buyArmyPointItem", ["time"] = 1, ["award"] = 0, ["content2"] = new JArray() });
        JArray bought = (JArray)((JArray)(atom["content2"] ??= new JArray())).FirstOrDefault(c => (int)c[0] == (int)row["id"]);
        int done = bought == null ? 0 : (int)bought[1];
        if (army == null || (int)army["level"] < (int)row["needLevel"]) reply["result"] = "errorarmylevel";
        else if ((int)row["buyNum"] > 0 && done + n > (int)row["buyNum"]) reply["result"] = "maxnum";
        else if ((int)(role["armyPoint"] ?? 0) < (int)row["costPoint"] * n || (int)(role["gold"] ?? 0) < (int)row["costGold"] * n) reply["result"] = "nomoney";
        if ((string)reply["result"] != "ok")
            return;
        role["armyPoint"] = (int)role["armyPoint"] - (int)row["costPoint"] * n;
        role["gold"] = (int)role["gold"] - (int)row["costGold"] * n;
        if (bought == null)
            ((JArray)atom["content2"]).Add(bought = new JArray(row["id"], 0));
        bought[1] = done + n;
        reply["items"] = ArmyShopGive(role, (int)row["itemId"], (int)row["itemNum"] * n, "luckydrawPoint");
        SaveRole(account, role);
        reply["dataId"] = row["id"];
        reply["buyNum"] = n;
        reply["newPoint"] = role["armyPoint"];
        reply["newGold"] = role["gold"];
        reply["newMoney"] = (int)row["itemId"] == 1 ? role["money"] : 0;
        reply["newLuckydrawPoint"] = (int)row["itemId"] == 2 ? role["luckydrawPoint"] : 0;
    }

    // the forever shop (ArmyForeverShopData): each row once (PlayerSaveInfo.armyForeverItem), for army points and gold
    static void OnBuyArmyForeverItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        JObject row = (JObject)Table("ArmyForeverShopData").FirstOrDefault(r => (int)r["id"] == (int)data["dataId"]);
        JArray owned = role == null ? new JArray() : RoleList(role, "armyForeverItem");
        reply["newPoint"] = role?["armyPoint"] ?? 0;
        reply["newGold"] = role?["gold"] ?? 0;
        if (row == null) reply["result"] = "noiteminfo";
        else if (army == null || (int)army["level"] < (int)row["needLevel"]) reply["result"] = "errorarmylevel";
        else if (owned.Any(o => (int)o == (int)row["id"])) reply["result"] = "haveget";
        else if ((int)(role["armyPoint"] ?? 0) < (int)row["cost"] || (int)(role["gold"] ?? 0) < (int)row["costGold"]) reply["result"] = "nomoney";
        if ((string)reply["result"] != "ok")
            return;
        role["armyPoint"] = (int)role["armyPoint"] - (int)row["cost"];
        role["gold"] = (int)role["gold"] - (int)row["costGold"];
        owned.Add(row["id"]);
        reply["items"] = ArmyShopGive(role, (int)row["itemId"], (int)row["itemNum"], "gold");
        SaveRole(account, role);
        reply["dataId"] = row["id"];
        reply["newPoint"] = role["armyPoint"];
        reply["newGold"] = role["gold"];
        reply["newMoney"] = (int)row["itemId"] == 1 ? role["money"] : 0;
    }

    // the army's discount shop: the ArmyDiscountShopData rows of its level, new at 9, 12, 18 and 24 o'clock; each row
    // armyNum times for the army and buyNum times for each member in that time
    static JObject ArmyDiscount(JObject army)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        long period = now.ToUnixTimeSeconds() / 86400 * 4 + (now.Hour < 9 ? 0 : now.Hour < 12 ? 1 : now.Hour < 18 ? 2 : 3);
        if ((long?)army["discount"]?["period"] != period)
            army["discount"] = new JObject { ["period"] = period, ["army"] = new JObject(), ["members"] = new JObject() };
        return (JObject)army["discount"];
    }

    static void ArmyDiscountLists(JObject army, string roleId, JObject reply)
    {
        JObject shop = ArmyDiscount(army);
        JObject mine = (JObject)(((JObject)shop["members"])[roleId] ??= new JObject());
        reply["shopItem"] = new JArray(Table("ArmyDiscountShopData").Where(r => (int)r["needLevel"] <= (int)army["level"])
            .Select(r => new JObject { ["dataid"] = r["id"], ["buynum"] = shop["army"][(string)r["id"]] ?? 0 }));
        reply["myInfo"] = new JArray(mine.Properties().Select(p => new JObject { ["dataid"] = int.Parse(p.Name), ["buynum"] = p.Value }));
    }

    static void OnGetArmyDiscountItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        if (army == null || (int)army["level"] < (int)Config()["army_shop_open_level"])
        {
            reply["result"] = "errorarmylevel";
            return;
        }
        ArmyDiscountLists(army, account.roleId, reply);
        SaveArmies(armies);
    }

    static void OnBuyArmyDiscountItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = MyArmy(account, out JObject role, out JObject armies);
        JObject row = (JObject)Table("ArmyDiscountShopData").FirstOrDefault(r => (int)r["id"] == (int)data["dataId"]);
        reply["newGold"] = role?["gold"] ?? 0;
        if (army == null || row == null || (int)army["level"] < (int)row["needLevel"])
        {
            reply["result"] = row == null ? "noiteminfo" : "errorarmylevel";
            return;
        }
        JObject shop = ArmyDiscount(army);
        JObject mine = (JObject)(((JObject)shop["members"])[account.roleId] ??= new JObject());
        string id = (string)row["id"];
        if ((int)(mine[id] ?? 0) >= (int)row["buyNum"] || (int)(shop["army"][id] ?? 0) >= (int)row["armyNum"])
            reply["result"] = "noiteminfo";
        else if ((int)(role["gold"] ?? 0) < (int)row["cost"])
            reply["result"] = "nomoney";
        else
        {
            role["gold"] = (int)role["gold"] - (int)row["cost"];
            mine[id] = (int)(mine[id] ?? 0) + 1;
            shop["army"][id] = (int)(shop["army"][id] ?? 0) + 1;
            reply["items"] = new JObject { ["items"] = new JArray(AddItem(role, (int)row["itemId"], (int)row["itemNum"])) }.ToString(Formatting.None);
            SaveRole(account, role);
            reply["dataId"] = row["id"];
            reply["newGold"] = role["gold"];
        }
        ArmyDiscountLists(army, account.roleId, reply);
        SaveArmies(armies);
    }

    static void OnGetArmypartInfo(Session s, Account account, JObject data, JObject reply)
    {
        JObject army = Armies()[(string)data["armyid"] ?? ""] as JObject;
        if (army == null)
        {
            reply["result"] = "noarmy";
            return;
        }
        reply["level"] = army["level"];
        reply["armyPoint"] = LoadRole(account.roleId)["armyPoint"];
    }

    // the army's war: the enemy it is at and the troops left in its five camps (a new enemy starts full)
    static JObject ArmyWar(JObject army)
    {
        if (army["war"] == null)
        {
            JObject row = (JObject)Table("ArmyWarData").FirstOrDefault();
            army["war"] = new JObject
            {
                ["nowId"] = row?["id"] ?? 0, ["finishId"] = 0,
                ["enemyList"] = new JArray(Enumerable.Repeat((long?)row?["armyNum"] ?? 0, 5)), ["finishEnemyList"] = new JArray(),
            };
        }
        return (JObject)army["war"];
    }

    static void OnGetArmyWarInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = role == null ? null : armies[ArmyOf(role)] as JObject;
        if (army == null)
        {
            reply["result"] = "noinfo";
            return;
        }
        reply.Merge(ArmyWar(army));
        SaveArmies(armies);
    }

    // an attack on a camp (requestType 1..5) of the army's current enemy: a token for its end
    static void OnRequestArmyWarMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = role == null ? null : armies[ArmyOf(role)] as JObject;
        JObject war = army == null ? null : ArmyWar(army);
        int type = (int)data["requestType"];
        if (war == null)
            reply["result"] = "noinfo";
        else if (ArmyWarHours() != null)
            reply["result"] = ArmyWarHours();
        else if (ArmyWarLeft(role) < 1)
            reply["result"] = "errornum";
        else if ((int)data["requestId"] != (int)war["nowId"])
            reply["result"] = "errorlevel";
        else if (type < 1 || type > 5 || (long)war["enemyList"][type - 1] <= 0)
            reply["result"] = "errortype";
        else
        {
            tokens[account.roleId] = new Random().Next(1, int.MaxValue);
            SetDaily(role, "armyWarNum", Daily(role, "armyWarNum") + 1);
            SaveRole(account, role);
            reply["token"] = tokens[account.roleId];
            reply["requestId"] = war["nowId"];
            reply["requestType"] = type;
            reply.Merge(war);
        }
    }

    // the attack's end: the troops killed leave the camp (counted as the attacker's kills of the day), the attacker gets the
    // enemy's army points
    static void OnEndArmyWarMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JObject armies = Armies();
        JObject army = role == null ? null : armies[ArmyOf(role)] as JObject;
        JObject war = army == null ? null : ArmyWar(army);
        JObject row = war == null ? null : (JObject)Table("ArmyWarData").FirstOrDefault(r => (int)r["id"] == (int)war["nowId"]);
        int type = (int)data["requestType"];
        if (war == null || row == null)
            reply["result"] = "noarmyinfo";
        else if (!tokens.Remove(account.roleId, out int token) || token != (int)data["token"] || (int)data["requestId"] != (int)war["nowId"] || type < 1 || type > 5)
            reply["result"] = "errorinfo";
        else
        {
            JArray camps = (JArray)war["enemyList"];
            long killed = Math.Min((long)camps[type - 1], Math.Max(0, (long)data["killEnemy"]));
            camps[type - 1] = (long)camps[type - 1] - killed;
            SetDaily(role, "armyWarKill", Daily(role, "armyWarKill") + killed);
            if ((long)camps[type - 1] == 0 && !((JArray)war["finishEnemyList"]).Any(t => (int)t == type))
                ((JArray)war["finishEnemyList"]).Add(type);
            NextArmyWarEnemy(war);
            role["armyPoint"] = (int)role["armyPoint"] + (int)row["armyPoint"];
            SaveRole(account, role);
            SaveArmies(armies);
            reply["armyPoint"] = role["armyPoint"];
        }
    }
}
