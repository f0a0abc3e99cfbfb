/*
 * Plays the maze event end to end against the server. A new role's save gets 100 gold, and a fresh
 * login loads it. The test then rolls twice, claims the 10-point award twice and tries a roll the
 * saved gold no longer covers. After each step it checks that the server's save, read back through
 * Client.Role, agrees with the client's own state.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The Surprise of Maze event: its rolls, its point awards.
public class MazeTests
{
    // the day's free roll, then a paid one (surpriseMaze_roll_gold 40); the 10-point award once, the second claim refused;
    // a roll the role's gold no longer pays (spent on another device) refused by the server with the client's message
    [Fact]
    public void Maze_FreeAndPaidRolls_PointAwardOnce_NoGoldRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("maze1", "诸葛瑾");
            JObject role = client.Role();
            // Gold is changed only in the server's save, so the login below is what makes the
            // client load the 100.
            role["gold"] = 100;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            Assert.True(client.Until(() => Player.Instance.GetSurpriseOfMazeState() == 1, 5), client.ToString());
            client.Do("click MainWindow.ShowSurpriseOfMazePanel");
            Assert.True(client.Until(() => SurpriseOfMazePanel.Instance != null && SurpriseOfMazePanel.Instance.IsShow(), 5), client.ToString());
            SurpriseOfMazePanel maze = SurpriseOfMazePanel.Instance;
            Assert.True(maze.freeText.gameObject.activeSelf);
            // Before any roll, the free-roll text shows and the ten-roll price reads 400.
            Assert.Equal("400", maze.tenPriceText.text);

            client.Do("click SurpriseOfMazePanel.RollOneTimes");
            // A roll counts as done once the points reach 10 and activeBC is hidden again; this
            // first roll costs no gold.
            Assert.True(client.Until(() => Player.Instance.PPTL.SOMPoint == 10 && !maze.activeBC.activeSelf, 10), client.ToString());
            role = client.Role();
            Assert.Equal(100, (int)role["gold"]);
            // The free roll is counted in the save's daily limits under rollsurpriseMazenumFree.
            Assert.Equal(1, (int)role["dailyLimitList"].Single(a => (string)a["behaviorName"] == "rollsurpriseMazenumFree")["time"]);
            // the cell the die stopped on gave its unit's drop (money, or an item of the bag)
            int position = (int)role["surpriseMaze"]["position"];
            // Traces the landing cell to its drop: position picks the maze cell, its UnitDataID
            // picks the unit, and the unit's awardID picks the DropBagData row.
            JToken bag = JArray.Parse(File.ReadAllText(Path.Combine(client.Assets, "Tables", "DropBagData.json")))
                .Single(b => (int)b["id"] == DataTableManager.Instance.GetSurpriseOfMazeUnitDataByID(DataTableManager.Instance.GetSurpriseOfMazeDataByID(position).UnitDataID).awardID);
            // An itemid0 of 1 is read as money and any other id as that item's bag count; the
            // amount given must equal the row's minnum0.
            int given = (int)bag["itemid0"] == 1 ? (int)role["money"] : (int)role["items"].Single(i => (int)i["id"] == (int)bag["itemid0"])["curNum"];
            Assert.Equal((int)bag["minnum0"], given);
            Assert.Equal(given, (int)bag["itemid0"] == 1 ? Player.Instance.MONEY : Player.Instance.GetItemNumByExcelID((int)bag["itemid0"]));
            Assert.StartsWith("10", maze.myPoint.text);
            Assert.Equal("40", maze.unitPriceText.text);

            // The second roll is paid: 100 - 40 leaves 60 gold in both the save and the client,
            // and the points reach 20.
            client.Do("click SurpriseOfMazePanel.RollOneTimes");
            Assert.True(client.Until(() => Player.Instance.PPTL.SOMPoint == 20 && !maze.activeBC.activeSelf, 10), client.ToString());
            Assert.Equal(60, (int)client.Role()["gold"]);
            Assert.Equal(60, Player.Instance.GOLD);

            int money = (int)client.Role()["money"];
            client.Do("click SurpriseOfMazePanel.ShowAward");
            Assert.True(client.Until(() => RankAndAwardPanel.Instance != null && RankAndAwardPanel.Instance.GetComponentsInChildren<AwardPrefab>().Any(a => a.myId == 10), 5), client.ToString());
            AwardPrefab row = RankAndAwardPanel.Instance.GetComponentsInChildren<AwardPrefab>().Single(a => a.myId == 10);
            Assert.True(row.getBN.activeSelf);
            client.Do("click AwardPrefab.SendGetAwardMsg");
            Assert.True(client.Until(() => RankAndAwardPanel.Instance.GetComponentsInChildren<AwardPrefab>().Single(a => a.myId == 10).haveGetText.activeSelf, 5), client.ToString());
            // The claim pays 2000 money and records 10 in awardPoints.
            Assert.Equal(money + 2000, (int)client.Role()["money"]);
            Assert.Equal(money + 2000, Player.Instance.MONEY);
            Assert.Equal(new[] { 10 }, client.Role()["surpriseMaze"]["awardPoints"].Select(p => (int)p));
            // A second claim is sent directly on the same row; the server refuses it with text
            // 81412 and money stays as it was.
            RankAndAwardPanel.Instance.GetComponentsInChildren<AwardPrefab>().Single(a => a.myId == 10).SendGetAwardMsg();
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(81412), 5), client.ToString());
            NoticePanel.Instance.ClickOK();
            Assert.Equal(money + 2000, (int)client.Role()["money"]);

            role = client.Role();
            // Gold is cut to 10 in the save with no new login, so the client still holds 60 and
            // sends the roll. The server refuses it with text 940, leaving gold at 10 and points
            // at 20.
            role["gold"] = 10;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.Do("click SurpriseOfMazePanel.RollOneTimes");
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(940), 5), client.ToString());
            Assert.Equal(10, (int)client.Role()["gold"]);
            Assert.Equal(20, (int)client.Role()["surpriseMaze"]["point"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
