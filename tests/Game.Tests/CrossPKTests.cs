using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The cross-server 3v3 (KOF) from the city: the match the server makes, the three duels fought out in Scene_3V3, the
// result and back to the city, the fight and the points kept.
public class CrossPKTests
{
    // a new role (none: the one there) raised to level 10 with 100 gold, in the city on a contest day (GameConfig multiserver_kof_begin_day 1
    // to end_day 7: Monday to Saturday): the client's clock is put at the next Wednesday noon
    internal static void EnterOnContestDay(Client client, string user)
    {
        if (user != null)
        {
            client.Boot();
            client.EnterCity(user, "魏文长");
            string file = client.RoleFile();
            JObject role = client.Role();
            role["level"] = 10;
            role["gold"] = 100;
            Client.WriteWhole(file, role.ToString());
        }
        client.LoginToCity();
        DateTime today = DateTime.UtcNow.Date;
        DateTime wednesday = today.AddDays(((int)DayOfWeek.Wednesday - (int)today.DayOfWeek + 7) % 7).AddHours(12);
        ServersTimeManage.Instance.UpdateServersTime(new DateTimeOffset(wednesday).ToUnixTimeSeconds(), 1);
    }

    [Fact]
    public void City_CrossPK_MatchFoughtOut_FightAndPointsKept()
    {
        using (Client client = new Client())
        {
            EnterOnContestDay(client, "kof1");
            client.Do("click MainWindow.ShowCrossPKPanel");
            Assert.True(client.Until(() => MainMenuPanel.Instance.panelType == PANELTYPE.CrossPKPanel && CrossPkPanel.instance.leftTimes.text == "5", 5), client.ToString());
            // the match: the player and two robots against three robots; the enter button comes when all six are shown
            client.Do("click CrossPkPanel.StartPK");
            Assert.True(client.Until(() => CrossPkPanel.instance.enterBattleSceneBN.activeSelf, 10), client.ToString());
            Assert.Equal(3, CrossPKManage.instance.myTeam.Count);
            Assert.Equal(3, CrossPKManage.instance.otherTeam.Count);
            client.Do("click CrossPkPanel.EnterScene");
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_3V3" && JjcBattlePanel.instance != null && JjcBattlePanel.instance.IsShow(), 10), client.ToString());
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            int won = CrossPKController.instance.isVictory;
            // the team's kills first, then what was won, then the city
            client.Do("click JjcResultPanel.GoCapital");
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // the server kept the fight (one of the day's five) and paid the points: the next login shows them
            JObject role = client.Role();
            Assert.True((int)role["kofPoint"] >= (won == 1 ? 30 : 10));
            EnterOnContestDay(client, null);
            Assert.Equal((int)role["kofPoint"], Player.Instance.KofPoint);
            client.Do("click MainWindow.ShowCrossPKPanel");
            Assert.True(client.Until(() => MainMenuPanel.Instance.panelType == PANELTYPE.CrossPKPanel && CrossPkPanel.instance.leftTimes.text == "4", 5), client.ToString());
            Assert.Equal((int)role["kofScore"], Player.Instance.MyJiFen);
            Assert.Equal(1, Player.Instance.MyRank);
            // the contest's board: the role first, with its score
            client.Do("click CrossPkPanel.ShowRankingPanel");
            Assert.True(client.Until(() => UnityEngine.Object.FindObjectsOfType<CrossPKRankingInfoPrefab>().Any(c => c.gameObject.activeInHierarchy && c.playerName.text == (string)role["name"]), 5), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void CrossPK_KofPointsSpentInTheShop_ItemKept()
    {
        using (Client client = new Client())
        {
            EnterOnContestDay(client, "kof2");
            string file = client.RoleFile();
            JObject saved = client.Role();
            saved["kofPoint"] = 100;
            Client.WriteWhole(file, saved.ToString());
            EnterOnContestDay(client, null);
            client.Do("click MainWindow.ShowCrossPKPanel");
            Assert.True(client.Until(() => MainMenuPanel.Instance.panelType == PANELTYPE.CrossPKPanel && CrossPkPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click CrossPkPanel.ShowExchanegPanel");
            Assert.True(client.Until(() => MainMenuPanel.Instance.panelType == PANELTYPE.CrossPKExchangePanel && CrossPKExchangePanel.instance.pointNum.text == "100", 5), client.ToString());
            // the shop's rows (MultiserverKofShopData 1: item 30142 for 20 points, five a day; 2: 30143 for 30), one of each bought
            CrossPKExchangePrefab[] rows = CrossPKExchangePanel.instance.itemGrid.GetComponentsInChildren<CrossPKExchangePrefab>();
            Assert.Equal(2, rows.Length);
            rows[0].Exchange();
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.KofPoint == 80, 5), client.ToString());
            Assert.Equal("80", CrossPKExchangePanel.instance.pointNum.text);
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30142));
            rows[1].Exchange();
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.KofPoint == 50, 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30143));
            JObject role = client.Role();
            Assert.Equal(50, (int)role["kofPoint"]);
            Assert.Equal(1, (int)((JArray)role["items"]).Single(i => (int)i["id"] == 30142)["curNum"]);
            Assert.Equal(1, (int)((JArray)role["items"]).Single(i => (int)i["id"] == 30143)["curNum"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void CrossPK_NoFightLeft_OneBought()
    {
        using (Client client = new Client())
        {
            // the day's five fights done
            EnterOnContestDay(client, "kof3");
            string file = client.RoleFile();
            JObject saved = client.Role();
            saved["dailyLimitList"] = new JArray(new JObject { ["behaviorName"] = "multiserverKofNum", ["time"] = 5, ["award"] = 0 });
            Client.WriteWhole(file, saved.ToString());
            EnterOnContestDay(client, null);
            client.Do("click MainWindow.ShowCrossPKPanel");
            Assert.True(client.Until(() => MainMenuPanel.Instance.panelType == PANELTYPE.CrossPKPanel && CrossPkPanel.instance.leftTimes.text == "0", 5), client.ToString());
            // a match asks to buy a fight first: VIPCostData crossPK's first price (10 gold)
            client.Do("click CrossPkPanel.StartPK");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => CrossPkPanel.instance.leftTimes.text == "1", 5), client.ToString());
            Assert.Equal(90, Player.Instance.GOLD);
            JObject role = client.Role();
            Assert.Equal(90, (int)role["gold"]);
            Assert.Equal(1, (int)((JArray)role["dailyLimitList"]).Single(l => (string)l["behaviorName"] == "multiserverKofBuyNum")["time"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
