/*
 * Checks that timed-event awards are paid once and kept: the new-server day award, the
 * grain-carrying milestones, and the KOF kill and bounty star milestones. Each test first sets up
 * its state by entering the city, editing the config and the server's grain file, or editing the
 * save before a contest-day login. It then opens the award window, claims one award by clicking,
 * and compares the live Player with the save. Last, it sends the same claim again and checks that
 * nothing more was paid. Notice waits for a given text and then dismisses the notice panel so
 * later clicks can reach other windows.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Timed events: the new-server days, the activity milestones.
public class EventTests
{
    static void Notice(Client client, string text)
    {
        // The expected text is passed in whole, so callers look it up by id from the text table.
        Assert.True(client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == text, 5), client.ToString());
        // Clicking OK closes the notice so it does not sit over the next window being clicked.
        NoticePanel.Instance.ClickOK();
    }

    // the event opens on the role's first day (day 1); day 1's group (50 gold, 1000 money) given once, the second claim refused
    [Fact]
    public void BeginningAward_DayOnesGroup_GivenOnce_SecondRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("begin1", "孙策");
            // Waits until the role's first day counts as day 1 of the event's 14.
            Assert.True(client.Until(() => Player.Instance.GetBeginningAwardDay() == 1 && Player.Instance.beginningAwardMax == 14, 5), client.ToString());
            client.Do("click MainWindow.ShowBeginningAward");
            Assert.True(client.Until(() => BeginningAwardPanel.instance != null && BeginningAwardPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click BeginningAwardPrefab.GetAward");
            Assert.True(client.Until(() => Player.Instance.GOLD == 50 && Player.Instance.MONEY == 1000, 5), client.ToString());
            JObject role = client.Role("孙策");
            Assert.Equal(50, (int)role["gold"]);
            Assert.Equal(1000, (int)role["money"]);
            // The claimed group is recorded as 1001 in the beginningAward entry of the day's limit
            // list; that entry is what refuses a second claim.
            Assert.Equal(new[] { 1001 }, role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "beginningAward")["content"].Select(c => (int)c));
            client.Do("click BeginningAwardPrefab.GetAward");
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80532));
            // After the refusal with text 80532 the saved gold is still 50.
            Assert.Equal(50, (int)client.Role("孙策")["gold"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // grain carried 600 (the server's grain file): the 100 and 500 milestones claimable, 1000 not; the 100 one's gold and
    // item given once, kept in the save; a second claim of it is refused and gives nothing
    [Fact]
    public void GrainMilestone_Reached_GivenOnce_SecondRefused()
    {
        using (Client client = new Client())
        {
            string file = Path.Combine(client.Assets, "Tables", "GameConfig.json");
            JObject config = JObject.Parse(File.ReadAllText(file));
            config["transportationfood_day"] = 127;
            // The start hour is the current UTC hour, held to 22 at most.
            config["transportationfood_begintime"] = Math.Min(DateTime.UtcNow.Hour, 22);
            config["transportationfood_time"] = 1;
            // The edited config is written before Boot.
            Client.WriteWhole(file, config.ToString());
            client.Boot();
            client.EnterCity("grain1", "周瑜");
            string id = (string)client.Role("周瑜")["mongodbID"];
            // The server's grain file is keyed by the role's mongodbID: 600 grain carried, with a
            // time one hour ahead.
            Client.WriteWhole(Path.Combine(client.Root, "server", "transportationfood.json"), new JObject { [id] = new JObject { ["foodnum"] = 600, ["constfoodnum"] = 0, ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600, ["enemies"] = new JArray() } }.ToString());
            client.Do("click MainWindow.ShowGrabGrainPanel");
            Assert.True(client.Until(() => Player.Instance.PPTL.myGrainInfo != null && Player.Instance.PPTL.myGrainInfo.foodnum == 600, 5), client.ToString());
            client.Do("click GrabGrainPanel.ShowActiveGetAwardPanel");
            Assert.True(client.Until(() => ActiveGetAwardPanel.Instance != null && ActiveGetAwardPanel.Instance.IsShow(), 5), client.ToString());
            ActiveGetAwardCellPrefab[] cells = ActiveGetAwardPanel.Instance.infoGrid.GetComponentsInChildren<ActiveGetAwardCellPrefab>();
            // One cell per milestone: with 600 carried, the 100 and 500 cells can be claimed and
            // the 1000 cell cannot.
            Assert.Equal(new[] { true, true, false }, cells.Select(c => c.getBN.activeSelf));
            client.Do("click infoGrid/activeGetAwardCell/ActiveGetAwardCell#1.GetAward");
            Assert.True(client.Until(() => Player.Instance.GOLD == 20 && Player.Instance.GetItemNumByExcelID(30003) == 1, 5), client.ToString());
            Assert.True(client.Until(() => cells.Count(c => c.haveGet.activeSelf) == 1, 5), client.ToString());
            JObject role = client.Role("周瑜");
            Assert.Equal(20, (int)role["gold"]);
            // The save records the claimed milestone as flag 100, and only that one.
            Assert.Equal(100, (int)role["activityawardflaglist"].Single()["flag"]);
            // Resends the 100 claim directly, past the hidden button. Until(() => false, 1) just
            // waits its full limit for the reply, and the gold must still be 20.
            ActiveGetAwardPanel.Instance.SendGetAwardMessage("transportationfood", 100);
            client.Until(() => false, 1);
            Assert.Equal(20, (int)client.Role("周瑜")["gold"]);
            Assert.Equal(20, Player.Instance.GOLD);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
    // the day's KOF kills 4 and bounty stars 7 (kept by today's entry, the client's clock on a contest day): the 3-kill award
    // (20 KOF points, 2 of item 30003) and the 3-star award (2 of item 30003) each given once and kept; a second claim of
    // each refused with the window's notice
    [Fact]
    public void KofKillAndBountyStarMilestones_Reached_GivenOnce_SecondRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("stars1", "吕子明");
            JObject saved = client.Role();
            // The current day counted in whole days since the Unix epoch, so the saved kills and
            // stars count as today's.
            saved["dailyDay"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
            saved["daytotalfinishbountystarnum"] = 7;
            saved["kofTeamKill"] = 4;
            Client.WriteWhole(client.RoleFile(), saved.ToString());
            CrossPKTests.EnterOnContestDay(client, null);
            client.Do("click MainWindow.ShowCrossPKPanel");
            // Waits for the saved 4 kills to reach the live Player before the award window is
            // opened.
            Assert.True(client.Until(() => CrossPkPanel.instance != null && CrossPkPanel.instance.IsShow() && Player.Instance.TeamKillNum == 4, 5), client.ToString());
            client.Do("click CrossPkPanel.ShowAwardPanel");
            Assert.True(client.Until(() => ActiveGetAwardPanel.Instance != null && ActiveGetAwardPanel.Instance.IsShow(), 5), client.ToString());
            ActiveGetAwardCellPrefab[] cells = ActiveGetAwardPanel.Instance.infoGrid.GetComponentsInChildren<ActiveGetAwardCellPrefab>();
            // Of the three kill milestones only the first can be claimed with 4 kills.
            Assert.Equal(new[] { true, false, false }, cells.Select(c => c.getBN.activeSelf));
            client.Do("click infoGrid/activeGetAwardCell/ActiveGetAwardCell#1.GetAward");
            Assert.True(client.Until(() => Player.Instance.KofPoint == 20 && Player.Instance.GetItemNumByExcelID(30003) == 2, 5), client.ToString());
            JObject role = client.Role();
            Assert.Equal(20, (int)role["kofPoint"]);
            Assert.Equal(2, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            // The claim is recorded as 101 under multiserverKofGetAward.
            Assert.Equal(new[] { 101 }, role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "multiserverKofGetAward")["content"].Select(c => (int)c));
            ActiveGetAwardPanel.Instance.SendGetMultiserverKofDataMsg(101);
            // The direct resend of 101 is refused with text 80864.
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80864));

            // back to the city: the award window, the KOF window
            for (int i = 0; i < 2; i++)
            {
                client.Do("click TopPanel.Return");
                // Each Return is given 30 frames to close one window: first the award window, then
                // the KOF window.
                client.Frames(30);
            }
            client.Do("click MainWindow.ShowBountyTaskPanel");
            Assert.True(client.Until(() => BountyTaskPanel.Instance != null && BountyTaskPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click BountyTaskPanel.ShowActiveGetAwardPanel");
            Assert.True(client.Until(() => ActiveGetAwardPanel.Instance.IsShow(), 5), client.ToString());
            cells = ActiveGetAwardPanel.Instance.infoGrid.GetComponentsInChildren<ActiveGetAwardCellPrefab>();
            // With 7 stars, the first two of the four star milestones can be claimed; cell #2 is
            // the 6-star step.
            Assert.Equal(new[] { true, true, false, false }, cells.Select(c => c.getBN.activeSelf));
            // the 6 stars' step: two stones
            client.Do("click infoGrid/activeGetAwardCell/ActiveGetAwardCell#2.GetAward");
            // The two stones from the kill award plus two more from this one make 4.
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 4, 5), client.ToString());
            role = client.Role();
            Assert.Equal(4, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            // The claim is recorded as 6 under bountyStarAward.
            Assert.Equal(new[] { 6 }, role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "bountyStarAward")["content"].Select(c => (int)c));
            ActiveGetAwardPanel.Instance.SendGetBountyAwardMsg(6);
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80864));
            // After the refused resend the saved stack is still 4.
            Assert.Equal(4, (int)client.Role()["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
