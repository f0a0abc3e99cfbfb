using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Welfare and player panels: fashions, holiday events, the growth fund, inspecting another player, the chat's name
// actions, rule texts and red packets.
public class WelfareTests
{
    static string RoleFile(Client client, string name)
    {
        return Directory.GetFiles(Path.Combine(client.Root, "server", "roles"), "*.json").Single(f => (string)JObject.Parse(File.ReadAllText(f))["name"] == name);
    }

    static JObject Role(Client client, string name)
    {
        return JObject.Parse(File.ReadAllText(RoleFile(client, name)));
    }

    // what the role holds (instead of playing for it), brought by a new login
    static void SetRole(Client client, string name, Action<JObject> change)
    {
        JObject role = Role(client, name);
        change(role);
        File.WriteAllText(RoleFile(client, name), role.ToString());
        client.LoginToCity();
    }

    static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void FashionPanel_ShowsTheFashions_WearOne_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("fashion1", "貂蝉");
            SetRole(client, "貂蝉", r => { r["mainProgerss"] = 2; r["items"] = new JArray(new JObject { ["id"] = 110001, ["mongodbID"] = "dress1", ["curNum"] = 1, ["panelPos"] = -1 }); });
            client.Do("click MainWindow.ShowPlayer");
            Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
            client.Do("click NewEquipPanel.OpenTheLatestFashionPanel");
            Assert.True(client.Until(() => FashionEquipPanel.Instance != null && FashionEquipPanel.Instance.IsShow(), 5), client.ToString());
            FashionEquipCellPrefab cell = FashionEquipPanel.Instance.fashionGrid.GetComponentsInChildren<FashionEquipCellPrefab>().Single();
            Assert.Equal("霓裳羽衣", cell.fashionName.text);
            cell.SelectSelf();
            client.Do("click FashionEquipPanel.EquipFashion");
            Assert.True(client.Until(() => Player.Instance.EquipItems[10] != null && Player.Instance.EquipItems[10].ID == 110001, 5), client.ToString());
            Assert.Equal("dress1", (string)Role(client, "貂蝉")["equipItems"].Single()["mongodbID"]);
            NoExceptions();
        }
    }
}
