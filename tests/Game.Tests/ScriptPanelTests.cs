/*
 * Exercises the bounty-point exchange and the VIP daily welfare, each on a fresh account whose
 * save is edited through GiveRole. Each test reaches its window by clicks and checks the client's
 * Player values and labels. It then reads the saved role to confirm the server stored the same
 * result. A refused request is also sent straight through NetworkManager, bypassing the window's
 * own check, to show that the server refuses it too; Notice reads each refusal.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The two panels whose logic ran in the script layer (LSIOSObject's stand-in does their work): the activity-point
// exchange opened from the bounty tasks, and the VIP daily welfare opened from the welfare list.
public class ScriptPanelTests
{
    // what the role holds (instead of playing for it), brought by a new login
    static void GiveRole(Client client, System.Action<JObject> change)
    {
        // The edit must be written to the role file before LoginToCity, since the new login is
        // what loads it into the client.
        JObject role = client.Role();
        change(role);
        Client.WriteWhole(client.RoleFile(), role.ToString());
        client.LoginToCity();
    }

    static void Notice(Client client, string text)
    {
        // Waits up to 5 seconds for a notice showing exactly this text, then dismisses it with
        // ClickOK before the next step.
        Assert.True(client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == text, 5), client.ToString());
        NoticePanel.Instance.ClickOK();
    }

    [Fact]
    public void BountyExchange_PointsForGoods_TooFewPointsRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("script1", "马孟起");
            // 15 gold buys one token at 10, leaving 5; a second token then needs more gold than is
            // left, so the pay window opens.
            GiveRole(client, r => { r["bountyMoney"] = 60; r["gold"] = 15; });
            client.Do("click MainWindow.ShowBountyTaskPanel");
            Assert.True(client.Until(() => BountyTaskPanel.Instance != null && BountyTaskPanel.Instance.IsShow(), 5), client.ToString());
            // a bounty token bought in the confirm window (VIPCostData bounty: 10 gold); the second wants more than the 5 left
            client.Do("click BountyTaskPanel.BuyBountyCount");
            Assert.True(client.Until(() => ExchangeOrUseMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeOrUseMakeSurePanel.BuyCounts");
            Assert.True(client.Until(() => Player.Instance.GOLD == 5 && ExchangeOrUseMakeSurePanel.Instance.owned.text == "拥有：1", 5), client.ToString());
            client.Do("click ExchangeOrUseMakeSurePanel.BuyCounts");
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click BountyTaskPanel.Exchange");
            Assert.True(client.Until(() => AnyExchangePanel.Instance != null && AnyExchangePanel.Instance.IsShow(), 5), client.ToString());
            // The exchange window shows the 60 bounty points granted above.
            Assert.Equal("60", AnyExchangePanel.Instance.conchNum.GetComponent<UILabel>().text);
            // AnyExchangeData row 1: 强化石 for 20 bounty points, five a day
            client.Do("click exchange1/exchangeBN");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SetNumExchange");
            // 60 - 20 = 40 points left, and one 30003 received.
            Assert.True(client.Until(() => Player.Instance.BountyMoney == 40 && Player.Instance.GetItemNumByExcelID(30003) == 1, 5), client.ToString());
            Assert.True(client.Until(() => AnyExchangePanel.Instance.conchNum.GetComponent<UILabel>().text == "40", 5), client.ToString());
            // One of the row's five daily exchanges is used, so 4 remain.
            Assert.Equal("剩余兑换次数：4", AnyExchangePanel.Instance.itemGrid.transform.Find("exchange1/leftTimes").GetComponent<UILabel>().text);
            JObject role = client.Role();
            Assert.Equal(40, (int)role["bountyMoney"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30081)["curNum"]);
            Assert.Equal(5, (int)role["gold"]);
            // ToString with Formatting.None gives compact JSON, so the comparison does not depend
            // on whitespace.
            Assert.Equal("[[1,1]]", role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "anyExchange")["content2"].ToString(Newtonsoft.Json.Formatting.None));
            // row 2 wants 50 points and 1000 money: refused by the window, and by the server when asked all the same
            client.Do("click exchange2/exchangeBN");
            Notice(client, "积分不足");
            // The request for row 2 is built and sent by hand, skipping the window's point check.
            Messages.AnyExchangeMsg ask = new Messages.AnyExchangeMsg();
            ask.id = 2;
            ask.exchangenum = 1;
            NetworkManager.Instance.anyExchange.SendMessage(ask);
            Notice(client, "积分不足");
            // After the refusal the points stay at 40 and no 30007 is added.
            Assert.Equal(40, (int)client.Role()["bountyMoney"]);
            Assert.Equal(0, Player.Instance.GetItemNumByExcelID(30007));
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void VipWelfare_TheLevelsWelfareTakenOnceADay()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("script2", "黄汉升");
            // VIP level 2 selects the welfare row claimed below.
            GiveRole(client, r => r["vipLevel"] = 2);
            // Money is read before the claim so the 2000 gain can be checked exactly.
            int money = Player.Instance.PLAYERSAVEINFO.money;
            client.Do("click MainWindow.ShowBoonActivePanel");
            Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
            // The hub cell is found by its BnType and clicked through Unity's
            // SendMessage("OnClick").
            System.Array.Find(Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.VipWelfarePanel).SendMessage("OnClick");
            Assert.True(client.Until(() => VipWelfarePanel.Instance != null && VipWelfarePanel.Instance.IsShow() && VipWelfarePanel.Instance.transform.Find("welfareGrid/vipWelfare2") != null, 5), client.ToString());
            // The scene holds 15 welfare rows.
            Assert.Equal(15, Object.FindObjectsOfType<VipWelfarePrefab>().Length);
            // VipWelfareData row 2: 2000 money, two 强化石 and an 初级经验书
            client.Do("click vipWelfare2/getBN");
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 2 && Player.Instance.PLAYERSAVEINFO.money == money + 2000, 5), client.ToString());
            Assert.True(VipWelfarePanel.Instance.transform.Find("welfareGrid/vipWelfare2/Received").gameObject.activeSelf);
            JObject role = client.Role();
            Assert.Equal(money + 2000, (int)role["money"]);
            Assert.Equal(1, (int)role["items"].Single(i => (int)i["id"] == 30008)["curNum"]);
            // The vipWelfare daily entry's award equals 2, the VIP level set above.
            Assert.Equal(2, (int)role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "vipWelfare")["award"]);
            // the same day's second claim: refused with the client's own message
            NetworkManager.Instance.vipWelfare.SendMessage(new Messages.GetVIPWelfareMsg());
            Notice(client, "奖励已经领取");
            Assert.Equal(money + 2000, (int)client.Role()["money"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
