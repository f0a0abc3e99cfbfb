using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// a story stage's drops: entering rolls the stage's drop bag (SceneInfoData.dropBag -> DropBagData, fixed items) for the
// enemies to drop; a won end puts them in the bag and reports them
public static partial class GameServer
{
    static readonly Dictionary<string, JArray> stageDrops = new Dictionary<string, JArray>();

    static string RollStageDrops(Account account, JObject row)
    {
        JObject bag = (JObject)Table("DropBagData").FirstOrDefault(r => (int)r["id"] == ((int?)row["dropBag"] ?? 0));
        JArray items = new JArray();
        for (int i = 0; bag != null && i < 10; i++)
            if ((int?)bag["type" + i] == 1)
                items.Add(new JObject { ["id"] = bag["itemid" + i], ["curNum"] = new System.Random().Next((int)bag["minnum" + i], (int)bag["maxnum" + i] + 1) });
        stageDrops[account.roleId] = items;
        return new JObject { ["items"] = items }.ToString(Formatting.None);
    }

    static string GiveStageDrops(Account account, JObject role)
    {
        stageDrops.Remove(account.roleId, out JArray items);
        return new JObject { ["items"] = new JArray((items ?? new JArray()).Select(i => AddItem(role, (int)i["id"], (int)i["curNum"]))) }.ToString(Formatting.None);
    }
}
