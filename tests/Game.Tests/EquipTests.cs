using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The equipment windows' jobs: intensifying, refining, forging stars, the bonus window and composing.
public class EquipTests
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

    // what the role has reached (its guide done), then a new login brings it
    static void SetRole(Client client, Action<JObject> change)
    {
        JObject role = Role(client);
        role["newPlayerGuide"] = (int)GuideStep.Step_End;
        role["mainProgerss"] = 5;
        change(role);
        File.WriteAllText(RoleFile(client), role.ToString());
        client.LoginToCity();
    }

    static JObject Item(int id, string mongodbID, int pos, int num = 1)
    {
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = pos };
    }

    static JObject Saved(Client client, string mongodbID)
    {
        JObject role = Role(client);
        return (JObject)((JArray)role["items"]).Concat((JArray)role["equipItems"]).Single(i => (string)i["mongodbID"] == mongodbID);
    }

    static bool Noticed(Client client, int text)
    {
        return client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(text), 5);
    }

    // the character window, the piece in slot `pos` touched: its details window
    static void OpenEquip(Client client, int pos)
    {
        client.Do("click MainWindow.ShowPlayer");
        Assert.True(client.Until(() => NewEquipPanel.instance != null && NewEquipPanel.instance.IsShow(), 5), client.ToString());
        UICamera.Click(NewEquipPanel.instance.itemStorage.GetSlotList()[pos].gameObject);
        Assert.True(EquipInfoPanel.Instance.IsShow(), client.ToString());
    }

    static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void EquipIntensify_OnceAndInSeries_UntilTheGoldRunsOut()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("intensify1", "张翼德");
            // level 0 costs 175, level 1 196 (GameConfig item_AddMoneyC1..C4, a six-star piece: itemStarC5)
            SetRole(client, r => { r["level"] = 10; r["money"] = 500; r["equipItems"] = new JArray(Item(10601, "sword1", 0)); });
            OpenEquip(client, 0);
            client.Do("click attrShow.OnClickIntensify");
            Assert.True(client.Until(() => EquipIntensifyPanel.Instance != null && EquipIntensifyPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("175", EquipIntensifyPanel.Instance.consumeMoney.text);
            Assert.Equal("80", EquipIntensifyPanel.Instance.baseAttrVLable[0].text);
            client.Do("click EquipIntensifyPanel.Intensify");
            Assert.True(client.Until(() => Player.Instance.MONEY == 325, 5), client.ToString());
            Item sword = (Item)Player.Instance.EquipItems[0];
            Assert.InRange(sword.BASELEVEL, 1, 2);
            Assert.Equal((80 + 8 * sword.BASELEVEL).ToString(), EquipIntensifyPanel.Instance.baseAttrVLable[0].text);
            Assert.Equal(sword.BASELEVEL, (int)Saved(client, "sword1")["baseLevel"]);
            Assert.Equal(325, (int)Role(client)["money"]);

            // the series goes on while the gold lasts, then the window's own refusal
            client.Do("click EquipIntensifyPanel.SequenceIntensify");
            Assert.True(client.Until(() => Player.Instance.MONEY < EquipIntensifyPanel.GetIntensifyNeedMoney(sword) && Player.Instance.MONEY < 325, 5), client.ToString());
            Assert.Equal(sword.BASELEVEL, (int)Saved(client, "sword1")["baseLevel"]);
            Assert.Equal(Player.Instance.MONEY, (int)Role(client)["money"]);
            client.Do("click EquipIntensifyPanel.Intensify");
            Assert.True(Noticed(client, 80400), client.ToString());
            Assert.Equal(sword.BASELEVEL, (int)Saved(client, "sword1")["baseLevel"]);
            NoExceptions();
        }
    }
}
