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
    // the saved role of the only account (server stand-in data)
    static string RoleFile(Client client)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Single();
    }

    // (read again while the server is writing it)
    static JObject Role(Client client)
    {
        for (int i = 0; ; i++)
        {
            try
            {
                return JObject.Parse(File.ReadAllText(RoleFile(client)));
            }
            catch (Exception) when (i < 50)
            {
                System.Threading.Thread.Sleep(10);
            }
        }
    }

    // what the role has reached (instead of playing the stages again), then a new login brings it
    static void SetRole(Client client, Action<JObject> change)
    {
        JObject role = Role(client);
        change(role);
        File.WriteAllText(RoleFile(client), role.ToString());
        client.LoginToCity();
    }

    static JArray Stages(params int[] ids)
    {
        return new JArray(ids.Select(id => new JObject { ["id"] = id, ["passNum"] = 10, ["starIndex"] = 7, ["intraday_buy_count"] = 0 }));
    }

    [Fact]
    public void SignIn_AwardWindowShowsTheMoneyGot()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("signer1", "黄汉升");
            int money = Player.Instance.MONEY;
            client.Do("click MainWindow.ShowBoonActivePanel");
            Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
            Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.SignInPanel).GoMyPanel();
            Assert.True(client.Until(() => SignInPanel.Instance != null && SignInPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click SignInPanel.GetAward");
            Assert.True(client.Until(() => GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            ShowItemInfo cell = GetAwardPanel.Instance.grid.GetComponentsInChildren<ShowItemInfo>().Single();
            Assert.Equal(CommonItemID.money, cell.itemID);
            Assert.Equal("1000", cell.num.text);
            Assert.Equal(money + 1000, Player.Instance.MONEY);
            Assert.Equal(money + 1000, (int)Role(client)["money"]);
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
            SetRole(client, r => { r["mainProgerss"] = 1; r["sceneInfos"] = Stages(1); });
            client.Do("click MainWindow.ShowScenePanel");
            Assert.True(client.Until(() => ScenePanel.Instance != null && ScenePanel.Instance.IsShow(), 5), client.ToString());
            ChapterStarAwardPanel stars = ScenePanel.Instance.awardPanel;
            Assert.True(client.Until(() => stars.canGetFlags[0].activeSelf && !stars.canGetFlags[1].activeSelf, 5), client.ToString());
            UICamera.Click(stars.boxes[0]);
            Assert.True(client.Until(() => ChapterAwardPanel.instance != null && ChapterAwardPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click ChapterAwardPanel.GetAward");
            Assert.True(client.Until(() => AwardResultPanel.instance != null && AwardResultPanel.instance.IsShow(), 5), client.ToString());
            Assert.True(stars.haveGetFlags[0].activeSelf);
            Assert.Equal(3, (int)Role(client)["chapterAwards"][1]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            client.LoginToCity();
            Assert.Equal(3, Player.Instance.ChapterAwardInfo[1]);
        }
    }

    static JObject Item(int id, string mongodbID, int pos, int num = 1)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = pos };
    }

    [Fact]
    public void CharacterPanel_ChangeEquip_ThenTakeOff_SavedByTheServer()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("equip1", "刘玄德");
            SetRole(client, r =>
            {
                r["mainProgerss"] = 2;
                r["equipItems"] = new JArray(Item(101001, "sword1", 0));
                r["items"] = new JArray(Item(101002, "spear1", -1));
            });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            ItemSlot weapon = NewEquipPanel.instance.itemStorage.GetSlotList()[0];
            UICamera.Click(weapon.gameObject);
            Assert.True(EquipInfoPanel.Instance.IsShow(), client.ToString());
            client.Do("click EquipInfoPanel.ReplyEquip");
            Assert.True(client.Until(() => ChangeEquipPanel.Instance != null && ChangeEquipPanel.Instance.IsShow(), 5), client.ToString());
            ShowItemInfo spear = ChangeEquipPanel.Instance.itemGrid.GetComponentsInChildren<ShowItemInfo>().Single();
            Assert.Equal(101002, spear.itemID);
            UICamera.Click(spear.gameObject);
            Assert.True(client.Until(() => Player.Instance.EquipItems[0] != null && Player.Instance.EquipItems[0].ID == 101002, 5), client.ToString());
            Assert.Equal(101001, Player.Instance.Items.Single().ID);
            JObject role = Role(client);
            Assert.Equal("spear1", (string)role["equipItems"].Single()["mongodbID"]);
            Assert.Equal("sword1", (string)role["items"].Single()["mongodbID"]);

            UICamera.Click(weapon.gameObject);
            client.Do("click EquipInfoPanel.TackOffEquip");
            Assert.True(client.Until(() => Player.Instance.EquipItems[0] == null, 5), client.ToString());
            Assert.Empty(Role(client)["equipItems"]);
            Assert.Equal(2, Player.Instance.Items.Count);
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
            SetRole(client, r =>
            {
                r["mainProgerss"] = 2;
                r["level"] = 10;
                r["cardBagItems"] = new JArray(new JObject { ["id"] = 200001, ["mongodbID"] = "card1", ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0, ["haveCard"] = true });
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
            cell.UseOneExpBook();
            // three books of 100 exp: level 1 (50) and 2 (see CardLevel) are passed, the server keeps the same level
            Card card = (Card)Player.Instance.CardBagItems.Single(c => c.MongodbID == "card1");
            Assert.True(client.Until(() => Role(client)["items"].Count() == 0, 10), client.ToString());
            JObject saved = (JObject)Role(client)["cardBagItems"].Single(c => (string)c["mongodbID"] == "card1");
            Assert.True((int)saved["cardLevel"] > 1);
            Assert.Equal(card.cardLevel, (int)saved["cardLevel"]);
            Assert.Equal(card.cardExp, (int)saved["cardExp"]);
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30008));
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
