/*
 * Covers five city activities: a campaign stage, buying an extra campaign run, a boss come-on
 * fight, a daily dungeon and the one-challenge boss duel. Each test starts with a new role and
 * changes it through EditRole where needed. It then goes from the city through the activity's
 * panels into the fight with auto-fight on, and back to the city. Results are checked against the
 * live Player and the saved role. EditRole writes the file directly, so a LoginToCity has to
 * follow before the client sees the change.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Campaign stages, the boss come-on bosses, daily dungeons and the one-on-one boss duel: from the city through their
// panels to the fight's end and the result the server keeps.
public class CampaignTests
{
    // the saved role (the only one on this server), changed before the next login
    static void EditRole(Client client, Action<JObject> edit)
    {
        // Role and RoleFile take no name here, because the server holds one role.
        JObject role = client.Role();
        edit(role);
        Client.WriteWhole(client.RoleFile(), role.ToString());
    }

    [Fact]
    public void City_CampaignStage_FightToVictory_ProgressSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("campaign1", "张文远");
            // a new role: the first stage is locked behind the story's first stage (chapter 1, stage 1)
            client.Do("click MainWindow.ShowCampaignPanel");
            CampaignFrame frame = null;
            Assert.True(client.Until(() => (frame = Array.Find(UnityEngine.Object.FindObjectsOfType<CampaignFrame>(), f => f.sceneNum == 20000)) != null, 5), client.ToString());
            // The frame's lock label and the notice from clicking it are checked as two separate
            // literals.
            Assert.Equal("需要通关第一章第一关", frame.unLockLevel.text);
            frame.ClickMe();
            Assert.Equal("需要通关第1章第1关", NoticePanel.Instance.label.text);
            // Setting mainProgerss to 1 counts story stage 1 as cleared. The re-login loads it so
            // the frame unlocks.
            EditRole(client, r => r["mainProgerss"] = 1);
            client.LoginToCity();
            client.Do("click MainWindow.ShowCampaignPanel");
            // The inactive lockScene shows the frame has unlocked after the re-login.
            Assert.True(client.Until(() => (frame = Array.Find(UnityEngine.Object.FindObjectsOfType<CampaignFrame>(), f => f.sceneNum == 20000)) != null && !frame.lockScene.activeSelf, 5), client.ToString());
            frame.ClickMe();
            Assert.True(client.Until(() => CampaignTipsPanel.instance != null && CampaignTipsPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click CampaignTipsPanel.GoCampaign");
            string stage = DataTableManager.Instance.GetCampaignSceneData(20000).sceneName;
            Assert.True(client.Until(() => Application.loadedLevelName == stage && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            client.Do("click VictoryPanel.GotoCaptial");
            // After the win, the client returns to the city with the campaign panel open rather
            // than the main menu.
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            JObject role = client.Role();
            Assert.Equal(20000, (int)role["campaignProgerss"]);
            // Saved gold equals the stage's gold exactly, which holds only if the new role had no
            // gold before the win.
            Assert.Equal(DataTableManager.Instance.GetCampaignSceneData(20000).gold, (int)role["gold"]);
            // The runs left read 2 after one run today.
            Assert.Equal("2", CampaignPanel.Instance.countNum.text);
        }
    }

    // the day's campaign runs used up: one more is bought for gold (VIPCostData buycampaign), kept by the server
    [Fact]
    public void CampaignPanel_RunsUsedUp_BuyOneRunForGold()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("campaign2", "李曼成");
            // A passCampaign entry with time 3 leaves no runs today, as the "0" count shows.
            // Starting at 100 gold lets the price show as the drop to 90.
            EditRole(client, r => { r["gold"] = 100; r["dailyLimitList"] = new JArray(new JObject { ["behaviorName"] = "passCampaign", ["time"] = 3, ["award"] = 0 }); });
            client.LoginToCity();
            client.Do("click MainWindow.ShowCampaignPanel");
            Assert.True(client.Until(() => CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("0", CampaignPanel.Instance.countNum.text);
            client.Do("click CampaignPanel.StartBuyCampaignTimes");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => CampaignPanel.Instance.countNum.text == "1", 5), client.ToString());
            Assert.Equal(90, Player.Instance.GOLD);
            JObject role = client.Role();
            Assert.Equal(90, (int)role["gold"]);
            // The purchase is recorded as a dailyBuyCampaign entry with time 1.
            Assert.Contains(role["dailyLimitList"], a => (string)a["behaviorName"] == "dailyBuyCampaign" && (int)a["time"] == 1);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void CampaignPanel_BossComeOn_FightToVictory_BossKilledAndItemsSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("bosscomeon1", "徐公明");
            // Campaign progress at 20000, together with story stage 1, is what makes boss 1 appear
            // in bossIDList after login.
            EditRole(client, r => { r["mainProgerss"] = 1; r["campaignProgerss"] = 20000; });
            client.LoginToCity();
            // The boss list arrives after login, so the test polls until boss 1 is in it.
            Assert.True(client.Until(() => Player.Instance.PPTL.bossIDList != null && Player.Instance.PPTL.bossIDList.Contains(1), 5), client.ToString());
            client.Do("click MainWindow.ShowCampaignPanel");
            Assert.True(client.Until(() => CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click CampaignPanel.ShowBossComeOnePanel");
            client.Do("click CampaignPanel.ShowBossInfo0");
            // ShowBossInfo0 opens the info pane for the first boss, from which the fight is
            // requested.
            Assert.True(CampaignPanel.Instance.bossInfoPanel.activeSelf);
            client.Do("click CampaignPanel.RequestBossComeon");
            string stage = DataTableManager.Instance.GetBossComeonSceneDataByID(40000).sceneName;
            Assert.True(client.Until(() => Application.loadedLevelName == stage && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            Assert.Contains(1, Player.Instance.PPTL.bossKilledIDList);
            client.Do("click VictoryPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            JObject role = client.Role();
            // The saved killed list is exactly [1], and the drop includes at least one 30003 both
            // saved and on the client.
            Assert.Equal(new[] { 1 }, role["bossComeonKilledList"].ToObject<int[]>());
            Assert.Contains(role["items"], i => (int)i["id"] == 30003 && (int)i["curNum"] >= 1);
            Assert.NotEmpty(Player.Instance.GetItemByExcelID(30003));
        }
    }

    [Fact]
    public void City_DailyDungeon_FightToVictory_RewardSavedOncePerDay()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("daily1", "乐文谦");
            // The role is raised to level 10 before the daily task panel is opened.
            EditRole(client, r => r["level"] = 10);
            client.LoginToCity();
            client.Do("click MainWindow.ShowDailyTaskPanel");
            Assert.True(client.Until(() => DailyTaskPanel.Instance != null && DailyTaskPanel.Instance.IsShow(), 5), client.ToString());
            Assert.True(DailyTaskPanel.Instance.newFlag[1].activeSelf);
            client.Do("click DailyTaskPanel.ExpBook");
            Assert.True(client.Until(() => SelectDailyHardPanel.Instance != null && SelectDailyHardPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click SelectDailyHardPanel.NormalLevel");
            client.Do("click SelectDailyHardPanel.SendDailySceneEnterMsg");
            string stage = DataTableManager.Instance.GetDailySceneDataByID(2).sceneName;
            Assert.True(client.Until(() => Application.loadedLevelName == stage && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            // Daily dungeons end on JjcResultPanel rather than VictoryPanel.
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            // GetDailyTaskState(2) turning true marks daily scene 2 as cleared today.
            Assert.True(Player.Instance.GetDailyTaskState(2));
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            // Exactly one 30003 is saved from the run.
            Assert.Contains(client.Role()["items"], i => (int)i["id"] == 30003 && (int)i["curNum"] == 1);

            // cleared today: the panel refuses a second run
            client.Do("click MainWindow.ShowDailyTaskPanel");
            Assert.True(client.Until(() => DailyTaskPanel.Instance.IsShow(), 5), client.ToString());
            // its new flag is gone with the day's run
            Assert.False(DailyTaskPanel.Instance.newFlag[1].activeSelf);
            client.Do("click DailyTaskPanel.ExpBook");
            client.Frames(30);
            // The select panel either was never created or stays hidden.
            Assert.True(SelectDailyHardPanel.Instance == null || !SelectDailyHardPanel.Instance.IsShow());
        }
    }

    [Fact]
    public void City_OneChallenge_DuelToVictory_ProgressAndAwardSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("duel1", "于文则");
            client.Do("click MainWindow.ShowOneChallengePanel");
            OCInfoPrefab boss = null;
            // Waits for the duel list row whose sceneNum is 1.
            Assert.True(client.Until(() => (boss = Array.Find(UnityEngine.Object.FindObjectsOfType<OCInfoPrefab>(), b => b.sceneNum == 1)) != null, 5), client.ToString());
            boss.GoOneChallenge();
            string stage = DataTableManager.Instance.GetLkkBossDataByID(1).sceneName;
            Assert.True(client.Until(() => Application.loadedLevelName == stage && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            // Progress reaches 1 on the client before leaving the result window.
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.lkkBossProgerss);
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && OneChallengePanel.Instance != null && OneChallengePanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            JObject role = client.Role();
            Assert.Equal(1, (int)role["lkkBossProgerss"]);
            // The saved lkkitousenPoint equals the boss's firstItemNum.
            Assert.Equal(DataTableManager.Instance.GetLkkBossDataByID(1).firstItemNum, (int)role["lkkitousenPoint"]);
            Assert.Contains(role["items"], i => (int)i["id"] == 30003 && (int)i["curNum"] == 1);
            // the list reopens on the next boss
            Assert.True(client.Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<OCInfoPrefab>(), b => b.sceneNum == 2 && b.gameObject.activeInHierarchy), 5), client.ToString());
        }
    }
}
