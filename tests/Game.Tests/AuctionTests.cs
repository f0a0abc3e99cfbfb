/*
 * Sets up a buyer role and a seller role on one client's server, edits their saved role files,
 * then logs in as each and drives the auction panel through its buttons. The seller lists two of
 * its three stones for 50 notes and is refused a second listing the same day. The buyer pays 50 of
 * its 80 notes, then lists a stone and takes it back. Each step is checked against both the live
 * Player and the saved role JSON. Give has to run after EnterCity has created both roles and
 * before LoginAs, so that the login loads the edits.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The auction house: two roles of one server, one selling from its bag, the other buying with silver notes.
public class AuctionTests
{
    // the saved role given what the job needs (every tutorial step done)
    static void Give(Client client, string name, Action<JObject> change)
    {
        // The role is read from its saved JSON, changed in memory and written back whole, so
        // nothing outside this object is kept from the old file.
        JObject role = client.Role(name);
        // Fills guideinfo with every distinct integer value of GuideStep. Distinct drops any
        // values that two enum members share.
        role["guideinfo"] = new JArray(Enum.GetValues(typeof(GuideStep)).Cast<int>().Distinct());
        // The change runs on the same object before it is written, so whatever it sets is saved
        // together with guideinfo in one write.
        change(role);
        Client.WriteWhole(client.RoleFile(role), role.ToString());
    }

    static void LoginAs(Client client, string user)
    {
        // Opening the auction panel from the main window is part of every login here, so callers
        // start with the panel already shown.
        client.LoginAs(user);
        client.Do("click MainWindow.ShowAuction");
        Assert.True(client.Until(() => AuctionPanel.instance != null && AuctionPanel.instance.IsShow(), 5), client.ToString());
    }

    static T Row<T>() where T : MonoBehaviour
    {
        // Returns the first instance of T that is active in the hierarchy, or null. Inactive rows
        // are skipped, and the result is only definite when exactly one row of that type is
        // active.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(r => r.gameObject.activeInHierarchy);
    }

    static int Pieces(JObject role, int id)
    {
        // Adds up curNum across every entry with the id, so a stack split into several entries
        // still counts in full. A role with no such entry gives 0.
        return ((JArray)role["items"]).Where(i => (int)i["id"] == id).Sum(i => (int)i["curNum"]);
    }

    [Fact]
    public void Auction_SoldFromBag_BoughtWithSilver_TakingsToSeller_SecondSaleRefused_LotTakenBack()
    {
        const int stone = 39602;
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("auctbuy", "买主");
            client.Boot();
            client.EnterCity("auctsell", "卖主");
            // The ??= creates the items array if the role has none yet. The stone goes in as a
            // single entry of 3 pieces with panelPos -1.
            Give(client, "卖主", r => ((JArray)(r["items"] ??= new JArray())).Add(new JObject { ["id"] = stone, ["mongodbID"] = "stone0000000000000000001", ["curNum"] = 3, ["panelPos"] = -1 }));
            // With 80 notes and a 50-note price, the buyer is left with 30, as checked after the
            // purchase and in the saved role.
            Give(client, "买主", r => r["silvernote"] = 80);

            // the seller puts two of its three stones up for 50 notes
            LoginAs(client, "auctsell");
            client.Do("click AuctionPanel.ShowMyAuction");
            MyAuctionBagPrefab bagRow = null;
            Assert.True(client.Until(() => (bagRow = Row<MyAuctionBagPrefab>()) != null, 5), client.ToString());
            // SendMessage invokes the row's OnClick handler, which selects the bag item just as a
            // tap would.
            bagRow.SendMessage("OnClick");
            client.Do("click AuctionPanel.StartAddSellNum");
            client.Frames(2);
            client.Do("click AuctionPanel.EndAddSellNum");
            client.Do("type AuctionPanel/itemPrice 50");
            client.Do("click AuctionPanel.AuctionItem");
            MyAuctionPrefab lotRow = null;
            Assert.True(client.Until(() => (lotRow = Row<MyAuctionPrefab>()) != null, 5), client.ToString());
            Assert.Equal("50", lotRow.itemPrice.text);
            // This counts on the client side, summing CURNUM over every item of the stone's table
            // id.
            Assert.Equal(1, Player.Instance.GetItemByExcelID(stone).Sum(i => ((Item)i).CURNUM));
            // one sale a day at VIP 0: the second is refused with the client's notice
            client.Do("click AuctionPanel.ShowMyAuction");
            Assert.True(client.Until(() => (bagRow = Row<MyAuctionBagPrefab>()) != null, 5), client.ToString());
            bagRow.SendMessage("OnClick");
            client.Do("click AuctionPanel.AuctionItem");
            // A fixed wait stands in for Until here, because a refusal changes no state to poll
            // for; only the notice text shows it.
            client.Frames(10);
            Assert.Equal(DataTableManager.Instance.GetTxtDataByID(80915), NoticePanel.Instance.label.text);
            // The saved role still holds exactly one stone, so the refused listing took nothing
            // from the bag.
            Assert.Equal(1, Pieces(client.Role("卖主"), stone));

            // the buyer sees the lot and buys it
            LoginAs(client, "auctbuy");
            AuctionPrefab shelfRow = null;
            Assert.True(client.Until(() => (shelfRow = Row<AuctionPrefab>()) != null, 5), client.ToString());
            Assert.Equal("卖主", shelfRow.personName.text);
            shelfRow.BuyItem();
            client.Do("click AuctionConfirmPanel.OnClickOK");
            Assert.True(client.Until(() => Player.Instance.SILVER == 30, 5), client.ToString());
            Assert.True(client.Until(() => Player.Instance.GetItemByExcelID(stone).Sum(i => ((Item)i).CURNUM) == 2, 5), client.ToString());
            // Once bought, the lot leaves the shelf, so no active shelf row remains.
            Assert.True(client.Until(() => Row<AuctionPrefab>() == null, 5), client.ToString());

            // the buyer puts its two stones up and takes them back (the confirm window's OK): back in its bag, off the shelf
            client.Do("click AuctionPanel.ShowMyAuction");
            Assert.True(client.Until(() => (bagRow = Row<MyAuctionBagPrefab>()) != null, 5), client.ToString());
            bagRow.SendMessage("OnClick");
            // No count is raised this time, so the default of one piece is listed. The saved bag
            // drops from two to one.
            client.Do("type AuctionPanel/itemPrice 40");
            client.Do("click AuctionPanel.AuctionItem");
            Assert.True(client.Until(() => (lotRow = Row<MyAuctionPrefab>()) != null, 5), client.ToString());
            Assert.Equal(1, Pieces(client.Role("买主"), stone));
            lotRow.OffItem();
            client.Do("click AuctionConfirmPanel.OnClickOK");
            // Taking the lot back removes the row and returns the piece, bringing the live count
            // back to two.
            Assert.True(client.Until(() => Row<MyAuctionPrefab>() == null && Player.Instance.GetItemByExcelID(stone).Sum(i => ((Item)i).CURNUM) == 2, 5), client.ToString());
            // An empty auction.json means the server holds no lot after the take-back.
            Assert.Empty(client.Saved("auction.json"));

            // The final check reads both saved roles: 80 - 50 = 30 notes for the buyer, and the 50
            // takings credited to the seller.
            JObject buyer = client.Role("买主"), seller = client.Role("卖主");
            Assert.Equal(30, (int)buyer["silvernote"]);
            Assert.Equal(2, Pieces(buyer, stone));
            Assert.Equal(50, (int)seller["silvernote"]);
            Assert.Equal(1, Pieces(seller, stone));
            // Engine.Exceptions gathers the exceptions logged during the run. The assert message
            // lists them one per line.
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
