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

    static JObject Role(Client client)
    {
        return JObject.Parse(File.ReadAllText(RoleFile(client)));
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
}
