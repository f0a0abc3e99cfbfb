/*
 * Drives the equipment windows through a Client, one new role per test: boot, enter the city,
 * rewrite the saved role through SetRole, then click through the panels. Each step is checked in
 * three places that must agree: the live Player, the panel's labels, and the save read back
 * through Saved or client.Role. Refusals are checked with Noticed, which waits for the notice
 * panel to show a text-table entry by id. The helpers share no state, and each test owns its
 * Client inside a using block. Every test ends with NoExceptions, so any entry left in
 * Engine.Exceptions fails it.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The equipment windows' jobs: intensifying, refining, forging stars, the bonus window and composing.
public class EquipTests
{
    // what the role has reached (its guide done), then a new login brings it
    static void SetRole(Client client, Action<JObject> change)
    {
        // The guide is set to its end step and mainProgerss to 5 before the caller's change runs,
        // so a test's change can still overwrite either field.
        client.SetRole(role =>
        {
            role["newPlayerGuide"] = (int)GuideStep.Step_End;
            role["mainProgerss"] = 5;
            change(role);
        });
    }

    /// <summary>
    /// Builds one item entry in the save's shape. The tests pass -1 as pos for bag items and the
    /// slot index (0 to 5) for worn pieces; num becomes curNum and defaults to a stack of one.
    /// </summary>
    static JObject Item(int id, string mongodbID, int pos, int num = 1)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = pos };
    }

    /// <summary>
    /// Searches both the bag (items) and the worn list (equipItems) of a freshly read save. Single
    /// throws if the id is missing or present twice, so every piece in a test needs a distinct
    /// mongodbID.
    /// </summary>
    static JObject Saved(Client client, string mongodbID)
    {
        JObject role = client.Role();
        return (JObject)((JArray)role["items"]).Concat((JArray)role["equipItems"]).Single(i => (string)i["mongodbID"] == mongodbID);
    }

    /// <summary>
    /// Returns false rather than asserting when the notice with text-table id `text` does not
    /// appear within the wait of 5, so callers wrap it in Assert.True with the client's state as
    /// the message.
    /// </summary>
    static bool Noticed(Client client, int text)
    {
        return client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(text), 5);
    }

    // the character window, the piece in slot `pos` touched: its details window
    static void OpenEquip(Client client, int pos)
    {
        client.Do("click MainWindow.ShowPlayer");
        Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
        // (the slots' template is no slot among them)
        client.Do("click slotPrefab#" + (pos + 1));
        // Checked at once, with no wait, so the details window must already be showing when the
        // click returns.
        Assert.True(EquipInfoPanel.Instance.IsShow(), client.ToString());
    }

    static void NoExceptions()
    {
        // The joined exception list becomes the failure message, so a failing run shows every
        // exception at once.
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void EquipIntensify_OnceAndInSeries_UntilTheGoldRunsOut()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("intensify1", "张翼德");
            // level 0 costs 175, level 1 196 (GameConfig item_AddMoneyC1..C4, a six-star piece: itemStarC5)
            SetRole(client, r => { r["level"] = 10; r["money"] = 500; r["equipItems"] = new JArray(Item(10601, "sword1", 0)); });
            OpenEquip(client, 0);
            client.Do("click attrShow.OnClickIntensify");
            Assert.True(client.Until(() => EquipIntensifyPanel.Instance != null && EquipIntensifyPanel.Instance.IsShow(), 5), client.ToString());
            // The level-0 price; 500 money minus 175 is the 325 awaited after the click.
            Assert.Equal("175", EquipIntensifyPanel.Instance.consumeMoney.text);
            Assert.Equal("80", EquipIntensifyPanel.Instance.baseAttrVLable[0].text);
            client.Do("click EquipIntensifyPanel.Intensify");
            Assert.True(client.Until(() => Player.Instance.MONEY == 325, 5), client.ToString());
            Item sword = (Item)Player.Instance.EquipItems[0];
            // One intensify can raise the level by one or two, so the attribute below is derived
            // from the level actually reached: 80 plus 8 a level. For example, level 2 gives 96.
            Assert.InRange(sword.BASELEVEL, 1, 2);
            Assert.Equal((80 + 8 * sword.BASELEVEL).ToString(), EquipIntensifyPanel.Instance.baseAttrVLable[0].text);
            Assert.Equal(sword.BASELEVEL, (int)Saved(client, "sword1")["baseLevel"]);
            Assert.Equal(325, (int)client.Role()["money"]);

            // the series goes on while the gold lasts, then the window's own refusal
            client.Do("click EquipIntensifyPanel.SequenceIntensify");
            // The series stops once the money is below the price of the next level. Requiring
            // MONEY under 325 proves at least one more level was paid for, not just a series that
            // did nothing.
            Assert.True(client.Until(() => Player.Instance.MONEY < EquipIntensifyPanel.GetIntensifyNeedMoney(sword) && Player.Instance.MONEY < 325, 5), client.ToString());
            Assert.Equal(sword.BASELEVEL, (int)Saved(client, "sword1")["baseLevel"]);
            // The saved money must equal whatever the series left, so the server saved each
            // level's payment.
            Assert.Equal(Player.Instance.MONEY, (int)client.Role()["money"]);
            client.Do("click EquipIntensifyPanel.Intensify");
            // A single intensify with too little money is refused with text 80400, and the saved
            // level below stays where the series left it.
            Assert.True(Noticed(client, 80400), client.ToString());
            Assert.Equal(sword.BASELEVEL, (int)Saved(client, "sword1")["baseLevel"]);
            NoExceptions();
        }
    }

    [Fact]
    public void EquipRefine_TakesStonesAndGold_UntilTheStonesRunOut()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("refine1", "赵子龙");
            // a seven-star halberd: refine levels 1, 2 cost 670, 885 (GameConfig itemRefineC1..C4, C9) and one stone each, level 3 two (EquipRefine)
            SetRole(client, r => { r["level"] = 10; r["money"] = 2000; r["equipItems"] = new JArray(Item(10701, "halberd1", 0)); r["items"] = new JArray(Item(30004, "stone1", -1, 3)); });
            OpenEquip(client, 0);
            client.Do("click attrShow.OnClickRefine");
            Assert.True(client.Until(() => EquipRefineInfoPanel.Instance != null && EquipRefineInfoPanel.Instance.IsShow(), 5), client.ToString());
            // Level 1 costs 670: 2000 - 670 = 1330 after the first refine, and 1330 - 885 = 445
            // after the second.
            Assert.Equal("670", EquipRefineInfoPanel.Instance.consumeMoney.text);
            // The first advanced attribute starts at 20 and reads 28 after two refine levels.
            Assert.Equal("20", EquipRefineInfoPanel.Instance.advAttrVLable[0].text);
            Assert.Equal("3", EquipRefineInfoPanel.Instance.HaveNum.text);
            client.Do("click EquipRefineInfoPanel.Refine");
            Assert.True(client.Until(() => Player.Instance.MONEY == 1330, 5), client.ToString());
            client.Do("click EquipRefineInfoPanel.Refine");
            Assert.True(client.Until(() => Player.Instance.MONEY == 445, 5), client.ToString());
            Assert.Equal(2, ((Item)Player.Instance.EquipItems[0]).ADVLEVEL);
            Assert.Equal("28", EquipRefineInfoPanel.Instance.advAttrVLable[0].text);
            // Three stones with one spent per level leave 1, while level 3 needs 2 (NeedNum
            // below). The third click is therefore refused with text 80403, and the saved advLevel
            // stays 2.
            Assert.Equal("1", EquipRefineInfoPanel.Instance.HaveNum.text);
            Assert.Equal(2, (int)Saved(client, "halberd1")["advLevel"]);
            Assert.Equal(1, (int)Saved(client, "stone1")["curNum"]);
            Assert.Equal(445, (int)client.Role()["money"]);
            Assert.Equal("2", EquipRefineInfoPanel.Instance.NeedNum.text);
            client.Do("click EquipRefineInfoPanel.Refine");
            Assert.True(Noticed(client, 80403), client.ToString());
            Assert.Equal(2, (int)Saved(client, "halberd1")["advLevel"]);

            // the seven-star halberd's god attribute (GodAttrData 1): its ten levels, waking at refine level 16
            client.Do("click EquipRefineInfoPanel.ShowGodAttrPanel");
            Assert.True(client.Until(() => GodAttrPanel.Instance != null && GodAttrPanel.Instance.IsShow(), 5), client.ToString());
            GodAttrLabelPrefab first = GodAttrPanel.Instance.ug.GetComponentsInChildren<GodAttrLabelPrefab>().First();
            // Compared with the label's exact text, colour tag included, so any change to the
            // table or to the label's format fails this line.
            Assert.Equal("[949494]一阶神力：攻击+50（进阶16级激活）", first.ulProperty.text);
            NoExceptions();
        }
    }

    [Fact]
    public void EquipAddStar_OnceAndFiveTimes_UntilTheStonesRunOut()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("star1", "马孟起");
            // the first star takes one stone for 10 exp (20 on a lucky strike), the second two a forging (QuenchStarExpData)
            SetRole(client, r => { r["level"] = 10; r["equipItems"] = new JArray(Item(10601, "sword1", 0)); r["items"] = new JArray(Item(31006, "stone1", -1, 3)); });
            OpenEquip(client, 0);
            client.Do("click attrShow.OnClickAddStar");
            Assert.True(client.Until(() => EquipAddStarPanel.Instance != null && EquipAddStarPanel.Instance.IsShow(), 5), client.ToString());
            // Both labels read held/needed: 3 stones held, 1 needed; 0 exp of the 10 the first
            // star needs.
            Assert.Equal("3/1", EquipAddStarPanel.Instance.consumeNum.text);
            Assert.Equal("0/10", EquipAddStarPanel.Instance.nowExp.text);
            client.Do("click EquipAddStarPanel.SendAddStarMessage");
            // Taken once and read again after each server reply, so these checks expect the same
            // Item object to be updated in place.
            Item sword = (Item)Player.Instance.EquipItems[0];
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(31006) == 2, 5), client.ToString());
            // One stone gives 10 exp, or 20 on a lucky strike, so either value passes.
            Assert.InRange(sword.itemSaveInfo.auenchexp, 10, 20);
            Assert.Equal("UI_Card_Star", EquipAddStarPanel.Instance.star[0].spriteName);
            // 8 attack each 10 exp (QuenchStarEquipData), 8 more for the star reached
            Assert.Equal((8 * sword.itemSaveInfo.auenchexp / 10 + 8).ToString(), EquipAddStarPanel.Instance.starAttrVLable[0].text);
            Assert.Equal(sword.itemSaveInfo.auenchexp, (int)Saved(client, "sword1")["auenchexp"]);

            // five times: the two stones left pay one forging of the second star
            client.Do("click EquipAddStarPanel.SendAddFiveStarsMessage");
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(31006) == 0, 5), client.ToString());
            // The second star's one forging adds another 10 or 20 to the first's 10 or 20, so the
            // total lies between 20 and 40.
            Assert.InRange(sword.itemSaveInfo.auenchexp, 20, 40);
            Assert.Equal(sword.itemSaveInfo.auenchexp, (int)Saved(client, "sword1")["auenchexp"]);
            // A stack used up is removed from the saved bag, not kept with a count of 0.
            Assert.Empty(client.Role()["items"]);
            client.Do("click EquipAddStarPanel.SendAddStarMessage");
            // With no stones left, a single forging is refused with text 80385.
            Assert.True(Noticed(client, 80385), client.ToString());
            NoExceptions();
        }
    }

    [Fact]
    public void EquipCompose_FivePiecesOfAStar_MakeAFinerOne()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("compose1", "黄汉升");
            // five-star spears of 20 points each (ComposeStuff): a sure six-star piece
            SetRole(client, r => { r["level"] = 10; r["items"] = new JArray(Enumerable.Range(1, 6).Select(i => Item(101002, "spear" + i, -1))); });
            client.Do("click MainWindow.ShowEquipComposePanel");
            Assert.True(client.Until(() => EquipComposePanel.Instance != null && EquipComposePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click EquipComposePanel.SelectEquipCompose");
            ComposeItemPrefab[] cells = EquipComposePanel.Instance.itemGrid.GetComponentsInChildren<ComposeItemPrefab>();
            // One cell per spear in the bag.
            Assert.Equal(6, cells.Length);
            client.Do("click EquipComposePanel.Compose");
            // Compose with no cell picked is refused with text 81158 and nothing leaves the bag.
            Assert.True(Noticed(client, 81158), client.ToString());
            // the cells' frames touched (the cell template is none of them)
            for (int n = 1; n <= 5; n++)
                client.Do("click iconBK#" + n);
            client.Do("click EquipComposePanel.Compose");
            Assert.True(client.Until(() => ComposeMakeSurePanel.instance != null && ComposeMakeSurePanel.instance.IsShow(), 5), client.ToString());
            client.Do("click ComposeMakeSurePanel.SendComposeMsg");
            Assert.True(client.Until(() => EquipComposeResultPanel.Instance != null && EquipComposeResultPanel.Instance.IsShow(), 5), client.ToString());
            // Single proves exactly one piece of a new id was made.
            BaseItem made = Player.Instance.Items.Single(i => i.ID != 101002);
            Assert.Equal(6, ((Item)made).STAR);
            Assert.Equal(made.ID, EquipComposeResultPanel.Instance.successItem.GetComponent<ShowItemInfo>().itemID);
            // The spear left is spear6, so the five cells touched held spear1 to spear5.
            Assert.Equal("spear6", Player.Instance.Items.Single(i => i.ID == 101002).MongodbID);
            JArray saved = (JArray)client.Role()["items"];
            // The saved bag keeps only the leftover spear and the new piece; the five used spears
            // are gone from it.
            Assert.Equal(2, saved.Count);
            Assert.Equal(made.ID, (int)saved.Single(i => (string)i["mongodbID"] == made.MongodbID)["id"]);
            NoExceptions();
        }
    }

    [Fact]
    public void EquipAppend_SixSlotsWorn_ShowTheirBonuses()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("append1", "魏文长");
            // One piece id per worn slot, 0 to 5.
            int[] pieces = { 10601, 11601, 12601, 13601, 14601, 15601 };
            SetRole(client, r => r["equipItems"] = new JArray(pieces.Select((id, pos) =>
            {
                JObject piece = Item(id, "piece" + pos, pos);
                // Slot n gets intensify level 12 + n and refine level 3 + n. So the lowest levels
                // are 12 and 3, and slot 2's are 14 and 5, as checked below.
                piece["baseLevel"] = 12 + pos;
                piece["advLevel"] = 3 + pos;
                return piece;
            })));
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click NewEquipPanel.OpenEquipAppendPanel");
            Assert.True(client.Until(() => EquipAppendPanel.instance != null && EquipAppendPanel.instance.IsShow(), 5), client.ToString());
            EquipAppendPanel p = EquipAppendPanel.instance;
            // the six-star set (EquipAppendData 6, next 7), intensify tier 10 (its lowest level 12), refine tier 2 (lowest 3)
            Assert.Equal("生命+400", p.ulEquipEffect[0].text);
            Assert.Equal("攻击+100", p.ulEquipNextLvEffect[1].text);
            Assert.Equal("[ 10 ]", p.ulIntensifyCurLv.text);
            Assert.Equal("生命+100", p.ulIntensifyEffect[0].text);
            Assert.Equal("攻击+40", p.ulIntensifyNextLvEffect[1].text);
            Assert.Equal("生命+100", p.ulRefineEffect[0].text);
            Assert.Equal("锁子甲", p.equipNames[2].text);
            Assert.Equal("14", p.equipIntensify[2].text);
            Assert.Equal("5", p.equipRefine[2].text);
            Assert.Equal(12601, p.equips[2].itemID);
            client.Do("click EquipAppendPanel.ShowEquipCueTips");
            Assert.True(client.Until(() => TipsPanel.Instance != null && TipsPanel.Instance.IsShow(), 5), client.ToString());

            // with a slot empty the window is refused
            client.Do("click EquipAppendPanel.Hide");
            // Touches worn slot 5 directly, and the take-off below empties it.
            UICamera.Click(NewEquipPanel.instance.itemStorage.GetSlotList()[5].gameObject);
            client.Do("click EquipInfoPanel.TackOffEquip");
            Assert.True(client.Until(() => Player.Instance.EquipItems[5] == null, 5), client.ToString());
            client.Do("click NewEquipPanel.OpenEquipAppendPanel");
            Assert.True(Noticed(client, 80388), client.ToString());
            // After the refusal with text 80388 the bonus window stays hidden.
            Assert.False(EquipAppendPanel.instance.IsShow());
            NoExceptions();
        }
    }

    // the compose window's soul stone page: picks `n` stones off the stack's cell (and the recipe)
    static void PickStones(Client client, int n, bool recipe)
    {
        // The stones' cell and the recipe's cell are found by item id. Single throws unless
        // exactly one cell holds each, so the bag must keep each of them in a single stack.
        ComposeItemPrefab[] cells = EquipComposePanel.Instance.itemGrid.GetComponentsInChildren<ComposeItemPrefab>();
        ComposeItemPrefab stones = cells.Single(c => c.GetItem().ID == 34001);
        // Each click on the stack's frame picks one more stone from it.
        for (int i = 0; i < n; i++)
            UICamera.Click(stones.iconBK.gameObject);
        if (recipe)
            UICamera.Click(cells.Single(c => c.GetItem().ID == 36002).iconBK.gameObject);
    }

    [Fact]
    public void StoneCompose_FiveStonesMakeAFinerOne_AllAtOnceWithARecipe()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("stone1", "庞士元");
            // 11 soul stones: two groups of five with one left over, plus one recipe.
            SetRole(client, r => { r["level"] = 10; r["items"] = new JArray(Item(34001, "soul1", -1, 11), Item(36002, "recipe1", -1)); });
            client.Do("click MainWindow.ShowEquipComposePanel");
            Assert.True(client.Until(() => EquipComposePanel.Instance != null && EquipComposePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click EquipComposePanel.SelectStoneCompose");
            PickStones(client, 5, false);
            client.Do("click EquipComposePanel.Compose");
            Assert.True(client.Until(() => EquipComposeResultPanel.Instance != null && EquipComposeResultPanel.Instance.IsShow(), 5), client.ToString());
            // 11 - 5 = 6 stones left, and one finer stone made.
            Assert.Equal(6, Player.Instance.GetItemNumByExcelID(34001));
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(34002));
            Assert.Equal(34002, EquipComposeResultPanel.Instance.successItem.GetComponent<ShowItemInfo>().itemID);
            JArray saved = (JArray)client.Role()["items"];
            Assert.Equal(6, (int)saved.Single(i => (int)i["id"] == 34001)["curNum"]);
            Assert.Equal(1, (int)saved.Single(i => (int)i["id"] == 34002)["curNum"]);

            // all at once needs a recipe of the finer star (a stone recipe: 36001 on): one five and one recipe here
            client.Do("click EquipComposeResultPanel.Hide");
            // The second round re-picks five of the remaining six and adds the recipe. All-at-once
            // then turns them into a second finer stone, leaves 1 stone and spends the recipe.
            PickStones(client, 5, true);
            client.Do("click EquipComposePanel.ComposeAllStone");
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(34002) == 2, 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(34001));
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(36002));
            saved = (JArray)client.Role()["items"];
            Assert.Equal(1, (int)saved.Single(i => (int)i["id"] == 34001)["curNum"]);
            Assert.Equal(2, (int)saved.Single(i => (int)i["id"] == 34002)["curNum"]);
            // The spent recipe leaves the saved bag entirely.
            Assert.DoesNotContain(saved, i => (int)i["id"] == 36002);
            client.Do("click EquipComposePanel.ComposeAllStone");
            // With one stone and no recipe left, all-at-once is refused with text 81159.
            Assert.True(Noticed(client, 81159), client.ToString());
            NoExceptions();
        }
    }
}
