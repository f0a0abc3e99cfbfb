/*
 * Drives the game client through its welfare and player windows and checks each result twice: in
 * the client's Player state or panel labels, and in the role JSON read back through client.Role.
 * Each test boots a Client, enters the city under an account name and a role name, and often
 * rewrites that role through SetRole before acting. It then clicks panel methods by name or calls
 * cell methods directly. Client.Until polls a condition over frames up to a timeout, with the
 * client's dump as the failure message. Every test ends with NoExceptions; OpenHubCell and Notice
 * are helpers shared by the welfare-hub and refusal checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Welfare and player panels: fashions, holiday events, the growth fund, inspecting another player, the chat's name
// actions, rule texts and red packets.
public class WelfareTests
{
    /// <summary>
    /// Final check of every test. It fails if the engine logged any exception during the run, even
    /// when all the earlier asserts passed, and the message lists each one on its own line.
    /// </summary>
    static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void FashionPanel_ShowsTheFashions_WearOne_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("fashion1", "貂蝉");
            // Gives the role one fashion item, 110001 under mongodbID dress1, lying in the bag at
            // panelPos -1, so the fashion grid has exactly one cell to show.
            client.SetRole("貂蝉", r => { r["mainProgerss"] = 2; r["items"] = new JArray(new JObject { ["id"] = 110001, ["mongodbID"] = "dress1", ["curNum"] = 1, ["panelPos"] = -1 }); });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click NewEquipPanel.OpenTheLatestFashionPanel");
            Assert.True(client.Until(() => FashionEquipPanel.Instance != null && FashionEquipPanel.Instance.IsShow(), 5), client.ToString());
            // Single() also asserts that the grid built one cell and no more, matching the one
            // item set above.
            FashionEquipCellPrefab cell = FashionEquipPanel.Instance.fashionGrid.GetComponentsInChildren<FashionEquipCellPrefab>().Single();
            Assert.Equal("霓裳羽衣", cell.fashionName.text);
            cell.SelectSelf();
            client.Do("click FashionEquipPanel.EquipFashion");
            // Slot 10 of EquipItems is the one the wear action is expected to fill. The wait
            // covers the server's reply, which arrives a few frames after the click.
            Assert.True(client.Until(() => Player.Instance.EquipItems[10] != null && Player.Instance.EquipItems[10].ID == 110001, 5), client.ToString());
            // Single() on equipItems shows the worn fashion is the role's only equipped item after
            // the server saved it.
            Assert.Equal("dress1", (string)client.Role("貂蝉")["equipItems"].Single()["mongodbID"]);
            NoExceptions();
        }
    }
    [Fact]
    public void HolidayPanel_LoginWelfareOnce_ExchangeOne_TaskOnceDone_DiscountBought_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            // the holiday tables the server hands out beside its version files
            string tables = Path.Combine(client.VersionFolder, "ServerTables");
            // The tables must be in place before Boot, since the holiday state and exchange data
            // checked below come from them. CreateDirectory does nothing if the folder already
            // exists, but File.Copy throws if a file of the same name is already there.
            Directory.CreateDirectory(tables);
            foreach (string file in Directory.GetFiles(Path.Combine(client.Assets, "Resources", "Version", "ServerTables")))
                File.Copy(file, Path.Combine(tables, Path.GetFileName(file)));
            client.Boot();
            client.EnterCity("holiday1", "孙尚香");
            client.SetRole("孙尚香", r =>
            {
                // Starts with 3 of item 30200. The login welfare adds 5 (8), the exchange takes 2
                // (6), and the finished task adds 5 (11), which are the counts asserted below.
                r["items"] = new JArray(new JObject { ["id"] = 30200, ["mongodbID"] = "fu1", ["curNum"] = 3, ["panelPos"] = -1 });
                // a cleared stage to sweep three times, and the discount pack's gold
                r["mainProgerss"] = 1;
                // passNum 3 on stage 1 lets it be swept, so the sweep later can bring the
                // three-stage task from 0/3 to 3/3.
                r["sceneInfos"] = new JArray(new JObject { ["id"] = 1, ["passNum"] = 3, ["starIndex"] = 7, ["intraday_buy_count"] = 0 });
                // Exactly the discount pack's price of 50, so buying it leaves 0 gold, which is
                // asserted after the purchase.
                r["gold"] = 50;
            });
            // Waits until the client knows the holiday is on (state 1) and the exchange rows have
            // loaded; opening the panel earlier could show an empty or closed holiday.
            Assert.True(client.Until(() => Player.Instance.GetHolidayState() == 1 && DataTableManager.Instance.holidayExchangeAwardData.Count > 0, 5), client.ToString());
            client.Do("click MainWindow.ShowHolidayPanel");
            Assert.True(client.Until(() => HolidayWelfarePanel.instance != null && HolidayWelfarePanel.instance.IsShow(), 5), client.ToString());
            HolidayWelfarePrefab welfare = HolidayWelfarePanel.instance.welfareGrid.GetComponentsInChildren<HolidayWelfarePrefab>().Single();
            Assert.Equal("节日期间每日登录", welfare.text.text);
            // the welfare row of the holiday's daily login (counted at entry): its award once
            Assert.True(welfare.getBN.activeSelf);
            // Get() is called on the cell itself, as the tap on its button would be, instead of a
            // named click.
            welfare.Get();
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30200) == 8, 5), client.ToString());
            Assert.True(welfare.haveGetText.activeSelf);
            JObject role = client.Role("孙尚香");
            Assert.Equal(8, (int)role["items"].Single(i => (int)i["id"] == 30200)["curNum"]);
            // The server keeps one holidayinfo entry per welfare type; type 1 here is the
            // daily-login row, and getTimes 1 records the single award taken.
            Assert.Equal(1, (int)role["holidayinfo"].Single(i => (int)i["type"] == 1)["getTimes"]);
            // A second take of the same day's welfare has to be refused: Notice waits for text
            // 81130 and dismisses it.
            welfare.Get();
            Notice(client, DataTableManager.Instance.GetTxtDataByID(81130));

            client.Do("click HolidayWelfarePanel.ShowHolidayExchangePanel");
            Assert.True(client.Until(() => HolidayExchangePanel.instance != null && HolidayExchangePanel.instance.IsShow(), 5), client.ToString());
            Assert.Equal("8", HolidayExchangePanel.instance.itemNum.text);
            // The exchange grid holds one row. Exchanging it spends 2 of item 30200 (8 to 6) for
            // one item 30007, and the server records it as holidayinfo type 2.
            HolidayExchangePanel.instance.exchangeGrid.GetComponentsInChildren<HolidayExchangePrefab>().Single().Exchange();
            Assert.True(client.Until(() => HolidayExchangePanel.instance.itemNum.text == "6", 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30007));
            role = client.Role("孙尚香");
            Assert.Equal(6, (int)role["items"].Single(i => (int)i["id"] == 30200)["curNum"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30007)["curNum"]);
            Assert.Equal(1, (int)role["holidayinfo"].Single(i => (int)i["type"] == 2)["getTimes"]);

            // the task of three stages passed (holidayAwardDate type 2): refused before, its award once they are passed
            while (!MainMenuPanel.Instance.IsShow())
                client.Do("click TopPanel.Return");
            client.Do("click MainWindow.ShowHolidayPanel");
            // Clicking back to the main menu and reopening the holiday panel makes the task list
            // rebuild from fresh player state.
            client.Do("click HolidayActivePanel.ShowTask");
            HolidayWelfarePrefab task = HolidayWelfarePanel.instance.taskGrid.GetComponentsInChildren<HolidayWelfarePrefab>().Single();
            Assert.Equal("节日期间通关3次关卡", task.text.text);
            Assert.Equal("(0/3)", task.taskNum.text);
            task.Get();
            // Taking the task before any stage is passed gives notice 965, and the count stays at
            // 0/3.
            Notice(client, DataTableManager.Instance.GetTxtDataByID(965));
            // its way to the stages
            Assert.True(task.goBN.activeSelf);
            // GoFinish leaves the holiday panel for the stages. The shared sweep helper then
            // produces the three passes, and its result window has to be closed before returning.
            task.GoFinish();
            PanelJobTests.SweepFirstStage(client);
            client.Do("click QuickPassSceneResultPanel.Hide");
            while (!MainMenuPanel.Instance.IsShow())
                client.Do("click TopPanel.Return");
            client.Do("click MainWindow.ShowHolidayPanel");
            client.Do("click HolidayActivePanel.ShowTask");
            // The same task cell is read again after reopening; with three passes it now shows 3/3
            // and its get button.
            Assert.Equal("(3/3)", task.taskNum.text);
            Assert.True(task.getBN.activeSelf);
            task.Get();
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30200) == 11, 5), client.ToString());
            Assert.True(task.haveGetText.activeSelf);
            Assert.Equal(11, (int)client.Role("孙尚香")["items"].Single(i => (int)i["id"] == 30200)["curNum"]);

            // the discount pack (holidayexchangeAwardDate type 1), bought once for its 50 gold
            client.Do("click HolidayActivePanel.ShowDisCount");
            // The discount tab reuses the exchange cell type; needNum shows the gold price as
            // "x50".
            HolidayExchangePrefab pack = HolidayWelfarePanel.instance.discountGrid.GetComponentsInChildren<HolidayExchangePrefab>().Single();
            Assert.Equal("x50", pack.needNum.text);
            // Counted beforehand because the role may already hold item 30003; the assert is on
            // had + 10, not on a fixed total.
            int had = Player.Instance.GetItemNumByExcelID(30003);
            pack.Exchange();
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == had + 10, 5), client.ToString());
            Assert.Equal(0, Player.Instance.GOLD);
            role = client.Role("孙尚香");
            Assert.Equal(0, (int)role["gold"]);
            Assert.Equal(had + 10, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            // The pack can be bought only once. The second try gives the same refusal text 81130
            // as the repeated login welfare.
            pack.Exchange();
            Notice(client, DataTableManager.Instance.GetTxtDataByID(81130));

            NoExceptions();
        }
    }
    [Fact]
    public void GrowthFund_OpensFromTheWelfareList_ShowsItsPrice()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("fund1", "甘夫人");
            client.Do("click MainWindow.ShowBoonActivePanel");
            Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
            // Finds the growth-fund cell among all hub cells by its BnType and calls GoMyPanel
            // directly, skipping the tap handler that OpenHubCell uses.
            Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.BeginningFundPanel).GoMyPanel();
            Assert.True(client.Until(() => BeginningFoudPanel.Instance != null && BeginningFoudPanel.Instance.IsShow(), 5), client.ToString());
            // Both labels are built from the shared game config, so the test compares them with
            // the config values and not with fixed numbers.
            Assert.Equal("VIP" + GameConfigManager.gameConfig.newserver_fund_need_viplevel, BeginningFoudPanel.Instance.needVipLabel.text);
            Assert.Equal(GameConfigManager.gameConfig.newserver_fund_cost_num.ToString(), BeginningFoudPanel.Instance.costLabel.text);
            NoExceptions();
        }
    }
    [Fact]
    public void Ranking_InspectAnotherPlayer_ShowsTheRoleTheServerKeeps()
    {
        using (Client client = new Client())
        {
            client.Boot();
            // The first account is only set up: its role gets level 12, 5000 battle points and a
            // spear in slot 0. Booting again then logs in a second account, which does the
            // looking.
            client.EnterCity("looked1", "张文远");
            client.SetRole("张文远", r =>
            {
                r["level"] = 12;
                r["battleinfo"] = new JObject { ["battle_point"] = 5000 };
                r["equipItems"] = new JArray(new JObject { ["id"] = 101002, ["mongodbID"] = "spear1", ["curNum"] = 1, ["panelPos"] = 0 });
            });
            client.Boot();
            client.EnterCity("looker1", "许仲康");
            client.Do("click MainWindow.ShowRankingListMainPanel");
            Assert.True(client.Until(() => RankingListMainPanel.Instance != null && RankingListMainPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click RankingListMainPanel.ShowRankingListPanel");
            // Exactly two rows are expected, one for each role created in this test; the first row
            // should be the role given the battle points.
            Assert.True(client.Until(() => RankingListPanel.Instance.infoGrid.GetComponentsInChildren<RankingListInfoPrefab>().Length == 2, 5), client.ToString());
            RankingListInfoPrefab first = RankingListPanel.Instance.infoGrid.GetComponentsInChildren<RankingListInfoPrefab>()[0];
            Assert.Equal("张文远", first.playerName.text);
            // ShowOtherInfo asks for the other role's data. The panel is checked against the
            // values written through SetRole, not against anything local to this client.
            first.ShowOtherInfo();
            Assert.True(client.Until(() => OthersEquipPanel.instance != null && OthersEquipPanel.instance.IsShow(), 5), client.ToString());
            Assert.Equal("张文远", OthersEquipPanel.instance.nameLabel.text);
            Assert.Equal("12", OthersEquipPanel.instance.levelLabel.text);
            Assert.Equal(101002, OthersEquipPanel.instance.equips[0].itemID);
            NoExceptions();
        }
    }
    [Fact]
    public void Chat_TapAName_ActionList_InspectsThatPlayer()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("talker1", "关云长");
            // The talker's userID is read from the saved accounts file, so the raw socket below
            // can speak as that player while this client is logged in as the reader.
            string talker = (string)client.Saved("accounts.json")["talker1"]["userID"];
            client.Boot();
            client.EnterCity("reader1", "张翼德");
            client.Do("click MainWindow.ShowChatPanel");
            Assert.True(client.Until(() => ChatPanel.Instance.IsShow(), 5), client.ToString());
            // the first player, on another device, says a line in the world channel
            using (ClientWebSocket other = new ClientWebSocket())
            {
                // Connects straight to the server's chat endpoint on the client's port, as a
                // second device would, without booting another client.
                other.ConnectAsync(new Uri("ws://127.0.0.1:" + client.Port + "/chat?userID=" + talker), CancellationToken.None).Wait();
                // A world-channel broadcast (inner type 0) in the JSON the chat socket takes; the
                // server should pass it on to the reader.
                byte[] line = Encoding.UTF8.GetBytes("{\"type\":\"BroadcastMsg\",\"data\":{\"type\":0,\"info\":\"来战\"}}");
                other.SendAsync(new ArraySegment<byte>(line), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                // The wait stays inside the using block, so the socket stays open until the reader
                // has received the line.
                Assert.True(client.Until(() => ChatNetwork.Instance.talkList.Count == 1, 5), client.ToString());
            }
            // Two frames let the chat panel build the cell for the new line before it is searched
            // for by sender name.
            client.Frames(2);
            ChatCellPrefab cell = ChatPanel.Instance.GetComponentsInChildren<ChatCellPrefab>().Single(c => c.otherName.text == "关云长");
            cell.ShowBnList();
            Assert.True(client.Until(() => ChatBnListPanel.Instance != null && ChatBnListPanel.Instance.IsShow(), 5), client.ToString());
            // The action list for another player's name offers making friends; that button has to
            // be active.
            Assert.True(ChatBnListPanel.Instance.bnMakeFriend.activeSelf);
            client.Do("click ChatBnListPanel.ShowCards");
            Assert.True(client.Until(() => OthersEquipPanel.instance != null && OthersEquipPanel.instance.IsShow(), 5), client.ToString());
            Assert.Equal("关云长", OthersEquipPanel.instance.nameLabel.text);
            // Opening the player's cards also closes the action list.
            Assert.False(ChatBnListPanel.Instance.IsShow());
            NoExceptions();
        }
    }
    [Fact]
    public void RuleText_FromAWindowsRuleButton_ShowsItsText()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("rules1", "黄汉升");
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            Assert.True(client.Until(() => OneVSThousandPanel.Instance != null && OneVSThousandPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click OneVSThousandPanel.ShowRule");
            Assert.True(client.Until(() => RuleTextPanel.Instance != null && RuleTextPanel.Instance.IsShow(), 5), client.ToString());
            // Only the start of the rule text is compared, so the test does not depend on the rest
            // of it.
            Assert.StartsWith("每天可挑战一骑当千", RuleTextPanel.Instance.textLabel.text);
            NoExceptions();
        }
    }

    // the welfare hub from the city, and its cell of that event touched (its button, as the player's tap)
    static void OpenHubCell(Client client, BOONACTIVETYPE type, BOONACTIVETYPE hub = BOONACTIVETYPE.BoonBegin)
    {
        // BoonBegin, the default, means the general hub opened from the main window's button. Any
        // other value opens the hub on that type's page through MainMenuPanel, for cells that do
        // not show on the general list.
        if (hub == BOONACTIVETYPE.BoonBegin)
            client.Do("click MainWindow.ShowBoonActivePanel");
        else
            MainMenuPanel.Instance.ShowBoonActivePanelByType(hub);
        Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
        BoonActiveCellPrefab cell = null;
        // The cell is polled for, not looked up once, because the hub's cells may be created some
        // frames after the panel shows. The lambda assigns cell, so it is set when Until returns
        // true.
        Assert.True(client.Until(() => (cell = Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == type)) != null, 5), client.ToString());
        // SendMessage runs the cell's own OnClick, so the hub's tap handling decides which panel
        // opens.
        cell.SendMessage("OnClick");
    }

    static void Notice(Client client, string text)
    {
        // Waits for the notice with exactly this text, so an older notice with different text does
        // not count. ClickOK then closes it, so it does not stay over the next step.
        Assert.True(client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == text, 5), client.ToString());
        NoticePanel.Instance.ClickOK();
    }

    [Fact]
    public void FirstRechargeGift_ARechargedRole_TakesItOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("first1", "糜夫人");
            // VIP 1 with 60 recharged makes the role eligible for the first-recharge gift, so its
            // get button must be active when the panel opens.
            client.SetRole("糜夫人", r => { r["vipLevel"] = 1; r["giveJssgMoney"] = 60; });
            OpenHubCell(client, BOONACTIVETYPE.FirstRechargePanel);
            Assert.True(client.Until(() => FirstRechargePanel.Instance != null && FirstRechargePanel.Instance.IsShow(), 5), client.ToString());
            Assert.True(FirstRechargePanel.Instance.getAwardButton.activeSelf);
            client.Do("click FirstRechargePanel.SendGetVipGiftMsg");
            // vipgift set to 1 in the player's save info marks the gift as taken. The award window
            // must also show, along with the panel's received mark.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.vipgift == 1, 5), client.ToString());
            Assert.Equal(10, Player.Instance.GetItemNumByExcelID(30003));
            Assert.True(GetAwardPanel.Instance.IsShow());
            Assert.True(FirstRechargePanel.Instance.received.activeSelf);
            JObject role = client.Role("糜夫人");
            Assert.Equal(1, (int)role["vipgift"]);
            // The gift gives 10 of item 30003 and 2 of item 30007; the server role must hold both
            // counts.
            Assert.Equal(2, (int)role["items"].Single(i => (int)i["id"] == 30007)["curNum"]);
            // A second request gives the already-taken notice, and the count of 30003 stays at 10.
            client.Do("click FirstRechargePanel.SendGetVipGiftMsg");
            Notice(client, "首充大礼已领取");
            Assert.Equal(10, (int)client.Role("糜夫人")["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            NoExceptions();
        }
    }
    [Fact]
    public void Vip3Gift_PickOneItem_TakenOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("lvbu1", "貂蝉儿");
            // VIP 3 with 980 recharged opens the VIP3 gift, a pick of one item from the choices
            // shown in the buy panel.
            client.SetRole("貂蝉儿", r => { r["vipLevel"] = 3; r["giveJssgMoney"] = 980; });
            OpenHubCell(client, BOONACTIVETYPE.UnparalleledLvbuPanel);
            Assert.True(client.Until(() => UnparalleledLvbuPanel.Instance != null && UnparalleledLvbuPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click UnparalleledLvbuPanel.goGet");
            Assert.True(client.Until(() => TreasureShopBuyPanel.instance != null && TreasureShopBuyPanel.instance.IsShow(), 5), client.ToString());
            // Click1 picks the first choice. Afterwards only its item arrives (10 of 30007) and
            // none of 30003, so the gift grants the chosen item alone.
            client.Do("click TreasureShopBuyPanel.Click1");
            client.Do("click TreasureShopBuyPanel.Buy");
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.vip3gift == 1, 5), client.ToString());
            Assert.Equal(10, Player.Instance.GetItemNumByExcelID(30007));
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30003));
            JObject role = client.Role("貂蝉儿");
            Assert.Equal(1, (int)role["vip3gift"]);
            Assert.Equal(10, (int)role["items"].Single(i => (int)i["id"] == 30007)["curNum"]);
            // Sends the gift request again with choice 0, bypassing the panel, to check that the
            // server refuses it once vip3gift is 1.
            UnparalleledLvbuPanel.Instance.SendGetVip3GiftMsg(0);
            Notice(client, "无双吕布已领取");
            NoExceptions();
        }
    }
    [Fact]
    public void MonthCard_DaysLeft_TakesTheDaysGoldOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("card1", "吴国太");
            // A type-4 month card with 12 days left and today's award not taken (awardFlag 0), so
            // the panel shows 12 and its button is live.
            client.SetRole("吴国太", r => r["monthcardlist"] = new JArray(new JObject { ["type"] = 4, ["durationofdate"] = 12, ["awardFlag"] = 0 }));
            int gold = Player.Instance.GOLD;
            OpenHubCell(client, BOONACTIVETYPE.MonthcardWelfarePanel, BOONACTIVETYPE.MonthcardWelfarePanel);
            Assert.True(client.Until(() => MonthcardWelfarePanel.Instance != null && MonthcardWelfarePanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("12", MonthcardWelfarePanel.Instance.daylab1.text);
            client.Do("click MonthcardWelfarePanel.ClickButton1");
            // The day's award is 100 gold; for example a role with 500 gold should end with 600,
            // both on the client and on the server.
            Assert.True(client.Until(() => Player.Instance.GOLD == gold + 100, 5), client.ToString());
            Assert.Equal("已领取", MonthcardWelfarePanel.Instance.buttonlabel1.text);
            JObject role = client.Role("吴国太");
            Assert.Equal(gold + 100, (int)role["gold"]);
            Assert.Equal(1, (int)role["monthcardlist"].Single()["awardFlag"]);
            // the day's gold again: the server refuses it (the panel's button is off once taken)
            Messages.GetMonthCardAwardMsg again = new Messages.GetMonthCardAwardMsg();
            again.montycardtype = 4;
            NetworkManager.Instance.mongthcardMsg.SendMessage(again);
            Notice(client, "今日已领取");
            Assert.Equal(gold + 100, (int)client.Role("吴国太")["gold"]);
            NoExceptions();
        }
    }
    [Fact]
    public void RechargeRebates_SingleAndAccumulated_EachRowTakenOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("rebate1", "孙伯符");
            // one single recharge that reached the first row (bit 0), 120 gold recharged in all
            client.SetRole("孙伯符", r => { r["buygoldsingleawardfinishflag"] = 1; r["buygoldaccumulateawardfinishflag"] = 120; });
            int gold = Player.Instance.GOLD, money = Player.Instance.MONEY;
            OpenHubCell(client, BOONACTIVETYPE.BuyGoldSingleAwardPanel, BOONACTIVETYPE.BuyGoldSingleAwardPanel);
            Assert.True(client.Until(() => BuyGoldSingleAwardPanel.instance != null && BuyGoldSingleAwardPanel.instance.IsShow(), 5), client.ToString());
            BuyGoldSingleAwardCellPrefab[] singles = BuyGoldSingleAwardPanel.instance.itemGrid.GetComponentsInChildren<BuyGoldSingleAwardCellPrefab>();
            Assert.Equal(2, singles.Length);
            // With bit 0 set, row 0 shows its get button while row 1, not yet reached, shows its
            // go button instead.
            Assert.True(singles[0].getBN.activeSelf);
            Assert.True(singles[1].goBN.activeSelf);
            singles[0].clickGetBN();
            // The get flag is kept apart from the finish flag; 1 means row 0 taken. It gives 20
            // gold and 5 of item 30003.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.buygoldsingleawardgetflag == 1, 5), client.ToString());
            Assert.Equal(gold + 20, Player.Instance.GOLD);
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30003));
            JObject role = client.Role("孙伯符");
            Assert.Equal(gold + 20, (int)role["gold"]);
            Assert.Equal(1, (int)role["buygoldsingleawardgetflag"]);
            // After the take, the row is found again by its taken mark, since the grid is read
            // anew. Tapping it again gives text 80532.
            BuyGoldSingleAwardPanel.instance.itemGrid.GetComponentsInChildren<BuyGoldSingleAwardCellPrefab>().Single(c => c.haveGetPic.activeSelf).clickGetBN();
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80532));

            OpenHubCell(client, BOONACTIVETYPE.BuyGoldAccumulateAwardPanel, BOONACTIVETYPE.BuyGoldAccumulateAwardPanel);
            Assert.True(client.Until(() => BuyGoldAccumulateAwardPanel.instance != null && BuyGoldAccumulateAwardPanel.instance.IsShow(), 5), client.ToString());
            BuyGoldAccumulateAwardCellPrefab[] totals = BuyGoldAccumulateAwardPanel.instance.itemGrid.GetComponentsInChildren<BuyGoldAccumulateAwardCellPrefab>();
            Assert.Equal(2, totals.Length);
            // The second accumulated row is out of reach at 120 gold, so it is refused with the
            // fixed text.
            totals[1].clickGetBN();
            Notice(client, "还没达到领取条件");
            totals[0].clickGetBN();
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.buygoldaccumulateawardgetflag == 1, 5), client.ToString());
            Assert.Equal(money + 5000, Player.Instance.MONEY);
            // The first accumulated row gives 5000 money and 10 more of item 30003, so the 5 from
            // the single rebate become 15.
            Assert.Equal(15, Player.Instance.GetItemNumByExcelID(30003));
            role = client.Role("孙伯符");
            Assert.Equal(money + 5000, (int)role["money"]);
            Assert.Equal(15, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            NoExceptions();
        }
    }
    [Fact]
    public void LoopSignIn_ANewDaysEntryCounts_DaysAwardsTakenInOrderOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("loop1", "黄公覆");
            // signed in on one earlier day: today's entry makes two
            client.SetRole("黄公覆", r => { r["loopsigndays"] = 1; r["loopsignday"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400 - 1; });
            int gold = Player.Instance.GOLD;
            OpenHubCell(client, BOONACTIVETYPE.LoopSignPanel);
            Assert.True(client.Until(() => LoopSignPanel.Instance != null && LoopSignPanel.Instance.IsShow(), 5), client.ToString());
            // The count went from 1 to 2 when the role re-entered after SetRole, which shows a new
            // day's entry is counted.
            Assert.Equal(2, Player.Instance.PLAYERSAVEINFO.loopsigndays);
            LoopSignCellPrefab[] days = LoopSignPanel.Instance.itemGrid.GetComponentsInChildren<LoopSignCellPrefab>();
            Assert.Equal(7, days.Length);
            // Day one's award is 20 gold with no choice; afterwards loopsigngetawarddays is 1.
            days[0].clickGetBN();
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays == 1, 5), client.ToString());
            Assert.Equal(gold + 20, Player.Instance.GOLD);
            // the second day offers two items: the player picks one
            LoopSignPanel.Instance.itemGrid.GetComponentsInChildren<LoopSignCellPrefab>()[0].clickGetBN();
            Assert.True(client.Until(() => TreasureShopBuyPanel.instance != null && TreasureShopBuyPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click TreasureShopBuyPanel.Click1");
            client.Do("click TreasureShopBuyPanel.Buy");
            // Picking the first of day two's two items gives one 30007, and the awarded-day count
            // becomes 2.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays == 2, 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30007));
            JObject role = client.Role("黄公覆");
            Assert.Equal(gold + 20, (int)role["gold"]);
            Assert.Equal(2, (int)role["loopsigngetawarddays"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30007)["curNum"]);
            LoopSignCellPrefab[] after = LoopSignPanel.Instance.itemGrid.GetComponentsInChildren<LoopSignCellPrefab>();
            // The last cell is expected to be a taken day, so tapping it gives the same taken text
            // 80532 as the rebate.
            after[after.Length - 1].clickGetBN();
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80532));
            // The first cell is now day three, which cannot be taken with only two days signed in.
            after[0].clickGetBN();
            Notice(client, "还没达到领取条件");
            NoExceptions();
        }
    }
    [Fact]
    public void FirstPayPack_TheRolesPack_GiftTakenOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("pack1", "程德谋");
            client.Do("click MainWindow.ShowBeginThirtyPanel");
            Assert.True(client.Until(() => BeginThirtyPanel.instance != null && BeginThirtyPanel.instance.IsShow(), 5), client.ToString());
            // without the pack the gift is refused
            client.Do("click BeginThirtyPanel.GetAward");
            // With no pack bought (firstpaygift 0), taking the gift gives text 80960.
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80960));
            // The buy button has to start a payment and nothing else. Ten frames later the pack is
            // still not owned, so the client grants nothing by itself.
            client.Do("click BeginThirtyPanel.Buy");
            client.Frames(10);
            Assert.Equal(0, Player.Instance.PLAYERSAVEINFO.firstpaygift);
            // Owning the pack is set on the server directly, standing for a completed purchase;
            // the panel is reopened to read it.
            client.SetRole("程德谋", r => r["firstpaygift"] = 1);
            int gold = Player.Instance.GOLD;
            client.Do("click MainWindow.ShowBeginThirtyPanel");
            Assert.True(client.Until(() => BeginThirtyPanel.instance != null && BeginThirtyPanel.instance.IsShow() && BeginThirtyPanel.instance.awardBN.activeSelf, 5), client.ToString());
            client.Do("click BeginThirtyPanel.GetAward");
            Assert.True(client.Until(() => Player.Instance.GOLD == gold + 1888, 5), client.ToString());
            Assert.True(BeginThirtyPanel.instance.haveGet.activeSelf);
            Assert.False(BeginThirtyPanel.instance.awardBN.activeSelf);
            JObject role = client.Role("程德谋");
            Assert.Equal(gold + 1888, (int)role["gold"]);
            // getfirstpaygiftDate is set when the gift is taken, and a value above 0 shows it was
            // recorded.
            Assert.True((int)role["getfirstpaygiftDate"] > 0);
            // A second tap must change nothing. Ten frames later, gold on both sides is still the
            // first gift's 1888 over the start.
            client.Do("click BeginThirtyPanel.GetAward");
            client.Frames(10);
            Assert.Equal(gold + 1888, (int)client.Role("程德谋")["gold"]);
            Assert.Equal(gold + 1888, Player.Instance.GOLD);
            NoExceptions();
        }
    }
    [Fact]
    public void BattleScoreRace_ShowsTheRolesPlaceAndTheRankAwards()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("race1", "太史慈");
            // a role with battle points on the server, which ranks the race by them; the city's top bar shows the score the
            // client reckons from the role's stats (level 1: 633) in digit sprites, the lowest first
            client.SetRole("太史慈", r => r["battleinfo"] = new JObject { ["battle_point"] = 5000 });
            // Digits are laid out lowest first: for 633, slots 0 and 1 show 3 and slot 2 shows 6.
            // Slot 3 being inactive shows the number has three digits.
            Assert.True(client.Until(() => PlayerInfo.Instacne.zhandoulinums[2].GetComponent<UISprite>()?.spriteName == "Main_zhandouli_6", 5), client.ToString());
            Assert.False(PlayerInfo.Instacne.zhandoulinums[3].activeSelf);
            // the city asks for the race's days at entry (Player.Init); the button opens the race once they are known
            Assert.True(client.Until(() => Player.Instance.PPTL.BPRDays > 0, 5), client.ToString());
            client.Do("click MainWindow.ShowPointRacePanel");
            Assert.True(client.Until(() => BattlePointRacePanel.Instance != null && BattlePointRacePanel.Instance.IsShow(), 5), client.ToString());
            // The rank is wrapped in the yellow colour tag that the label uses; the only role with
            // points is first.
            Assert.Equal("[FFFF00]1", BattlePointRacePanel.Instance.myRank.text);
            BattlePointRacePrefab[] rows = BattlePointRacePanel.Instance.infoGrid.GetComponentsInChildren<BattlePointRacePrefab>();
            // The panel lists three rank bands in this order, and the first band's first award is
            // gold.
            Assert.Equal(new[] { "第1名", "第2-3名", "第4-10名" }, rows.Select(r => r.desLabel.text).ToArray());
            Assert.Equal(CommonItemID.gold, rows[0].itemGrid.GetComponentsInChildren<ShowItemInfo>()[0].itemID);
            NoExceptions();
        }
    }
    [Fact]
    public void DailyChecklist_TodaysTaskDone_ItsAwardsTakenOnce()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("daily1", "马孟起");
            // today's counts of every weekday's task (kept by today's entry)
            string[] tasks = { "countBounty", "moneyTree", "refreshWanderShop", "pvp", "passPost" };
            client.SetRole("马孟起", r =>
            {
                // dailyDay is today's day number (Unix seconds / 86400), so the counts below are
                // taken as today's and are not reset at entry.
                r["dailyDay"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
                // Each of the five tasks gets 5 done and award 0, so whichever weekday's task is
                // on, it counts as done and not yet taken.
                r["dailyLimitList"] = new JArray(tasks.Select(n => new JObject { ["behaviorName"] = n, ["time"] = 5, ["award"] = 0 }));
            });
            OpenHubCell(client, BOONACTIVETYPE.DailyBehaviorPanel, BOONACTIVETYPE.DailyBehaviorPanel);
            Assert.True(client.Until(() => DailyBehaviorPanel.Instance != null && DailyBehaviorPanel.Instance.IsShow(), 5), client.ToString());
            // The weekday comes from the server time, not the local clock, because the panel picks
            // its task by that day.
            DayOfWeek day = ServersTimeManage.Instance.GetCurServersTime().DayOfWeek;
            if (day == DayOfWeek.Sunday || day == DayOfWeek.Monday)
            {
                // the double days have no task: the window shows the day's word (rows 7 and 1) only
                Assert.True(DailyBehaviorPanel.Instance.emptyPanel.activeSelf);
                // On Sunday the table row read is 7 and on Monday row 1; its word field is a text
                // id shown on the empty panel.
                int word = DataTableManager.Instance.GetDailyBehaviorAwardDatabyId(day == DayOfWeek.Sunday ? 7 : 1).word;
                Assert.Equal(DataTableManager.Instance.GetTxtDataByID(word), DailyBehaviorPanel.Instance.wordLabel2.text);
                NoExceptions();
                return;
            }
            // Every other weekday is expected to have exactly one task row; its day number comes
            // from DayOfWeek, Tuesday being 2.
            DailyBehaviourAwardData task = DataTableManager.Instance.GetDailyBehaviorAwardDatabyWeek((int)day).Single();
            // awardType_1 indexes the role field that the first award raises: 1 money, 2
            // luckydrawPoint, 3 bountyMoney, 4 jjcMoney. For example type 2 reads
            // role["luckydrawPoint"].
            string field = new[] { null, "money", "luckydrawPoint", "bountyMoney", "jjcMoney" }[task.awardType_1];
            // A field missing from the role counts as 0, so the assert below works whether or not
            // the role already had any.
            int before = (int)(client.Role("马孟起")[field] ?? 0);
            DailyBehaviorPrefab row = DailyBehaviorPanel.Instance.prefabGrid.GetComponentsInChildren<DailyBehaviorPrefab>().Single();
            Assert.True(row.getBt.activeSelf);
            // Clicked by its object path, since the row's get method lives on the prefab under the
            // panel's grid.
            client.Do("click DailyBehaviorPanel/prefabGrid/dailyPrefab.GetItem");
            Assert.True(client.Until(() => row.gotBt.activeSelf, 5), client.ToString());
            // The second award's item count is compared with its full amount, so the role is
            // expected to hold none of it before.
            Assert.Equal(task.awardNum_2, Player.Instance.GetItemNumByExcelID(task.awardItemID_2));
            JObject role = client.Role("马孟起");
            Assert.Equal(before + task.awardNum_1, (int)role[field]);
            Assert.Equal(task.awardNum_2, (int)role["items"].Single(i => (int)i["id"] == task.awardItemID_2)["curNum"]);
            client.Do("click DailyBehaviorPanel/prefabGrid/dailyPrefab.GetItem");
            // A second take gives text 81115, and the role's field stays at before plus one award.
            Notice(client, DataTableManager.Instance.GetTxtDataByID(81115));
            Assert.Equal(before + task.awardNum_1, (int)client.Role("马孟起")[field]);
            NoExceptions();
        }
    }
    [Fact]
    public void RedPackets_EventOpen_TheRolesPointsAndPacketsLeftShown()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("packet1", "步练师");
            // a recharge's packet points (nothing paid): the event's button and its mark come at the next entry
            client.SetRole("步练师", r => r["packetPoint"] = 150);
            Assert.True(client.Until(() => Player.Instance.PPTL.GetRedPacketState() == 1 && Player.Instance.PPTL.packetPoint == 150, 5), client.ToString());
            // the head bar's buttons are laid out again on the main view (the packets' reply may come after the city's first)
            client.Do("click MainMenuPanel.ShowMain");
            Assert.True(client.Until(() => MainMenuPanel.Instance.redPacketBN.activeSelf && MainMenuPanel.Instance.redPacketFlag.activeSelf, 5), client.ToString());
            // the weapon contest's mark: the day's free reset is not used
            Assert.True(client.Until(() => Player.Instance.PPTL.vieWeaponRed == 1, 5), client.ToString());
            client.Do("click MainWindow.ShowRedBagPanel");
            Assert.True(client.Until(() => RedBagPanel.Instance != null && RedBagPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("150", RedBagPanel.Instance.pointLabel.text);
            // Both counts of packets left are compared with the config maxima, as this role has
            // sent none of either kind.
            Assert.Equal(GameConfigManager.gameConfig.redpacket_num_max.ToString(), RedBagPanel.Instance.normalNumLabel.text);
            Assert.Equal(GameConfigManager.gameConfig.redpacket_luxurynum_max.ToString(), RedBagPanel.Instance.luxuryNumLabel.text);
            NoExceptions();
        }
    }
}
