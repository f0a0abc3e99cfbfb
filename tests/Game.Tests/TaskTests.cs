/*
 * Drives the logged-in client through reward features and checks each claim on two sides: the
 * client's Player state and panels, and the role record the local server stores, read back with
 * client.Role. Each test boots and enters the city with its own account, and most then edit the
 * stored role through SetRole or EditRoles to put it in the state a feature needs. Claims are made
 * by clicking panel buttons. Repeated or out-of-range requests are sent straight as network
 * messages, to check the server's refusal notice and that the stored role did not change. Every
 * test ends with NoExceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Tasks and achievements, mail, VIP gifts, rank promotion, the bag's choose-one boxes, the boards and the GM consoles.
public class TaskTests
{
    /// <summary>
    /// Passes the joined exception list as the message, so a failure prints every exception and not
    /// just a count.
    /// </summary>
    static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    /// <summary>
    /// Reads the shared notice panel's label, where the refusal messages checked below appear.
    /// </summary>
    static string Notice()
    {
        return NoticePanel.Instance.label.text;
    }

    /// <summary>
    /// Finds the first entry in one of a role's behaviour lists whose behaviorName matches;
    /// FirstOrDefault gives null when none does.
    /// </summary>
    static JObject Atom(JObject role, string list, string name)
    {
        return (JObject)role[list].FirstOrDefault(a => (string)a["behaviorName"] == name);
    }

    [Fact]
    public void TaskPanel_DailyTask_ScoreChest_Achievement_EachTakenOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("task1", "张文远");
            int money = 0;
            // Stage progress 1, one stage passed today and one rename, each with award 0, make the
            // stage task and two achievements claimable; money is read inside the edit as the base
            // for the gains.
            client.SetRole("张文远", r =>
            {
                r["mainProgerss"] = 1;
                r["dailyLimitList"] = new JArray(new JObject { ["behaviorName"] = "passPost", ["time"] = 1, ["award"] = 0 });
                r["achievementList"] = new JArray(new JObject { ["behaviorName"] = "changenameNum", ["time"] = 1, ["award"] = 0 });
                money = (int)r["money"];
            });
            client.Do("click MainWindow.ShowTaskPanel");
            // Waits for the panel and for some daily cell to show its claim button.
            Assert.True(client.Until(() => TaskPanel.Instance.IsShow() && TaskPanel.Instance.dailyGrid.GetComponentsInChildren<TaskCellPrefab>().Any(c => c.getBN.activeSelf), 10), client.ToString());
            // the stage task (DailyTaskData row 0): 1000 money, two stones and 30 points
            TaskCellPrefab row = TaskPanel.Instance.dailyGrid.GetComponentsInChildren<TaskCellPrefab>().First();
            Assert.Equal("关卡挑战", row.taskName.text);
            row.SendGetAwardMessage();
            // The score reaching 30 marks the server's answer; the gains are then checked at once:
            // money + 1000 and two of item 30003.
            Assert.True(client.Until(() => Player.Instance.DailyLimitScore == 30, 10), client.ToString());
            Assert.Equal(money + 1000, Player.Instance.MONEY);
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(30003));
            // The panel refreshes later: the score label and the finished mark on the claimed
            // cell.
            Assert.True(client.Until(() => TaskPanel.Instance.nowCent.text == "30" && TaskPanel.Instance.dailyGrid.GetComponentsInChildren<TaskCellPrefab>().Any(c => c.finishPic.activeSelf && c.taskName.text == "关卡挑战"), 10), client.ToString());
            JObject role = client.Role("张文远");
            Assert.Equal(30, (int)role["dailyLimitScore"]);
            // The stored entry's award has gone from 0 to 1.
            Assert.Equal(1, (int)Atom(role, "dailyLimitList", "passPost")["award"]);
            // a second claim of the same task is refused with the client's message, nothing given
            TaskPanel.Instance.dailyGrid.GetComponentsInChildren<TaskCellPrefab>().Single(c => c.taskName.text == "关卡挑战").SendGetAwardMessage();
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && Notice() == "已领取", 10), client.ToString());
            // The stored money is still money + 1000 after the refused claim.
            Assert.Equal(money + 1000, (int)client.Role("张文远")["money"]);

            // the 30-point chest (row 12)
            client.Do("click TaskPanel.GetScoreAward0");
            client.Do("click DailyTaskScoreAwardPanel.GetAward");
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 6000, 10), client.ToString());
            Assert.Equal(1, (int)Atom(client.Role("张文远"), "dailyLimitList", "dailyScore30")["award"]);

            // the first stage's achievement (row 3), then the next tier, not reached yet
            client.Do("click TaskPanel.GoAchieveTask");
            Assert.True(client.Until(() => TaskPanel.Instance.achieveGrid.GetComponentsInChildren<TaskCellPrefab>().Any(c => c.getBN.activeSelf && c.taskName.text == "初战告捷"), 10), client.ToString());
            // Picks the first achievement cell whose claim button shows; it must be the first
            // stage's.
            TaskCellPrefab achievement = TaskPanel.Instance.achieveGrid.GetComponentsInChildren<TaskCellPrefab>().First(c => c.getBN.activeSelf);
            Assert.Equal("初战告捷", achievement.taskName.text);
            achievement.SendGetAwardMessage();
            // money + 7000: the achievement adds 1000.
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 7000, 10), client.ToString());
            Assert.True(client.Until(() => Player.Instance.GetAchieveAward("mainProgerss") == 1, 10), client.ToString());
            Assert.Equal(1, (int)Atom(client.Role("张文远"), "achievementList", "mainProgerss")["award"]);
            // Row 4 is requested directly, not through a cell, to get the server's refusal while
            // the role is still at stage 1; money stays at money + 7000.
            TaskPanel.Instance.GetAchievementAwardMsg(4);
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && Notice() == "成就尚未达成", 10), client.ToString());
            Assert.Equal(money + 7000, (int)client.Role("张文远")["money"]);
            // the rename's only tier (row 5) taken: the list is left with the other two behaviours' tiers, no cell over
            TaskPanel.Instance.GetAchievementAwardMsg(5);
            Assert.True(client.Until(() => Player.Instance.GetAchieveAward("changenameNum") == 1, 10), client.ToString());
            Assert.Equal(new[] { "初出茅庐", "势如破竹" }, TaskPanel.Instance.achieveGrid.GetComponentsInChildren<TaskCellPrefab>().Select(c => c.taskName.text));
            NoExceptions();
        }
    }

    [Fact]
    public void EmailPanel_ArenaRankMail_AttachmentsTakenOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("mail1", "陈公台");
            // Level 2 is set before the arena opens; the wait on arena.json marks that the server
            // has stored the ladder.
            client.SetRole("陈公台", r => r["level"] = 2);
            // on the arena's ladder (at its foot, after the ten robots)
            client.Do("click MainWindow.ShowArena");
            Assert.True(client.Until(() => File.Exists(Path.Combine(client.Root, "server", "arena.json")), 10), client.ToString());
            int money = 0;
            // a new day: the day's rank award comes by mail (GameConfig jjcindex_reward_point, place 11: the tier of 100)
            client.SetRole("陈公台", r => { r["dailyDay"] = (long)r["dailyDay"] - 1; money = (int)r["money"]; });
            Assert.True(Player.Instance.PLAYERSAVEINFO.haveNewEmail);
            client.Do("click MainWindow.ShowEmail");
            EmailCellPrefab cell = null;
            Assert.True(client.Until(() => EmailPanel.Instance != null && (cell = EmailPanel.Instance.infoGrid.GetComponentsInChildren<EmailCellPrefab>().FirstOrDefault()) != null, 10), client.ToString());
            Assert.Equal("竞技场第11名每日奖励", cell.info.text);
            // The stored role holds exactly one mail; its id is kept so the mail can be opened
            // again later.
            string id = (string)client.Role("陈公台")["emails"].Single()["emailid"];
            cell.OpenlEmail();
            // Opening the mail pays its attachments, 40 arena points and 20000 money, then deletes
            // it, so the count reads 0/50.
            Assert.True(client.Until(() => Player.Instance.JjcPoint == 40, 10), client.ToString());
            Assert.Equal(money + 20000, Player.Instance.MONEY);
            JObject role = client.Role("陈公台");
            Assert.Empty(role["emails"]);
            Assert.Equal(40, (int)role["jjcMoney"]);
            Assert.Equal(money + 20000, (int)role["money"]);
            Assert.True(client.Until(() => EmailPanel.Instance.emailNum.text == "0/50", 10), client.ToString());
            // the same mail again: gone, nothing given twice
            NetworkManager.Instance.openEmail.SendMessage(new Messages.OpenEmailMsg { emailid = id });
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && Notice() == "邮件不存在", 10), client.ToString());
            Assert.Equal(40, (int)client.Role("陈公台")["jjcMoney"]);
            NoExceptions();
        }
    }

    [Fact]
    public void VIPPanel_LevelGifts_EachOnce_NotAboveTheRolesLevel()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("vip1", "糜子仲");
            int money = 0;
            // VIP level 2 with 250 VIP exp and no gifts taken, so the panel opens on a gift that
            // can be claimed.
            client.SetRole("糜子仲", r => { r["vipLevel"] = 2; r["vipExp"] = 250; money = (int)r["money"]; });
            client.Do("click TopPanel.ShowVipPanel");
            Assert.True(client.Until(() => VIPPanel.instance != null && VIPPanel.instance.IsShow() && VIPPanel.instance.canGet.activeSelf, 10), client.ToString());
            // the highest gift not taken first: VIP 2's (VIPAward row 2)
            Assert.Equal("x10", VIPPanel.instance.itemNum[0].text);
            client.Do("click VIPPanel.GetGift");
            // VipGift reads 4 after the VIP 2 gift; ShowLast steps back to VIP 1, whose gift
            // brings it to 6 and money from money + 20000 to money + 30000.
            Assert.True(client.Until(() => Player.Instance.VipGift == 4 && VIPPanel.instance.haveGet.activeSelf, 10), client.ToString());
            Assert.Equal(money + 20000, Player.Instance.MONEY);
            Assert.Equal(10, Player.Instance.GetItemNumByExcelID(30003));
            client.Do("click VIPPanel.ShowLast");
            client.Do("click VIPPanel.GetGift");
            Assert.True(client.Until(() => Player.Instance.VipGift == 6, 10), client.ToString());
            JObject role = client.Role("糜子仲");
            Assert.Equal(6, (int)role["vipgift"]);
            Assert.Equal(money + 30000, (int)role["money"]);
            // taken once; none above the role's VIP level
            NetworkManager.Instance.vipAward.SendMessage(new Messages.GetVIPAwardMsg { vipLevel = 2 });
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && Notice() == "该礼包已领取", 10), client.ToString());
            NetworkManager.Instance.vipAward.SendMessage(new Messages.GetVIPAwardMsg { vipLevel = 3 });
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && Notice() == "VIP等级不足", 10), client.ToString());
            role = client.Role("糜子仲");
            Assert.Equal(6, (int)role["vipgift"]);
            Assert.Equal(money + 30000, (int)role["money"]);
            NoExceptions();
        }
    }

    [Fact]
    public void PlayerAdvLevel_SpendsStonesAndMoney_ShowsTheResult()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("adv1", "孙公祐");
            // rank 1 (PlayerAdvLevel row 1): level 10, 2000 money, ten promotion stones
            client.SetRole("孙公祐", r =>
            {
                r["level"] = 10;
                r["money"] = 2500;
                r["items"] = new JArray(new JObject { ["id"] = 30003, ["mongodbID"] = "stone1", ["curNum"] = 12, ["panelPos"] = -1 });
            });
            // PlayerAdvLevel must return true for the role as set.
            Assert.True(Player.Instance.PlayerAdvLevel());
            Assert.True(client.Until(() => Player.Instance.AdvLevel == 1 && PlayerShowAdvLevelUpPanel.Instance != null && PlayerShowAdvLevelUpPanel.Instance.IsShow(), 10), client.ToString());
            Assert.Equal("1", PlayerShowAdvLevelUpPanel.Instance.levelNow.text);
            Assert.Equal(500, Player.Instance.MONEY);
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(30003));
            JObject role = client.Role("孙公祐");
            Assert.Equal(1, (int)role["advlevel"]);
            Assert.Equal(500, (int)role["money"]);
            Assert.Equal(2, (int)role["items"].Single()["curNum"]);
            // rank 2 wants level 15: the server refuses as the client would
            NetworkManager.Instance.playerAdvLevel.SendMessage(new Messages.PlayerAdvLevelMsg());
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && Notice() == "需要等级达到15级", 10), client.ToString());
            Assert.Equal(1, (int)client.Role("孙公祐")["advlevel"]);
            NoExceptions();
        }
    }

    [Fact]
    public void BagPanel_ChooseOneBox_DealItemExchanged()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("box2", "庞士元");
            client.SetRole("庞士元", r =>
            {
                r["mainProgerss"] = 2;
                // Two of box 39601 and three of deal item 39602, with the ids select1 and deal1
                // that ClickSlot finds them by.
                r["items"] = new JArray(new JObject { ["id"] = 39601, ["mongodbID"] = "select1", ["curNum"] = 2, ["panelPos"] = -1 },
                    new JObject { ["id"] = 39602, ["mongodbID"] = "deal1", ["curNum"] = 3, ["panelPos"] = -1 });
            });
            client.Do("click MainWindow.ShowBag");
            Assert.True(client.Until(() => BagPanel.Instance != null && BagPanel.Instance.IsShow(), 10), client.ToString());
            client.Do("click BagPanel.OpenItems");
            // the choose-one box (SpecialUseItem type 6, DropAllItemData row 61): nothing chosen is refused, then the second entry
            BagTests.ClickSlot("select1");
            Assert.True(client.Until(() => ConsumePanel.Instance != null && ConsumePanel.Instance.IsShow(), 10), client.ToString());
            client.Do("click ConsumePanel.Consume");
            Assert.True(client.Until(() => SelectGetItemPanel.instance != null && SelectGetItemPanel.instance.IsShow(), 10), client.ToString());
            // Submitting with nothing picked shows the notice at once, so it is checked without
            // waiting.
            client.Do("click SelectGetItemPanel.Submit");
            Assert.Equal("请选择一种物品", Notice());
            client.Do("click SelectGetItemPanel.Click1");
            client.Do("click SelectGetItemPanel.Submit");
            // Click1 picks the second entry: two of item 30008 arrive and the box count drops from
            // 2 to 1.
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30008) == 2, 10), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(39601));
            JObject role = client.Role("庞士元");
            Assert.Equal(2, (int)role["items"].Single(i => (int)i["id"] == 30008)["curNum"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 39601)["curNum"]);
            // a deal item (type 57) for its suitID, the window's count
            client.Do("click BagPanel.OpenGoods");
            BagTests.ClickSlot("deal1");
            Assert.True(client.Until(() => ConsumePanel.Instance != null && ConsumePanel.Instance.IsShow(), 10), client.ToString());
            // Consuming one deal item gives one of item 30003, and the deal count goes from 3 to
            // 2.
            client.Do("click ConsumePanel.Consume");
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 1, 10), client.ToString());
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(39602));
            role = client.Role("庞士元");
            Assert.Equal(2, (int)role["items"].Single(i => (int)i["id"] == 39602)["curNum"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            // a choice the box does not hold gives nothing
            Player.Instance.SendUseSepcialItemMsg(39601, "select1", "", "", "30012");
            client.Frames(30);
            Assert.Equal(1, (int)client.Role("庞士元")["items"].Single(i => (int)i["id"] == 39601)["curNum"]);
            NoExceptions();
        }
    }

    [Fact]
    public void TestPanel_GmCommands_ChangeTheRole_OnlyForAGmAccount()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("gmuser1", "刘子初");
            // Snapshot of the stored role before any command; every later gain is measured against
            // it.
            JObject before = client.Role("刘子初");
            // an ordinary account: gold is bought, so the console gives none
            client.Do("type TestPanel/jewelNum 300");
            client.Do("click TestPanel.AddJewel");
            client.Do("click TestPanel.AddVIP");
            // Nothing should change, so a fixed 30 frames run instead of waiting on a condition.
            client.Frames(30);
            Assert.Equal((int)before["gold"], Player.Instance.GOLD);
            Assert.Equal(0, Player.Instance.VipLevel);
            Assert.Equal((int)before["gold"], (int)client.Role("刘子初")["gold"]);

            // the operator marks the account as a GM (the server reads its accounts when it starts)
            client.StopServer();
            string accounts = Path.Combine(client.Root, "server", "accounts.json");
            JObject all = JObject.Parse(File.ReadAllText(accounts));
            foreach (JProperty a in all.Properties())
                a.Value["gm"] = true;
            Client.WriteWhole(accounts, all.ToString());
            client.StartServer();
            client.LoginToCity();
            client.Do("type TestPanel/moneyNum 5000");
            client.Do("click TestPanel.AddMoney");
            client.Do("type TestPanel/jewelNum 300");
            client.Do("click TestPanel.AddJewel");
            client.Do("type TestPanel/levelupNum 4");
            client.Do("click TestPanel.OnClickLevelup");
            client.Do("type TestPanel/createItemID 30003");
            client.Do("type TestPanel/createItemNum 7");
            client.Do("click TestPanel.CreateItem");
            client.Do("click TestPanel.AddVIP");
            // Waits on the last two commands' effects, then checks money + 5000, gold + 300 and
            // level + 4 against the snapshot.
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 7 && Player.Instance.VipLevel == 1, 10), client.ToString());
            Assert.Equal((int)before["money"] + 5000, Player.Instance.MONEY);
            Assert.Equal((int)before["gold"] + 300, Player.Instance.GOLD);
            Assert.Equal((int)before["level"] + 4, Player.Instance.LEVEL);
            JObject role = client.Role("刘子初");
            Assert.Equal((int)before["money"] + 5000, (int)role["money"]);
            Assert.Equal((int)before["gold"] + 300, (int)role["gold"]);
            Assert.Equal((int)before["level"] + 4, (int)role["level"]);
            Assert.Equal(1, (int)role["vipLevel"]);
            // items holds a single entry, the seven created stones.
            Assert.Equal(7, (int)role["items"].Single()["curNum"]);
            // the command console sends a message named by its class, its fields in order: the starter card to level 3
            Card starter = (Card)Player.Instance.CardBagItems.First(c => ((Card)c).haveCard);
            client.Do("click TestPanel.ShowCommond");
            // The command line is the message class name followed by its field values in order:
            // the card's MongodbID, then 3.
            client.Do("type commond/commandInput sendmsg GmCardLevelup " + starter.MongodbID + " 3");
            client.Do("click commond.OnInputCommand");
            Assert.True(client.Until(() => starter.cardLevel == 3, 10), client.ToString());
            Assert.Equal(3, (int)client.Role("刘子初")["cardBagItems"].Single(c => (string)c["mongodbID"] == starter.MongodbID)["cardLevel"]);
            client.Do("click TestPanel.ClearBag");
            // ClearBag empties the stored items, and the client's count of 30003 drops to 0.
            Assert.True(client.Until(() => !client.Role("刘子初")["items"].Any(), 10), client.ToString());
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30003));

            // the new-server days start again; two test draws of ten rolled (their items logged), nothing given
            Assert.NotNull(client.Role("刘子初")["beginningFirstDay"]);
            client.Do("click TestPanel.ResetBeginning");
            Assert.True(client.Until(() => client.Role("刘子初")["beginningFirstDay"] == null, 10), client.ToString());
            // luckytype 3 and luckycount 2 ask for two draws; the results are read by reflection
            // from the console's private lucky list, and each must hold at least ten items.
            client.Do("type TestPanel/luckytype 3");
            client.Do("type TestPanel/luckycount 2");
            client.Do("click TestPanel.OnTestluckyDraw");
            TestPanel console = UnityEngine.Object.FindObjectOfType<TestPanel>();
            List<Messages.TempItemInfos> draws = (List<Messages.TempItemInfos>)typeof(TestPanel).GetField("lucky", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);
            Assert.True(client.Until(() => draws.Count == 2, 10), client.ToString());
            Assert.All(draws, d => Assert.True(d.items.Length >= 10));
            // The draws are only logged, so the stored bag stays empty after ClearBag.
            Assert.False(client.Role("刘子初")["items"].Any());
            NoExceptions();
        }
    }

    [Fact]
    public void RankingBoards_RankTheRoles_PraiseOncePerAllowance()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("rankb1", "黄汉升");
            // A second Boot and account put another role on the boards; the checks run as the role
            // that logs in last.
            client.Boot();
            client.EnterCity("ranka1", "魏文长");
            // the other role has cleared more stars and stages
            client.EditRoles(r =>
            {
                bool other = (string)r["name"] == "黄汉升";
                r["mainProgerss"] = other ? 3 : 1;
                r["sceneInfos"] = new JArray(Enumerable.Range(1, other ? 3 : 1).Select(i => new JObject { ["id"] = i, ["passNum"] = 5, ["starIndex"] = 7, ["intraday_buy_count"] = 0 }));
            });
            // Logging in again makes the client load the edited roles.
            client.LoginToCity();
            int money = Player.Instance.MONEY;
            // the level and power board's top five; praising one of them pays, GameConfig onedaypraisemaxnum (5) a day
            client.Do("click MainWindow.ShowRankingListMainPanel");
            RankingPlayerShow top = null;
            Assert.True(client.Until(() => RankingListMainPanel.Instance != null && (top = RankingListMainPanel.Instance.GetComponentsInChildren<RankingPlayerShow>().FirstOrDefault(c => c.nameLabel.text == "黄汉升")) != null, 10), client.ToString());
            Assert.Equal("5", RankingListMainPanel.Instance.praiseNum.text);
            // Six praises against a daily allowance of five: the sixth must not pay, so money ends
            // at money + 5000 (1000 a praise) and the stored leaderboardpraise count is 5.
            for (int i = 0; i < 6; i++)
                top.Praise();
            // 60 frames run so all six requests are answered before the label is polled.
            client.Frames(60);
            Assert.True(client.Until(() => RankingListMainPanel.Instance.praiseNum.text == "0", 10), client.ToString());
            Assert.Equal(money + 5000, Player.Instance.MONEY);
            JObject role = client.Role("魏文长");
            Assert.Equal(5, (int)Atom(role, "dailyLimitList", "leaderboardpraise")["time"]);
            Assert.Equal(money + 5000, (int)role["money"]);

            // the story stages' boards: the stars (type 1) and the progress (type 2), the other role first
            client.Do("click TopPanel.Return");
            Assert.True(client.Until(() => MainMenuPanel.Instance.IsShow() && !RankingListMainPanel.Instance.IsShow(), 10), client.ToString());
            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => ScenePanel.Instance != null && ScenePanel.Instance.IsShow(), 10), client.ToString());
            client.Do("click ScenePanel.OpenaSceneRankingPanel");
            Assert.True(client.Until(() => BountyRankingPanel.Instance.IsShow() && BountyRankingPanel.Instance.infoGrid.GetComponentsInChildren<BountyRankingInfoPrefab>().Any(c => c.playerName.text == "黄汉升"), 10), client.ToString());
            // Type 1 asks for the stars board and type 2 for the progress board; on each, this
            // role's place comes back as 2, behind the other role.
            BountyRankingPanel.Instance.SendSceneInfoMessage(1, 0);
            Assert.True(client.Until(() => Player.Instance.SceneStartIndex == 2, 10), client.ToString());
            BountyRankingPanel.Instance.SendSceneInfoMessage(2, 0);
            Assert.True(client.Until(() => Player.Instance.SceneProgressIndex == 2, 10), client.ToString());
            NoExceptions();
        }
    }

    [Fact]
    public void FeatureGuide_LuckyDrawStep_ItsTalkThenItsArrow_TheDrawMovesItOn()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("guide2", "简宪和");
            // the fourth stage won: the lucky draw's step (talk 52, then the arrow on the draw's button)
            JObject role = client.Role();
            role["newPlayerGuide"] = (int)GuideStep.Step_LuckyDraw1;
            role["mainProgerss"] = 4;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            // Waits until the talk has closed and the arrow shows.
            Assert.True(client.Until(() => GuidePanel.Instance.IsShow() && GuidePanel.Instance.arrow.activeSelf && !NewSceneTalkPanel.instance.gameObject.activeSelf, 15), client.ToString());
            // The tip is text 1530 from the text table.
            Assert.Equal(DataTableManager.Instance.GetTxtDataByID(1530), GuidePanel.Instance.tips.text);
            // The guide panel sits under the parent of main button 3, the draw's button.
            Assert.Same(GuidePanel.Instance.gameObject, MainMenuPanel.Instance.mainButtons[3].transform.parent.gameObject);
            client.Do("click MainWindow.ShowLuckyDraw");
            Assert.True(client.Until(() => LuckyDrawPanel.Instance != null && LuckyDrawPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click LuckyDrawPanel.OnGoldLuckyDraw");
            // The gold draw moves the stored step to Step_LuckyDraw2.
            Assert.True(client.Until(() => (int)client.Role("简宪和")["newPlayerGuide"] == (int)GuideStep.Step_LuckyDraw2, 10), client.ToString());
            NoExceptions();
        }
    }

    [Fact]
    public void FeatureGuide_FirstStep_NewRoleDeploysItsStarterCard()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("guide1", "简宪和");
            // the first step (Step_Begin): talk 55, then the card button; the new role owns CardData's first card
            Assert.Equal(GuideStep.Step_Begin, Player.Instance.NewPlayerGuide);
            Card card = (Card)Player.Instance.CardBagItems.Single(c => ((Card)c).haveCard);
            Assert.True(client.Until(() => GuidePanel.Instance.IsShow() && !NewSceneTalkPanel.instance.gameObject.activeSelf, 15), client.ToString());
            client.Do("click MainWindow.ShowCardPanel");
            Assert.True(client.Until(() => CardPanel.Instance != null && CardPanel.Instance.IsShow(), 10), client.ToString());
            // 30 frames let the guide's arrow settle before the card is selected.
            client.Frames(30);
            CardPanel.Instance.SetSelectCard(card);
            client.Do("click CardPanel.EquipCard");
            // The step advances on the client as soon as the click runs, so it is checked without
            // waiting; the stored step follows later.
            Assert.Equal(GuideStep.Step_JoinBattle1, Player.Instance.NewPlayerGuide);
            Assert.True(client.Until(() => (int)client.Role("简宪和")["newPlayerGuide"] == (int)GuideStep.Step_JoinBattle1, 10), client.ToString());

            // the card's own guides (GameConfig openCard*Level) wait for its level: the next steps are the first stage's,
            // its card skill, then after the win the second card's (no new card: the card window moves it on)
            // (each guide's arrow settles half a second after its window opens)
            client.Frames(30);
            client.Do("click TopPanel.Return");
            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => ScenePanel.Instance != null && ScenePanel.Instance.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click ScenePostInfo.OnMyClick");
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinBattlePanel.JoinBattleNormal");
            // Joining the stage moves the client's step to Step_CardSkill at once.
            Assert.Equal(GuideStep.Step_CardSkill, Player.Instance.NewPlayerGuide);
            // The battle scene is the sceneName of SceneData id 1, the first stage.
            Assert.True(client.Until(() => Application.loadedLevelName == DataTableManager.Instance.GetSceneDataByID(1).sceneName && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            // Auto fight plays the battle out, so this wait is longer than the others.
            Assert.True(client.Until(() => VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            client.Do("click VictoryPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            // Back in Capital after the win, the step is Step_EquipCard2 on both client and
            // server; opening the card window then moves the stored step to Step_JoinBattle2.
            Assert.Equal(GuideStep.Step_EquipCard2, Player.Instance.NewPlayerGuide);
            Assert.Equal((int)GuideStep.Step_EquipCard2, (int)client.Role("简宪和")["newPlayerGuide"]);
            client.Do("click MainWindow.ShowCardPanel");
            Assert.True(client.Until(() => (int)client.Role("简宪和")["newPlayerGuide"] == (int)GuideStep.Step_JoinBattle2, 10), client.ToString());
            NoExceptions();
        }
    }
}
