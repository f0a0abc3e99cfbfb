using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The card window's jobs: deploying a card and its details, advancing, awakening and training it.
public class CardTests
{
    static string RoleFile(Client client)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Single();
    }

    // (read again while the server is writing it)
    static JObject Role(Client client)
    {
        for (int i = 0; ; i++)
        {
            try
            {
                return JObject.Parse(File.ReadAllText(RoleFile(client)));
            }
            catch (Exception) when (i < 50)
            {
                System.Threading.Thread.Sleep(10);
            }
        }
    }

    // what the role has reached, then a new login brings it
    static void SetRole(Client client, Action<JObject> change)
    {
        JObject role = Role(client);
        change(role);
        File.WriteAllText(RoleFile(client), role.ToString());
        client.LoginToCity();
    }

    static JObject Item(int id, string mongodbID, int num)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = -1 };
    }

    static JObject Card(int id, string mongodbID, int level)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = level, ["cardExp"] = 0, ["haveCard"] = true };
    }

    static JObject SavedCard(Client client, string mongodbID)
    {
        JObject role = Role(client);
        return (JObject)((JArray)role["cardBagItems"]).Concat((JArray)(role["equipItems"] ?? new JArray())).Single(c => (string)c["mongodbID"] == mongodbID);
    }

    static void OpenCards(Client client, string mongodbID)
    {
        client.Do("click MainWindow.ShowCardPanel");
        Assert.True(client.Until(() => CardPanel.Instance != null && CardPanel.Instance.IsShow(), 5), client.ToString());
        CardPanel.Instance.SetSelectCard((Card)Player.Instance.GetItemByMongodbID(mongodbID));
        CardPanel.Instance.UpdateCardList();
    }

    static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void CardPanel_DeployACard_ItsDetailsAndPartners()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("deploy1", "关云长");
            SetRole(client, r =>
            {
                r["mainProgerss"] = 2;
                r["cardBagItems"] = new JArray(Card(20001, "card1", 1), Card(20002, "card2", 1));
            });
            OpenCards(client, "card1");
            client.Do("click CardPanel.EquipCard");
            Assert.True(client.Until(() => Player.Instance.EquipItems[6] != null && Player.Instance.EquipItems[6].MongodbID == "card1", 5), client.ToString());
            Assert.Equal(6, (int)SavedCard(client, "card1")["panelPos"]);
            // its four partners: the other cards (SuitData), grey until they join
            Assert.Equal(new[] { "张飞", "刘备", "曹操", "孙权" }, CardPanel.Instance.cardPatrner.Select(l => l.text));
            client.Do("click CardPanel.ShowCardInfoPanel");
            Assert.True(client.Until(() => CardInfoPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("100", CardInfoPanel.Instance.attrShow.baseAttrV[0].text);
            client.Do("click CardInfoPanel.SelectPatrner");
            Assert.Equal(4, CardInfoPanel.Instance.attrShow.patrnerGrid.GetComponentsInChildren<CardPatrnerShow>().Length);
            NoExceptions();
        }
    }
}
