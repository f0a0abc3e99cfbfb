using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Timed events: the new-server days.
public class EventTests
{
    static JObject Role(Client client, string name)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Select(f => JObject.Parse(File.ReadAllText(f))).Single(r => (string)r["name"] == name);
    }

    static void Notice(Client client, string text)
    {
        Assert.True(client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == text, 5), client.ToString());
        NoticePanel.Instance.ClickOK();
    }

    // the event opens on the role's first day (day 1); day 1's group (50 gold, 1000 money) given once, the second claim refused
    [Fact]
    public void BeginningAward_DayOnesGroup_GivenOnce_SecondRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("begin1", "孙策");
            Assert.True(client.Until(() => Player.Instance.GetBeginningAwardDay() == 1 && Player.Instance.beginningAwardMax == 14, 5), client.ToString());
            client.Do("click MainWindow.ShowBeginningAward");
            Assert.True(client.Until(() => BeginningAwardPanel.instance != null && BeginningAwardPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click BeginningAwardPrefab.GetAward");
            Assert.True(client.Until(() => Player.Instance.GOLD == 50 && Player.Instance.MONEY == 1000, 5), client.ToString());
            JObject role = Role(client, "孙策");
            Assert.Equal(50, (int)role["gold"]);
            Assert.Equal(1000, (int)role["money"]);
            Assert.Equal(new[] { 1001 }, role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "beginningAward")["content"].Select(c => (int)c));
            client.Do("click BeginningAwardPrefab.GetAward");
            Notice(client, DataTableManager.Instance.GetTxtDataByID(80532));
            Assert.Equal(50, (int)Role(client, "孙策")["gold"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
