using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Panels reached by play: sign-in's award window, equipment change, the bag's item window and exp books, smelt/recast
// previews, chapter star boxes and sweeping a cleared stage.
public class PanelJobTests
{
    // the saved role of the only account (server stand-in data)
    static string RoleFile(Client client)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Single();
    }

    static JObject Role(Client client)
    {
        return JObject.Parse(File.ReadAllText(RoleFile(client)));
    }

    [Fact]
    public void SignIn_AwardWindowShowsTheMoneyGot()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("signer1", "黄汉升");
            int money = Player.Instance.MONEY;
            client.Do("click MainWindow.ShowBoonActivePanel");
            Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
            Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.SignInPanel).GoMyPanel();
            Assert.True(client.Until(() => SignInPanel.Instance != null && SignInPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click SignInPanel.GetAward");
            Assert.True(client.Until(() => GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            ShowItemInfo cell = GetAwardPanel.Instance.grid.GetComponentsInChildren<ShowItemInfo>().Single();
            Assert.Equal(CommonItemID.money, cell.itemID);
            Assert.Equal("1000", cell.num.text);
            Assert.Equal(money + 1000, Player.Instance.MONEY);
            Assert.Equal(money + 1000, (int)Role(client)["money"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
