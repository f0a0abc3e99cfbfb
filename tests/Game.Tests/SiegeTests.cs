/*
 * Drives one client through the city siege. Each test creates a role, edits its save with Veteran
 * between EnterCity and LoginToCity, and opens the siege map through OpenSiege. It then acts on
 * the siege panels and waits for their state to change. Finally it reads the saved role back
 * through client.Role to check that the change was persisted. AssertNoExceptions closes each test
 * so that any error the engine logged fails it.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// City siege from the city: the siege map, a city's fight against its defender, the result and back; the friends'
// cities; the siege point shop.
public class SiegeTests
{
    // a role at level 20 (the siege opens at GameConfig.openSiegeLevel) that has been through every tutorial step (none holds the city's windows)
    internal static void Veteran(JObject role)
    {
        role["level"] = 20;
        // Every GuideStep value is cast to int, and Distinct drops repeats where two enum names
        // share a number, so each step is listed once.
        role["guideinfo"] = new JArray(Enum.GetValues(typeof(GuideStep)).Cast<int>().Distinct());
    }

    internal static void AssertNoExceptions()
    {
        // Only the count decides the result. Each exception is cut to its first four lines and
        // equal texts are merged, so a repeated error shows once in the failure message.
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n====\n", Engine.Exceptions.Select(e => string.Join("\n", e.ToString().Split('\n').Take(4))).Distinct()));
    }

    internal static void OpenSiege(Client client)
    {
        client.Do("click MainWindow.ShowSiege");
        // The null check comes before IsShow, so the condition never touches a panel that does not
        // exist yet.
        Assert.True(client.Until(() => SiegePanel.Instance != null && SiegePanel.Instance.IsShow(), 5), client.ToString());
    }

    [Fact]
    public void City_Siege_FirstCityTaken_ResultAndBack_ProgressSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("siege1", "攻城者");
            // Applied after the role exists and before the login, so the city is entered at level
            // 20 with the tutorials done.
            client.EditRoles(Veteran);
            client.LoginToCity();
            OpenSiege(client);
            // With no progress, city 0 is the one to fight and city 1 is still locked.
            Assert.Equal(SiegeCityInfo.CityState.fight, SiegePanel.Instance.cities[0].cityState);
            Assert.Equal(SiegeCityInfo.CityState.locking, SiegePanel.Instance.cities[1].cityState);
            // the attack tokens come back over time
            Assert.True(client.Until(() => Player.Instance.CitySiegeToken > 0, 5));
            // The city is chosen by calling its info object directly; only the attack goes through
            // a click command.
            SiegePanel.Instance.cities[0].OnClickButton();
            client.Do("click SiegePanel.AttackCity");
            // The battle counts as started only once the siege scene is loaded, its panel exists
            // and the loading panel is hidden.
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_Siege" && SiegeBattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            // No input is given in the battle, so the wait for the result is 60 rather than the 10
            // used for scene loads.
            Assert.True(client.Until(() => SiegeResultPanel.instance != null && SiegeResultPanel.instance.IsShow(), 60), client.ToString());
            // Progress goes from 0 to 1 for the one city taken.
            Assert.Equal(1, Player.Instance.CitySiegeProgerss);
            client.Do("click SiegeResultPanel.Hide");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && SiegePanel.Instance != null && SiegePanel.Instance.IsShow(), 10), client.ToString());
            // Progress 1 turns city 0 normal and moves the fight state on to city 1.
            Assert.Equal(SiegeCityInfo.CityState.normal, SiegePanel.Instance.cities[0].cityState);
            Assert.Equal(SiegeCityInfo.CityState.fight, SiegePanel.Instance.cities[1].cityState);
            AssertNoExceptions();

            JObject role = client.Role("攻城者");
            // The server's save agrees with the client: progress 1, and money is checked as an
            // absolute 1000.
            Assert.Equal(1, (int)role["citySiegeProgerss"]);
            Assert.Equal(1000, (int)role["money"]);
        }
    }

    [Fact]
    public void Siege_PointShop_ItemBought_PointsSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("siege2", "功勋者");
            // 150 points pay for the 100-point row, then the 40-point row, which leaves 10, below
            // both prices.
            client.EditRoles(r => { Veteran(r); r["citySiegeMoney"] = 150; });
            client.LoginToCity();
            OpenSiege(client);
            client.Do("click SiegePanel.ShowExchange");
            Assert.True(client.Until(() => SiegeExchangePanel.Instance != null && SiegeExchangePanel.Instance.IsShow(), 5), client.ToString());
            // The points label shows the plain number.
            Assert.Equal("150", SiegeExchangePanel.Instance.siegePoint.text);
            // the table's two rows: item 30003 for 100 points, two of 30007 for 40
            SiegeExchangePrefab[] rows = SiegeExchangePanel.Instance.itemGrid.GetComponentsInChildren<SiegeExchangePrefab>();
            Assert.Equal(2, rows.Length);
            rows[0].Exchange();
            // 150 - 100 = 50. The wait is on the player's value, which changes only when the
            // purchase comes back.
            Assert.True(client.Until(() => Player.Instance.CITYSIEGGEMONEY == 50, 5), client.ToString());
            Assert.Equal("50", SiegeExchangePanel.Instance.siegePoint.text);
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30003));
            rows[1].Exchange();
            // 50 - 40 = 10, and the one purchase of the second row gives two of item 30007.
            Assert.True(client.Until(() => Player.Instance.CITYSIEGGEMONEY == 10, 5), client.ToString());
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(30007));
            // 10 points buy nothing more: the shop sends no request
            rows[0].Exchange();
            // There is no change to wait for, so a fixed number of frames passes before checking
            // that the count is still 1.
            client.Frames(10);
            Assert.Equal(1, Player.Instance.GetItemNumByExcelID(30003));
            AssertNoExceptions();

            JObject role = client.Role("功勋者");
            // The saved role holds the same 10 points and both item counts.
            Assert.Equal(10, (int)role["citySiegeMoney"]);
            Assert.Contains(role["items"], i => (int)i["id"] == 30003 && (int)i["curNum"] == 1);
            Assert.Contains(role["items"], i => (int)i["id"] == 30007 && (int)i["curNum"] == 2);
        }
    }

    [Fact]
    public void Siege_FriendsCities_OpenFriendsMap()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("siege3", "守城者");
            // A second Boot and EnterCity add another role on the same client, so both exist when
            // EditRoles runs its lambda on each.
            client.Boot();
            client.EnterCity("siege4", "援助者");
            // Both ids are read before the edit, since each role's friend list needs the other's
            // mongodbID.
            string defender = (string)client.Role("守城者")["mongodbID"], helper = (string)client.Role("援助者")["mongodbID"];
            client.EditRoles(r =>
            {
                Veteran(r);
                // Each role lists only the other as its friend.
                r["friends"] = new JArray((string)r["name"] == "守城者" ? helper : defender);
                // Only the defender gets progress 2; the helper keeps none.
                if ((string)r["name"] == "守城者") r["citySiegeProgerss"] = 2;
            });
            client.LoginToCity();
            OpenSiege(client);
            client.Do("click SiegePanel.ShowFriendCity");
            Assert.True(client.Until(() => CitySiegeFriendInfoPanel.Instance != null && CitySiegeFriendInfoPanel.Instance.IsShow(), 5), client.ToString());
            // Assert.Single requires exactly one friend row and returns it.
            CitySiegeFriendInfoPrefab row = Assert.Single(CitySiegeFriendInfoPanel.Instance.infoGrid.GetComponentsInChildren<CitySiegeFriendInfoPrefab>());
            Assert.Equal("守城者", row.playerName.text);
            // The row's city count shows the defender's progress 2.
            Assert.Equal("2", row.cityNum.text);
            row.GoFriendCityInfoPanel();
            Assert.True(client.Until(() => OtherSiegePanel.Instance != null && OtherSiegePanel.Instance.IsShow(), 5), client.ToString());
            Assert.False(CitySiegeFriendInfoPanel.Instance.IsShow());
            // Progress 2 makes the first two cities normal and the rest locked. Unlike the role's
            // own map, no city on a friend's map is in the fight state.
            Assert.Equal(new[] { SiegeCityInfo.CityState.normal, SiegeCityInfo.CityState.normal, SiegeCityInfo.CityState.locking, SiegeCityInfo.CityState.locking },
                OtherSiegePanel.Instance.cities.Select(c => c.cityState));
            AssertNoExceptions();
        }
    }
}
