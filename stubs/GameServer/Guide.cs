// The feature guide's start on the game-server stand-in: its first step (GuideStep.Step_Begin) has the player put an owned,
// not yet deployed card into a card slot, so a new role starts with the first card of CardData.
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static void GiveStarterCard(JObject save)
    {
        JArray cards = (JArray)(save["cardBagItems"] ??= new JArray());
        JToken first = Table("CardData").OrderBy(r => (int)r["id"]).FirstOrDefault();
        if (first == null || cards.Any(c => (bool?)c["haveCard"] == true))
            return;
        cards.Add(new JObject { ["id"] = first["id"], ["mongodbID"] = NewId(), ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0, ["haveCard"] = true });
    }
}
