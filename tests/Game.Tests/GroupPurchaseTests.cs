using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The group purchase from the city: its window open from today, goods bought for gold and coupons, the coupons a
// tier of the count of all roles' purchases returns, coupons bought for gold; the welfare shops' flash sale and
// discount packs.
public class GroupPurchaseTests
{
    [Fact]
    public void GroupPurchase_Bought_TierCouponsClaimed_CouponsBought_TooLittleGoldRefused()
    {
        using (Client client = ShopTests.City("group1", r => r["gold"] = 130))
        {
            // other roles have bought the first goods four times: this purchase is the fifth, which reaches the second tier
            Client.WriteWhole(Path.Combine(client.Root, "server", "grouppurchase.json"), new JObject
            {
                ["commodities"] = new JObject { ["1"] = new JObject { ["total"] = 4, ["buyers"] = new JObject { ["other"] = new JObject { ["buynum"] = 2, ["firstawardnum"] = 1, ["claimed"] = new JArray() } } } },
                ["exchanges"] = new JObject(),
            }.ToString());
            // the window is open (its dates are answered after the city shows): the city's head bar shows its button
            Assert.True(client.Until(() => Player.Instance.PPTL.GetMSPActiveState() == 1 && MainMenuPanel.Instance.GroupBuyBN.activeSelf, 5), client.ToString());
            client.Do("click MainWindow.ShowMultiServerPurchasePanel");
            MultiServerPurchasePanel panel = null;
            Assert.True(client.Until(() => (panel = MultiServerPurchasePanel.Instance) != null && panel.IsShow() && panel.newPriceLb.text == "100", 10), client.ToString());
            Assert.Equal("2", panel.leftBuyTimesLb.text);
            // 200 gold at half price, no coupons yet: 100 gold; 5 refining stones and 10 coupons back
            client.Do("click MultiServerPurchasePanel.StartBuy");
            Assert.True(client.Until(() => Player.Instance.GOLD == 30, 5), client.ToString());
            Assert.Equal(10, Player.Instance.GroupPruchaseCoupon);
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30004));
            Assert.Equal("1", panel.leftBuyTimesLb.text);
            Assert.Equal(0.25f, panel.buySlider.value);
            // the second tier's 20 coupons are owed, not the first's (reached before this role bought)
            Assert.False(panel.getAwardBN[0].activeSelf);
            Assert.True(panel.getAwardBN[1].activeSelf);
            client.Do("click MultiServerPurchasePanel.StartGetAward1");
            Assert.True(client.Until(() => Player.Instance.GroupPruchaseCoupon == 30, 5), client.ToString());
            Assert.Equal("30", panel.voucherLb.text);
            Assert.True(panel.haveGetFlag[1].activeSelf);
            // the next costs 100 less 20 coupons: 80 gold is more than the 30 left, the client's notice
            client.Do("click MultiServerPurchasePanel.StartBuy");
            Assert.True(ArmyTests.Noticed(client, 940), client.ToString());

            // coupons for gold, the rows newest first: 100 for 90 gold is too dear, 10 for 10 gold
            client.Do("click MultiServerPurchasePanel.StartShowBuyVoucherPanel");
            Assert.True(client.Until(() => ExchangeVoucherPanel.Instance != null && ExchangeVoucherPanel.Instance.IsShow(), 5), client.ToString());
            NoticePanel.Instance.Hide();
            client.Do("click ExchangeVoucherPrefab#1.StartExchange");
            Assert.True(ArmyTests.Noticed(client, 940), client.ToString());
            client.Do("click ExchangeVoucherPrefab#2.StartExchange");
            Assert.True(client.Until(() => Player.Instance.GroupPruchaseCoupon == 40, 5), client.ToString());
            Assert.Equal(20, Player.Instance.GOLD);
            Assert.Equal("40", ExchangeVoucherPanel.Instance.voucherNumLb.text);
            Assert.Contains("leftTimesLb = 999", client.Do("list"));
            ShopTests.AssertNoExceptions();

            JObject role = client.Role();
            Assert.Equal(20, (int)role["gold"]);
            Assert.Equal(40, (int)role["groupPruchaseCoupon"]);
            Assert.Equal(5, (int)role["items"].Single(i => (int)i["id"] == 30004)["curNum"]);
            JToken group = client.Saved("grouppurchase.json");
            Assert.Equal(5, (int)group["commodities"]["1"]["total"]);
            Assert.Equal(1, (int)group["exchanges"]["1"]["total"]);
        }
    }

    [Fact]
    public void FlashSale_OneItemOfAGroupBoughtForGold_PastTheLimitRefused()
    {
        using (Client client = ShopTests.City("sale1", r => r["gold"] = 200))
        {
            int money = Player.Instance.MONEY;
            Assert.True(client.Until(() => Player.Instance.HaveTreasureShopPanel, 5), client.ToString());
            ShopTests.OpenBoon(client, "MainWindow.ShowBoonShopPanel", BOONACTIVETYPE.TreasureShopPanel);
            Assert.True(client.Until(() => TreasureShopPanel.Instance != null && TreasureShopPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal(2, TreasureShopPanel.Instance.itemGrid.GetComponentsInChildren<TreasureShopSubPanel>().Length);
            // the first group (50 gold, twice a sale): one of its two items picked
            client.Do("click TreasureShopSubPanel#1.buyConsume");
            Assert.True(client.Until(() => TreasureShopBuyPanel.instance != null && TreasureShopBuyPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click TreasureShopBuyPanel.Click1");
            client.Do("click TreasureShopBuyPanel.Buy");
            Assert.True(client.Until(() => Player.Instance.GOLD == 150, 5), client.ToString());
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30004));
            // the second (100 gold, once): its one item, money
            client.Do("click TreasureShopSubPanel#2.buyConsume");
            Assert.True(client.Until(() => Player.Instance.GOLD == 50, 5), client.ToString());
            Assert.Equal(money + 50000, Player.Instance.MONEY);
            Assert.Contains("限购0/1", client.Do("list"));
            client.Do("click TreasureShopSubPanel#2.buyConsume");
            Assert.True(ArmyTests.Noticed(client, 81341), client.ToString());
            ShopTests.AssertNoExceptions();

            JObject role = client.Role();
            Assert.Equal(50, (int)role["gold"]);
            Assert.Equal(money + 50000, (int)role["money"]);
            Assert.Equal(5, (int)role["items"].Single(i => (int)i["id"] == 30004)["curNum"]);
            Assert.Equal(new[] { 1, 1 }, role["flashsaleflaglist"].Select(f => (int)f["count"]));
        }
    }

    [Fact]
    public void DiscountPacks_BoughtForGold_DayLimit_TooLittleGoldRefused_NextDayAgain()
    {
        using (Client client = ShopTests.City("sale2", r => r["gold"] = 100))
        {
            Assert.True(client.Until(() => Player.Instance.HaveDiscountShopPanel, 5), client.ToString());
            ShopTests.OpenBoon(client, "MainWindow.ShowBoonShopPanel", BOONACTIVETYPE.DiscountShopPanel);
            Assert.True(client.Until(() => DiscountShopPanel.instance != null && DiscountShopPanel.instance.IsShow(), 5), client.ToString());
            // the first pack: 30 gold, twice a day
            client.Do("click DiscountShopPrefab#1.buyConsume");
            Assert.True(client.Until(() => Player.Instance.GOLD == 70, 5), client.ToString());
            Assert.Equal(5, Player.Instance.GetItemNumByExcelID(30007));
            // the second costs 80: the pay window instead
            client.Do("click DiscountShopPrefab#2.buyConsume");
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click GoToPayPanel.Hide");
            client.Do("click DiscountShopPrefab#1.buyConsume");
            Assert.True(client.Until(() => Player.Instance.GOLD == 40, 5), client.ToString());
            client.Do("click DiscountShopPrefab#1.buyConsume");
            Assert.True(ArmyTests.Noticed(client, 81130), client.ToString());
            ShopTests.AssertNoExceptions();
            JObject role = client.Role();
            Assert.Equal(40, (int)role["gold"]);
            Assert.Equal(10, (int)role["items"].Single(i => (int)i["id"] == 30007)["curNum"]);

            // another day: the packs' counts begin again
            role["salediscountkey"] = "1/20000101";
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            Assert.True(client.Until(() => Player.Instance.HaveDiscountShopPanel, 5), client.ToString());
            ShopTests.OpenBoon(client, "MainWindow.ShowBoonShopPanel", BOONACTIVETYPE.DiscountShopPanel);
            Assert.True(client.Until(() => DiscountShopPanel.instance != null && DiscountShopPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click DiscountShopPrefab#1.buyConsume");
            Assert.True(client.Until(() => Player.Instance.GOLD == 10, 5), client.ToString());
            Assert.Equal(1, (int)client.Role()["discountSaleFlagList"].Single()["count"]);
        }
    }
}
