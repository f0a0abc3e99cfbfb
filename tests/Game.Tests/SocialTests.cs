using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Friends and army: two accounts on one client, one after the other (the login screen remembers the last account).
public class SocialTests
{
    static void LoginAs(Client client, string user)
    {
        PlayerPrefs.SetString("LastUserName", user);
        PlayerPrefs.SetString("LastPassWord", "secret1");
        client.LoginToCity();
    }

    static JObject Role(Client client, string name)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles")).Select(f => JObject.Parse(File.ReadAllText(f))).First(r => (string)r["name"] == name);
    }

    static void OpenFriendPanel(Client client)
    {
        client.Do("click MainWindow.ShowFriendPanel");
        Assert.True(client.Until(() => FriendPanel.instance != null && FriendPanel.instance.IsShow(), 5), client.ToString());
    }

    static bool Listed(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<FriendCellPrefab>().Any(c => c.gameObject.activeInHierarchy && c.nameLabel.text == name);
    }

    [Fact]
    public void Friend_RequestByName_AcceptedByOther_OnBothLists()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("friendb", "乙将");
            client.Boot();
            client.EnterCity("frienda", "甲将");
            OpenFriendPanel(client);
            client.Do("click FriendPanel.ShowFriendRequestPanel");
            Assert.True(client.Until(() => FriendRequestPanel.instance != null && FriendRequestPanel.instance.IsShow(), 5), client.ToString());
            client.Do("type FriendRequestPanel/nameInput 乙将");
            client.Do("click FriendRequestPanel.SendRequest");
            Assert.True(client.Until(() => !FriendRequestPanel.instance.IsShow(), 5), client.ToString());

            LoginAs(client, "friendb");
            OpenFriendPanel(client);
            client.Do("click FriendPanel.ShowFriendInfoPanel");
            FriendInfoPrefab request = null;
            Assert.True(client.Until(() => (request = FriendInfoPanel.instance.infoListGrid.GetComponentsInChildren<FriendInfoPrefab>().FirstOrDefault(p => p.IsUsed())) != null, 5), client.ToString());
            request.AgreeRequest();
            Assert.True(client.Until(() => Listed("甲将"), 5), client.ToString());

            LoginAs(client, "frienda");
            OpenFriendPanel(client);
            Assert.True(client.Until(() => Listed("乙将"), 5), client.ToString());
            // the server keeps it: B's role holds A as a friend, the request answered
            JObject roleB = Role(client, "乙将");
            Assert.Equal(new[] { Player.Instance.MongodbID }, roleB["friends"].Select(f => (string)f));
            Assert.Empty(roleB["friendRequests"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
