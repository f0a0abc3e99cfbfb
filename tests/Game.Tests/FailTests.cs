using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// A story stage lost: the stage's enemies (in this test's copy of the tables) strike far harder than the new player
// can stand; the player dies, the fail window shows, back to the city with no progress counted.
public class FailTests
{
    [Fact]
    public void City_Stage1_PlayerDies_FailPanel_BackInCity_NoProgress()
    {
        using (Client client = new Client())
        {
            string persons = Path.Combine(client.Assets, "Tables", "PersonData.json");
            JArray rows = JArray.Parse(File.ReadAllText(persons));
            foreach (JObject row in rows.Where(r => (int)r["id"] == 10001))
            {
                row["atk"] = 1000000;
                row["hpmax"] = 1000000;
            }
            Client.WriteWhole(persons, rows.ToString());
            client.Boot();
            client.EnterCity("loser1", "马孟起");
            client.Do("click MainWindow.ShowScenePanel");
            ScenePostInfo post = null;
            Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 1)) != null, 5), client.ToString());
            post.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinBattlePanel.JoinBattleNormal");
            string stage = DataTableManager.Instance.GetSceneDataByID(1).sceneName;
            Assert.True(client.Until(() => Application.loadedLevelName == stage && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => FailPanel.Instance != null && FailPanel.Instance.IsShow(), 60), client.ToString());
            Assert.Equal(0, Player.Instance.MainProgerss);
            // the window takes no click in its first second
            client.Frames(35);
            client.Do("click FailPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            client.LoginToCity();
            Assert.Equal(0, Player.Instance.MainProgerss);
        }
    }
}
