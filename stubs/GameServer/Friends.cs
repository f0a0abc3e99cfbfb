// Friends (part of the game-server stand-in): a request waits in the asked role ("friendRequests") until it is answered,
// friends keep each other's role id ("friends"), private talk waits in the friend's role ("friendTalks") until its next start,
// a notice (a spar's result, a friend gone) in "friendNotices" until the notices are read.
// An online player gets both at once too.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the account's game link: its latest (a new login sends the older ones away)
    static Session GameSession(Account account)
    {
        return sessions.LastOrDefault(o => o.path == "/game" && o.userID == account.userID);
    }

    static Account RoleAccount(string roleId)
    {
        return accounts.Values.FirstOrDefault(a => a.roleId != "" && a.roleId == roleId);
    }

    static JArray RoleList(JObject role, string key)
    {
        return (JArray)(role[key] ??= new JArray());
    }

    // to that player now if online, and kept in its role for its next start (a session left by a closed client looks online)
    static void PushAndKeep(Account to, string kind, JObject data, string key)
    {
        if (GameSession(to) != null)
            _ = Push(GameSession(to), kind, data.ToString(Formatting.None));
        JObject role = LoadRole(to.roleId);
        RoleList(role, key).Add(data);
        SaveRole(to, role);
    }

    static void OnRequestFriendToOtherMsg(Session s, Account account, JObject data, JObject reply)
    {
        Account asked = accounts.Values.FirstOrDefault(a => a.roleId != "" && (a.roleId == (string)data["mongoID"] || (string)LoadRole(a.roleId)["name"] == (string)data["otherName"]));
        JObject role = asked == null ? null : LoadRole(asked.roleId);
        if (account == null || asked == null)
            reply["result"] = "unfind";
        else if (asked == account)
            reply["result"] = "samename";
        else if (RoleList(role, "friends").Any(f => (string)f == account.roleId))
            reply["result"] = "isfriend";
        else if (RoleList(role, "friendRequests").Any(r => (string)r["mongoID"] == account.roleId))
            reply["result"] = "isrequest";
        else
        {
            // kept until answered: a later start shows it again
            PushAndKeep(asked, "request_friend", new JObject { ["userID"] = account.userID, ["mongoID"] = account.roleId, ["userName"] = (string)LoadRole(account.roleId)["name"] }, "friendRequests");
        }
    }

    // agreed (1): each side gets the other as a friend; either way the request is gone
    static void OnRespondFriendRequestMsg(Session s, Account account, JObject data, JObject reply)
    {
        Account asker = RoleAccount((string)data["roleID"]);
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JToken request = role == null ? null : RoleList(role, "friendRequests").FirstOrDefault(r => (string)r["mongoID"] == (string)data["roleID"]);
        if (asker == null || request == null)
        {
            reply["result"] = "norequest";
            return;
        }
        request.Remove();
        if ((int)data["respond"] == 1)
        {
            JObject other = LoadRole(asker.roleId);
            int max = (int)Config()["friendMaxCount"];
            if (RoleList(role, "friends").Count >= max)
                reply["result"] = "friendmax";
            else if (RoleList(other, "friends").Count >= max)
                reply["result"] = "otherfriendmax";
            else if (!RoleList(role, "friends").Any(f => (string)f == asker.roleId))
            {
                RoleList(role, "friends").Add(asker.roleId);
                RoleList(other, "friends").Add(account.roleId);
                SaveRole(asker, other);
                reply["friendInfo"] = FriendInfo(asker);
                if (GameSession(asker) != null)
                    _ = Push(GameSession(asker), "respond_friend", FriendInfo(account).ToString(Formatting.None));
            }
            else
                reply["result"] = "isfriend";
        }
        SaveRole(account, role);
    }

    static void OnUpdateFriendListMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        reply["friendList"] = new JArray(role == null ? new JObject[0] : RoleList(role, "friends").Select(f => RoleAccount((string)f)).Where(a => a != null).Select(FriendInfo));
    }

    static void OnFriendDeleteMsg(Session s, Account account, JObject data, JObject reply)
    {
        Account other = RoleAccount((string)data["rolemongoid"]);
        reply["rolemongoid"] = data["rolemongoid"];
        if (account == null || other == null)
        {
            reply["result"] = "nodata";
            return;
        }
        foreach ((Account a, Account b) in new[] { (account, other), (other, account) })
        {
            JObject role = LoadRole(a.roleId);
            RoleList(role, "friends").Where(f => (string)f == b.roleId).ToList().ForEach(f => f.Remove());
            SaveRole(a, role);
        }
        if (GameSession(other) != null)
            _ = Push(GameSession(other), "delete_friend", JsonConvert.SerializeObject(account.roleId));
        FriendNotice(other, 8, account);
    }

    // a notice to a friend (FriendInfoPrefab's noticeType: 1/2 a spar it won/lost, 8 a friend gone), kept until it reads its notices
    static void FriendNotice(Account to, int type, Account from)
    {
        PushAndKeep(to, "friend_notice", new JObject
        {
            ["noticeType"] = type, ["userName"] = LoadRole(from.roleId)["name"], ["noticeTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["contentInt"] = new JArray(),
        }, "friendNotices");
    }

    // the notice window opened: the notices kept for the next start are read
    static void OnReadFriendNoticeMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        role.Remove("friendNotices");
        SaveRole(account, role);
    }

    // a private word to a friend, with the sender's name
    static void OnSendFriendTalkMsg(Session s, Account account, JObject data, JObject reply)
    {
        Account friend = RoleAccount((string)data["roleID"]);
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        if (friend == null || role == null || !RoleList(role, "friends").Any(f => (string)f == friend.roleId))
        {
            reply["result"] = "nofriend";
            return;
        }
        JObject talk = (JObject)data["talkInfo"] ?? new JObject();
        talk["userID"] = account.userID;
        talk["roleID"] = account.roleId;
        talk["talkName"] = role["name"];
        PushAndKeep(friend, "send_friend_talk", talk, "friendTalks");
    }

    // a spar with a friend: the friend's save to fight, a few spars a day (friendPKCount and those bought)
    static void OnRequestFriendPKMsg(Session s, Account account, JObject data, JObject reply)
    {
        Account friend = RoleAccount((string)data["rolemongoid"]);
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        int today = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400);
        int done = role != null && (int?)role["friendPKDay"] == today ? (int)role["friendPKNum"] : 0;
        int bought = role != null && (int?)role["friendPKDay"] == today ? (int)(role["friendPKBuy"] ?? 0) : 0;
        if (friend == null || role == null || !RoleList(role, "friends").Any(f => (string)f == friend.roleId))
            reply["result"] = "nofriend";
        else if (done >= (int)Config()["friendPKCount"] + bought)
        {
            reply["result"] = "notimes";
            reply["friendpknum"] = done;
        }
        else
        {
            role["friendPKDay"] = today;
            role["friendPKNum"] = done + 1;
            role["friendPKBuy"] = bought;
            SaveRole(account, role);
            reply["friendroleinfo"] = LoadRole(friend.roleId).ToString(Formatting.None);
            reply["friendpknum"] = done + 1;
        }
    }

    // one more spar today for buyFriendPKCost gold, buyFriendPKCost_Add more for each one bought before
    static void OnBuyFriendPKMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject config = Config();
        int today = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400);
        if ((int?)role["friendPKDay"] != today)
        {
            role["friendPKDay"] = today;
            role["friendPKNum"] = 0;
            role["friendPKBuy"] = 0;
        }
        int bought = (int)(role["friendPKBuy"] ?? 0), cost = (int)config["buyFriendPKCost"] + (int)config["buyFriendPKCost_Add"] * bought;
        if ((int)role["gold"] < cost)
            reply["result"] = "nogold";
        else
        {
            role["gold"] = (int)role["gold"] - cost;
            role["friendPKBuy"] = bought + 1;
            SaveRole(account, role);
        }
        reply["buyPkCount"] = role["friendPKBuy"];
        reply["newGold"] = role["gold"];
    }

    // the role's list of today (gifts given to, gifts received), new each day
    static JArray Today(JObject role, string key)
    {
        long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
        if ((long?)role["giftDay"] != today)
        {
            role["giftDay"] = today;
            role["giftsSent"] = new JArray();
            role["giftsReceived"] = new JArray();
        }
        return (JArray)role[key];
    }

    // a gift to a friend, once a day each: it waits in the friend's role ("friendGifts") until received; an online friend's
    // entry of the giver is refreshed (present_gift)
    static void OnPresentGiftMsg(Session s, Account account, JObject data, JObject reply)
    {
        Account friend = RoleAccount((string)data["roleID"]);
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        reply["roleID"] = data["roleID"];
        if (friend == null || role == null || !RoleList(role, "friends").Any(f => (string)f == friend.roleId))
            reply["result"] = "nofriend";
        else if (Today(role, "giftsSent").Any(f => (string)f == friend.roleId))
            reply["result"] = "havepresent";
        else
        {
            Today(role, "giftsSent").Add(friend.roleId);
            SaveRole(account, role);
            JObject other = LoadRole(friend.roleId);
            RoleList(other, "friendGifts").Add(account.roleId);
            SaveRole(friend, other);
            if (GameSession(friend) != null)
                _ = Push(GameSession(friend), "present_gift", FriendInfo(account).ToString(Formatting.None));
        }
    }

    // a friend's gift received: friend_gift_item, at most friend_receiveGift_daliyLimit a day
    static void OnReceiveGiftMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        JToken gift = role == null ? null : RoleList(role, "friendGifts").FirstOrDefault(g => (string)g == (string)data["roleID"]);
        JObject config = Config();
        reply["roleID"] = data["roleID"];
        reply["awards"] = new JArray();
        if (gift == null)
            reply["result"] = "nogift";
        else if (Today(role, "giftsReceived").Count >= (int)config["friend_receiveGift_daliyLimit"])
            reply["result"] = "receivemax";
        else
        {
            gift.Remove();
            Today(role, "giftsReceived").Add(data["roleID"]);
            reply["awards"] = new JArray(AddItem(role, (int)config["friend_gift_item"], 1));
            SaveRole(account, role);
        }
    }

    // the spar's end: won "ok", lost "notvictory"; it changes nothing but the count, and tells the friend
    static void OnEndFriendPKMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = account == null || account.roleId == "" ? null : LoadRole(account.roleId);
        if (role == null || RoleAccount((string)data["roleID"]) == null)
        {
            reply["result"] = "nofriend";
            return;
        }
        reply["result"] = (bool)data["pkResult"] ? "ok" : "notvictory";
        FriendNotice(RoleAccount((string)data["roleID"]), (bool)data["pkResult"] ? 2 : 1, account);
        reply["newpoint"] = role["jjcMoney"];
        reply["newgold"] = role["gold"];
    }

    // after entering: the friend requests, talks and unread notices that waited
    static async System.Threading.Tasks.Task FriendPushes(Session s)
    {
        JObject role;
        lock (gate)
        {
            Account account = accounts.Values.FirstOrDefault(a => a.userID == s.userID);
            if (account == null || account.roleId == "")
                return;
            role = LoadRole(account.roleId);
            JArray talks = RoleList(role, "friendTalks");
            if (talks.Count > 0)
            {
                role.Remove("friendTalks");
                SaveRole(account, role);
            }
            role["friendTalks"] = talks;
        }
        foreach (JToken request in RoleList(role, "friendRequests"))
            await Push(s, "request_friend", request.ToString(Formatting.None));
        foreach (JToken talk in RoleList(role, "friendTalks"))
            await Push(s, "send_friend_talk", talk.ToString(Formatting.None));
        foreach (JToken notice in RoleList(role, "friendNotices"))
            await Push(s, "friend_notice", notice.ToString(Formatting.None));
    }
}
