using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The city's timed fights: plundering grain (and revenge on a plunderer) in the grain event, hunting the wealth-god boss.
public class GrainTests
{
    // the event windows of GameConfig (whole hours of the server's day) put around the hour of the run
    // false when the grain event's window can't hold this hour (the panel builds its end as an hour of the same day)
    static bool OpenWindows(Client client)
    {
        string file = Path.Combine(client.Assets, "Tables", "GameConfig.json");
        JObject config = JObject.Parse(File.ReadAllText(file));
        int hour = DateTime.UtcNow.Hour;
        config["transportationfood_day"] = 127;
        config["transportationfood_begintime"] = Math.Min(hour, 22);
        config["transportationfood_time"] = 1;
        config["bosshunting_day"] = 127;
        config["bosshunting_begintime"] = hour;
        config["bosshunting_time"] = 1;
        Client.WriteWhole(file, config.ToString());
        return hour < 23;
    }

    // the first transport on a grain map (the plunder map or the revenge map): its fight, won, and back to the map in the city
    static void FightFirstCell(Client client, Func<UIScrollView> map)
    {
        GrabGrainCellPrefab cell = null;
        Assert.True(client.Until(() => map() != null && (cell = map().GetComponentInChildren<GrabGrainCellPrefab>()) != null, 5), client.ToString());
        cell.StartGrabGrain();
        Assert.True(client.Until(() => Application.loadedLevelName == "Scene_GrabGrain" && SiegeBattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
        Assert.True(client.Until(() => SiegeResultPanel.instance != null && SiegeResultPanel.instance.IsShow(), 60), client.ToString());
        Assert.True(SiegeResultPanel.instance.winObj.activeSelf);
        client.Do("click SiegeResultPanel.Hide");
        Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow(), 10), client.ToString());
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    // before the day's event: the login brought the role's grain, the grain map opens, the revenge map opens on the role's
    // grain with its records' ages, buying plunders offers its VIP price
    [Fact]
    public void City_GrabGrainBeforeTheEvent_MapRevengeMapAndPurchaseOpen()
    {
        using (Client client = new Client())
        {
            int hour = DateTime.UtcNow.Hour;
            if (hour >= 22)
                return;
            string file = Path.Combine(client.Assets, "Tables", "GameConfig.json");
            JObject config = JObject.Parse(File.ReadAllText(file));
            config["transportationfood_day"] = 127;
            config["transportationfood_begintime"] = hour + 1;
            config["transportationfood_time"] = 1;
            Client.WriteWhole(file, config.ToString());
            client.Boot();
            client.EnterCity("early1", "早来人");
            // and a plunder of its grain an hour and a half ago in its records
            client.SetRole("早来人", r => { r["gold"] = 50; r["plunderNoticeList"] = new JArray(new JObject { ["noticeType"] = 3, ["userName"] = "劫粮人", ["contentInt"] = 100, ["noticeTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5400 }); });
            Assert.True(client.Until(() => Player.Instance.PPTL.myGrainInfo != null, 5), client.ToString());
            client.Do("click MainWindow.ShowGrabGrainPanel");
            Assert.True(client.Until(() => GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click GrabGrainPanel.AddGrabTimes");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.CanelPanel");
            client.Do("click GrabGrainPanel.ShowRevengePanel");
            Assert.True(client.Until(() => GrabGrainRevengePanel.Instance != null && GrabGrainRevengePanel.Instance.IsShow(), 5), client.ToString());
            Assert.Contains(string.Format(DataTableManager.Instance.GetTxtDataByID(81327), 1), GrabGrainRevengePanel.Instance.recordLabel.text);
            client.Frames(30);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void City_GrabGrain_FightTransportOwner_GrainTaken()
    {
        using (Client client = new Client())
        {
            if (!OpenWindows(client))
                return;
            client.Boot();
            client.EnterCity("carter1", "运粮人");
            client.Boot();
            client.EnterCity("raider1", "劫粮人");
            client.Do("click MainWindow.ShowGrabGrainPanel");
            FightFirstCell(client, () => GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow() ? GrabGrainPanel.Instance.infoView : null);

            // the server moved the grain: the carter's save names the raider and the grain taken, the raider's day counts a plunder
            JObject carter = client.Role("运粮人"), raider = client.Role("劫粮人");
            JObject grain = (JObject)client.Saved("transportationfood.json");
            JObject notice = (JObject)carter["plunderNoticeList"][0];
            Assert.Equal("劫粮人", (string)notice["userName"]);
            Assert.True((int)notice["contentInt"] > 0);
            // safe grain comes only from plunder: half of what was taken
            Assert.Equal((int)((int)notice["contentInt"] * 0.5f), (int)grain[(string)raider["mongodbID"]]["constfoodnum"]);
            Assert.Equal(Player.Instance.PPTL.myGrainInfo.constfoodnum, (int)grain[(string)raider["mongodbID"]]["constfoodnum"]);
            Assert.Equal(1, (int)((JArray)raider["dailyLimitList"]).First(l => (string)l["behaviorName"] == "transportationfoodplunder")["time"]);
        }
    }

    [Fact]
    public void City_GrabGrainRevenge_FightPlunderer_RecordCleared()
    {
        using (Client client = new Client())
        {
            if (!OpenWindows(client))
                return;
            client.Boot();
            client.EnterCity("carter2", "复仇人");
            client.Boot();
            client.EnterCity("raider2", "抢粮贼");
            client.Do("click MainWindow.ShowGrabGrainPanel");
            FightFirstCell(client, () => GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow() ? GrabGrainPanel.Instance.infoView : null);

            // the carter logs in (the login screen remembers the last account), sees who robbed it and fights back
            PlayerPrefs.SetString("LastUserName", "carter2");
            client.LoginToCity();
            Assert.Equal("复仇人", Player.Instance.PLAYERSAVEINFO.name);
            Assert.Single(Player.Instance.PLAYERSAVEINFO.plunderNoticeList);
            client.Do("click MainWindow.ShowGrabGrainPanel");
            Assert.True(client.Until(() => GrabGrainPanel.Instance.IsShow() && Player.Instance.PPTL.myGrainInfo != null, 5), client.ToString());
            client.Frames(30);
            client.Do("click GrabGrainPanel.ShowRevengePanel");
            FightFirstCell(client, () => GrabGrainRevengePanel.Instance != null && GrabGrainRevengePanel.Instance.IsShow() && Player.Instance.PPTL.enemyList != null && Player.Instance.PPTL.enemyList.Count > 0
                ? GrabGrainRevengePanel.Instance.infoView : null);

            // taken back: the carter has safe grain, the plunderer is off its list, its day counts a revenge
            JObject carter = client.Role("复仇人");
            JObject grain = (JObject)client.Saved("transportationfood.json")[(string)carter["mongodbID"]];
            Assert.True((int)grain["constfoodnum"] > 0);
            Assert.Empty((JArray)grain["enemies"]);
            Assert.Equal(1, (int)((JArray)carter["dailyLimitList"]).First(l => (string)l["behaviorName"] == "transportationfoodrevenge")["time"]);
            Assert.Equal(1, Player.Instance.GetdailyLimitTimes("transportationfoodrevenge"));
        }
    }

    [Fact]
    public void City_BossHunting_FightToTimeOver_DamageAndRenownSaved()
    {
        using (Client client = new Client())
        {
            OpenWindows(client);
            client.Boot();
            client.EnterCity("hunter1", "猎财神");
            client.Do("click MainWindow.ShowBossHuntingPanel");
            Assert.True(client.Until(() => BossHuntingPanel.Instance != null && BossHuntingPanel.Instance.IsShow() && Player.Instance.PPTL.BHPReply != null
                && BossHuntingPanel.Instance.HuntingTimes() > 0, 5), client.ToString());
            client.Frames(2);
            client.Do("click BossHuntingPanel.StartBossHunting");
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_WorldBoss_01" && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            // the boss stood at the level after the ones cleared; renown is all damage / bosshunting_pointfix, added as bounty money
            int cleared = Player.Instance.PPTL.BHPReply.levelmax;
            long damage = BossHuntingManage.instance.costhp;
            for (int level = 1; level <= cleared; level++)
                damage += DataTableManager.Instance.GetBossHuntedDataByID(level).bossHP;
            Assert.True(damage > 0, client.ToString());
            Assert.Equal(damage / GameConfigManager.gameConfig.bosshunting_pointfix, Player.Instance.BountyMoney);
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && BossHuntingPanel.Instance != null && BossHuntingPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            JObject role = client.Role("猎财神");
            JObject hunt = (JObject)client.Saved("bosshunting.json")[(string)role["mongodbID"]];
            Assert.Equal(cleared, (int)hunt["levelmax"]);
            Assert.Equal(BossHuntingManage.instance.costhp, (long)hunt["costhp"]);
            Assert.Equal(Player.Instance.BountyMoney, (int)role["bountyMoney"]);
            Assert.Equal(1, (int)((JArray)role["dailyLimitList"]).First(l => (string)l["behaviorName"] == "dailyBossHunting")["time"]);

            // the renown reached takes its award (BossHuntingData row 1: renown 1, 1000 money), once
            int money = Player.Instance.MONEY;
            Assert.True(client.Until(() => Player.Instance.PPTL.BHPBossCostSum == damage, 5), client.ToString());
            client.Do("click BossHuntingPanel.ShowAward");
            BossHuntingAwardPrefab cell = null;
            Assert.True(client.Until(() => (cell = UnityEngine.Object.FindObjectsOfType<BossHuntingAwardPrefab>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.myId == 1)) != null && cell.getBN.activeSelf, 5), client.ToString());
            cell.SendGetAwardMsg();
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 1000, 5), client.ToString());
            Assert.Equal(money + 1000, (int)client.Role("猎财神")["money"]);
            Assert.Equal(new[] { 1 }, client.Saved("bosshunting.json")[(string)role["mongodbID"]]["pointaward"].Select(a => (int)a));
            BountyRankingPanel.Instance.SendGetBossAwardMessage(1, 1);
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(80248), 5), client.ToString());
            client.Do("click NoticePanel.ClickOK");
            // renown 2000 is out of reach
            BountyRankingPanel.Instance.SendGetBossAwardMessage(1, 2000);
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(80139), 5), client.ToString());
            Assert.Equal(money + 1000, (int)client.Role("猎财神")["money"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // one more hunt for gold: the first costs the boss row's first tier (VIPCostData 10), VIP 0 may buy one a day
    [Fact]
    public void BossHunting_BuyHunt_GoldTakenOnce()
    {
        using (Client client = new Client())
        {
            // the window opens at this hour; in the day's first hour no hour of the same day stands before it
            OpenWindows(client);
            if (DateTime.UtcNow.Hour == 0)
                return;
            client.Boot();
            client.EnterCity("hunter2", "买猎人");
            string file = client.RoleFile();
            JObject role = client.Role();
            role["gold"] = 100;
            Client.WriteWhole(file, role.ToString());
            client.LoginToCity();
            // the panel first opened before the hunt's hours: once they come, its hunts recover (the countdown runs)
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            ServersTimeManage.Instance.UpdateServersTime(now - 3600, ServersTimeManage.Instance.OpenServerDay);
            client.Do("click MainWindow.ShowBossHuntingPanel");
            // its reply, before the hours, sends the player on to the activity list
            Assert.True(client.Until(() => ActivityPanel.Instance != null && ActivityPanel.Instance.IsShow(), 5), client.ToString());
            ServersTimeManage.Instance.UpdateServersTime(now, ServersTimeManage.Instance.OpenServerDay);
            client.Do("click TopPanel.Return");
            Assert.True(client.Until(() => MainMenuPanel.Instance.IsShow() && !BossHuntingPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click MainWindow.ShowBossHuntingPanel");
            Assert.True(client.Until(() => BossHuntingPanel.Instance != null && BossHuntingPanel.Instance.IsShow() && Player.Instance.PPTL.BHPReply != null, 5), client.ToString());
            Assert.True(client.Until(() => BossHuntingPanel.Instance.timesRecover.text != "", 5), client.ToString());
            client.Do("click BossHuntingPanel.BuyHuntingTimes");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.GOLD == 90, 5), client.ToString());
            client.Do("click BossHuntingPanel.BuyHuntingTimes");
            client.Frames(10);
            Assert.Equal(90, Player.Instance.GOLD);
            Assert.Equal(1, (int)((JArray)client.Role()["dailyLimitList"]).First(l => (string)l["behaviorName"] == "dailyBuyBossHunting")["time"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
