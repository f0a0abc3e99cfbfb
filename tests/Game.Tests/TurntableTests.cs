using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The lucky turntable from the city: the day's free spin and a spin for gold, each award rolled from the table's rows and
// kept by the role, its points taking the role onto the ranking; a luxury spin without its gold refused.
public class TurntableTests
{
    // a spin by the button; the award shown when the table stops, then the award window closed
    static KeyValuePair<int, int> Spin(Client client)
    {
        client.Do("click LuckyturntablePanel.OnClickOneTurn");
        Assert.True(client.Until(() => GetAwardPanel.Instance != null && GetAwardPanel.Instance.IsShow(), 20), client.ToString());
        ShowItemInfo shown = GetAwardPanel.Instance.grid.GetComponentsInChildren<ShowItemInfo>().Single();
        client.Do("click GetAwardPanel.Hide");
        return new KeyValuePair<int, int>(shown.itemID, shown.itemNum);
    }

    [Fact]
    public void Turntable_FreeSpinThenOneForGold_AwardsKeptByTheRole_LuxurySpinWithoutGoldRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("turn1", "马孟起");
            JObject role = client.Role();
            role["gold"] = 100;
            role["luckyTurnPoint"] = 990;
            // past the feature guides (the guide's window would stand over the turntable)
            role["guideinfo"] = new JArray(System.Enum.GetValues(typeof(GuideStep)).Cast<int>().Distinct());
            role["newPlayerGuide"] = (int)GuideStep.Step_End;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            int money = (int)role["money"];
            client.LoginToCity();
            // the event's window (asked at login) has come
            Assert.True(client.Until(() => Player.Instance.PPTL.GetluckyttTimesState() == 2, 5), client.ToString());
            client.Do("click MainWindow.ShowTurnTablePanel");
            LuckyturntablePanel panel = null;
            Assert.True(client.Until(() => (panel = LuckyturntablePanel.Instance) != null && panel.IsShow() && panel.oneCost.text == "本次免费" && panel.luckyAwardGO[7].GetComponentInChildren<ShowItemInfo>() != null, 10), client.ToString());
            Assert.Equal("50%", panel.luckyAwardGO[1].GetComponentInChildren<ShowItemInfo>().num.text);

            KeyValuePair<int, int>[] awards = { Spin(client), default };
            Assert.Equal("20", panel.oneCost.text);
            awards[1] = Spin(client);
            Assert.Equal("1010(第1名)", panel.myPointLB.text);

            // each award a row of the table (money, a share of the jackpot, or an item), kept by the role as shown
            JArray rows = JArray.Parse(File.ReadAllText(Path.Combine(client.Assets, "Tables", "LuckyTurntableData.json")));
            foreach (KeyValuePair<int, int> a in awards)
                Assert.Contains(rows, r => a.Key == CommonItemID.gold ? (int)r["luckyItemID"] == 2 : (int)r["luckyItemID"] == (a.Key == CommonItemID.money ? 1 : a.Key) && (int)r["luckyItemNum"] == a.Value);
            role = client.Role();
            Assert.Equal(80 + awards.Where(a => a.Key == CommonItemID.gold).Sum(a => a.Value), (int)role["gold"]);
            Assert.Equal(money + awards.Where(a => a.Key == CommonItemID.money).Sum(a => a.Value), (int)role["money"]);
            foreach (var item in awards.Where(a => a.Key != CommonItemID.gold && a.Key != CommonItemID.money).GroupBy(a => a.Key))
                Assert.Equal(item.Sum(a => a.Value), (int)role["items"].Single(i => (int)i["id"] == item.Key)["curNum"]);
            Assert.Equal(1010, (int)role["luckyTurnPoint"]);
            Assert.Equal(Player.Instance.GOLD, (int)role["gold"]);
            Assert.Equal(Player.Instance.MONEY, (int)role["money"]);
            client.Do("click LuckyturntablePanel.ShowRecord");
            Assert.Equal(2, panel.recordText.text.Split('\n').Count(l => l.StartsWith("你转出了")));
            // the ranking (from 1000 points): the role first, with its points
            client.Do("click LuckyturntablePanel.ShowRank");
            SOMRankingPrefab1 first = null;
            Assert.True(client.Until(() => RankAndAwardPanel.Instance != null && RankAndAwardPanel.Instance.IsShow() && (first = RankAndAwardPanel.Instance.GetComponentsInChildren<SOMRankingPrefab1>().FirstOrDefault(r => r.myName.text != "")) != null, 5), client.ToString());
            Assert.Equal("马孟起", first.myName.text);
            Assert.Equal("1010", first.sumPoint.text);
            Assert.EndsWith("1", RankAndAwardPanel.Instance.leftLabel.text);
            client.Do("click RankAndAwardPanel.Hide");

            // the luxury table's spin costs more gold than the role has: the client's own refusal, nothing sent
            client.Do("click LuckyturntablePanel.GoLuxryTurnTable");
            client.Do("click LuckyturntablePanel.OnClickOneTurn");
            Assert.True(client.Until(() => GoToPayPanel.Instance != null && GoToPayPanel.Instance.IsShow(), 5), client.ToString());
            client.Frames(10);
            Assert.Equal((int)role["gold"], (int)client.Role()["gold"]);
            Assert.DoesNotContain(client.Role()["dailyLimitList"], a => (string)a["behaviorName"] == "dailyLuxuryTurntable");
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
