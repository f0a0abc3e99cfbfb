/*
 * Xunit tests that drive the game client through its panels and check that the client's Player
 * state and the server's copy of the role agree afterwards. Each test disposes a fresh Client and
 * follows the same order: Boot, EnterCity with a new role, seed that role's JSON through SetRole,
 * then click through panels with Do or UICamera.Click. Between steps it polls with Until, which
 * takes a time limit of 5, or 10 for the exp books. Stages and Item build the seeded JSON, and
 * SweepFirstStage and ComposePick are shared step sequences. Every test also asserts that
 * Engine.Exceptions stayed empty.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Panels reached by play: sign-in's award window, equipment change, the bag's item window and exp books, smelt/recast
// previews, chapter star boxes and sweeping a cleared stage.
public class PanelJobTests
{
    /// <summary>
    /// Builds a sceneInfos array with one entry per stage id, each carrying the same fixed passNum,
    /// starIndex and intraday_buy_count; the sweep test overrides passNum afterwards to start with
    /// fewer passes.
    /// </summary>
    static JArray Stages(params int[] ids)
    {
        // Select is lazy, but the JArray constructor enumerates it at once, so the array holds
        // finished JObjects.
        return new JArray(ids.Select(id => new JObject { ["id"] = id, ["passNum"] = 10, ["starIndex"] = 7, ["intraday_buy_count"] = 0 }));
    }

    // the first day's sign-in; it is a double day from VIP 1 (GameConfig signindoubleaward): its badge shows, a VIP 0 role
    // is paid once, a VIP 1 role twice
    [Fact]
    public void SignIn_AwardWindowShowsTheMoneyGot_VipDoublesItsDay()
    {
        // The using block disposes the client even when an assertion throws partway through.
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("signer1", "黄汉升");
            // Runs the same claim twice, first at VIP 0 and then at VIP 1, expecting 1000 * (vip +
            // 1): 1000 on the first pass and 2000 on the second.
            foreach (int vip in new[] { 0, 1 })
            {
                // Before the second pass the role's sign-in progress and last sign-in time are
                // reset to 0, so the first day can be claimed again, now with vipLevel 1.
                if (vip == 1)
                    client.SetRole(r => { r["vipLevel"] = 1; r["signinid"] = 0; r["lastsignintime"] = 0; });
                // The balance is read at the start of each pass, so the second pass measures only
                // its own award on top of the first one.
                int money = Player.Instance.MONEY;
                client.Do("click MainWindow.ShowBoonActivePanel");
                Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
                // Array.Find returns null when no cell has the SignInPanel type, which would make
                // GoMyPanel throw and fail the test.
                Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.SignInPanel).GoMyPanel();
                Assert.True(client.Until(() => SignInPanel.Instance != null && SignInPanel.Instance.IsShow(), 5), client.ToString());
                SignInItemPrefab[] days = SignInPanel.Instance.signinInfo.GetComponentsInChildren<SignInItemPrefab>();
                // The first day shows its VIP badge with sprite Main_SigninVip_1, while the second
                // day's badge stays hidden.
                Assert.True(days[0].vip.activeSelf && days[0].vip1.spriteName == "Main_SigninVip_1" && !days[1].vip.activeSelf);
                client.Do("click SignInPanel.GetAward");
                Assert.True(client.Until(() => GetAwardPanel.Instance.IsShow(), 5), client.ToString());
                // Single throws unless the award grid holds exactly one cell, so the award must be
                // one money entry.
                ShowItemInfo cell = GetAwardPanel.Instance.grid.GetComponentsInChildren<ShowItemInfo>().Single();
                Assert.Equal(CommonItemID.money, cell.itemID);
                Assert.Equal((1000 * (vip + 1)).ToString(), cell.num.text);
                // The client balance and the server role must both have grown by the award;
                // checking only one side would miss a desync.
                Assert.Equal(money + 1000 * (vip + 1), Player.Instance.MONEY);
                Assert.Equal(money + 1000 * (vip + 1), (int)client.Role()["money"]);
            }
            // The collected exceptions are joined into the failure message so that a failing run
            // shows them.
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void ScenePanel_ChapterStarBox_Claimed_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("chapter1", "张翼德");
            // Progress 1 and a single seeded stage give the first star box enough to be claimable.
            client.SetRole(r => { r["mainProgerss"] = 1; r["sceneInfos"] = Stages(1); });
            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => ScenePanel.Instance != null && ScenePanel.Instance.IsShow(), 5), client.ToString());
            ChapterStarAwardPanel stars = ScenePanel.Instance.awardPanel;
            // Waits until the first box is flagged as claimable and the second is not.
            Assert.True(client.Until(() => stars.canGetFlags[0].activeSelf && !stars.canGetFlags[1].activeSelf, 5), client.ToString());
            UICamera.Click(stars.boxes[0]);
            Assert.True(client.Until(() => ChapterAwardPanel.instance != null && ChapterAwardPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click ChapterAwardPanel.GetAward");
            Assert.True(client.Until(() => AwardResultPanel.instance != null && AwardResultPanel.instance.IsShow(), 5), client.ToString());
            Assert.True(stars.haveGetFlags[0].activeSelf);
            Assert.Equal(3, (int)client.Role()["chapterAwards"][0]);
            // the claimed box again: the award panel marks it taken, with no get button
            UICamera.Click(stars.boxes[0]);
            Assert.True(client.Until(() => ChapterAwardPanel.instance.IsShow() && ChapterAwardPanel.instance.haveGot.activeSelf, 5), client.ToString());
            Assert.False(ChapterAwardPanel.instance.getButton.activeSelf);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // Logging in again reloads Player from the server, so the next assertion proves the
            // claim was saved and not only changed locally.
            client.LoginToCity();
            Assert.Equal(3, Player.Instance.ChapterAwardInfo[0]);
        }
    }

    /// <summary>
    /// Builds one item entry; in this file a position of 0 is used for the equipped weapon and -1
    /// for items lying in the bag.
    /// </summary>
    static JObject Item(int id, string mongodbID, int pos, int num = 1)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = pos };
    }

    [Fact]
    public void CharacterPanel_ChangeEquip_TakeOff_SellFromTheBag_SavedByTheServer()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("equip1", "刘玄德");
            client.SetRole(r =>
            {
                r["mainProgerss"] = 2;
                // One item is equipped in slot 0 and one is in the bag, so the change-equip list
                // holds exactly the bag piece.
                r["equipItems"] = new JArray(Item(101001, "sword1", 0));
                r["items"] = new JArray(Item(101002, "spear1", -1));
            });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            // Slot 0 is the slot seeded with the equipped item; the same slot object is clicked
            // again later to take the item off.
            ItemSlot weapon = NewEquipPanel.instance.itemStorage.GetSlotList()[0];
            UICamera.Click(weapon.gameObject);
            // No Until here, because clicking the slot is expected to open the info panel at once.
            Assert.True(EquipInfoPanel.Instance.IsShow(), client.ToString());
            client.Do("click EquipInfoPanel.ReplyEquip");
            Assert.True(client.Until(() => ChangeEquipPanel.Instance != null && ChangeEquipPanel.Instance.IsShow(), 5), client.ToString());
            ShowItemInfo spear = ChangeEquipPanel.Instance.itemGrid.GetComponentsInChildren<ShowItemInfo>().Single();
            Assert.Equal(101002, spear.itemID);
            UICamera.Click(spear.gameObject);
            // After the swap, the bag item sits in slot 0 and the old weapon moves into the bag,
            // on both the client and the server.
            Assert.True(client.Until(() => Player.Instance.EquipItems[0] != null && Player.Instance.EquipItems[0].ID == 101002, 5), client.ToString());
            Assert.Equal(101001, Player.Instance.Items.Single().ID);
            JObject role = client.Role();
            Assert.Equal("spear1", (string)role["equipItems"].Single()["mongodbID"]);
            Assert.Equal("sword1", (string)role["items"].Single()["mongodbID"]);

            UICamera.Click(weapon.gameObject);
            client.Do("click EquipInfoPanel.TackOffEquip");
            // Taking off the equipped piece empties slot 0 and adds it to the bag, so the bag
            // holds 2 items.
            Assert.True(client.Until(() => Player.Instance.EquipItems[0] == null, 5), client.ToString());
            Assert.Empty(client.Role()["equipItems"]);
            Assert.Equal(2, Player.Instance.Items.Count);

            // selling the spear from the bag's equipment page: its ItemData sell price
            int money = Player.Instance.MONEY;
            client.Do("click NewEquipPanel.ReturnMainWindow");
            client.Do("click MainWindow.ShowBag");
            Assert.True(client.Until(() => BagPanel.Instance != null && BagPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click BagPanel.OpenEquip");
            // Picks the piece by its id string in the bag's equipment page through the bag tests'
            // helper.
            BagTests.ClickSlot("spear1");
            client.Do("click EquipInfoPanel.Sell");
            // The sale must raise money by exactly 20, the sell price this test expects, and leave
            // only the other piece in the server's bag.
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 20, 5), client.ToString());
            Assert.Equal("sword1", (string)client.Role()["items"].Single()["mongodbID"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void CardPanel_AddLevel_ExpBooksFromTheBag_LevelTheCard()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("books1", "孙伯符");
            client.SetRole(r =>
            {
                r["mainProgerss"] = 2;
                r["level"] = 10;
                r["cardBagItems"] = new JArray(new JObject { ["id"] = 20001, ["mongodbID"] = "card1", ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0, ["haveCard"] = true });
                // Three of one book item, shown by the normal panel with count "3".
                r["items"] = new JArray(Item(30008, "book1", -1, 3));
            });
            client.Do("click MainWindow.ShowCardPanel");
            Assert.True(client.Until(() => CardPanel.Instance != null && CardPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click CardPanel.AddLevel");
            Assert.True(client.Until(() => NormalPanel.Instance != null && NormalPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal(30008, NormalPanel.Instance.GetCurItem().ID);
            Assert.Equal("3", NormalPanel.Instance.num.text);
            client.Do("click NormalPanel.UseItem");
            Assert.True(client.Until(() => UseExpBookPanel.Instance != null && UseExpBookPanel.Instance.IsShow(), 5), client.ToString());
            UseExpBookPrefab cell = UseExpBookPanel.Instance.uiGrid.GetComponentsInChildren<UseExpBookPrefab>().Single();
            // One use call here is followed by a wait until the server's bag is empty, so all
            // three books are expected to be spent by it.
            cell.UseOneExpBook();
            // three books of 100 exp: level 1 (50) and 2 (see CardLevel) are passed, the server keeps the same level
            Card card = (Card)Player.Instance.CardBagItems.Single(c => c.MongodbID == "card1");
            // The time limit is 10 rather than 5.
            Assert.True(client.Until(() => client.Role()["items"].Count() == 0, 10), client.ToString());
            JObject saved = (JObject)client.Role()["cardBagItems"].Single(c => (string)c["mongodbID"] == "card1");
            Assert.True((int)saved["cardLevel"] > 1);
            Assert.Equal(card.cardLevel, (int)saved["cardLevel"]);
            Assert.Equal(card.cardExp, (int)saved["cardExp"]);
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30008));
            // the top bar's return brings the card window back with the card's new level, still chosen
            client.Do("click TopPanel.Return");
            Assert.True(client.Until(() => CardPanel.Instance.IsShow(), 5), client.ToString());
            // The card window's level label must begin with the new level followed by "/", and one
            // card cell must show "LV:" with that level.
            Assert.StartsWith(card.cardLevel + "/", CardPanel.Instance.cardLevel.text);
            Assert.Contains("LV:" + card.cardLevel, CardPanel.Instance.GetComponentsInChildren<CardPrefab>().Select(p => p.levelLabel.text));
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // from the open stage list: the first stage's join window, its sweep, the result window with its button back; the stage
    internal static ScenePostInfo SweepFirstStage(Client client)
    {
        // The Until condition both searches and stores the stage cell, so it is available
        // afterwards for clicking and for returning to the caller.
        ScenePostInfo post = null;
        Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 1)) != null, 5), client.ToString());
        post.OnMyClick();
        Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
        client.Do("click JoinBattlePanel.StartPassSomeTimes");
        // Waits for both the result panel and its button, which the comment above says returns
        // once the sweep is done.
        Assert.True(client.Until(() => QuickPassSceneResultPanel.Instance.IsShow() && QuickPassSceneResultPanel.Instance.button.activeSelf, 5), client.ToString());
        return post;
    }

    [Fact]
    public void JoinBattle_SweepAClearedStage_EachPassPaid_UntilItsPassesRunOut_BuyPassesAgain()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("sweep1", "周公瑾");
            // Two passes left, 100 energy and 15 gold; two sweeps at 6 energy each leave 100 - 12
            // = 88.
            client.SetRole(r => { r["mainProgerss"] = 1; r["energy"] = 100; r["gold"] = 15; r["sceneInfos"] = Stages(1); r["sceneInfos"][0]["passNum"] = 2; });
            int money = Player.Instance.MONEY, exp = Player.Instance.EXP;
            client.Do("click MainWindow.ShowScenePanel");
            // the two passes left today, 6 of the full 100 energy each, then the result panel's button comes back
            ScenePostInfo post = SweepFirstStage(client);
            // One result cell for each pass swept.
            Assert.Equal(2, QuickPassSceneResultPanel.Instance.infoGrid.GetComponentsInChildren<QuickPassSceneResultCell>().Length);
            Assert.Equal(88, Player.Instance.Energy);
            Assert.Equal(0, Player.Instance.GetPassNum(1));
            JObject role = client.Role();
            Assert.Equal(88, (int)role["energy"]);
            Assert.Equal(0, (int)role["sceneInfos"][0]["passNum"]);
            // each pass pays the stage's money and exp, as the client reckons them for the level
            QuickPassSceneResultCell[] cells = QuickPassSceneResultPanel.Instance.infoGrid.GetComponentsInChildren<QuickPassSceneResultCell>();
            // Each cell must show the per-pass money and exp the client reckons for the level,
            // cast to int before comparing as text.
            Assert.All(cells, c => Assert.Equal(((int)Player.Instance.GetSceneDropMoney()).ToString(), c.addMoney.text));
            Assert.All(cells, c => Assert.Equal(((int)Player.Instance.GetSceneExp()).ToString(), c.addExp.text));
            // Two passes pay twice the per-pass money on the server, and the client's money and
            // exp match the server's.
            Assert.Equal(money + 2 * (int)Player.Instance.GetSceneDropMoney(), (int)role["money"]);
            Assert.Equal(Player.Instance.MONEY, (int)role["money"]);
            Assert.Equal(Player.Instance.EXP, (int)role["exp"]);
            Assert.True(Player.Instance.EXP > exp);

            // the passes bought again for the VIP price (resetscene), once a day at VIP 0
            client.Do("click QuickPassSceneResultPanel.Hide");
            post.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinBattlePanel.BuySceneCount");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // The cost is looked up with VIPCOSTTYPE.resetscene and 0 after the request is sent;
            // 15 gold minus that cost must remain on both sides.
            int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.resetscene, 0);
            Assert.True(client.Until(() => Player.Instance.GetPassNum(1) == 10, 5), client.ToString());
            role = client.Role();
            Assert.Equal(10, (int)role["sceneInfos"][0]["passNum"]);
            Assert.Equal(15 - cost, (int)role["gold"]);
            Assert.Equal(15 - cost, Player.Instance.GOLD);
            // The join window's count label must show the restored passes as "10/10".
            Assert.Equal("10/10", JoinBattlePanel.Instance.ulNum.text);

            // with fewer than 50 free places in the bag (Player.BagFull) a sweep the server pays is still counted: its
            // energy, pass, money and the result window
            client.SetRole(r => r["items"] = new JArray(Enumerable.Range(0, 351).Select(i => Item(101001, "sword" + i, -1))));
            Assert.True(Player.Instance.BagFull());
            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 1)) != null, 5), client.ToString());
            post.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
            // A single sweep from 10 passes leaves 9 on both sides, while energy and money must
            // still agree.
            client.Do("click JoinBattlePanel.StartPassOneTimes");
            Assert.True(client.Until(() => QuickPassSceneResultPanel.Instance.IsShow() && QuickPassSceneResultPanel.Instance.button.activeSelf, 5), client.ToString());
            role = client.Role();
            Assert.Equal(9, (int)role["sceneInfos"][0]["passNum"]);
            Assert.Equal(9, Player.Instance.GetPassNum(1));
            Assert.Equal((int)role["energy"], Player.Instance.Energy);
            Assert.Equal((int)role["money"], Player.Instance.MONEY);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // the compose window on one of its pages, with the bag's pieces shown there picked
    static void ComposePick(Client client, string page, params string[] mongodbIDs)
    {
        // The compose window is opened only when it is not already showing, so the second call in
        // the rebirth test reuses the open window.
        if (EquipComposePanel.Instance == null || !EquipComposePanel.Instance.IsShow())
            client.Do("click MainWindow.ShowEquipComposePanel");
        Assert.True(client.Until(() => EquipComposePanel.Instance != null && EquipComposePanel.Instance.IsShow(), 5), client.ToString());
        // the page buttons call SelectEquipSmelt(false) etc.; an item cell is touched on its frame
        client.Do("click EquipComposePanel." + page);
        // Only active cells count, and the click path numbers them from 1, so cell i is clicked as
        // i + 1.
        ComposeItemPrefab[] cells = EquipComposePanel.Instance.itemGrid.GetComponentsInChildren<ComposeItemPrefab>().Where(c => c.gameObject.activeInHierarchy).ToArray();
        for (int i = 0; i < cells.Length; i++)
            if (mongodbIDs.Contains(cells[i].GetItem().MongodbID))
                client.Do("click itemGrid/composeItem/iconBK#" + (i + 1));
        // Card cells are picked through ClickMe rather than through a click path.
        foreach (CardRebirthIconPrefab cell in EquipComposePanel.Instance.cardGrid.GetComponentsInChildren<CardRebirthIconPrefab>())
            if (cell.gameObject.activeInHierarchy && mongodbIDs.Contains(cell.GetCard().MongodbID))
                cell.ClickMe();
    }

    [Fact]
    public void EquipCompose_SmeltTwoPieces_ThroughThePreview()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("smelt1", "陆伯言");
            client.SetRole(r => { r["mainProgerss"] = 5; r["items"] = new JArray(Item(101001, "sword1", -1), Item(101002, "spear1", -1)); });
            // Both seeded pieces are picked on the smelt page, and the preview must then list 2
            // entries.
            ComposePick(client, "SelectEquipSmelt", "sword1", "spear1");
            client.Do("click EquipComposePanel.SmeltEquip");
            Assert.True(client.Until(() => ResultPreviewPanel.Instance != null && ResultPreviewPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal(2, ResultPreviewPanel.Instance.itemGrid.GetComponentsInChildren<ShowItemInfo>().Length);
            client.Do("click ResultPreviewPanel.MakeSure");
            // ItemData value 100 each
            Assert.True(client.Until(() => Player.Instance.LkkitousenPoint == 200 && GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("200", GetAwardPanel.Instance.grid.GetComponentsInChildren<ShowItemInfo>().Single().num.text);
            Assert.Empty(Player.Instance.Items);
            JObject role = client.Role();
            Assert.Equal(200, (int)role["lkkitousenPoint"]);
            Assert.Empty(role["items"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void EquipCompose_RecastAFiveStarPiece_ThroughThePreview()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("recast1", "吕子明");
            // The starting money is read from the role JSON inside the SetRole callback, so the
            // expected total is 500 above it.
            int money = 0;
            client.SetRole(r =>
            {
                r["mainProgerss"] = 5;
                money = (int)r["money"];
                JObject spear = Item(101002, "spear1", -1);
                // baseLevel 3 and intensifyCost 500 are seeded; the recast must return the 500 as
                // money and reset baseLevel to 0 on both sides.
                spear["baseLevel"] = 3;
                spear["intensifyCost"] = 500;
                r["items"] = new JArray(spear);
            });
            ComposePick(client, "SelectEquipRecast", "spear1");
            client.Do("click EquipComposePanel.EquipRecast");
            Assert.True(client.Until(() => ResultPreviewPanel.Instance != null && ResultPreviewPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ResultPreviewPanel.MakeSure");
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 500 && GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("500", GetAwardPanel.Instance.grid.GetComponentsInChildren<ShowItemInfo>().Single().num.text);
            Assert.Equal(0, Player.Instance.Items.Single().itemSaveInfo.baseLevel);
            JObject saved = (JObject)client.Role()["items"].Single();
            Assert.Equal(0, (int)saved["baseLevel"]);
            Assert.Equal(money + 500, (int)client.Role()["money"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void EquipCompose_CardRebirthAndDecompose_ThroughThePreview()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("rebirth1", "甘兴霸");
            client.SetRole(r =>
            {
                r["mainProgerss"] = 5;
                r["level"] = 10;
                // card1 starts at level 3 with 50 exp for the rebirth, and card2 at level 1 for
                // the decomposition.
                r["cardBagItems"] = new JArray(
                    new JObject { ["id"] = 20001, ["mongodbID"] = "card1", ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 3, ["cardExp"] = 50, ["haveCard"] = true },
                    new JObject { ["id"] = 20002, ["mongodbID"] = "card2", ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0, ["haveCard"] = true });
            });
            ComposePick(client, "SelectCardRebirth", "card1");
            client.Do("click EquipComposePanel.CardRebirth");
            Assert.True(client.Until(() => ResultPreviewPanel.Instance != null && ResultPreviewPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ResultPreviewPanel.MakeSure");
            // 50 + 200 (CardLevel 1, 2) + 50 exp: three books of 100
            Assert.True(client.Until(() => GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal(3, Player.Instance.GetItemNumByExcelID(30008));
            // After rebirth card1 is back at level 1 locally and on the server, and the books come
            // back as one stack of 3.
            Assert.Equal(1, ((Card)Player.Instance.CardBagItems.Single(c => c.MongodbID == "card1")).cardLevel);
            JObject role = client.Role();
            Assert.Equal(1, (int)role["cardBagItems"].First(c => (string)c["mongodbID"] == "card1")["cardLevel"]);
            Assert.Equal(3, (int)role["items"].Single()["curNum"]);

            // decomposing a level-1 card: its CardData value in lucky-draw points
            client.Do("click GetAwardPanel.Hide");
            ComposePick(client, "SelectCardDecompose", "card2");
            client.Do("click EquipComposePanel.DecomposeCard");
            Assert.True(client.Until(() => ResultPreviewPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ResultPreviewPanel.MakeSure");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 100 && GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            // card2 may stay in the list only if it no longer counts as held, while the server
            // keeps card1 as its only card.
            Assert.DoesNotContain(Player.Instance.CardBagItems, c => c.ID == 20002 && ((Card)c).haveCard);
            role = client.Role();
            Assert.Equal(100, (int)role["luckydrawPoint"]);
            Assert.Equal("card1", (string)role["cardBagItems"].Single()["mongodbID"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
