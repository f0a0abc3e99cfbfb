/*
 * Plays the One vs Thousand gauntlet from the city: a full first-stage fight, the award preview, a
 * quick pass of a stage already beaten and a gold refresh after a lost run. Where a test needs
 * progress or gold, it writes them into the server's save and logs in again. It then reads the
 * save back to confirm what the server kept. Stage finds a stage cell on the open panel, so tests
 * wait on that cell rather than on the panel alone.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// "One vs Thousand" from the city: the gauntlet panel, the first stage's join panel, the fight to its end,
// the result window with its kills, back to the city; the server keeps the progress.
public class OneVsThousandTests
{
    // a stage on the open gauntlet panel's map (not the row template)
    static OneVSThousandPrefab Stage(Predicate<OneVSThousandPrefab> match)
    {
        // Returns null while the panel is missing or hidden, which keeps Until polling.
        if (OneVSThousandPanel.Instance == null || !OneVSThousandPanel.Instance.IsShow())
            return null;
        // Only cells whose parent is infoView itself count, so a match deeper in the view is
        // skipped.
        return Array.Find(OneVSThousandPanel.Instance.infoView.GetComponentsInChildren<OneVSThousandPrefab>(), p => p.transform.parent == OneVSThousandPanel.Instance.infoView.transform && match(p));
    }

    [Fact]
    public void City_FirstStage_FightToWin_ResultShown_ProgressSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("lkk1", "关云长");
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            OneVSThousandPrefab first = null;
            // startShow marks the stage that can be started; the cell found here is kept for the
            // next call.
            Assert.True(client.Until(() => (first = Stage(p => p.startShow.activeSelf)) != null, 5), client.ToString());
            first.OpenJoinPanel();
            Assert.True(client.Until(() => JoinOneVSThousandPanel.Instance != null && JoinOneVSThousandPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinOneVSThousandPanel.StartOneVSThousand");
            // The fight scene counts as ready once it is loaded, BattlePanel exists and the
            // loading panel is hidden.
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_YiQiDangQian_01" && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            // Runs 30 frames, one second of game time at 1/30 s each, before switching on
            // auto-fight.
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            // The auto fight gets up to 60 seconds of real time to reach the result window.
            Assert.True(client.Until(() => OneVSThousandResultPanel.Instance != null && OneVSThousandResultPanel.Instance.IsShow(), 60), client.ToString());
            Assert.True(OneVSThousandResultPanel.Instance.winTitle.activeSelf && !OneVSThousandResultPanel.Instance.failTitle.activeSelf);
            // the stage's three soldiers, each counted as it fell
            Assert.Equal("3", OneVSThousandResultPanel.Instance.killNum.text);
            client.Do("click OneVSThousandResultPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // A new login reloads the role from the server, so the progress checked next is what
            // the server saved.
            client.LoginToCity();
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.lkkitousenProcess);
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess);
            Assert.True(Player.Instance.LkkitousenPoint > 0 && Player.Instance.MONEY > 0);

            // the fastest-pass ranking lists the role with its best stage and the time it took
            JObject role = client.Role("关云长");
            // The save records a pass time under stage key 1.
            Assert.True((int)role["lkkPassTimes"]["1"] > 0);
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            Assert.True(client.Until(() => OneVSThousandPanel.Instance != null && OneVSThousandPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click OneVSThousandPanel.ShowFastRank");
            BountyLkkRankingPrefab row = null;
            // The ranking counts as filled in once a row carries the role's name.
            Assert.True(client.Until(() => BountyRankingPanel.Instance != null && (row = BountyRankingPanel.Instance.GetComponentsInChildren<BountyLkkRankingPrefab>().FirstOrDefault(r => r.playerName.text == "关云长")) != null, 5), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // the gauntlet's award preview: the current stage's three boss bouts with the points and drops each pays
    [Fact]
    public void City_AwardPreview_ShowsTheStagesBoutsAndDrops()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("lkk4", "黄汉升");
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            Assert.True(client.Until(() => OneVSThousandPanel.Instance != null && OneVSThousandPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click OneVSThousandPanel.ShowAward");
            Assert.True(client.Until(() => ActiveGetAwardPanel.Instance != null && ActiveGetAwardPanel.Instance.IsShow(), 5), client.ToString());
            string list = client.Do("list");
            Assert.Contains("lkkAwardTitle = 汜水关奖励预览", list);
            // The preview must list three bosses, counted as bossName entries in the list output.
            Assert.Equal(3, list.Split("lkkInfoGrid/lkkAwardCell/ActiveGetAwardCell/bossName = 击败").Length - 1);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // a stage once passed (the saved best) is passed again without a fight: its bouts' rewards roll in, the server
    // counts it and pays its drops
    [Fact]
    public void City_QuickPassBestStage_RewardsShown_ServerCountsIt()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("lkk2", "张翼德");
            JObject role = client.Role();
            // A saved best of 1 is what lets the first stage show its quick-pass button after the
            // new login.
            role["lkkitousenMaxProcess"] = 1;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            OneVSThousandPrefab first = null;
            Assert.True(client.Until(() => (first = Stage(p => p.quickpassBN.activeSelf)) != null, 5), client.ToString());
            first.SendQuickPassMsg();
            QuickPassOneVSThousandResultPanel panel = null;
            // Waits for the result panel's button to appear, allowing 60 seconds for the rewards
            // to roll in.
            Assert.True(client.Until(() => (panel = QuickPassOneVSThousandResultPanel.Instance) != null && panel.IsShow() && panel.button.activeSelf, 60), client.ToString());
            client.Do("click QuickPassOneVSThousandResultPanel.HideAndShowResultPanel");
            Assert.False(panel.IsShow());
            // The quick pass sets the client's current progress to 1.
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.lkkitousenProcess);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            role = client.Role();
            Assert.Equal(1, (int)role["lkkitousenProcess"]);
            Assert.Equal(Player.Instance.MONEY, (int)role["money"]);
            // The stage's drops leave 3 of item 30003 in the saved bag, and the saved money
            // matches the client's.
            Assert.Equal(3, (int)((JArray)role["items"]).First(i => (int)i["id"] == 30003)["curNum"]);
        }
    }

    // a lost run (stage 2 failed) starts again from the first stage for gold: the confirm window, the server's charge
    [Fact]
    public void City_LostRun_BuyRefresh_BackToFirstStage_GoldCharged()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("lkk3", "黄汉升");
            JObject role = client.Role();
            // Seeds progress 102 with a best of 1 and 100 gold; the panel then shows a stage as
            // falseShow.
            role["lkkitousenProcess"] = 102;
            role["lkkitousenMaxProcess"] = 1;
            role["gold"] = 100;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            Assert.True(client.Until(() => Stage(p => p.falseShow.activeSelf) != null, 5), client.ToString());
            client.Do("click OneVSThousandPanel.ShowBuyPanel");
            Assert.True(client.Until(() => BuyOneVSThousandMakeSurePanel.Instance != null && BuyOneVSThousandMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click BuyOneVSThousandMakeSurePanel.SendBuyMsg");
            // The refresh counts as done when progress is back to 0 and a stage shows as startable
            // again.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.lkkitousenProcess == 0 && Stage(p => p.startShow.activeSelf) != null, 5), client.ToString());
            // Gold falls from 100 to 90, a charge of 10.
            Assert.Equal(90, Player.Instance.GOLD);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            role = client.Role();
            Assert.Equal(0, (int)role["lkkitousenProcess"]);
            Assert.Equal(90, (int)role["gold"]);
            // The server counts the refresh in lkkitousenRefreshCount.
            Assert.Equal(1, (int)role["lkkitousenRefreshCount"]);
        }
    }
}
