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
    static string RoleFile(Client client, string name)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Single(f => (string)JObject.Parse(File.ReadAllText(f))["name"] == name);
    }

    static JObject Role(Client client, string name)
    {
        return JObject.Parse(File.ReadAllText(RoleFile(client, name)));
    }

    // what the role holds (instead of playing for it), brought by a new login
    static void SetRole(Client client, string name, Action<JObject> change)
    {
        JObject role = Role(client, name);
        change(role);
        File.WriteAllText(RoleFile(client, name), role.ToString());
        client.LoginToCity();
    }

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
            SetRole(client, "貂蝉", r => { r["mainProgerss"] = 2; r["items"] = new JArray(new JObject { ["id"] = 110001, ["mongodbID"] = "dress1", ["curNum"] = 1, ["panelPos"] = -1 }); });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click NewEquipPanel.OpenTheLatestFashionPanel");
            Assert.True(client.Until(() => FashionEquipPanel.Instance != null && FashionEquipPanel.Instance.IsShow(), 5), client.ToString());
            FashionEquipCellPrefab cell = FashionEquipPanel.Instance.fashionGrid.GetComponentsInChildren<FashionEquipCellPrefab>().Single();
            Assert.Equal("霓裳羽衣", cell.fashionName.text);
            cell.SelectSelf();
            client.Do("click FashionEquipPanel.EquipFashion");
            Assert.True(client.Until(() => Player.Instance.EquipItems[10] != null && Player.Instance.EquipItems[10].ID == 110001, 5), client.ToString());
            Assert.Equal("dress1", (string)Role(client, "貂蝉")["equipItems"].Single()["mongodbID"]);
            NoExceptions();
        }
    }
    [Fact]
    public void HolidayPanel_ShowsTheEvent_ExchangeOne_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            // the holiday tables the server hands out beside its version files
            string tables = Path.Combine(client.VersionFolder, "ServerTables");
            Directory.CreateDirectory(tables);
            foreach (string file in Directory.GetFiles(Path.Combine(client.Assets, "Resources", "Version", "ServerTables")))
                File.Copy(file, Path.Combine(tables, Path.GetFileName(file)));
            client.Boot();
            client.EnterCity("holiday1", "孙尚香");
            SetRole(client, "孙尚香", r => r["items"] = new JArray(new JObject { ["id"] = 30200, ["mongodbID"] = "fu1", ["curNum"] = 3, ["panelPos"] = -1 }));
            Assert.True(client.Until(() => Player.Instance.GetHolidayState() == 1 && DataTableManager.Instance.holidayExchangeAwardData.Count > 0, 5), client.ToString());
            client.Do("click MainWindow.ShowHolidayPanel");
            Assert.True(client.Until(() => HolidayWelfarePanel.instance != null && HolidayWelfarePanel.instance.IsShow(), 5), client.ToString());
            HolidayWelfarePrefab welfare = HolidayWelfarePanel.instance.welfareGrid.GetComponentsInChildren<HolidayWelfarePrefab>().Single();
            Assert.Equal("节日期间每日登录", welfare.text.text);

            client.Do("click HolidayWelfarePanel.ShowHolidayExchangePanel");
            Assert.True(client.Until(() => HolidayExchangePanel.instance != null && HolidayExchangePanel.instance.IsShow(), 5), client.ToString());
            Assert.Equal("3", HolidayExchangePanel.instance.itemNum.text);
            HolidayExchangePanel.instance.exchangeGrid.GetComponentsInChildren<HolidayExchangePrefab>().Single().Exchange();
            Assert.True(client.Until(() => HolidayExchangePanel.instance.itemNum.text == "1", 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30007));
            JObject role = Role(client, "孙尚香");
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30200)["curNum"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30007)["curNum"]);
            Assert.Equal(1, (int)role["holidayinfo"].Single()["getTimes"]);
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
            Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.BeginningFundPanel).GoMyPanel();
            Assert.True(client.Until(() => BeginningFoudPanel.Instance != null && BeginningFoudPanel.Instance.IsShow(), 5), client.ToString());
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
            client.EnterCity("looked1", "张文远");
            SetRole(client, "张文远", r =>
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
            Assert.True(client.Until(() => RankingListPanel.Instance.infoGrid.GetComponentsInChildren<RankingListInfoPrefab>().Length == 2, 5), client.ToString());
            RankingListInfoPrefab first = RankingListPanel.Instance.infoGrid.GetComponentsInChildren<RankingListInfoPrefab>()[0];
            Assert.Equal("张文远", first.playerName.text);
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
            string talker = (string)JObject.Parse(File.ReadAllText(Path.Combine(client.Root, "server", "accounts.json")))["talker1"]["userID"];
            client.Boot();
            client.EnterCity("reader1", "张翼德");
            client.Do("click MainWindow.ShowChatPanel");
            Assert.True(client.Until(() => ChatPanel.Instance.IsShow(), 5), client.ToString());
            // the first player, on another device, says a line in the world channel
            using (ClientWebSocket other = new ClientWebSocket())
            {
                other.ConnectAsync(new Uri("ws://127.0.0.1:" + client.Port + "/chat?userID=" + talker), CancellationToken.None).Wait();
                byte[] line = Encoding.UTF8.GetBytes("{\"type\":\"BroadcastMsg\",\"data\":{\"type\":0,\"info\":\"来战\"}}");
                other.SendAsync(new ArraySegment<byte>(line), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                Assert.True(client.Until(() => ChatNetwork.Instance.talkList.Count == 1, 5), client.ToString());
            }
            client.Frames(2);
            ChatCellPrefab cell = ChatPanel.Instance.GetComponentsInChildren<ChatCellPrefab>().Single(c => c.otherName.text == "关云长");
            cell.ShowBnList();
            Assert.True(client.Until(() => ChatBnListPanel.Instance != null && ChatBnListPanel.Instance.IsShow(), 5), client.ToString());
            Assert.True(ChatBnListPanel.Instance.bnMakeFriend.activeSelf);
            client.Do("click ChatBnListPanel.ShowCards");
            Assert.True(client.Until(() => OthersEquipPanel.instance != null && OthersEquipPanel.instance.IsShow(), 5), client.ToString());
            Assert.Equal("关云长", OthersEquipPanel.instance.nameLabel.text);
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
            Assert.StartsWith("每天可挑战一骑当千", RuleTextPanel.Instance.textLabel.text);
            NoExceptions();
        }
    }
}
