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
