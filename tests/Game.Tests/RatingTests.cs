using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The rating and download rewards for a role of level 30 (the server offers both from there): the rating prompt after
// login, the store left for longer than ratefinishtime, the reward taken once; the partner-app prompt, its page left and
// come back from, the award taken once.
public class RatingTests
{
    static void Level30(JObject role)
    {
        role["level"] = 30;
    }

    static int BagCount(JObject role, int id)
    {
        JToken stack = ((JArray)role["items"]).FirstOrDefault(i => (int)i["id"] == id);
        return stack == null ? 0 : (int)stack["curNum"];
    }

    [Fact]
    public void Level30_RatingPrompt_StoreVisited_RewardOnce()
    {
        using (Client client = ShopTests.City("rate1", Level30))
        {
            Assert.True(client.Until(() => StarRatingPanel.instance != null && StarRatingPanel.instance.IsShow(), 10), client.ToString());
            Assert.Equal(1, (int)client.Role()["rateTimes"]);
            client.Do("click StarRatingPanel.ClickRating");
            client.Do("pause 3.5");
            Assert.True(client.Until(() => Player.Instance.PPTL.SRPRate == 1, 5), client.ToString());
            Assert.Equal(1, (int)client.Role()["rateState"]);
            client.Do("click StarRatingPanel.ClickThank");
            // the welfare hub makes no cell for the reward window (its case only breaks): it opens by its ShowPanel method
            client.Do("click ShowPanel.ShowStarRateAwardPanel");
            Assert.True(client.Until(() => StarRateAwardPanel.Instance != null && StarRateAwardPanel.Instance.IsShow() && StarRateAwardPanel.Instance.getButton.activeSelf, 5), client.ToString());
            int before = Player.Instance.GetItemNumByExcelID(30003);
            client.Do("click StarRateAwardPanel.GetAward");
            Assert.True(client.Until(() => StarRateAwardPanel.Instance.gotButtion.activeSelf && Player.Instance.GetItemNumByExcelID(30003) == before + 5, 5), client.ToString());
            Assert.Equal(before + 5, BagCount(client.Role(), 30003));
            client.Do("click StarRateAwardPanel.GetAward");
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(81133), 5), client.ToString());
            Assert.Equal(before + 5, BagCount(client.Role(), 30003));
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // rated: the next login asks no more
            client.LoginToCity();
            client.Frames(60);
            Assert.False(StarRatingPanel.instance != null && StarRatingPanel.instance.IsShow());
        }
    }

    [Fact]
    public void Level30_DownloadPrompt_PageVisited_AwardOnce()
    {
        using (Client client = ShopTests.City("down1", Level30))
        {
            Assert.True(client.Until(() => DownloadGuidePanel.instance != null && DownloadGuidePanel.instance.IsShow(), 10), client.ToString());
            client.Do("click DownloadGuidePanel.Download");
            client.Do("pause 3.5");
            Assert.True(client.Until(() => Player.Instance.PPTL.DGPDownload == 1 && !DownloadGuidePanel.instance.IsShow(), 5), client.ToString());
            // the welfare hub makes no cell for the award window either
            client.Do("click ShowPanel.ShowDownloadGuideAwardPanel");
            Assert.True(client.Until(() => DownloadGuideAwardPanel.Instance != null && DownloadGuideAwardPanel.Instance.IsShow() && DownloadGuideAwardPanel.Instance.getButton.activeSelf, 5), client.ToString());
            int before = Player.Instance.GetItemNumByExcelID(30007);
            client.Do("click DownloadGuideAwardPanel.GetAward");
            Assert.True(client.Until(() => DownloadGuideAwardPanel.Instance.gotButtion.activeSelf && Player.Instance.GetItemNumByExcelID(30007) == before + 2, 5), client.ToString());
            Assert.Equal(before + 2, BagCount(client.Role(), 30007));
            client.Do("click DownloadGuideAwardPanel.GetAward");
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(81133), 5), client.ToString());
            Assert.Equal(before + 2, BagCount(client.Role(), 30007));
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
