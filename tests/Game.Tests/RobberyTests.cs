/*
 * Drives the siege's robbery, friend-help, token and plunder purchases through the client, with
 * roles stored on one server. Each test boots a Client and enters the city once per account so
 * every role exists. It then rewrites the saves with EditRoles, applying SiegeTests.Veteran first
 * and then per-name changes, and logs in again so the edits load. The tests play as the account
 * entered last, which the robber's money and id checks rely on. Each step polls with Until, and
 * the checks compare the client's Player values with the saved role JSON, which must agree after
 * every reply.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Robbing another role's taken city (the siege's robbery view), the siege's tokens and plunders spent and bought, with
// two accounts of one server.
public class RobberyTests
{
    [Fact]
    public void Robbery_OthersCityRobbed_MoneyTakenAndCityMarked()
    {
        using (Client client = new Client())
        {
            // Each Boot restarts the client, so the second EnterCity creates a second account on
            // the same server; the robber, entered last, is the role played after LoginToCity.
            client.Boot();
            client.EnterCity("castle1", "城主");
            client.Boot();
            client.EnterCity("robber1", "劫匪");
            // The lambda runs once per stored role, so the name check is what sets the owner apart
            // from the robber.
            client.EditRoles(r =>
            {
                SiegeTests.Veteran(r);
                if ((string)r["name"] == "城主")
                {
                    // Progress 2 gives the owner the cities the robbery list draws from: citytype
                    // 1 is offered now and citytype 0 after the robbery, so both must exist.
                    r["citySiegeProgerss"] = 2;
                    r["battleinfo"] = new JObject { ["battle_point"] = 1 };
                }
            });
            client.LoginToCity();
            // the richest of the owner's two cities (the second: moneyCoefficient 1.5) is the one to rob
            CastellanRobberyInfo offered = Assert.Single(Player.Instance.PLAYERSAVEINFO.castellanRobberyInfoList);
            Assert.Equal(1, offered.city.citytype);
            // The expected gain is computed in integers, multiplying before the single division;
            // with a city money of 100, 100 * 360 = 36000, * 6 = 216000, / 10 = 21600.
            int money = Player.Instance.MONEY, plunder = offered.city.money * 360 * 6 / 10;
            client.Do("click MainWindow.ShowRobbery");
            Assert.True(client.Until(() => SiegePanel.Instance != null && SiegePanel.Instance.IsShow() && SiegePanel.Instance.robberyRoot.activeSelf, 5), client.ToString());
            // The first slot is open to robbery and the second locked; after the win, the first
            // turns locked as well.
            Assert.Equal(SiegeCityInfo.CityState.plunder, SiegePanel.Instance.robberyCities[0].cityState);
            Assert.Equal(SiegeCityInfo.CityState.plunderLocking, SiegePanel.Instance.robberyCities[1].cityState);
            Assert.Equal("城主", SiegePanel.Instance.robberyCities[0].cityRobberyName.text);
            // Two plunders before the robbery and one after it show that a robbery spends exactly
            // one.
            Assert.Equal(2, Player.Instance.CitySiegePlunder);
            // The slot's handler is called directly rather than through a click command.
            SiegePanel.Instance.robberyCities[0].OnClickButton();
            // The fight is ready only once the siege scene is loaded, its battle panel exists and
            // the loading panel is hidden.
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_Siege" && SiegeBattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            // The object tagged PlayerPKTwo is the opponent, and its save must be the owner's.
            Assert.True(client.Until(() => GameObject.FindGameObjectWithTag("PlayerPKTwo") != null, 5), client.ToString());
            Assert.Equal("城主", GameObject.FindGameObjectWithTag("PlayerPKTwo").GetComponent<PlayerPK>().playerSaveInfo.name);
            // The fight runs on its own, so the wait allows 60 seconds.
            Assert.True(client.Until(() => SiegeResultPanel.instance != null && SiegeResultPanel.instance.IsShow(), 60), client.ToString());
            Assert.True(SiegeResultPanel.instance.winObj.activeSelf);
            // The client's money must rise by exactly the derived plunder, with no rounding beyond
            // the integer division above.
            Assert.Equal(money + plunder, Player.Instance.MONEY);
            Assert.Equal(1, Player.Instance.CitySiegePlunder);
            client.Do("click SiegeResultPanel.Hide");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && SiegePanel.Instance != null && SiegePanel.Instance.IsShow(), 10), client.ToString());
            // Back in the capital, the robbed city shows as locked, so it cannot be robbed twice.
            Assert.Equal(SiegeCityInfo.CityState.plunderLocking, SiegePanel.Instance.robberyCities[0].cityState);
            SiegeTests.AssertNoExceptions();

            // Role(name) reads each saved role by name, so both sides of the robbery can be
            // checked.
            JObject robber = client.Role("劫匪"), owner = client.Role("城主");
            Assert.Equal(money + plunder, (int)robber["money"]);
            Assert.Equal(1, (int)robber["citySiegePlunderNum"]);
            // The owner's save gains a single robbery entry naming the city robbed and the
            // robber's id.
            JToken marked = Assert.Single(owner["citySiegePlunders"]);
            Assert.Equal(1, (int)marked["city"]["citytype"]);
            Assert.Equal(Player.Instance.MongodbID, (string)marked["rolemongodbid"]);
            // the next city to rob is the owner's first one
            Assert.Equal(0, (int)robber["castellanRobberyInfoList"].Single()["city"]["citytype"]);
        }
    }

    // a friend's city held by a plunderer: with the day's helps used up, one more is bought (VIPCostData row 13), then
    // the help fight against the plunderer frees the city
    [Fact]
    public void HelpFriend_NoHelpLeft_BuysOne_FightFreesFriendsCity()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("helped1", "被劫者");
            client.Boot();
            client.EnterCity("helper1", "援军");
            // The Unix time in seconds stamps the plunderer's occupation as beginning now.
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Both ids are read before EditRoles because each role's friend list needs the other's
            // id.
            string helpedId = (string)client.Role("被劫者")["mongodbID"], helperId = (string)client.Role("援军")["mongodbID"];
            client.EditRoles(r =>
            {
                SiegeTests.Veteran(r);
                // Each role gets a one-entry friend list holding the other's id, which makes the
                // two mutual friends.
                r["friends"] = new JArray((string)r["name"] == "被劫者" ? helperId : helpedId);
                if ((string)r["name"] == "被劫者")
                {
                    r["citySiegeProgerss"] = 2;
                    // an earlier robbery by 山贼 (its save's row, as FinishPlunderCityMsg keeps it)
                    r["citySiegePlunders"] = new JArray(new JObject
                    {
                        ["city"] = new JObject { ["citytype"] = 1, ["money"] = 100, ["plunderState"] = 1, ["victorytimeType"] = 2, ["tooccupybegintime"] = now },
                        ["rolemongodbid"] = "bandit", ["rolename"] = "山贼", ["rolebattlepoint"] = 1,
                    });
                }
                else
                {
                    // 100 gold pays for the bought help: 100 - 10 leaves the 90 checked after the
                    // purchase.
                    r["gold"] = 100;
                    r["dailyLimitList"] = new JArray(new JObject { ["behaviorName"] = "dailyHelpFriendTimes", ["time"] = 5, ["award"] = 0 });
                }
            });
            client.LoginToCity();
            SiegeTests.OpenSiege(client);
            client.Do("click SiegePanel.ShowFriendCity");
            Assert.True(client.Until(() => CitySiegeFriendInfoPanel.Instance != null && CitySiegeFriendInfoPanel.Instance.IsShow(), 5), client.ToString());
            // The one friend row counts the single plunder entry written into the helped role's
            // save.
            CitySiegeFriendInfoPrefab row = Assert.Single(CitySiegeFriendInfoPanel.Instance.infoGrid.GetComponentsInChildren<CitySiegeFriendInfoPrefab>());
            Assert.Equal("1", row.plunderCityNum.text);
            row.GoFriendCityInfoPanel();
            Assert.True(client.Until(() => OtherSiegePanel.Instance != null && OtherSiegePanel.Instance.IsShow(), 5), client.ToString());
            // The friend's four cities are normal, occupied, locked and locked; index 1, the
            // occupied one, is the one clicked below.
            Assert.Equal(new[] { SiegeCityInfo.CityState.normal, SiegeCityInfo.CityState.occupy, SiegeCityInfo.CityState.locking, SiegeCityInfo.CityState.locking },
                OtherSiegePanel.Instance.cities.Select(c => c.cityState));
            // the day's five helps used: the city offers to buy one
            OtherSiegePanel.Instance.cities[1].OnClickButton();
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // Buying the help makes CanHelpFriendCity true and costs 10 gold, in the client and in
            // the save alike.
            Assert.True(client.Until(() => Player.Instance.CanHelpFriendCity(), 5), client.ToString());
            Assert.Equal(90, Player.Instance.GOLD);
            Assert.Equal(90, (int)client.Role("援军")["gold"]);

            // The same click that offered the purchase now starts the help fight, since a help is
            // available.
            OtherSiegePanel.Instance.cities[1].OnClickButton();
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_Siege" && GameObject.FindGameObjectWithTag("PlayerPKTwo") != null, 10), client.ToString());
            // The opponent is the plunderer taken from the save's rolename field.
            Assert.Equal("山贼", GameObject.FindGameObjectWithTag("PlayerPKTwo").GetComponent<PlayerPK>().playerSaveInfo.name);
            Assert.True(client.Until(() => SiegeResultPanel.instance != null && SiegeResultPanel.instance.IsShow(), 60), client.ToString());
            Assert.True(SiegeResultPanel.instance.winObj.activeSelf);
            // The bought help is spent by the fight, so no help is left afterwards.
            Assert.False(Player.Instance.CanHelpFriendCity());
            SiegeTests.AssertNoExceptions();

            // Winning removes the plunder entry from the friend's save.
            Assert.Empty(client.Role("被劫者")["citySiegePlunders"]);
            JObject helper = client.Role("援军");
            // The day's help count goes from 5 to 6, counting the bought help as used.
            Assert.Equal(6, (int)helper["dailyLimitList"].Single(d => (string)d["behaviorName"] == "dailyHelpFriendTimes")["time"]);
            Assert.Null(helper["helpFight"]);
        }
    }

    // no attack token left: attacking offers to buy them back (VIPCostData row 4), the server takes the gold and fills
    // them; a won city spends one
    [Fact]
    public void Siege_NoTokenLeft_BuysTokens_AttackSpendsOne()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("token1", "缺令者");
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Zero tokens with a recovery time of now; after login the client is checked to hold 0
            // tokens.
            client.EditRoles(r => { SiegeTests.Veteran(r); r["gold"] = 100; r["citySiegeTokenNum"] = 0; r["citysiegetokenrecovertime"] = now; });
            client.LoginToCity();
            SiegeTests.OpenSiege(client);
            Assert.Equal(0, Player.Instance.CitySiegeToken);
            // Selecting city 0 first gives AttackCity a target.
            SiegePanel.Instance.cities[0].OnClickButton();
            client.Do("click SiegePanel.AttackCity");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            // Still in the capital: without tokens the attack opens the purchase window instead of
            // a fight.
            Assert.Equal("Capital", Application.loadedLevelName);
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // The purchase fills the tokens to 80 and costs 20 gold, 100 - 20 = 80.
            Assert.True(client.Until(() => Player.Instance.CitySiegeToken == 80, 5), client.ToString());
            Assert.Equal(80, Player.Instance.GOLD);
            // The label reads as count over maximum.
            Assert.Equal("80/80", SiegePanel.Instance.tokenNum.text);
            JObject role = client.Role();
            Assert.Equal(80, (int)role["gold"]);
            Assert.Equal(80, (int)role["citySiegeTokenNum"]);

            // With tokens in hand, the same AttackCity starts the fight, which spends one: 80 to
            // 79.
            client.Do("click SiegePanel.AttackCity");
            Assert.True(client.Until(() => SiegeResultPanel.instance != null && SiegeResultPanel.instance.IsShow(), 60), client.ToString());
            client.Do("click SiegeResultPanel.Hide");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && SiegePanel.Instance != null && SiegePanel.Instance.IsShow(), 10), client.ToString());
            Assert.Equal("79/80", SiegePanel.Instance.tokenNum.text);
            Assert.Equal(79, (int)client.Role()["citySiegeTokenNum"]);
            SiegeTests.AssertNoExceptions();
        }
    }

    // no plunder left: robbing offers one more (VIPCostData row 11), at most citysiegeplunderbuymax a day; past that the
    // server refuses and keeps the gold
    [Fact]
    public void Robbery_NoPlunderLeft_BuysOne_ThenRefusedPastTheDaysMost()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("castle2", "守将");
            client.Boot();
            client.EnterCity("robber2", "穷寇");
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            client.EditRoles(r =>
            {
                SiegeTests.Veteran(r);
                // Progress 1 leaves the owner a single city, which fills the robbery list's first
                // slot.
                if ((string)r["name"] == "守将")
                    r["citySiegeProgerss"] = 1;
                else
                {
                    r["gold"] = 100;
                    // No plunders, and a buyPlunder count of 1 marks one purchase already made
                    // today, so the next purchase is the day's second.
                    r["citySiegePlunderNum"] = 0;
                    r["citysiegeplunderrecovertime"] = now;
                    r["dailyLimitList"] = new JArray(new JObject { ["behaviorName"] = "buyPlunder", ["time"] = 1, ["award"] = 0 });
                }
            });
            client.LoginToCity();
            client.Do("click MainWindow.ShowRobbery");
            Assert.True(client.Until(() => SiegePanel.Instance != null && SiegePanel.Instance.IsShow(), 5), client.ToString());
            // With no plunder left, clicking the city opens the purchase window rather than a
            // fight.
            SiegePanel.Instance.robberyCities[0].OnClickButton();
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // the second purchase of the day: 40 gold
            Assert.True(client.Until(() => Player.Instance.CitySiegePlunder == 1, 5), client.ToString());
            // 100 - 40 = 60 gold after the second purchase.
            Assert.Equal(60, Player.Instance.GOLD);
            Assert.Equal("1/2", SiegePanel.Instance.plunderNum.text);
            JObject role = client.Role("穷寇");
            Assert.Equal(60, (int)role["gold"]);
            Assert.Equal(1, (int)role["citySiegePlunderNum"]);

            // the day's two bought: the offer shows none left, and the server refuses a third
            client.Do("click SiegePanel.StartBuyPlunderNum");
            // The purchase window's remaining count reads 0, since both of the day's purchases are
            // used.
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance.IsShow() && ExchangeMakeSurePanel.Instance.leftTimes.text == "0", 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // The server's refusal arrives as the notice text "buymax".
            Assert.True(client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == "buymax", 5), client.ToString());
            // After the refusal, gold and plunders keep their values in the client and in the
            // save.
            Assert.Equal(60, Player.Instance.GOLD);
            Assert.Equal(1, Player.Instance.CitySiegePlunder);
            Assert.Equal(60, (int)client.Role("穷寇")["gold"]);
            SiegeTests.AssertNoExceptions();
        }
    }
}
