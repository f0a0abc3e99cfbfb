// The store-rating prompt and its reward and the partner-app download reward of the game-server stand-in.
// Both are offered from the level Events.json names (rateLevel, downloadLevel). The rating prompt opens at most three
// times (StarRatingPanel asks again while SRPTimes < 3); a rating (FinishRateMsg, sent when the player comes back from
// the store) makes the reward (GameConfig starRateAward) claimable once. The download (FinishGuideDownloadMsg, sent when
// the player comes back from the download page) makes its award (Events.json downloadAward) claimable once; both marks
// are the role's achievements guideDownloadFinish and guideDownloadAward, which the client reads at login.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static void OnGetRateInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int times = (int)(role["rateTimes"] ?? 0), rated = (int)(role["rateState"] ?? 0);
        reply["result"] = (int)role["level"] >= (int)Events()["rateLevel"] && rated == 0 && times < 3 ? "ok" : "notopen";
        reply["openRataPanelTimes"] = times;
        reply["rateState"] = rated;
        reply["rateAwardState"] = role["rateAwardState"] ?? 0;
        reply["txt"] = "nothing";
    }

    // the prompt may open: counted, up to three times, while the role has not rated
    static void OnOpenStarRatePanelMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int times = (int)(role["rateTimes"] ?? 0);
        if ((int)role["level"] < (int)Events()["rateLevel"] || (int)(role["rateState"] ?? 0) == 1 || times >= 3)
        {
            reply["result"] = "notopen";
            return;
        }
        role["rateTimes"] = times + 1;
        SaveRole(account, role);
    }

    static void OnFinishRateMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        role["rateState"] = 1;
        SaveRole(account, role);
    }

    // the rating's reward: rated first ("noget"), once ("havegot"); the items go to the bag and are pushed to the client
    static void OnGetRateAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        if ((int)(role["rateState"] ?? 0) == 0)
            reply["result"] = "noget";
        else if ((int)(role["rateAwardState"] ?? 0) == 1)
            reply["result"] = "havegot";
        else
        {
            JArray awards = (JArray)Config()["starRateAward"];
            role["rateAwardState"] = 1;
            reply["awards"] = awards;
            GiveAndPush(s, account, role, awards.Select(a => ((int)a["itemID"], (int)a["itemNum"])));
        }
    }

    static void OnGetGuideDownloadInfoMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId), events = Events();
        if ((int)role["level"] < (int)events["downloadLevel"])
        {
            reply["result"] = "notopen";
            return;
        }
        reply["downloadUrl"] = events["downloadUrl"];
        reply["tipText"] = events["downloadTip"];
        reply["awardList"] = events["downloadAward"];
    }

    static void OnFinishGuideDownloadMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        AchieveAtom(role, "guideDownloadFinish")["time"] = 1;
        SaveRole(account, role);
    }

    // the download's award: downloaded first ("notfinish"), once ("haveget"); the items as the client's TempItemInfos
    static void OnGuideDownloadAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        if (AchieveTimes(role, "guideDownloadFinish") == 0)
            reply["result"] = "notfinish";
        else if (AchieveTimes(role, "guideDownloadAward") == 1)
            reply["result"] = "haveget";
        else
        {
            AchieveAtom(role, "guideDownloadAward")["time"] = 1;
            JArray items = GiveAndPush(s, account, role, Events()["downloadAward"].Select(a => ((int)a["id"], (int)a["num"])));
            reply["items"] = new JObject { ["items"] = items }.ToString(Formatting.None);
        }
    }

    // items into the bag, saved, each new stack pushed as "additem" so the client's bag holds it
    static JArray GiveAndPush(Session s, Account account, JObject role, System.Collections.Generic.IEnumerable<(int id, int num)> awards)
    {
        JArray given = new JArray();
        System.Collections.Generic.List<JObject> stacks = new System.Collections.Generic.List<JObject>();
        foreach ((int id, int num) in awards)
        {
            stacks.Add(AddItem(role, id, num));
            given.Add(new JObject { ["id"] = id, ["curNum"] = num });
        }
        SaveRole(account, role);
        foreach (JObject stack in stacks)
            _ = Push(s, "additem", stack.ToString(Formatting.None));
        return given;
    }
}
