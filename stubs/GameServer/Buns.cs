// The game-server stand-in's meals: at lunch (12-14 h) and dinner (18-20 h) of the server's day (UTC, the time
// it pushes to the client) a role eats once for GameConfig.eat_add_energy energy; the save's eatbunsflag counts the day's
// meals (1: lunch eaten, 2: dinner eaten), set back to 0 at the day's first entry.
using System;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the server's clock as the meals read it (a test moves it to a meal hour)
    public static Func<DateTime> mealClock = () => DateTime.UtcNow;

    static void OnEatBunsMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        int hour = mealClock().Hour, eaten = (int)(role["eatbunsflag"] ?? 0);
        // the meal of this hour and the flag that it leaves
        int meal = hour >= 12 && hour < 14 ? 1 : hour >= 18 && hour < 20 ? 2 : 0;
        if (meal == 0) reply["result"] = "notime";
        else if (eaten >= meal) reply["result"] = "eaten";
        else
        {
            role["eatbunsflag"] = meal;
            role["energy"] = (int)role["energy"] + (int)Config()["eat_add_energy"];
            SaveRole(account, role);
        }
        reply["eatbunsflag"] = role["eatbunsflag"] ?? 0;
        reply["energy"] = role["energy"];
        reply["gold"] = role["gold"];
    }
}
