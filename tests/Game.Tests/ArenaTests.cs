using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The arenas from the city: the arena's ladder of robots and roles the server keeps, a challenge fought out in the PK
// scene, the result and back to the city; a quick challenge of a worse place and a bought challenge; the cross-server
// ladder's promotion fight; the weapon contest's opponent fight, reset, round award and next round.
public class ArenaTests
{
    // a new role raised in the server's save to level 10 (the arena opens at GameConfig jjcjoinlevel 2) with 100 gold,
    // logged in to the city; edit (if given) changes the save (and its role id) further before the login
    static void EnterAtLevel10(Client client, string user, Action<JObject, string> edit = null)
    {
        client.Boot();
        client.EnterCity(user, "魏文长");
        string file = client.RoleFile();
        JObject role = client.Role();
        role["level"] = 10;
        role["gold"] = 100;
        edit?.Invoke(role, Path.GetFileNameWithoutExtension(file));
        Client.WriteWhole(file, role.ToString());
        client.LoginToCity();
    }

    static void OpenArena(Client client)
    {
        client.Do("click MainWindow.ShowArena");
        Assert.True(client.Until(() => ArenaPanel.Instance != null && ArenaPanel.Instance.IsShow() && ArenaManage.instance.initJjcRankingList, 5), client.ToString());
    }

    // the role (by its id) put 6th on the server's ladder of the ten robots
    internal static void PutSixth(Client client, string id)
    {
        JArray ladder = new JArray(Enumerable.Range(1, 10).Select(i => new JObject { ["type"] = 0, ["id"] = i.ToString() }));
        ladder.Insert(5, new JObject { ["type"] = 1, ["id"] = id });
        Client.WriteWhole(Path.Combine(client.Root, "server", "arena.json"), ladder.ToString());
    }

    internal static ArenaPrefab Card(int index)
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<ArenaPrefab>(), p => p.index.text == index.ToString());
    }

    [Fact]
    public void City_Arena_ChallengeFoughtOut_PlaceAndPointsKept()
    {
        using (Client client = new Client())
        {
            // yesterday's five challenges used: the new day's login starts them again
            EnterAtLevel10(client, "arena1", (role, id) => { role["jjcCount"] = 5; role["dailyDay"] = 0; });
            OpenArena(client);
            Assert.Equal("5", ArenaPanel.Instance.challengeNum.text);
            // a new role joins at the foot (11th, below the ten robots) and takes on the 10th
            Assert.Equal(11, Player.Instance.JjcRank);
            Card(10).Challenge();
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_PK" && JjcBattlePanel.instance != null && JjcBattlePanel.instance.IsShow(), 10), client.ToString());
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            Assert.True(ArenaManage.instance.arenaResult);
            client.Do("click JjcResultPanel.GoCapital");
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // the next login keeps the points and the day's challenge used; the ladder has the won place
            client.LoginToCity();
            Assert.Equal(10, Player.Instance.JjcPoint);
            client.Do("click MainWindow.ShowArena");
            Assert.True(client.Until(() => ArenaPanel.Instance != null && ArenaPanel.Instance.IsShow() && Player.Instance.JjcRank == 10, 5), client.ToString());
            Assert.Equal("4", ArenaPanel.Instance.challengeNum.text);
        }
    }

    [Fact]
    public void Arena_OwnRow_BattleScore_RisesWithTheSteelSpearWorn()
    {
        using (Client client = new Client())
        {
            // the bag opens past the second stage; the steel spear (attack 80) in it
            EnterAtLevel10(client, "arena3", (role, id) =>
            {
                role["mainProgerss"] = 2;
                role["items"] = new JArray(new JObject { ["id"] = 101002, ["mongodbID"] = "spear1", ["curNum"] = 1, ["panelPos"] = -1 });
            });
            OpenArena(client);
            long before = long.Parse(Card(11).battlePoint.text);
            Assert.True(before > 0, client.ToString());
            // back to the city (the arena returns to the events window first), the spear worn from the bag's equipment page
            while (!MainMenuPanel.Instance.IsShow())
            {
                client.Do("click TopPanel.Return");
                client.Frames(1);
            }
            client.Do("click MainWindow.ShowBag");
            client.Do("click BagPanel.OpenEquip");
            BagTests.ClickSlot("spear1");
            client.Do("click EquipInfoPanel.Wear");
            Assert.True(client.Until(() => Player.Instance.EquipItems[0] != null, 5), client.ToString());
            client.Do("click TopPanel.Return");
            OpenArena(client);
            Assert.True(client.Until(() => long.Parse(Card(11).battlePoint.text) > before, 5), client.ToString());
        }
    }

    [Fact]
    public void Arena_QuickChallengeOfWorsePlace_FiveWinsPaid_ThenOneBought()
    {
        using (Client client = new Client())
        {
            // quick challenges go down the ladder: the role is put 6th on the server's ladder of the ten robots
            EnterAtLevel10(client, "arena2", (role, id) => PutSixth(client, id));
            OpenArena(client);
            Assert.Equal(6, Player.Instance.JjcRank);
            // the quick buttons stand on the worse places' cards (7th to 11th): the second is the 8th's
            client.Do("click quickBn#2");
            Assert.True(client.Until(() => QuickArenaPanel.Instance != null && QuickArenaPanel.Instance.IsShow() && QuickArenaPanel.Instance.button.activeSelf, 10), client.ToString());
            // the day's five challenges, each a win paying 10 points and 1000 money; the place stays
            Assert.Equal(5, Player.Instance.JjcCount);
            Assert.Equal(50, Player.Instance.JjcPoint);
            Assert.Equal(5000, Player.Instance.MONEY);
            Assert.Equal("0", ArenaPanel.Instance.challengeNum.text);
            JObject role = client.Role();
            Assert.Equal(50, (int)role["jjcMoney"]);
            Assert.Equal(5, (int)role["jjcCount"]);

            // the next start the same day, none left: the next one is bought first, for VIPCostData jjccount's first price (20 gold)
            client.LoginToCity();
            OpenArena(client);
            Assert.Equal("0", ArenaPanel.Instance.challengeNum.text);
            client.Do("click quickBn#2");
            Assert.True(client.Until(() => ExchangeMakeSurePanel.Instance != null && ExchangeMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            Assert.True(client.Until(() => Player.Instance.JjcBuyCount == 1, 5), client.ToString());
            Assert.Equal(80, Player.Instance.GOLD);
            Assert.Equal("1", ArenaPanel.Instance.challengeNum.text);
            Assert.Equal(80, (int)client.Role()["gold"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            // and the start after holds the bought one
            client.LoginToCity();
            OpenArena(client);
            Assert.Equal("1", ArenaPanel.Instance.challengeNum.text);
            // the bought one taken quick, its result window closed at once: the result is put in all the same and counted
            client.Do("click quickBn#2");
            Assert.True(client.Until(() => QuickArenaPanel.Instance != null && QuickArenaPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click QuickArenaPanel.Hide");
            Assert.True(QuickArenaPanel.Instance.button.activeSelf);
            Assert.Equal(6, Player.Instance.JjcCount);
            Assert.Equal("0", ArenaPanel.Instance.challengeNum.text);
        }
    }

    [Fact]
    public void City_CrossRank_PromotionFoughtOut_PlaceAndCountKept()
    {
        using (Client client = new Client())
        {
            EnterAtLevel10(client, "cross1");
            client.Do("click MainWindow.ShowCrossRankPanel");
            Assert.True(client.Until(() => CrossRankPanel.Instance != null && CrossRankPanel.Instance.IsShow() && CrossRankManage.instance.initCrossJjcRankingList, 5), client.ToString());
            // a new role joins at the foot: first of the second tier (3), under the ten robots of the top tier (4)
            Assert.Equal(3, Player.Instance.PPTL.crossRankType);
            Assert.Equal(1, Player.Instance.PPTL.crossRank);
            Assert.Equal(5, Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count);
            CrossRankInfoPrefab tenth = Array.Find(UnityEngine.Object.FindObjectsOfType<CrossRankInfoPrefab>(), p => p.gameObject.activeInHierarchy && p.playerName.text == (string)JArray.Parse(File.ReadAllText(Path.Combine(client.Assets, "Tables", "JjcRobotData.json")))[9]["name"]);
            string passed = tenth.playerName.text;
            tenth.GoChallenge();
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_PK" && JjcBattlePanel.instance != null && JjcBattlePanel.instance.IsShow(), 10), client.ToString());
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            Assert.True(CrossRankManage.instance.crossRankResult);
            client.Do("click JjcResultPanel.GoCapital");
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // promoted: the next login has one challenge less and the tenth place of the top tier
            client.LoginToCity();
            Assert.Equal(4, Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count);
            Assert.Equal(10, Player.Instance.JjcPoint);
            client.Do("click MainWindow.ShowCrossRankPanel");
            Assert.True(client.Until(() => CrossRankPanel.Instance.IsShow() && Player.Instance.PPTL.crossRankType == 4 && Player.Instance.PPTL.crossRank == 10, 5), client.ToString());

            // the best place ever is kept; the history award of the top tier's tenth (row 2) is taken, its gold kept, and shows as taken
            Assert.Equal(4, Player.Instance.PPTL.crossRankHistoryType);
            client.Do("click CrossRankPanel.ShowActivityAward");
            AwardPrefab award = null;
            Assert.True(client.Until(() => (award = Array.Find(UnityEngine.Object.FindObjectsOfType<AwardPrefab>(), a => a.myId == 2 && a.gameObject.activeInHierarchy)) != null, 5), client.ToString());
            Assert.True(award.getBN.activeSelf && !Array.Exists(UnityEngine.Object.FindObjectsOfType<AwardPrefab>(), a => a.myId == 1 && a.getBN.activeSelf));
            int gold = Player.Instance.GOLD;
            UICamera.Click(award.getBN);
            Assert.True(client.Until(() => Player.Instance.GOLD == gold + 200, 5), client.ToString());
            Assert.Equal(gold + 200, (int)client.Role()["gold"]);
            Assert.Equal(2, (int)client.Role()["jjcRankAwardList"][0]);
            // the rows come again: the taken one shows as taken, its button gone
            Assert.True(client.Until(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<AwardPrefab>(), a => a.myId == 2 && a.gameObject.activeInHierarchy && a.haveGetText.activeSelf && !a.getBN.activeSelf), 5), client.ToString());
            Assert.Equal(gold + 200, (int)client.Role()["gold"]);

            // the ladder's boards by tier, a row a place: the top tier ends with the role, the next begins with the robot it passed
            client.Do("click RankAndAwardPanel.Hide");
            client.Do("click CrossRankPanel.ShowRank");
            CrossRankingInfoPrefab[] rows = null;
            Func<CrossRankingInfoPrefab[]> shown = () => RankAndAwardPanel.Instance.uiGrid.GetComponentsInChildren<CrossRankingInfoPrefab>().Where(r => r.haveInfo.activeSelf).ToArray();
            Assert.True(client.Until(() => (rows = shown()).Length == 10 && rows[9].playerName.text == "魏文长", 5), client.ToString());
            // the role's own place, in its tier's name (the top tier: diamond)
            Assert.EndsWith("钻石第10名", RankAndAwardPanel.Instance.leftLabel.text);
            client.Do("click bnGrid/RankAndAwardTab/BountyRankingBnCell#2.GoMyPanel");
            Assert.True(client.Until(() => (rows = shown()).Length > 0 && rows[0].playerName.text == passed, 5), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void City_VieWeapon_FirstLayerOpponentBeaten_Kept_ThenReset()
    {
        using (Client client = new Client())
        {
            EnterAtLevel10(client, "vie1");
            client.Do("click MainWindow.ShowVieWeaponPanel");
            Assert.True(client.Until(() => VieWeaponPanel.Instance != null && VieWeaponPanel.Instance.IsShow() && VieWeaponManage.instance.initVieWeaponInfoList, 5), client.ToString());
            // round 1: the first layer's opponent (the weakest robot) is the one open
            MultiserverVieRewardEnemyInfo first = VieWeaponManage.instance.vieWeaponInfo.enemyList.Find(e => e.pos == 111);
            VieWeaponPlayerInfo cell = Array.Find(UnityEngine.Object.FindObjectsOfType<VieWeaponPlayerInfo>(), c => c.nameLabel.gameObject.activeSelf && c.nameLabel.text == first.name);
            cell.ClickChallengeBN();
            Assert.True(VieWeaponPanel.Instance.playerInfoPanel.activeSelf);
            client.Do("click VieWeaponPanel.GoOneChallenge");
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_PK" && JjcBattlePanel.instance != null && JjcBattlePanel.instance.IsShow(), 10), client.ToString());
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            Assert.True(VieWeaponManage.instance.vieWeaponResult);
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // the next login keeps the fight and the pay; the beaten opponent is down to nothing
            client.LoginToCity();
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.multiserver_vie_pk_count);
            Assert.Equal(10, Player.Instance.PLAYERSAVEINFO.warcontribution);
            client.Do("click MainWindow.ShowVieWeaponPanel");
            Assert.True(client.Until(() => VieWeaponManage.instance.initVieWeaponInfoList && VieWeaponManage.instance.vieWeaponInfo.enemyList.Find(e => e.pos == 111).hpPrec == 0, 5), client.ToString());

            // the day's free reset brings the opponents back and the fights again
            client.Do("click VieWeaponPanel.RequestRefreshMVR");
            Assert.True(client.Until(() => VieWeaponManage.instance.vieWeaponInfo.enemyList.Find(e => e.pos == 111).hpPrec == 100, 5), client.ToString());
            Assert.Equal(0, Player.Instance.PLAYERSAVEINFO.multiserver_vie_pk_count);
            Assert.Equal(0, (int)client.Role()["multiserver_vie_pk_count"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void VieWeapon_RoundWon_AwardTaken_NextRoundOpens()
    {
        using (Client client = new Client())
        {
            // round 1 won on the server: all ten opponents beaten
            int[] pos = { 111, 121, 122, 131, 132, 133, 141, 142, 143, 144 };
            EnterAtLevel10(client, "vie2", (role, id) =>
            {
                role["vieRound"] = 1;
                role["vieAwards"] = new JArray();
                role["vieEnemies"] = new JArray(pos.Select((p, i) => new JObject { ["robot"] = (10 - i).ToString(), ["pos"] = p, ["hpPrec"] = 0 }));
            });
            client.Do("click MainWindow.ShowVieWeaponPanel");
            Assert.True(client.Until(() => VieWeaponPanel.Instance != null && VieWeaponPanel.Instance.IsShow() && VieWeaponManage.instance.initVieWeaponInfoList, 5), client.ToString());
            // the next round waits for the award; the award (WarVieReaward 1: 50 war contribution), then the next round
            client.Do("click VieWeaponPanel.ShowAwardPanel");
            Assert.True(VieWeaponPanel.Instance.getAward.activeSelf);
            client.Do("click VieWeaponPanel.RequestGetViePassReaward");
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.warcontribution == 50 && VieWeaponPanel.Instance.haveGot.activeSelf, 5), client.ToString());
            client.Do("click VieWeaponPanel.GoToNextProgress");
            Assert.True(client.Until(() => VieWeaponManage.instance.vieWeaponInfo.curRound == 2, 5), client.ToString());
            Assert.True(VieWeaponManage.instance.vieWeaponInfo.enemyList.TrueForAll(e => e.pos / 100 == 2 && e.hpPrec == 100));
            Assert.Equal(2, (int)client.Role()["vieRound"]);
            Assert.Equal(50, (int)client.Role()["warcontribution"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
