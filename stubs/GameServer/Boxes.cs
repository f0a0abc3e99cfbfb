// The bag's boxes on the game-server stand-in: a choose-one box (SpecialUseItem type 6: its num is the DropAllItemData
// row of the choices) gives the chosen entry; a deal item (ItemData types 50-58) is exchanged, piece by piece, for the
// item its suitID names (as TipsPanel shows it).
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // one box opened for the entry chosen (param selectitemid); reply type 6 with the items given as TempItemInfos
    static void UseSelectBox(Account account, JObject role, JObject item, JObject row, JObject param, JObject reply)
    {
        JObject drop = (JObject)Table("DropAllItemData").FirstOrDefault(r => (int)r["id"] == (int)row["num"]);
        int chosen = int.TryParse((string)param["selectitemid"], out int id) ? id : -1;
        int index = drop == null ? -1 : Enumerable.Range(0, 5).FirstOrDefault(i => (int)(drop["itemid" + i] ?? -1) == chosen, -1);
        if (index < 0 || chosen <= 2)
        {
            reply["result"] = "notfounditem";
            return;
        }
        item["curNum"] = (int)item["curNum"] - 1;
        if ((int)item["curNum"] == 0)
            item.Remove();
        JObject got = AddItem(role, chosen, (int)drop["num" + index]);
        SaveRole(account, role);
        reply["type"] = 6;
        reply["num"] = 1;
        reply["newValue"] = new JObject { ["items"] = new JArray(got) }.ToString(Formatting.None);
    }

    static void OnExchangeDealItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JObject item = FindItem(role, (string)data["itemmongoid"], out JArray bag, "items");
        JObject row = item == null ? null : (JObject)Table("ItemData").FirstOrDefault(r => (int)r["id"] == (int)item["id"]);
        int num = (int)data["num"];
        JObject target = row == null ? null : (JObject)Table("ItemData").FirstOrDefault(r => (int)r["id"] == (int)row["suitID"]);
        if (row == null || (int)row["itemType"] < 50 || (int)row["itemType"] > 58 || target == null || num < 1 || num > (int)item["curNum"])
        {
            reply["result"] = "notfounditem";
            return;
        }
        item["curNum"] = (int)item["curNum"] - num;
        if ((int)item["curNum"] == 0)
            item.Remove();
        JObject got = AddItem(role, (int)target["id"], num);
        SaveRole(account, role);
        reply["itemmongoid"] = data["itemmongoid"];
        reply["num"] = num;
        reply["items"] = new JObject { ["items"] = new JArray(got) }.ToString(Formatting.None);
    }
}
