using System;
using UnityEngine;
using Xunit;

// A story stage from the city: the stage list, the join panel, the fight (auto-fight) to the victory the server counts,
// back to the city; the next login keeps the progress. A stage left before it keeps no event running in the next ones.
public class BattleTests
{
    [Fact]
    public void City_Stage1_FightToVictory_BackInCity_ProgressSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("fighter1", "魏文长");
            // first the stage left from the battle menu once its enemies are out: the fail window, back to the city
            client.Do("click MainWindow.ShowScenePanel");
            ScenePostInfo post = null;
            Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 1)) != null, 5), client.ToString());
            post.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinBattlePanel.JoinBattleNormal");
            Assert.True(client.Until(() => BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => UnityEngine.Object.FindObjectOfType<Monster>() != null, 20), client.ToString());
            client.Do("click BattlePanel.LeaveBattle");
            Assert.True(client.Until(() => FailPanel.Instance != null && FailPanel.Instance.IsShow(), 10), client.ToString());
            client.Frames(35);
            client.Do("click FailPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());

            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 1)) != null, 5), client.ToString());
            post.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinBattlePanel.JoinBattleNormal");
            string stage = DataTableManager.Instance.GetSceneDataByID(1).sceneName;
            Assert.True(client.Until(() => Application.loadedLevelName == stage && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            int money = Player.Instance.MONEY, addMoney = (int)Player.Instance.GetSceneDropMoney(), addExp = (int)Player.Instance.GetSceneExp();
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => Player.Instance.MainProgerss == 1 && VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            // the win pays the stage's money and exp for the level: counted up on the victory window, kept by the server
            Assert.True(addMoney > 0 && addExp > 0);
            Assert.True(client.Until(() => VictoryPanel.Instance.uiMoney.text == addMoney.ToString() && VictoryPanel.Instance.uiExp.text == addExp.ToString(), 10), client.ToString());
            Newtonsoft.Json.Linq.JObject role = client.Role("魏文长");
            Assert.Equal(money + addMoney, (int)role["money"]);
            Assert.Equal(Player.Instance.MONEY, (int)role["money"]);
            Assert.Equal(Player.Instance.EXP, (int)role["exp"]);
            Assert.Equal(Player.Instance.LEVEL, (int)role["level"]);
            // the stars kept: star0 (the enemies killed) and star2 (within 60 seconds), as SceneData's texts read
            Assert.Equal(5, (int)role["sceneInfos"][0]["starIndex"] & 5);
            client.Do("click VictoryPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            // the stage list again: the second stage's lock plays its opening and the stage can be joined
            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 2)) != null && !Player.Instance.isPlaySceneLockEffect, 5), client.ToString());
            post.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            // its fight: after a stage left and one won, the stage's trigger still brings out its enemies
            client.Do("click JoinBattlePanel.JoinBattleNormal");
            Assert.True(client.Until(() => Application.loadedLevelName == DataTableManager.Instance.GetSceneDataByID(2).sceneName && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => UnityEngine.Object.FindObjectOfType<Monster>() != null, 20), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            client.LoginToCity();
            Assert.Equal(1, Player.Instance.MainProgerss);
        }
    }

    // energy comes back one a GameConfig interval from the recovery moment the server keeps; client and server agree at login
    [Fact]
    public void Login_EnergyRegainedFromTheKeptMoment_ClientAndServerAgree()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("energy1", "黄汉升");
            long interval = GameConfigManager.gameConfig.add_energy_time * 60L, moment = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2 * interval - 30;
            client.SetRole("黄汉升", r => { r["energy"] = 50; r["energyrecovertime"] = moment; });
            client.Frames(60);
            Assert.Equal(52, Player.Instance.Energy);
            Newtonsoft.Json.Linq.JObject role = client.Role("黄汉升");
            Assert.Equal(52, (int)role["energy"]);
            Assert.Equal(moment + 2 * interval, (long)role["energyrecovertime"]);
        }
    }
}
