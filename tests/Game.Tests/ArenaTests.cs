using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The arena from the city: the ladder of robots and roles the server keeps, a challenge fought out in the PK scene,
// the result and back to the city; a quick challenge of a worse place.
public class ArenaTests
{
    // a new role at the arena's level (GameConfig jjcjoinlevel 2, raised in the server's save), put at that place of the
    // server's ladder (else it joins at the foot), its ladder open
    static void OpenArena(Client client, string user, int place = 0)
    {
        client.Boot();
        client.EnterCity(user, "魏文长");
        foreach (string file in Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json"))
        {
            JObject role = JObject.Parse(File.ReadAllText(file));
            role["level"] = 10;
            File.WriteAllText(file, role.ToString());
            if (place > 0)
            {
                JArray ladder = new JArray(Enumerable.Range(1, 10).Select(i => new JObject { ["type"] = 0, ["id"] = i.ToString() }));
                ladder.Insert(place - 1, new JObject { ["type"] = 1, ["id"] = Path.GetFileNameWithoutExtension(file) });
                File.WriteAllText(Path.Combine(client.Root, "server", "arena.json"), ladder.ToString());
            }
        }
        client.LoginToCity();
        client.Do("click MainWindow.ShowArena");
        Assert.True(client.Until(() => ArenaPanel.Instance != null && ArenaPanel.Instance.IsShow() && ArenaManage.instance.initJjcRankingList, 5), client.ToString());
    }

    static ArenaPrefab Card(int index)
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<ArenaPrefab>(), p => p.index.text == index.ToString());
    }

    [Fact]
    public void City_Arena_ChallengeFoughtOut_PlaceAndPointsKept()
    {
        using (Client client = new Client())
        {
            OpenArena(client, "arena1");
            // a new role joins at the foot (11th, below the ten robots) and takes on the 10th
            Assert.Equal(11, Player.Instance.JjcRank);
            Card(10).Challenge();
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_PK" && JjcBattlePanel.instance != null && JjcBattlePanel.instance.IsShow(), 10), client.ToString());
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 30), client.ToString());
            Assert.True(ArenaManage.instance.arenaResult);
            client.Do("click JjcResultPanel.GoCapital");
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // the next login keeps the points; the ladder has the won place
            client.LoginToCity();
            Assert.Equal(10, Player.Instance.JjcPoint);
            client.Do("click MainWindow.ShowArena");
            Assert.True(client.Until(() => ArenaPanel.Instance != null && ArenaPanel.Instance.IsShow() && Player.Instance.JjcRank == 10, 5), client.ToString());
        }
    }

    [Fact]
    public void Arena_QuickChallengeOfWorsePlace_FiveWinsShownAndPaid()
    {
        using (Client client = new Client())
        {
            // quick challenges go down the ladder: the role is put 6th on the server's ladder of the ten robots
            OpenArena(client, "arena2", 6);
            Assert.Equal(6, Player.Instance.JjcRank);
            Card(8).StartQuickChallenge();
            Assert.True(client.Until(() => QuickArenaPanel.Instance != null && QuickArenaPanel.Instance.IsShow() && QuickArenaPanel.Instance.button.activeSelf, 10), client.ToString());
            // the day's five challenges, each a win paying 10 points and 1000 money; the place stays
            Assert.Equal(5, Player.Instance.JjcCount);
            Assert.Equal(50, Player.Instance.JjcPoint);
            Assert.Equal(5000, Player.Instance.MONEY);
            Assert.Equal("0", ArenaPanel.Instance.challengeNum.text);
            JObject role = JObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Single()));
            Assert.Equal(50, (int)role["jjcMoney"]);
            Assert.Equal(5, (int)role["jjcCount"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
