// Renaming a role and redeeming gift codes on the server stand-in. The codes are kept in GiftBox.json beside the
// server (tip and WeChat texts, and the codes with what each gives), each redeemed once per role.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // a new name for gold: the VIPCostData row changeName priced by the role's renames so far (achievement changenameNum)
    static void OnChangeNameMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        string name = (string)data["name"];
        JArray achievements = (JArray)(role["achievementList"] ??= new JArray());
        JObject times = (JObject)achievements.FirstOrDefault(a => (string)a["behaviorName"] == "changenameNum");
        int cost = VipCost((int)VIPCOSTTYPE.changeName, times == null ? 0 : (long)times["time"]);
        if (accounts.Values.Any(a => a.roleId != "" && (string)LoadRole(a.roleId)["name"] == name))
        {
            reply["result"] = "nameexist";
            return;
        }
        if (((int?)role["gold"] ?? 0) < cost)
        {
            reply["result"] = "nomoney";
            return;
        }
        if (times == null)
        {
            achievements.Add(times = new JObject { ["behaviorName"] = "changenameNum", ["time"] = 0, ["award"] = 0 });
        }
        times["time"] = (long)times["time"] + 1;
        role["gold"] = (int)role["gold"] - cost;
        role["name"] = name;
        SaveRole(account, role);
        reply["info"] = name;
        reply["money"] = role["gold"];
        reply["changetimes"] = times["time"];
    }

    static JObject GiftBoxes()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "GiftBox.json")));
    }

    static void OnGetGiftBoxMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject boxes = GiftBoxes();
        reply["tipText"] = boxes["tipText"];
        reply["wechatText"] = boxes["wechatText"];
    }

    // a kept code gives its money once per role (the role's giftboxes); others are refused
    static void OnAcquireGiftBoxMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JToken box = GiftBoxes()["codes"].FirstOrDefault(c => (string)c["code"] == (string)data["giftboxid"]);
        JArray used = (JArray)(role["giftboxes"] ??= new JArray());
        if (box == null)
        {
            reply["result"] = "errorid";
            return;
        }
        if (used.Any(c => (string)c == (string)box["code"]))
        {
            reply["result"] = "acquireed";
            return;
        }
        used.Add(box["code"]);
        role["money"] = (int)role["money"] + (int)box["money"];
        SaveRole(account, role);
        reply["getitems"] = new JObject { ["getitems"] = new JArray(new JObject { ["type"] = "money", ["value"] = role["money"].ToString() }) }.ToString(Newtonsoft.Json.Formatting.None);
    }
}
