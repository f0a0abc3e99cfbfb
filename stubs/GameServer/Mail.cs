// Mail of the game-server stand-in: the role's mails are kept in its save (emails: the client's Email rows, emailVersion).
// The arena pays the day's rank award (GameConfig jjcindex_reward_point: arena points, money and training stuff by place,
// as ArenaPanel shows it) by a system mail when the role first enters on a new day while on the ladder. A mail's
// attachments are taken once: opening it gives them and removes it.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // a new mail in the role's save (the caller saves the role)
    static void SendMail(JObject role, string type, string content, JArray accessorys)
    {
        JArray mails = (JArray)(role["emails"] ??= new JArray());
        mails.Add(new JObject { ["emailid"] = NewId(), ["type"] = type, ["content"] = content, ["createtime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["accessorys"] = accessorys });
        role["emailVersion"] = (int)(role["emailVersion"] ?? 0) + 1;
        role["haveNewEmail"] = true;
    }

    // the arena's rank award for the role's place on the ladder (the best tier whose index the place reaches)
    static void ArenaRankMail(JObject role)
    {
        if (!File.Exists(LadderFile()))
            return;
        JArray ladder = JArray.Parse(File.ReadAllText(LadderFile()));
        JToken entry = ladder.FirstOrDefault(e => (string)e["id"] == (string)role["mongodbID"] && (int)e["type"] == 1);
        if (entry == null)
            return;
        int place = ladder.IndexOf(entry) + 1;
        JObject config = Config();
        JToken tier = ((JArray)(config["jjcindex_reward_point"] ?? new JArray())).LastOrDefault(t => place <= (int)t["index"]);
        if (tier == null)
            return;
        JArray accessorys = new JArray(new JObject { ["type"] = "jjcpoint", ["id"] = -1, ["num"] = tier["point"] }, new JObject { ["type"] = "money", ["id"] = -1, ["num"] = tier["money"] });
        if ((int)(config["trainStuffID"] ?? 0) != 0 && (int)tier["train"] > 0)
            accessorys.Add(new JObject { ["type"] = "item", ["id"] = config["trainStuffID"], ["num"] = tier["train"] });
        SendMail(role, "system", "竞技场第" + place + "名每日奖励", accessorys);
    }

    static void OnRequestEmailListMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["emails"] = new JObject { ["emails"] = role["emails"] ?? new JArray() }.ToString(Formatting.None);
        reply["version"] = role["emailVersion"] ?? 0;
        if ((bool?)role["haveNewEmail"] == true)
        {
            role["haveNewEmail"] = false;
            SaveRole(account, role);
        }
    }

    // the mail's attachments added to the role (as the client's getitems), the mail removed
    static void OnOpenEmailMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JToken mail = ((JArray)(role["emails"] ?? new JArray())).FirstOrDefault(m => (string)m["emailid"] == (string)data["emailid"]);
        if (mail == null)
        {
            reply["result"] = "notfound";
            return;
        }
        JArray accessorys = (JArray)mail["accessorys"];
        // the client's bag keeps 50 places free (Player.BagFull)
        if (accessorys.Any(a => (string)a["type"] == "item") && ((JArray)(role["items"] ?? new JArray())).Count > 350)
        {
            reply["result"] = "surpassBagHaveItem";
            return;
        }
        string[] kinds = { "money", "gold", "jjcpoint", "silvernote", "bountyMoney", "lkkpoint", "luckydrawpoint", "armypoint", "kofPoint", "citysiegepoint" };
        string[] fields = { "money", "gold", "jjcMoney", "silvernote", "bountyMoney", "lkkitousenPoint", "luckydrawPoint", "armyPoint", "kofPoint", "citySiegeMoney" };
        JArray got = new JArray();
        foreach (JToken a in accessorys)
        {
            int k = Array.IndexOf(kinds, (string)a["type"]);
            if ((string)a["type"] == "item")
                got.Add(new JObject { ["type"] = "item", ["value"] = new JObject { ["items"] = new JArray(AddItem(role, (int)a["id"], (int)a["num"])) }.ToString(Formatting.None) });
            else if (k >= 0)
            {
                role[fields[k]] = (int)(role[fields[k]] ?? 0) + (int)a["num"];
                got.Add(new JObject { ["type"] = kinds[k], ["value"] = role[fields[k]].ToString() });
            }
        }
        mail.Remove();
        role["emailVersion"] = (int)(role["emailVersion"] ?? 0) + 1;
        SaveRole(account, role);
        if (got.Count == 0)
            reply["result"] = "oknotitem";
        reply["getitems"] = new JObject { ["getitems"] = got }.ToString(Formatting.None);
    }
}
