using System;
using UnityEngine;
using Xunit;

// A story stage from the city: the stage list, the join panel, the fight (auto-fight) to the victory the server counts,
// back to the city; the next login keeps the progress.
public class BattleTests
{
    [Fact]
    public void City_Stage1_FightToVictory_BackInCity_ProgressSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("fighter1", "魏文长");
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
            Assert.True(client.Until(() => Player.Instance.MainProgerss == 1 && VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            client.Do("click VictoryPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            client.LoginToCity();
            Assert.Equal(1, Player.Instance.MainProgerss);
        }
    }
}
