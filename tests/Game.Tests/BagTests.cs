/*
 * Three tests each boot a client, enter the city with a new role, change the saved role through
 * SetRole, then drive a panel and check both Player and the saved role. The first claims stage 1's
 * first-clear box and checks it survives a second login. The second opens item windows from the
 * bag slots and uses one energy item. The third turns card scraps into a card. Item builds a bag
 * entry, and ClickSlot taps the storage slot that holds a given mongodbID.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The bag's consumable, material and scrap windows, and the stages' first-clear boxes.
public class BagTests
{
    [Fact]
    public void ScenePanel_StageBox_Taken_KeptByTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("box1", "赵子龙");
            int money = 0, gold = 0;
            // Besides editing the role, the callback reads its money and gold so the award can be
            // checked as a difference.
            client.SetRole(r =>
            {
                r["mainProgerss"] = 1;
                // Gives the role a single sceneInfos entry for stage 1. starIndex 7 has bits 0, 1
                // and 2 set.
                r["sceneInfos"] = new JArray(new JObject { ["id"] = 1, ["passNum"] = 10, ["starIndex"] = 7, ["intraday_buy_count"] = 0 });
                money = (int)r["money"];
                gold = (int)r["gold"];
            });
            client.Do("click MainWindow.ShowScenePanel");
            ScenePostInfo box = null;
            // the box post follows stage 1's post (SceneAwardData row 1)
            Assert.True(client.Until(() => (box = UnityEngine.Object.FindObjectsOfType<ScenePostInfo>().LastOrDefault(p => p.sceneNum == 1 && p.awardFalg.activeSelf)) != null, 5), client.ToString());
            box.OnMyClick();
            Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow() && JoinBattlePanel.Instance.getButton.activeSelf, 5), client.ToString());
            client.Do("click JoinBattlePanel.GetAward");
            Assert.True(client.Until(() => GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            // The test expects the box to pay exactly 500 money and 10 gold on top of the values
            // read before.
            Assert.Equal(money + 500, Player.Instance.MONEY);
            Assert.Equal(gold + 10, Player.Instance.GOLD);
            Assert.Contains(1, Player.Instance.SceneAwardInfo);
            JObject role = client.Role();
            // Single throws unless sceneAwards holds exactly one entry, and that entry has to be
            // 1.
            Assert.Equal(1, (int)role["sceneAwards"].Single());
            Assert.Equal(money + 500, (int)role["money"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // Logging in again reloads the player from the server, so the award list still
            // containing 1 shows it was saved.
            client.LoginToCity();
            Assert.Contains(1, Player.Instance.SceneAwardInfo);
        }
    }

    static JObject Item(int id, string mongodbID, int num)
    {
        // panelPos -1 is the same value the auction test gives its stone entry.
        return new JObject { ["id"] = id, ["mongodbID"] = mongodbID, ["curNum"] = num, ["panelPos"] = -1 };
    }

    internal static void ClickSlot(string mongodbID)
    {
        // Searches only the slots of the storage page currently shown. First throws if no filled
        // slot holds the id, for example when the wrong tab is open.
        UICamera.Click(ItemPanel.Instance.itemStorage.GetSlotList().First(slot => slot.baseItem != null && slot.baseItem.MongodbID == mongodbID).gameObject);
    }

    [Fact]
    public void BagPanel_SlotsOpenTheirWindows_AnEnergyItemIsUsed()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("bag1", "马孟起");
            int energy = 0;
            client.SetRole(r =>
            {
                r["mainProgerss"] = 2;
                energy = (int)r["energy"];
                // The bag holds three entries: 3 pieces of 30020, 5 of 30003 and 1 of 30008, each
                // keyed by its own mongodbID for ClickSlot.
                r["items"] = new JArray(Item(30020, "energy1", 3), Item(30003, "stuff1", 5), Item(30008, "book1", 1));
            });
            client.Do("click MainWindow.ShowBag");
            Assert.True(client.Until(() => BagPanel.Instance != null && BagPanel.Instance.IsShow(), 5), client.ToString());
            // The stuff tab must be open before ClickSlot, because the slot search only covers the
            // page in view.
            client.Do("click BagPanel.OpenStuff");
            ClickSlot("stuff1");
            Assert.True(MaterialPanel.Instance.IsShow());
            Assert.Equal("5", MaterialPanel.Instance.num.text);
            client.Do("click BagPanel.OpenItems");
            ClickSlot("book1");
            // The book opens the normal item window rather than the consume window, while the
            // energy item opens the consume window.
            Assert.True(NormalPanel.Instance.IsShow() && !ConsumePanel.Instance.IsShow());
            ClickSlot("energy1");
            Assert.True(ConsumePanel.Instance.IsShow());
            Assert.Equal("3", ConsumePanel.Instance.num.text);
            // one piece (the window's count), SpecialUseItem type 5: 20 energy
            client.Do("click ConsumePanel.Consume");
            // The energy gain arrives with the server's reply, hence the polling.
            Assert.True(client.Until(() => Player.Instance.Energy == energy + 20, 5), client.ToString());
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(30020));
            // The consume window stays open after use and its count drops from 3 to 2.
            Assert.True(ConsumePanel.Instance.IsShow());
            Assert.Equal("2", ConsumePanel.Instance.num.text);
            JObject role = client.Role();
            Assert.Equal(energy + 20, (int)role["energy"]);
            // The saved entry is found by its mongodbID and must hold the same 2 pieces.
            Assert.Equal(2, (int)role["items"].First(i => (string)i["mongodbID"] == "energy1")["curNum"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void CardPanel_CardScraps_SummonTheCard()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("scrap1", "黄公覆");
            // the card is listed, not yet had
            client.SetRole(r =>
            {
                r["mainProgerss"] = 2;
                r["items"] = new JArray(Item(100101, "scrap1", 12));
                r["cardBagItems"] = new JArray(new JObject { ["id"] = 20001, ["mongodbID"] = "card1", ["curNum"] = 1, ["panelPos"] = -1, ["cardLevel"] = 1, ["cardExp"] = 0, ["haveCard"] = false });
            });
            client.Do("click MainWindow.ShowCardPanel");
            Assert.True(client.Until(() => CardPanel.Instance != null && CardPanel.Instance.IsShow(), 5), client.ToString());
            // Selects the card straight through the panel rather than by tapping its row. The bag
            // entry is cast to Card.
            CardPanel.Instance.SetSelectCard((Card)Player.Instance.CardBagItems.First(c => c.ID == 20001));
            client.Do("click CardPanel.GetCard");
            // CardData 20001 needs 10 of its scraps (ItemData 100101)
            Assert.True(client.Until(() => GetAwardPanel.Instance.IsShow(), 5), client.ToString());
            // 12 scraps less the 10 spent leaves 2.
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(100101));
            Assert.Contains(Player.Instance.CardBagItems, c => c.ID == 20001 && ((Card)c).haveCard);
            JObject role = client.Role();
            // Single shows the scrap entry is still the only item, now holding 2.
            Assert.Equal(2, (int)role["items"].Single()["curNum"]);
            // The saved card entry's haveCard has turned true.
            Assert.True((bool)role["cardBagItems"].Single(c => (int)c["id"] == 20001)["haveCard"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
