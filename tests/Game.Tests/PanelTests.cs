using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Panels opened by their callers (ShowPanel, MainMenuPanel) with the data they show; the server notice on the login screen.
public class PanelTests
{
    [Fact]
    public void City_OpensPanels_WithTheirData_AndLockedFeatureShowsNotice()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("panels1", "赵子龙");
            client.Do("click MainWindow.ShowRedBagPanel");
            Assert.True(client.Until(() => client.Do("list").Contains("label UI Root/PanelManage/RedBagPanel/normalNumLabel = "
                + GameConfigManager.gameConfig.redpacket_num_max), 5), client.ToString());
            client.Do("click TopPanel.Return");

            client.Do("click MainWindow.ShowHelpGuidePanel");
            Assert.True(client.Until(() => client.Do("list").Contains("HelpGuidePanel/infoGrid/infoPrefab/titleLabel = 闯关"), 5), client.ToString());
            client.Do("click TopPanel.Return");

            // a new player has not passed stage 2: the bag stays shut with the table's notice
            client.Do("click MainWindow.ShowBag");
            Assert.Contains("label UI Root/PanelManage/NoticePanel/label = 通关第2关后开启", client.Do("list"));
            Assert.True(BagPanel.Instance == null || !BagPanel.Instance.IsShow());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // TxtResData rows the screens ask for (a missing row shows its bare id): the loading tip, the taunts of the arena rows
    // above and below the player, the gold window's pay row, a card's skill
    [Fact]
    public void Screens_ShowTheirTextRows_NotBareIds()
    {
        using (Client client = ShopTests.City("texts1", r =>
        {
            r["level"] = 10;
            r["mainProgerss"] = 2;
            r["cardBagItems"] = new JArray(new JObject { ["id"] = 20001, ["mongodbID"] = "card1", ["curNum"] = 1, ["panelPos"] = -1, ["haveCard"] = true, ["cardLevel"] = 1 });
        }))
        {
            Action<string> text = t => Assert.Matches(@"\p{IsCJKUnifiedIdeographs}", t);
            text(LoadingPanel.Inst.tips.text);
            // the card window picks the one card
            client.Do("click MainWindow.ShowCardPanel");
            client.Do("click CardPanel.ShowCardInfoPanel");
            Assert.True(client.Until(() => CardInfoPanel.Instance.IsShow(), 5), client.ToString());
            text(CardInfoPanel.Instance.attrShow.skillDiscribe.text);
            // the role 6th on the arena's ladder of ten robots: a row above it and a row below
            ArenaTests.PutSixth(client, (string)client.Role()["mongodbID"]);
            client.Do("click ShowPanel.ShowArenaPanel");
            Assert.True(client.Until(() => ArenaPanel.Instance != null && ArenaPanel.Instance.IsShow() && Player.Instance.JjcRank == 6, 5), client.ToString());
            foreach (int place in new[] { 5, 7 })
            {
                ArenaPrefab row = ArenaTests.Card(place);
                row.StartTalk();
                text(row.talkText.text);
            }
            ShopTests.OpenBoon(client, "TopPanel.ShowJadePayPanel", BOONACTIVETYPE.MoneyBuyGoldPanel);
            Assert.True(client.Until(() => MoneyBuyGoldPanel.Instance != null && MoneyBuyGoldPanel.Instance.IsShow(), 5), client.ToString());
            text(Assert.Single(MoneyBuyGoldPanel.Instance.infoGrid.GetComponentsInChildren<MoneyExchangePrefab>()).info.text);
        }
    }

    [Fact]
    public void Login_ServerNotice_ShowsTheLoginServersText()
    {
        using (Client client = new Client())
        {
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            client.Do("click LoginPanel.ClickGonggao");
            Assert.True(client.Until(() => client.Do("list").Contains("SystemAnnouncementPanel/noticeLabel = 欢迎来到测试服务器。"), 5), client.ToString());
        }
    }
}
