/*
 * Tests that drive a booted client through the card windows and two character-sheet windows:
 * deploying, advancing, awakening, training, the gallery, the ways to get a card, destiny skills,
 * titles and god weapons. Each test runs Boot, then EnterCity, then SetRole to seed the role the
 * server keeps, and only then opens a window. It clicks through the window and checks two sides:
 * the client's live state through Player.Instance and the panels, and the saved role JSON through
 * client.Role(). Most tests end with NoExceptions, so any engine exception logged along the way
 * also fails the test.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The card window's jobs: deploying a card and its details, advancing, awakening and training it.
public class CardTests
{
    // what the role has reached (its guide done), then a new login brings it
    static void SetRole(Client client, Action<JObject> change)
    {
        // The guide step is written before the caller's change runs, so a caller can still
        // override it. The awakening test does this to put the role back on Step_CardAwake.
        client.SetRole(role =>
        {
            // With the guide finished, no guide step is active while the test clicks through the
            // windows, except where a test sets one back.
            role["newPlayerGuide"] = (int)GuideStep.Step_End;
            change(role);
        });
    }

    /// <summary>
    /// A panelPos of -1 is the value these helpers give a bag entry; the deploy test expects it to
    /// become 6 once the card is equipped.
    /// </summary>
    static JObject Item(int id, string mongodbID, int num)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = -1 };
    }

    /// <summary>
    /// Each card starts owned (haveCard), single (curNum 1), unplaced and with no experience, so
    /// only cardLevel changes between tests.
    /// </summary>
    static JObject Card(int id, string mongodbID, int level)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = level, ["cardExp"] = 0, ["haveCard"] = true };
    }

    /// <summary>
    /// The card is looked up in both the bag list and the equipped list, because a deployed card
    /// may be saved under equipItems.
    /// </summary>
    static JObject SavedCard(Client client, string mongodbID)
    {
        JObject role = client.Role();
        // A missing equipItems is treated as an empty array. Single throws when the id is in
        // neither list or appears more than once across both, which fails the test at that point.
        return (JObject)((JArray)role["cardBagItems"]).Concat((JArray)(role["equipItems"] ?? new JArray())).Single(c => (string)c["mongodbID"] == mongodbID);
    }

    /// <summary>
    /// This helper can be called again in the middle of a test: the open click is sent only when
    /// the card panel is absent or hidden, and the select and refresh always run.
    /// </summary>
    static void OpenCards(Client client, string mongodbID)
    {
        // When the panel is already shown, the open click is not sent again.
        if (CardPanel.Instance == null || !CardPanel.Instance.IsShow())
            client.Do("click MainWindow.ShowCardPanel");
        // Until polls the condition with a limit of 5. On failure the client's own ToString is
        // shown as the assertion message.
        Assert.True(client.Until(() => CardPanel.Instance != null && CardPanel.Instance.IsShow(), 5), client.ToString());
        // The cast to Card assumes the id names a card; an ordinary item or an unknown id makes
        // this line fail.
        CardPanel.Instance.SetSelectCard((Card)Player.Instance.GetItemByMongodbID(mongodbID));
        CardPanel.Instance.UpdateCardList();
    }

    static void NoExceptions()
    {
        // The message joins every recorded exception, one per line, so a failure shows all of them
        // at once.
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void CardPanel_DeployACard_ItsDetailsAndPartners()
    {
        // The using block disposes the client even when an assertion throws.
        using (Client client = new Client())
        {
            client.Boot();
            // The two strings are the account and the character name; the other tests reuse the
            // same pattern with their own account names.
            client.EnterCity("deploy1", "关云长");
            SetRole(client, r =>
            {
                // mainProgerss is set in every test here; the name is the key the role uses.
                r["mainProgerss"] = 2;
                r["cardBagItems"] = new JArray(Card(20001, "card1", 1), Card(20002, "card2", 1));
            });
            OpenCards(client, "card1");
            client.Do("click CardPanel.EquipCard");
            // Equip slot index 6 matches the panelPos of 6 that the next line expects in the saved
            // card.
            Assert.True(client.Until(() => Player.Instance.EquipItems[6] != null && Player.Instance.EquipItems[6].MongodbID == "card1", 5), client.ToString());
            // SavedCard reads the server's copy, so this checks that the deployment was stored and
            // not only shown.
            Assert.Equal(6, (int)SavedCard(client, "card1")["panelPos"]);
            // its four partners: the other cards (SuitData), grey until they join
            Assert.Equal(new[] { "张飞", "刘备", "曹操", "孙权" }, CardPanel.Instance.cardPatrner.Select(l => l.text));
            client.Do("click CardPanel.ShowCardInfoPanel");
            Assert.True(client.Until(() => CardInfoPanel.Instance.IsShow(), 5), client.ToString());
            // The first base attribute of a level-1 card of id 20001 is expected to read 100.
            Assert.Equal("100", CardInfoPanel.Instance.attrShow.baseAttrV[0].text);
            client.Do("click CardInfoPanel.SelectPatrner");
            // Clicking SelectPatrner fills the grid with one CardPatrnerShow per partner, the same
            // four names listed on the card panel.
            Assert.Equal(4, CardInfoPanel.Instance.attrShow.patrnerGrid.GetComponentsInChildren<CardPatrnerShow>().Length);
            NoExceptions();
        }
    }

    [Fact]
    public void CardPanel_AdvanceThenAwakenACard_PaidWithStonesStuffAndMoney()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("adv1", "关云长");
            // money is assigned inside the lambda. The expected values below rely on SetRole
            // running the change before these asserts; otherwise money would stay 0.
            int money = 0;
            SetRole(client, r =>
            {
                r["mainProgerss"] = 2;
                r["level"] = 20;
                r["money"] = money = 5000;
                r["cardBagItems"] = new JArray(Card(20001, "card1", 10), Card(20002, "card2", 10));
                // Starting stock: 6 of item 30003, 19 of 100101, 10 of 30007 and 5 of 100102.
                r["items"] = new JArray(Item(30003, "stuff1", 6), Item(100101, "stone1", 19), Item(30007, "pill1", 10), Item(100102, "stone2", 5));
            });
            OpenCards(client, "card1");
            // CardAdvLevel 1: card level 10, 10 stones, 5 strengthening stones, 1000 money
            client.Do("click CardPanel.OpenAdvLevelUpPanel");
            Assert.True(client.Until(() => CardAdvLevelUpPanel.Instance != null && CardAdvLevelUpPanel.Instance.IsShow(), 5), client.ToString());
            // The advance is charged: 5000 − 1000 = 4000 money, 19 − 10 = 9 of item 100101 and 6 −
            // 5 = 1 of item 30003.
            client.Do("click CardAdvLevelUpPanel.AdvLevelUp");
            Card card = (Card)Player.Instance.GetItemByMongodbID("card1");
            // The Card object is taken once and then polled, so this waits for the client's copy
            // of cardAdvLevel to reach 1.
            Assert.True(client.Until(() => card.cardAdvLevel == 1, 5), client.ToString());
            Assert.Equal(money - 1000, Player.Instance.MONEY);
            Assert.Equal(9, Player.Instance.GetItemNumByExcelID(100101));
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30003));
            JObject saved = SavedCard(client, "card1");
            Assert.Equal(1, (int)saved["cardAdvLevel"]);
            // The saved money must match the client's 4000, which shows the charge reached the
            // server.
            Assert.Equal(money - 1000, (int)client.Role()["money"]);
            // level 2 wants a card of level 20
            client.Do("click CardAdvLevelUpPanel.AdvLevelUp");
            // The card is still level 10, so the second advance is refused with a notice, and the
            // asserts that follow show nothing was taken.
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "转职到+2需要武将等级20", 5), client.ToString());

            // CardAwakeData 1: 5 awakening pills, 5 stones, 1000 money; the four stones left are too few for level 2
            OpenCards(client, "card1");
            client.Do("click CardPanel.OpenCardAwakePanel");
            Assert.True(client.Until(() => CardAwakePanel.instance != null && CardAwakePanel.instance.IsShow(), 5), client.ToString());
            client.Do("click CardAwakePanel.CardAwake");
            // Awakening costs another 1000 (5000 − 2000 = 3000), 9 − 5 = 4 of item 100101 and 10 −
            // 5 = 5 of item 30007.
            Assert.True(client.Until(() => card.cardSkillLevel == 1, 5), client.ToString());
            Assert.Equal(money - 2000, Player.Instance.MONEY);
            Assert.Equal(4, Player.Instance.GetItemNumByExcelID(100101));
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30007));
            Assert.Equal(1, (int)SavedCard(client, "card1")["cardSkillLevel"]);
            // The server's stack of item 100101 must also read 4, not only the client's count.
            Assert.Equal(4, (int)client.Role()["items"].Single(i => (int)i["id"] == 100101)["curNum"]);
            NoExceptions();

            // a card that cannot awaken (CardData canAwake) is refused by the server, nothing taken
            client.Do("click CardAwakePanel.Hide");
            OpenCards(client, "card2");
            client.Do("click CardPanel.OpenCardAwakePanel");
            client.Do("click CardAwakePanel.CardAwake");
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "武将已觉醒到最高", 5), client.ToString());
            // Item 100102 is still at its starting 5, so the refused awaken took nothing.
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(100102));
            // A missing cardSkillLevel counts as 0 through the ?? fallback, so the check passes
            // whether the server omits the key or stores 0.
            Assert.Equal(0, (int)(SavedCard(client, "card2")["cardSkillLevel"] ?? 0));

            // at the awakening guide's step with no card of the awakening level, the card window passes the step on
            SetRole(client, r =>
            {
                // The role is put back on the awakening step, overriding the Step_End that SetRole
                // writes first.
                r["newPlayerGuide"] = (int)GuideStep.Step_CardAwake;
                // guideinfo is filled with every guide step except the awakening one. Distinct
                // keeps any enum values that share a number from being listed twice.
                r["guideinfo"] = new JArray(Enum.GetValues(typeof(GuideStep)).Cast<int>().Distinct().Where(s => s != (int)GuideStep.Step_CardAwake));
                // The only card is level 1, so no card meets the awakening level that the guide
                // step expects.
                r["cardBagItems"] = new JArray(Card(20001, "card1", 1));
            });
            OpenCards(client, "card1");
            // The card window is expected to mark Step_CardAwake as done on the server; the role
            // is polled until it appears in guideinfo.
            Assert.True(client.Until(() => client.Role()["guideinfo"].Any(s => (int)s == (int)GuideStep.Step_CardAwake), 5), client.ToString());
            // The saved current step must also have moved off Step_CardAwake.
            Assert.NotEqual((int)GuideStep.Step_CardAwake, (int)client.Role()["newPlayerGuide"]);
        }
    }

    [Fact]
    public void CardTrainPanel_TrainThenApply_KeptByTheCard()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("train1", "关云长");
            SetRole(client, r =>
            {
                r["mainProgerss"] = 2;
                r["level"] = 20;
                r["cardBagItems"] = new JArray(Card(20001, "card1", 10));
                r["items"] = new JArray(Item(30003, "stuff1", 3));
            });
            OpenCards(client, "card1");
            client.Do("click CardPanel.ShowCardTrainPanel");
            Assert.True(client.Until(() => CardTrainPanel.instance != null && CardTrainPanel.instance.IsShow(), 5), client.ToString());
            // the base training: two of GameConfig's trainStuffID
            client.Do("click CardTrainPanel.CardTrain");
            // A count falling from 3 to 1 shows that one training uses two pieces of item 30003.
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 1, 5), client.ToString());
            // The roll is read from the server's pending cardTrain entry and must belong to card1.
            JObject roll = (JObject)client.Role()["cardTrain"];
            Assert.Equal("card1", (string)roll["mongodbID"]);
            client.Do("click CardTrainPanel.CardTrainApply");
            Card card = (Card)Player.Instance.GetItemByMongodbID("card1");
            // Applying the roll clears the pending entry on the server; this waits for the key to
            // disappear.
            Assert.True(client.Until(() => client.Role()["cardTrain"] == null, 5), client.ToString());
            JObject saved = SavedCard(client, "card1");
            // CardLevel 10's ceilings: 400 hp, 80 attack, 40 and 40 defence
            Assert.Equal(Math.Max(0, (int)roll["hp"]), (int)saved["trainHP"]);
            Assert.Equal(Math.Max(0, (int)roll["atk"]), (int)saved["trainATK"]);
            // The client's copy of the card can trail the server's, so its trained values are
            // polled until they match the saved ones.
            Assert.True(client.Until(() => card.itemSaveInfo.trainHP == (int)saved["trainHP"] && card.itemSaveInfo.trainATK == (int)saved["trainATK"], 5), client.ToString());
            // The role holds only this one stack, so Single finds it; its count must be 1.
            Assert.Equal(1, (int)client.Role()["items"].Single()["curNum"]);
            // one piece left: too little for another
            client.Do("click CardTrainPanel.CardTrain");
            // With one piece left, fewer than the two a training needs, the second training is
            // refused.
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "培养材料不足", 5), client.ToString());
            NoExceptions();
        }
    }

    [Fact]
    public void CardAppreciatePanel_TheGalleryByNation_ACardsDetails()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("gallery1", "关云长");
            // The only card held is 20002, so only that cell should show as owned.
            SetRole(client, r => { r["mainProgerss"] = 2; r["cardBagItems"] = new JArray(Card(20002, "card2", 1)); });
            client.Do("click MainWindow.ShowCardAppreciatePanel");
            Assert.True(client.Until(() => CardAppreciatePanel.Instance != null && CardAppreciatePanel.Instance.IsShow(), 5), client.ToString());
            // Only the Shu cards are expected in the table after this click.
            client.Do("click CardAppreciatePanel.ShowShuCard");
            // Shu's three cards (CardData nation 1), the one had in colour
            CardAppreciate[] cells = CardAppreciatePanel.Instance.uiTable.GetComponentsInChildren<CardAppreciate>();
            // The ids are sorted before the comparison, because the test does not rely on the
            // order of the cells in the table.
            Assert.Equal(new[] { 20001, 20002, 20003 }, cells.Select(c => c.myData.id).OrderBy(id => id));
            // ishave is true for the one card in the bag.
            Assert.True(cells.Single(c => c.myData.id == 20002).myData.ishave);
            client.Do("click CardAppreciatePanel.ShowWeiCard");
            cells = CardAppreciatePanel.Instance.uiTable.GetComponentsInChildren<CardAppreciate>();
            // Wei is expected to show exactly one card, 20004; Single fails on any other count.
            Assert.Equal(20004, cells.Single().myData.id);
            // ClickMe is called on the cell directly to select it, and the name label then shows
            // that card's name.
            cells.Single().ClickMe();
            Assert.Equal("曹操", CardAppreciatePanel.Instance.cardName.text);
            client.Do("click CardAppreciatePanel.ShowCardInfoPanel");
            // The info panel is the same one the card panel opens in the deploy test.
            Assert.True(client.Until(() => CardInfoPanel.Instance.IsShow(), 5), client.ToString());
            NoExceptions();
        }
    }

    [Fact]
    public void GetCardWayPanel_ACardsWays_TheStageWayOpensItsJoinWindow()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("cardway1", "关云长");
            // Setting mainProgerss to 5 gives the progress the fifth-stage way checks for, so that
            // way shows as reached.
            SetRole(client, r => r["mainProgerss"] = 5);
            client.Do("click MainWindow.ShowCardPanel");
            Assert.True(client.Until(() => CardPanel.Instance != null && CardPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click CardPanel.ShowGetCardWayPanel");
            // the starter card's ways (GetCardWayData): the fifth stage, reached, and the lucky draw
            Assert.True(client.Until(() => GetCardWayPanel.Instance != null && GetCardWayPanel.Instance.IsShow(), 5), client.ToString());
            GetCardWayInfoPrefab[] ways = GetCardWayPanel.Instance.infoGrid.GetComponentsInChildren<GetCardWayInfoPrefab>();
            // Exactly two ways are expected, in this order: the stage first, then the draw.
            Assert.Equal(new[] { "关卡", "聚灵阵" }, ways.Select(w => w.typeLabel.text));
            // haveInfo is active on the stage way, so the way can be clicked.
            Assert.True(ways[0].haveInfo.activeSelf);
            // The click target haveInfo#1 is used exactly as given to client.Do.
            client.Do("click haveInfo#1");
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            // The join window must open on the fifth stage, so only the start of its scene name is
            // compared.
            Assert.StartsWith("第五关", JoinBattlePanel.Instance.sceneName.text);
            // Opening the stage closes the ways window.
            Assert.False(GetCardWayPanel.Instance.IsShow());
            NoExceptions();
        }
    }

    [Fact]
    public void DestinyPanel_LearnSkillsThenReset_TheStuffComesBack()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("destiny1", "诸葛亮");
            // The role starts with 100 gold and 5 pieces of item 30082, enough for one reset
            // costing 50 and for the first skill level.
            SetRole(client, r => { r["mainProgerss"] = 2; r["gold"] = 100; r["items"] = new JArray(Item(30082, "stuff1", 5)); });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click NewEquipPanel.OpenDestinyPanel");
            Assert.True(client.Until(() => DestinyPanel.Instance != null && DestinyPanel.Instance.IsShow(), 5), client.ToString());
            // the first kind's twenty skills (DestinyData 1-20)
            DestinyPrefab[] cells = DestinyPanel.Instance.GetComponentsInChildren<DestinyPrefab>();
            // The panel is expected to hold exactly twenty skill cells across all its grids.
            Assert.Equal(20, cells.Length);
            // skill 1, level 1 (2 stuff), then level 2 (4 stuff): one piece left is too little
            long hp = Player.Instance.PERSONDATA.hpmax;
            // StudySkill is called on the first cell of the first grid directly, which opens the
            // level-up window.
            DestinyPanel.Instance.grids[0].GetComponentsInChildren<DestinyPrefab>()[0].StudySkill();
            Assert.True(client.Until(() => DestinyLvUpPanel.Instance != null && DestinyLvUpPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click DestinyLvUpPanel.StudyDSkill");
            // The count falls from 5 to 3, so the first level uses two pieces.
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30082) == 3, 5), client.ToString());
            // Single on both lists means the server keeps exactly one destiny group holding
            // exactly one learned skill.
            JObject learned = (JObject)client.Role()["destinyList"].Single()["destinyInfoList"].Single();
            Assert.Equal(1, (int)learned["destinyId"]);
            Assert.Equal(1, (int)learned["destinyLevel"]);
            // its first level's life (AdvAttrData 6011)
            Assert.Equal(hp + 50, Player.Instance.PERSONDATA.hpmax);
            // Three pieces remain and the next level needs four, so this study is refused with the
            // notice below.
            client.Do("click DestinyLvUpPanel.StudyDSkill");
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "天命材料不足", 5), client.ToString());

            // reset for 50 gold: the two pieces come back
            client.Do("click DestinyPanel.DestinyReset");
            Assert.True(client.Until(() => DestinyResetTipsPanel.Instance != null && DestinyResetTipsPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click DestinyResetTipsPanel.ResetSkill");
            // Gold falls from 100 to 50, the reset's price.
            Assert.True(client.Until(() => Player.Instance.GOLD == 50, 5), client.ToString());
            // The pieces spent come back, from 3 to the starting 5, and the client's destiny list
            // is emptied.
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30082));
            Assert.Empty(Player.Instance.PLAYERSAVEINFO.destinyList);
            // hpmax returns to its value from before learning, so the skill's +50 is removed along
            // with it.
            Assert.Equal(hp, Player.Instance.PERSONDATA.hpmax);
            JObject role = client.Role();
            Assert.Empty(role["destinyList"]);
            // The server's single stack must read 5 as well.
            Assert.Equal(5, (int)role["items"].Single()["curNum"]);
            Assert.Equal(50, (int)role["gold"]);
            NoExceptions();
        }
    }

    [Fact]
    public void TitlePanel_WearAnEarnedTitle_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("title1", "孙仲谋");
            // Titles 1 and 2 are already earned. The third title in the table is not earned, so
            // its row shows the way to earn it.
            SetRole(client, r => { r["mainProgerss"] = 2; r["titlelist"] = new JArray(1, 2); });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click NewEquipPanel.OpenTitlePanel");
            Assert.True(client.Until(() => TitlePanel.Instance != null && TitlePanel.Instance.IsShow(), 5), client.ToString());
            // the three titles (TitleAttrData): two earned, one with its way to earn it
            TitleInfoPrefab[] rows = TitlePanel.Instance.infoGrid.GetComponentsInChildren<TitleInfoPrefab>();
            Assert.Equal(3, rows.Length);
            TitleInfoPrefab second = rows.Single(r => r.describe.text == "百战之将");
            // An earned title that is not yet worn shows its use marker.
            Assert.True(second.useSprite.activeSelf);
            Assert.True(rows.Single(r => r.describe.text == "一方霸主").getWay.activeSelf);
            // The attack shown on the character sheet before wearing the title is the baseline for
            // the +50 check.
            int atk = int.Parse(NewEquipPanel.instance.atkLabel.text);
            // UseTitle is called on the row directly rather than through a click.
            second.UseTitle();
            // The worn list must hold exactly title 2 and nothing else.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.titleEquipList.SequenceEqual(new[] { 2 }), 5), client.ToString());
            // its attribute (AdvAttrData 7002, 攻击+50) on the character sheet
            Assert.Equal(atk + 50, int.Parse(NewEquipPanel.instance.atkLabel.text));
            Assert.Equal(new[] { 2 }, client.Role()["titleEquipList"].Select(t => (int)t));
            // The row is read again from the grid after wearing, and its in-use marker must be
            // active.
            Assert.True(TitlePanel.Instance.infoGrid.GetComponentsInChildren<TitleInfoPrefab>().Single(r => r.describe.text == "百战之将").usingSprite.activeSelf);
            NoExceptions();
        }
    }

    [Fact]
    public void GodWeaponPanel_WakeThenIntensify_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("weapon1", "关云长");
            SetRole(client, r =>
            {
                r["mainProgerss"] = 2;
                r["level"] = 10;
                r["money"] = 5000;
                // A level-5 card and 5000 money go with 8 of item 100101, 3 of item 30142 and 2 of
                // item 30003.
                r["cardBagItems"] = new JArray(Card(20001, "card1", 5));
                r["items"] = new JArray(Item(100101, "stone1", 8), Item(30142, "low1", 3), Item(30003, "stuff1", 2));
            });
            OpenCards(client, "card1");
            client.Do("click CardPanel.ShowGodWeaponPanel");
            // The panel is polled until it shows the expected weapon name, which shows that this
            // card's weapon was loaded.
            Assert.True(client.Until(() => GodWeaponPanel.Instance != null && GodWeaponPanel.Instance.IsShow() && GodWeaponPanel.Instance.nameLabel.text == "青龙偃月刀", 5), client.ToString());
            // activeBT is visible while the weapon is not yet woken.
            Assert.True(GodWeaponPanel.Instance.activeBT.activeSelf);
            // woken by five of the card's scraps (godweaponData 1)
            client.Do("click GodWeaponPanel.ActiveWeapon");
            Assert.True(client.Until(() => ActiveGodWeaponPanel.Instance != null && ActiveGodWeaponPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ActiveGodWeaponPanel.ActiveWeapon");
            // After waking, the intensify button replaces the wake button.
            Assert.True(client.Until(() => GodWeaponPanel.Instance.intensifyBT.activeSelf, 5), client.ToString());
            // Waking takes 8 − 3 = 5 of item 100101.
            Assert.Equal(3, Player.Instance.GetItemNumByExcelID(100101));
            Assert.Equal(1, ((Card)Player.Instance.GetItemByMongodbID("card1")).godWeaponInfo.activeState);
            JObject weapon = (JObject)client.Role()["godweaponBag"].Single();
            // The role's weapon bag is expected to hold a single weapon, now saved with
            // activeState 1.
            Assert.Equal(1, (int)weapon["activeState"]);
            // three low stones: 30 exp (intensify level 1 at 20) for 300 money
            client.Do("click GodWeaponPanel.PutInStone");
            // Intensifying takes the three stones put in: 5000 − 300 = 4700 money, and item 30142
            // falls from 3 to 0.
            client.Do("click GodWeaponPanel.Intensify");
            Assert.True(client.Until(() => Player.Instance.MONEY == 4700, 5), client.ToString());
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30142));
            // The level label is the number 1 followed by the text kept under id 80226.
            Assert.Equal("1" + DataTableManager.Instance.GetTxtDataByID(80226), GodWeaponPanel.Instance.nowLevel.text);
            JObject role = client.Role();
            // All 30 experience is saved, past the 20 that level 1 needs.
            Assert.Equal(30, (int)role["godweaponBag"].Single()["intensifyExp"]);
            Assert.Equal(4700, (int)role["money"]);
            // no stones left to put in
            client.Do("click GodWeaponPanel.PutInStone");
            // With item 30142 used up, putting stones in gives this notice.
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "没有强化材料", 5), client.ToString());

            // the first star (godweaponStarData): intensify level 1, two strengthening stones, one scrap, 500 money
            client.Do("click GodWeaponPanel.UpStarGodWeapon");
            // The star-up charges 4700 − 500 = 4200 money, takes item 100101 from 3 to 2 and item
            // 30003 from 2 to 0.
            client.Do("click GodWeaponPanel.UpStar");
            Assert.True(client.Until(() => Player.Instance.MONEY == 4200, 5), client.ToString());
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(100101));
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30003));
            Assert.Equal(1, (int)client.Role()["godweaponBag"].Single()["starLevel"]);
            // the second wants intensify level 2
            client.Do("click GodWeaponPanel.UpStar");
            // The weapon is at intensify level 1, so the second star is refused.
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "神兵强化等级不足", 5), client.ToString());

            // recast wants intensify level 2: at level 1 the weapon is only resolved
            client.Do("click GodWeaponPanel.RecastGodWeapon");
            // The expected notice is the text kept under id 81308, and the recast panel stays
            // hidden.
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(81308), 5), client.ToString());
            Assert.False(GodWeaponPanel.Instance.recastPanel.activeSelf);

            // resolved at intensify level 1: it sleeps again; the stones, pieces and money it took come back, with the
            // five scraps it resolves into
            client.Do("click GodWeaponPanel.ResolveGodWeapon");
            // The Recast click follows ResolveGodWeapon, so it carries out the resolve. The counts
            // below return to the values seeded in SetRole.
            client.Do("click GodWeaponPanel.Recast");
            // Money returns to its starting 5000, and items 30142 and 30003 return to 3 and 2.
            Assert.True(client.Until(() => Player.Instance.MONEY == 5000, 5), client.ToString());
            Assert.Equal(3, Player.Instance.GetItemNumByExcelID(30142));
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(30003));
            // Item 100101 goes from 2 back to 8, covering both what waking took and what the star
            // took.
            Assert.Equal(8, Player.Instance.GetItemNumByExcelID(100101));
            // The weapon sleeps again, so the wake button shows once more.
            Assert.True(client.Until(() => GodWeaponPanel.Instance.activeBT.activeSelf, 5), client.ToString());
            role = client.Role();
            Assert.Equal(0, (int)role["godweaponBag"].Single()["activeState"]);
            Assert.Equal(8, (int)role["items"].Single(i => (int)i["id"] == 100101)["curNum"]);
            // The server's money and stack of 100101 must match the client's, which shows the
            // resolve was saved.
            Assert.Equal(5000, (int)role["money"]);
            NoExceptions();
        }
    }
}
