using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Shops and the economy from the city: energy and silver notes bought, the point shops, the money tree, the lucky draw.
public class ShopTests
{
    // a new role given what the job needs (every tutorial step done), then a new login brings it
    internal static Client City(string user, Action<JObject> change)
    {
        Client client = new Client();
        client.Boot();
        client.EnterCity(user, "商人" + user);
        JObject role = client.Role();
        // past the feature guides: every step seen, the guide at its end (its window would stand over the shops)
        role["guideinfo"] = new JArray(Enum.GetValues(typeof(GuideStep)).Cast<int>().Distinct());
        role["newPlayerGuide"] = (int)GuideStep.Step_End;
        change(role);
        Client.WriteWhole(client.RoleFile(), role.ToString());
        client.LoginToCity();
        return client;
    }

    internal static void AssertNoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n====\n", Engine.Exceptions.Select(e => string.Join("\n", e.ToString().Split('\n').Take(4))).Distinct()));
    }

    // a cell of the welfare hub's group that `opener` shows
    internal static void OpenBoon(Client client, string opener, BOONACTIVETYPE type)
    {
        client.Do("click " + opener);
        Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
        Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == type).GoMyPanel();
    }

    // gold spent (here on energy) counts toward the spending rebates; the day's first row (50 spent today) and the
    // event's (300 spent) are taken once
    [Fact]
    public void SpendingRebate_GoldSpentCounted_RowTakenOnce()
    {
        using (Client client = City("spend1", r => { r["gold"] = 30; r["costgoldaccumulateawardfinishflag"] = 290; r["costgolddailyawardfinishflag"] = 40; }))
        {
            client.Do("click TopPanel.GoBuyTLMakesurePanel");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.GOLD == 10, 5), client.ToString());
            Assert.Equal(310, (int)client.Role()["costgoldaccumulateawardfinishflag"]);
            // the welfare hub has no cell for them: their windows open by their ShowPanel methods; the day's dates come at login
            client.LoginToCity();
            client.Do("click ShowPanel.ShowCostGoldDailyAwardPanel");
            CostGoldDailyAwardCellPrefab day = null;
            Assert.True(client.Until(() => (day = Array.Find(UnityEngine.Object.FindObjectsOfType<CostGoldDailyAwardCellPrefab>(), c => c.getBN.activeInHierarchy)) != null, 5), client.ToString());
            day.clickGetBN();
            Assert.True(client.Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<CostGoldDailyAwardCellPrefab>(), c => c.haveGetPic.activeInHierarchy), 5), client.ToString());
            Assert.Equal(1, (int)client.Role()["costgolddailyawardgetflag"]);
            client.Do("click ShowPanel.ShowCostGoldAccumulateAwardPanel");
            CostGoldAccumulateAwardCellPrefab row = null;
            Assert.True(client.Until(() => (row = Array.Find(UnityEngine.Object.FindObjectsOfType<CostGoldAccumulateAwardCellPrefab>(), c => c.getBN.activeInHierarchy)) != null, 5), client.ToString());
            int money = Player.Instance.MONEY, stones = Player.Instance.GetItemNumByExcelID(30003);
            row.clickGetBN();
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 10000 && Player.Instance.GetItemNumByExcelID(30003) == stones + 10, 5), client.ToString());
            JObject role = client.Role();
            Assert.Equal(money + 10000, (int)role["money"]);
            Assert.Equal(1, (int)role["costgoldaccumulateawardgetflag"]);
            client.LoginToCity();
            client.Do("click ShowPanel.ShowCostGoldAccumulateAwardPanel");
            Assert.True(client.Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<CostGoldAccumulateAwardCellPrefab>(), c => c.haveGetPic.activeInHierarchy), 5), client.ToString());
            AssertNoExceptions();
        }
    }

    [Fact]
    public void Energy_And_SilverNotes_BoughtForGold_TooLittleRefused()
    {
        using (Client client = City("shop1", r => { r["gold"] = 30; r["silvernote"] = 250; }))
        {
            int energy = Player.Instance.Energy;
            // energy: the first purchase of the day costs VIPCostData row energy's first tier (20 gold)
            client.Do("click TopPanel.GoBuyTLMakesurePanel");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.GOLD == 10, 5), client.ToString());
            Assert.Equal(energy + 20, Player.Instance.Energy);
            Assert.True(client.Until(() => TopPanel.Instance.GetComponent<PlayerInfo>().goldLabel[0].text == "10", 5), client.ToString());
            // the second costs 40: too little gold, the pay window instead
            client.Do("click TopPanel.GoBuyTLMakesurePanel");
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click GoToPayPanel.Hide");

            // the top bar's silver button: its silver-note tab lists the PayData type-2 rows, bought with money (unpaid)
            client.Do("click TopPanel.ShowSilverPayPanel");
            Assert.True(client.Until(() => MoneyExchangePanel.Instance.IsShow(), 5), client.ToString());
            MoneyExchangePrefab[] notes = MoneyExchangePanel.Instance.infoGrid.GetComponentsInChildren<MoneyExchangePrefab>();
            Assert.Equal(2, notes.Length);
            notes[0].OnExchange();
            client.Frames(30);
            Assert.Equal(250, Player.Instance.SILVER);
            // its exchange tab: the type-3 row; the window and the top bar show the new notes and gold at once
            client.Do("click MoneyExchangePanel.GoExchagePanel");
            Assert.Single(MoneyExchangePanel.Instance.infoGrid.GetComponentsInChildren<MoneyExchangePrefab>()).StartExchange();
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => MoneyExchangePanel.Instance.nowSilver.text == "150", 5), client.ToString());
            Assert.True(client.Until(() => TopPanel.Instance.GetComponent<PlayerInfo>().goldLabel[0].text == "20", 5), client.ToString());
            client.Do("click MoneyExchangePanel.Hide");

            // the top bar's gold button: the pay group's gold and month-card pages each say what they sell (no bare id)
            OpenBoon(client, "TopPanel.ShowJadePayPanel", BOONACTIVETYPE.MoneyBuyGoldPanel);
            Assert.True(client.Until(() => MoneyBuyGoldPanel.Instance != null && MoneyBuyGoldPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("充值获得元宝", MoneyBuyGoldPanel.Instance.wordLabel.text);
            Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.MoneyBuyMCardPanel).GoMyPanel();
            Assert.Equal("购买月卡，每日领取元宝", MoneyBuyGoldPanel.Instance.wordLabel.text);
            // silver notes: the pay group's silver window lists the PayData type-3 row (100 notes: 10 gold)
            OpenBoon(client, "TopPanel.ShowJadePayPanel", BOONACTIVETYPE.SilverBuyGoldPanel);
            MoneyExchangePrefab row = Assert.Single(MoneyBuyGoldPanel.Instance.infoGrid.GetComponentsInChildren<MoneyExchangePrefab>());
            Assert.Equal("100", row.needSilver.text);
            row.StartExchange();
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.GOLD == 30, 5), client.ToString());
            Assert.Equal(50, Player.Instance.SILVER);
            // 50 notes are too few: the client's notice, nothing sent
            row.StartExchange();
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            client.Frames(10);
            Assert.Equal("银票不足!", NoticePanel.Instance.label.text);
            Assert.Equal(50, Player.Instance.SILVER);
            AssertNoExceptions();

            JObject role = client.Role();
            Assert.Equal(30, (int)role["gold"]);
            Assert.Equal(50, (int)role["silvernote"]);
            Assert.Equal(energy + 20, (int)role["energy"]);
        }
    }

    [Fact]
    public void MoneyTree_FreeAndPaidShakes_LevelUp_TooLittleGoldRefused()
    {
        using (Client client = City("shop2", r => { r["gold"] = 115; r["level"] = 10; }))
        {
            int money = Player.Instance.MONEY;
            OpenBoon(client, "MainWindow.ShowBoonActivePanel", BOONACTIVETYPE.SakeMoneyTreePanel);
            Assert.True(client.Until(() => ShakeMoneyPanel.Instance != null && ShakeMoneyPanel.Instance.IsShow(), 5), client.ToString());
            // three free shakes a day, then one for 10 gold (VIPCostData row shakemoney); each 1000 money at tree level 1
            for (int i = 1; i <= 4; i++)
            {
                client.Do("click ShakeMoneyPanel.StartShake");
                // the paid shake tapped twice before its reply: one shake sent, one charged
                if (i == 4)
                    client.Do("click ShakeMoneyPanel.StartShake");
                Assert.True(client.Until(() => Player.Instance.MONEY == money + 1000 * i, 5), i + " " + client);
            }
            client.Frames(15);
            Assert.Equal(money + 4000, Player.Instance.MONEY);
            Assert.Equal(105, Player.Instance.GOLD);
            // the tree's next level (role level 10, 100 gold): 2000 money a shake
            client.Do("click ShakeMoneyPanel.ShakeMoneyLevelUp");
            client.Do("click ShakeMoneyPanel.StartShakeMoneyLevelUp");
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.shakemoneylevel == 2, 5), client.ToString());
            Assert.Equal(5, Player.Instance.GOLD);
            // the next paid shake costs 20: too little gold, the pay window instead
            client.Do("click ShakeMoneyPanel.StartShake");
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            client.Frames(60);
            AssertNoExceptions();

            JObject role = client.Role();
            Assert.Equal(money + 4000, (int)role["money"]);
            Assert.Equal(5, (int)role["gold"]);
            Assert.Equal(2, (int)role["shakemoneylevel"]);
        }
    }

    [Fact]
    public void LuckyDraw_FreeAndPaidDraws_PointsExchanged_TooLittleRefused()
    {
        using (Client client = City("shop3", r =>
        {
            r["gold"] = 550;
            r["mainProgerss"] = 4;
            r["items"] = new JArray(new JObject { ["id"] = 30005, ["mongodbID"] = "drawtoken0000000000000001", ["curNum"] = 2, ["panelPos"] = -1 });
        }))
        {
            client.Do("click MainWindow.ShowLuckyDraw");
            Assert.True(client.Until(() => LuckyDrawPanel.Instance != null && LuckyDrawPanel.Instance.IsShow(), 5), client.ToString());
            // the gold draw: free first (goldluckyfreecount), then for one draw token (goldluckydraw_consumeItem 30005, whose count the result window shows); 10 points each
            client.Do("click LuckyDrawPanel.OnGoldLuckyDraw");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 10 && LuckyDrawResultPanel.Instance != null && LuckyDrawResultPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click LuckyDrawPanel.OnGoldLuckyDraw");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 20, 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30005));
            Assert.True(client.Until(() => LuckyDrawResultPanel.Instance.itemNum.text == "1", 5), client.ToString());
            // the jewel draw: free once a day, then 50 gold; 20 points each
            client.Do("click LuckyDrawPanel.OnDiamondLuckyDraw");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 40, 5), client.ToString());
            Assert.Equal(550, Player.Instance.GOLD);
            client.Do("click LuckyDrawPanel.OnDiamondLuckyDraw");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 60 && Player.Instance.GOLD == 500, 5), client.ToString());
            // the points buy the exchange's first row (LuckyDrawPointExchange: equipment 101001 for 50); 10 left buy nothing
            client.Do("click LuckyDrawPanel.OpenLuckyDrawExchangePanel");
            Assert.True(client.Until(() => LuckyDrawExchangePanel.Instance != null && LuckyDrawExchangePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click LuckyDrawExchangePanel.OnExchange");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 10, 5), client.ToString());
            Assert.Equal("10", LuckyDrawExchangePanel.Instance.pointNum.text);
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(101001));
            client.Do("click LuckyDrawExchangePanel.OnExchange");
            client.Frames(30);
            Assert.Equal("抽奖点不足", NoticePanel.Instance.label.text);
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(101001));
            // the ten draws for 450 gold and 200 points: the result window's 12 places each show an award of the bag (DropBagData 102)
            int[] drops = { 30003, 30007, 30142, 30143, 30068 };
            int had = drops.Sum(Player.Instance.GetItemNumByExcelID);
            client.Do("click MainMenuPanel.ShowMain");
            client.Do("click MainWindow.ShowLuckyDraw");
            client.Do("click LuckyDrawPanel.OnTenLuckyDraw");
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 210 && Player.Instance.GOLD == 50, 5), client.ToString());
            LuckyDrawItemPrefab[] cells = LuckyDrawResultPanel.Instance.tenResultGrid.GetComponentsInChildren<LuckyDrawItemPrefab>(true);
            Assert.Equal(12, cells.Count(c => c.myItem != null));
            Assert.Equal(drops.Sum(Player.Instance.GetItemNumByExcelID) - had, cells.Sum(c => c.myNum));
            // again: too little gold, the pay window instead
            client.Do("click LuckyDrawResultPanel.OnLuckyDrawAgain");
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            AssertNoExceptions();

            JObject role = client.Role();
            Assert.Equal(50, (int)role["gold"]);
            Assert.Equal(210, (int)role["luckydrawPoint"]);
            Assert.Single(role["items"], i => (int)i["id"] == 101001);
            Assert.Equal(1, (int)role["goldLuckyDraw"]["freeCount"]);
            // the draws' awards (DropBagData 101 and 102), kept in the role's bag as on screen
            JToken[] got = role["items"].Where(i => drops.Contains((int)i["id"])).ToArray();
            Assert.True(got.Length >= 2, role["items"].ToString());
            foreach (JToken item in got)
                Assert.Equal((int)item["curNum"], Player.Instance.GetItemNumByExcelID((int)item["id"]));
        }
    }

    [Fact]
    public void WanderShop_GoodsBoughtForPointsAndMoney_Refreshed_TooLittleGoldRefused()
    {
        using (Client client = City("shop4", r => { r["gold"] = 40; r["money"] = 30; r["luckydrawPoint"] = 1500; }))
        {
            client.Do("click MainWindow.ShowBoonShopPanel");
            Assert.True(client.Until(() => WanderShopPanel.Instance != null && WanderShopPanel.Instance.IsShow()
                && WanderShopPanel.Instance.infoGrid.GetComponentsInChildren<WanderShopCellPrefab>().Length == 6, 5), client.ToString());
            WanderShopCellPrefab[] cells = WanderShopPanel.Instance.infoGrid.GetComponentsInChildren<WanderShopCellPrefab>();
            // the table's six goods, among them five of 30003 for 1000 lucky-draw points and one 100101 for 20 money
            cells.Single(c => c.coinCoin.activeSelf).BuyGoods();
            Assert.True(client.Until(() => Player.Instance.LuckyDrawPoint == 500, 5), client.ToString());
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30003));
            client.Do("click GetAwardPanel.Hide");
            cells.Single(c => c.coinMoney.activeSelf).BuyGoods();
            Assert.True(client.Until(() => Player.Instance.MONEY == 10, 5), client.ToString());
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(100101));
            Assert.Equal(2, cells.Count(c => c.haveBuyBN.activeSelf));
            // a refresh (VIPAward.wandershop a day) for 20 gold: the goods are for sale again
            client.Do("click WanderShopPanel.SendRefreshMsg");
            Assert.True(client.Until(() => Player.Instance.GOLD == 20, 5), client.ToString());
            Assert.True(client.Until(() => cells.All(c => !c.haveBuyBN.activeSelf), 5), client.ToString());
            // 20 gold are too little for the goods priced in gold (30 to 60): the pay window instead
            cells.First(c => c.coinGold.activeSelf).BuyGoods();
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            AssertNoExceptions();

            JObject role = client.Role();
            Assert.Equal(20, (int)role["gold"]);
            Assert.Equal(10, (int)role["money"]);
            Assert.Equal(500, (int)role["luckydrawPoint"]);
            Assert.Contains(role["items"], i => (int)i["id"] == 30003 && (int)i["curNum"] == 5);
            Assert.All(role["wanderShop"], g => Assert.Equal(0, (int)g["buyflag"]));
        }
    }

    // the lunch (the server's and the client's clocks put at 12:30 today) for GameConfig.eat_add_energy energy, once: the
    // client's check and the server refuse a second meal, the server one outside the meal hours
    [Fact]
    public void Buns_LunchEatenForEnergy_SecondMealAndOutsideHoursRefused()
    {
        DateTime lunch = DateTime.UtcNow.Date.AddHours(12.5);
        GameServer.mealClock = () => lunch;
        try
        {
            using (Client client = City("bun1", r => { }))
            {
                ServersTimeManage.Instance.UpdateServersTime(new DateTimeOffset(lunch).ToUnixTimeSeconds(), 1);
                int energy = Player.Instance.Energy;
                OpenBoon(client, "MainWindow.ShowBoonActivePanel", BOONACTIVETYPE.EatFoodPanel);
                Assert.True(client.Until(() => EatToAddEnergyPanel.Instance != null && EatToAddEnergyPanel.Instance.IsShow() && EatToAddEnergyPanel.Instance.eatBN.activeSelf, 5), client.ToString());
                client.Do("click EatToAddEnergyPanel.FinishEat");
                Assert.True(client.Until(() => Player.Instance.Energy == energy + 60 && !EatToAddEnergyPanel.Instance.eatBN.activeSelf, 5), client.ToString());
                Assert.Equal("60", EatToAddEnergyPanel.Instance.getEnergy[0].text);
                Assert.True(client.Until(() => TopPanel.Instance.GetComponent<PlayerInfo>().energyLabel[0].text.StartsWith((energy + 60).ToString()), 5), client.ToString());
                Assert.Equal(energy + 60, (int)client.Role()["energy"]);
                Assert.Equal(1, (int)client.Role()["eatbunsflag"]);
                client.Do("click EatToAddEnergyPanel.FinishEat");
                Assert.Contains("已经领取过了", client.Do("list"));
                client.Do("click EatToAddEnergyPanel.SendEatBunsMsg");
                Assert.True(client.Until(() => client.Do("list").Contains("现在不是吃鸡腿的时间"), 5), client.ToString());
                GameServer.mealClock = () => lunch.AddHours(3);
                Player.Instance.PLAYERSAVEINFO.eatbunsflag = 0;
                client.Do("click EatToAddEnergyPanel.SendEatBunsMsg");
                client.Frames(30);
                Assert.Equal(energy + 60, Player.Instance.Energy);
                Assert.Equal(energy + 60, (int)client.Role()["energy"]);
                AssertNoExceptions();
            }
        }
        finally
        {
            GameServer.mealClock = () => DateTime.UtcNow;
        }
    }

    // the weapon-contest shop: six goods for war contribution; the cheapest bought (the contribution taken, the goods in
    // the bag), bought again or one past the contribution left refused; a refresh for 20 gold draws the goods again
    [Fact]
    public void WarShop_GoodsBoughtForContribution_Refreshed_AgainOrTooLittleRefused()
    {
        using (Client client = City("war1", r => { r["warcontribution"] = 160; r["gold"] = 20; }))
        {
            // (the shop group's hub builds no cell for this shop: the window that the cell would open)
            client.Do("click MainWindow.ShowVieWeaponShopPanel");
            client.Do("click ShowPanel.ShowVieWeaponShopPanel");
            Assert.True(client.Until(() => VieWeaponShopPanel.Instance != null && VieWeaponShopPanel.Instance.IsShow()
                && UnityEngine.Object.FindObjectsOfType<VieWeaponShopPrefab>().Length == 6, 5), client.ToString());
            JArray goods = new JArray(client.Role()["warShop"].OrderBy(g => (int)g["id"]));
            JToken cheap = goods.OrderBy(g => (int)g["castNum"]).First(), dear = goods.OrderBy(g => (int)g["castNum"]).Last();
            int bagged = (int)(client.Role()["items"].FirstOrDefault(i => (int)i["id"] == (int)cheap["itemId"])?["curNum"] ?? 0);
            client.Do("click VieWeaponShopCell#" + (goods.IndexOf(cheap) + 1) + ".BuyGoods");
            int left = 160 - (int)cheap["castNum"];
            Assert.True(client.Until(() => VieWeaponShopPanel.Instance.coinNum.text == left.ToString(), 5), client.ToString());
            JObject role = client.Role();
            Assert.Equal(left, (int)role["warcontribution"]);
            Assert.Equal(bagged + (int)cheap["itemNum"], (int)role["items"].First(i => (int)i["id"] == (int)cheap["itemId"])["curNum"]);
            Assert.Equal(bagged + (int)cheap["itemNum"], Player.Instance.GetItemNumByExcelID((int)cheap["itemId"]));
            client.Do("click VieWeaponShopCell#" + (goods.IndexOf(cheap) + 1) + ".BuyGoods");
            Assert.True(client.Until(() => client.Do("list").Contains("已经购买过了"), 5), client.ToString());
            client.Do("click VieWeaponShopCell#" + (goods.IndexOf(dear) + 1) + ".BuyGoods");
            Assert.Contains("战功不足", client.Do("list"));
            Assert.Equal(left, (int)client.Role()["warcontribution"]);
            client.Do("click VieWeaponShopPanel.SendRefreshMsg");
            Assert.True(client.Until(() => Player.Instance.GOLD == 0, 5), client.ToString());
            role = client.Role();
            Assert.Equal(0, (int)role["gold"]);
            Assert.All(role["warShop"], g => Assert.Equal(0, (int)g["buyflag"]));
            AssertNoExceptions();
        }
    }
}
