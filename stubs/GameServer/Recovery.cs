// Stands in for the game server's recovering counts: energy, bounty tokens, siege tokens and plunders come back one a
// GameConfig interval from a recovery moment kept in the role (seconds since 1970), as the client's Player.InvokeEnergy
// counts them from the same moment (handed over in the save).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    // (count, its recovery moment, its maximum, minutes an interval) for the role
    static (string value, string time, int max, int minutes)[] Recovering(JObject role)
    {
        JObject config = Config();
        JToken vip = Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0));
        return new[]
        {
            ("energy", "energyrecovertime", (int)(vip?["energyMax"] ?? 60), (int)(config["add_energy_time"] ?? 0)),
            ("bountytokencount", "bountyrecovertime", (int)(config["bountyTokenCountMax"] ?? 0), (int)(config["bountyTokenCountResumeTime"] ?? 0)),
            ("citySiegeTokenNum", "citysiegetokenrecovertime", (int)(config["citysiegetokenmaxnum"] ?? 0), (int)(config["citysiegetokenrecovertime"] ?? 0)),
            ("citySiegePlunderNum", "citysiegeplunderrecovertime", (int)(config["citysiegeplundermaxnum"] ?? 0), (int)(config["citysiegeplunderrecovertime"] ?? 0)),
        };
    }

    // below its maximum a count gains one for each whole interval since its recovery moment, up to the maximum
    static void Regain(JObject role)
    {
        foreach ((string value, string time, int max, int minutes) in Recovering(role))
        {
            int held = (int)(role[value] ?? 0);
            long since = (long)(role[time] ?? 0L), intervals = minutes > 0 ? (Now() - since) / (minutes * 60L) : 0;
            if (held >= max || intervals < 1)
                continue;
            role[value] = (int)Math.Min(max, held + intervals);
            role[time] = (int)role[value] >= max ? Now() : since + intervals * minutes * 60L;
        }
    }

    // spending from the maximum starts the count's recovery clock
    static void Spend(JObject role, string value, int amount)
    {
        (string value, string time, int max, int minutes) count = Recovering(role).First(c => c.value == value);
        int held = (int)(role[value] ?? 0);
        if (held >= count.max && held - amount < count.max)
            role[count.time] = Now();
        role[value] = held - amount;
    }
}
