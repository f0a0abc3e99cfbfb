using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The group purchase (E18) from the city: its window open from today, goods bought for gold and coupons, the coupons a
// tier of the count of all roles' purchases returns, coupons bought for gold.
public class GroupPurchaseTests
{
    static bool Notice(Client client, int text)
    {
        return client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(text), 5);
    }

    [Fact]
    public void GroupPurchase_Bought_TierCouponsClaimed_CouponsBought_TooLittleGoldRefused()
    {
        using (Client client = ShopTests.City("group1", r => r["gold"] = 130))
        {
            // other roles have bought the first goods four times: this purchase is the fifth, which reaches the second tier
            File.WriteAllText(Path.Combine(client.Root, "server", "grouppurchase.json"), new JObject
            {
                ["commodities"] = new JObject { ["1"] = new JObject { ["total"] = 4, ["buyers"] = new JObject { ["other"] = new JObject { ["buynum"] = 2, ["firstawardnum"] = 1, ["claimed"] = new JArray() } } } },
                ["exchanges"] = new JObject(),
            }.ToString());
            client.Do("click MainWindow.ShowMultiServerPurchasePanel");
            MultiServerPurchasePanel panel = null;
            Assert.True(client.Until(() => (panel = MultiServerPurchasePanel.Instance) != null && panel.IsShow() && panel.newPriceLb.text == "100", 5), client.ToString());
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
            Assert.True(Notice(client, 940), client.ToString());

            // coupons for gold, the rows newest first: 100 for 90 gold is too dear, 10 for 10 gold
            client.Do("click MultiServerPurchasePanel.StartShowBuyVoucherPanel");
            Assert.True(client.Until(() => ExchangeVoucherPanel.Instance != null && ExchangeVoucherPanel.Instance.IsShow(), 5), client.ToString());
            NoticePanel.Instance.Hide();
            client.Do("click ExchangeVoucherPrefab#1.StartExchange");
            Assert.True(Notice(client, 940), client.ToString());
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
            JObject group = JObject.Parse(File.ReadAllText(Path.Combine(client.Root, "server", "grouppurchase.json")));
            Assert.Equal(5, (int)group["commodities"]["1"]["total"]);
            Assert.Equal(1, (int)group["exchanges"]["1"]["total"]);
        }
    }
}
