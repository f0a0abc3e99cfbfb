/*
 * Runs two roles on one client and switches between them with LoginAs. Each social feature is
 * checked both on the logged-in role's panels and in the server's saved role read through
 * client.Role. Friendship is made through the UI in the first test and by MakeFriends in the later
 * ones. The army test rewrites GameConfig.json and armies.json on disk between steps, to open or
 * close the war hours and to set the war's state. Noticed and Shown are the shared waits for a
 * notice text and for a shown panel.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Friends and army: two accounts on one client, one after the other (the login screen remembers the last account).
public class SocialTests
{
    static void OpenFriendPanel(Client client)
    {
        client.Do("click MainWindow.ShowFriendPanel");
        Assert.True(client.Until(() => FriendPanel.instance != null && FriendPanel.instance.IsShow(), 5), client.ToString());
    }

    static bool Listed(string name)
    {
        // Only active cells count, so a hidden cell that still holds an old name does not match.
        return UnityEngine.Object.FindObjectsOfType<FriendCellPrefab>().Any(c => c.gameObject.activeInHierarchy && c.nameLabel.text == name);
    }

    [Fact]
    public void Friend_RequestByName_AcceptedByOther_OnBothLists()
    {
        using (Client client = new Client())
        {
            // B is created first so that A's request can find it by name. A is entered last and is
            // the one acting.
            client.Boot();
            client.EnterCity("friendb", "乙将");
            client.Boot();
            client.EnterCity("frienda", "甲将");
            OpenFriendPanel(client);
            client.Do("click FriendPanel.ShowFriendRequestPanel");
            Assert.True(client.Until(() => FriendRequestPanel.instance != null && FriendRequestPanel.instance.IsShow(), 5), client.ToString());
            client.Do("type FriendRequestPanel/nameInput 乙将");
            client.Do("click FriendRequestPanel.SendRequest");
            // The request panel closing is taken as the request having been sent.
            Assert.True(client.Until(() => !FriendRequestPanel.instance.IsShow(), 5), client.ToString());

            client.LoginAs("friendb");
            OpenFriendPanel(client);
            client.Do("click FriendPanel.ShowFriendInfoPanel");
            FriendInfoPrefab request = null;
            // The first used row is assigned inside the condition, so when the wait ends the row
            // is already in request.
            Assert.True(client.Until(() => (request = FriendInfoPanel.instance.infoListGrid.GetComponentsInChildren<FriendInfoPrefab>().FirstOrDefault(p => p.IsUsed())) != null, 5), client.ToString());
            request.AgreeRequest();
            Assert.True(client.Until(() => Listed("甲将"), 5), client.ToString());

            client.LoginAs("frienda");
            OpenFriendPanel(client);
            Assert.True(client.Until(() => Listed("乙将"), 5), client.ToString());
            // the server keeps it: B's role holds A as a friend, the request answered
            JObject roleB = client.Role("乙将");
            // Player.Instance is A again after LoginAs, so B's only friend must be A's id.
            Assert.Equal(new[] { Player.Instance.MongodbID }, roleB["friends"].Select(f => (string)f));
            // Accepting the request removes it from B's saved request list.
            Assert.Empty(roleB["friendRequests"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    static bool Shown(PanelCommon panel)
    {
        // Null first, so an instance that was never created counts as not shown.
        return panel != null && panel.IsShow();
    }

    // a new role has no army: the army button opens the army list, where it creates one and enters its hall
    internal static void CreateArmy(Client client, string name)
    {
        client.Do("click MainWindow.ShowTeam");
        Assert.True(client.Until(() => Shown(JoinArmyPanel.instance), 5), client.ToString());
        client.Do("click JoinArmyPanel.ShowCreatTeam");
        Assert.True(client.Until(() => Shown(CreateArmyPanel.instance), 5), client.ToString());
        client.Do("type CreateArmyPanel/inputTeamName " + name);
        client.Do("click CreateArmyPanel.CreateTeam");
        // The army is taken as made once its id differs from "0", its hall is shown and the hall's
        // label carries the given name.
        Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.armyinfo.armyId != "0" && Shown(ArmyMainPanel.Instance) && ArmyMainPanel.Instance.armyNameLabel.text == name, 5), client.ToString());
    }

    [Fact]
    public void Army_Create_ThenWar_FightToEnd_ArmyPointsSaved()
    {
        using (Client client = new Client())
        {
            // the war is open all day (it opens from army_war_begin_time to army_war_end_time o'clock)
            string config = Path.Combine(client.Assets, "Tables", "GameConfig.json");
            // One JObject is kept and the whole file is rewritten after each change, so earlier
            // edits stay in every later write.
            JObject gameConfig = JObject.Parse(File.ReadAllText(config));
            gameConfig["army_war_begin_time"] = 0;
            gameConfig["army_war_end_time"] = 24;
            // one attack a day, none regained today
            gameConfig["army_war_recover_time"] = 24;
            // Written before Boot, so the first start already reads the all-day hours.
            Client.WriteWhole(config, gameConfig.ToString());
            client.Boot();
            client.EnterCity("armyman", "军士甲");
            // an army costs army_need_create_gold
            string file = client.RoleFile();
            // The saved role is edited on disk, and LoginAs then logs in again with 200 gold.
            JObject saved = client.Role();
            saved["gold"] = 200;
            Client.WriteWhole(file, saved.ToString());
            client.LoginAs("armyman");
            CreateArmy(client, "虎豹营");
            Assert.Equal("虎豹营", (string)client.Role("军士甲")["armyinfo"]["armname"]);
            // 200 gold before and 0 after: the army took all of it.
            Assert.Equal(0, (int)client.Role("军士甲")["gold"]);

            client.Do("click ArmyMainPanel.ShowArmyZhanshiPanel");
            // the war's info has come (the front camp full)
            Assert.True(client.Until(() => Shown(ArmyWarPanel.instance) && ArmyWarPanel.instance.leftEnemyNum[0].text == "100%", 5), client.ToString());
            // the army's war as the server keeps it: four of the first enemy's camps have fallen, the front one stands
            string armies = Path.Combine(client.Root, "server", "armies.json");
            JObject armyFile = (JObject)client.Saved("armies.json");
            // Single: the file holds just the army created above, and its war object is edited in
            // place.
            JObject war = (JObject)armyFile.Properties().Single().Value["war"];
            // The front camp keeps 1000 troops while the other four are at 0 and listed as
            // finished (2 to 5), so one win on the front camp ends the first enemy.
            war["enemyList"] = new JArray(1000, 0, 0, 0, 0);
            war["finishEnemyList"] = new JArray(2, 3, 4, 5);
            Client.WriteWhole(armies, armyFile.ToString());
            // out of the war's hours: the server refuses with the hours' text, and the attack works again once the war opens
            gameConfig["army_war_end_time"] = 0;
            Client.WriteWhole(config, gameConfig.ToString());
            client.Do("click ArmyWarPanel.ForwardEnemy");
            Assert.True(Noticed(client, 80130), client.ToString());
            client.Do("click NoticePanel.ClickOK");
            gameConfig["army_war_end_time"] = 24;
            Client.WriteWhole(config, gameConfig.ToString());
            // Back to 24 and written again before the second attack.
            client.Do("click ArmyWarPanel.ForwardEnemy");
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_YiQiDangQian_01" && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            // 30 frames pass in the battle scene before auto fight is switched on.
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            // 20 army points come from this one battle, starting from none.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.armyPoint == 20 && Shown(JjcResultPanel.instance), 60), client.ToString());
            Assert.Equal(20, (int)client.Role("军士甲")["armyPoint"]);
            // the camp's boss took the damage the war counts: the front camp (1000 troops) fell, the last of the first enemy's:
            // the next enemy (ArmyWarData row 2) comes with its camps full
            Assert.True(ArmyWarController.instance.getHP >= 1000);
            war = (JObject)client.Saved("armies.json").Children<JProperty>().Single().Value["war"];
            // finishId 1 counts the beaten enemy and nowId 2 is the next one, whose five camps
            // each start at 2000.
            Assert.Equal(1, (int)war["finishId"]);
            Assert.Equal(2, (int)war["nowId"]);
            Assert.Equal(new long[] { 2000, 2000, 2000, 2000, 2000 }, war["enemyList"].Select(t => (long)t));
            // back in the city the army war window opens again
            client.Do("click JjcResultPanel.GoCapital");
            // The client's finishLevel follows the saved finishId of 1.
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && Shown(ArmyWarPanel.instance) && Player.Instance.PPTL.finishLevel == 1, 10), client.ToString());
            // the day's one attack (army_war_num) is used, on both sides: another attack offers to buy one (VIPAward buyArmyWarCount)
            Assert.Equal(1, (int)((JArray)client.Role("军士甲")["dailyLimitList"]).Single(a => (string)a["behaviorName"] == "armyWarNum")["time"]);
            // 60 frames pass before the second attack.
            client.Frames(60);
            client.Do("click ArmyWarPanel.LeftEnemy");
            Assert.True(client.Until(() => Shown(ExchangeMakeSurePanel.Instance), 5), client.ToString());
            // The scene stays Capital: the attack shows the buy confirmation instead of loading a
            // battle, and the test cancels it.
            Assert.Equal("Capital", Application.loadedLevelName);
            client.Do("click ExchangeMakeSurePanel.CanelPanel");
            // the first enemy's fallen camp: its award (ArmyWarData frontAward: money, item), once
            string level = DataTableManager.Instance.GetTxtDataByID(80226);
            client.Do("click ArmyWarPanel.ShowLast");
            Assert.True(client.Until(() => ArmyWarPanel.instance.enemyLevel[0].text == "1" + level, 5), client.ToString());
            int money = Player.Instance.MONEY;
            client.Do("click ArmyWarPanel.ForwardAward");
            // The camp award adds 100 money.
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 100, 5), client.ToString());
            saved = client.Role("军士甲");
            Assert.Equal(money + 100, (int)saved["money"]);
            Assert.Contains(saved["items"], i => (int)i["id"] == 30003);
            // A second claim is refused with text 80248, and the saved money stays at +100.
            client.Do("click ArmyWarPanel.ForwardAward");
            string notice = DataTableManager.Instance.GetTxtDataByID(80248);
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == notice, 5), client.ToString());
            Assert.Equal(money + 100, (int)client.Role("军士甲")["money"]);
            client.Do("click NoticePanel.ClickOK");
            // the new enemy's front camp stands: no award yet
            client.Do("click ArmyWarPanel.ShowNext");
            // "2" + level marks the new enemy, whose front camp has not fallen, so its award is
            // refused with 80250.
            Assert.True(client.Until(() => ArmyWarPanel.instance.enemyLevel[0].text == "2" + level, 5), client.ToString());
            string notFallen = DataTableManager.Instance.GetTxtDataByID(80250);
            client.Do("click ArmyWarPanel.ForwardAward");
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == notFallen, 5), client.ToString());
            client.Do("click NoticePanel.ClickOK");

            // the beaten enemy's award (ArmyWarData row 1: award1 army points, award2 money, award3 of item 30014), once
            client.Do("click ArmyWarPanel.AllKillAward");
            ArmyAwardPrefab row = null;
            // A row counts only when it is active and its get button is shown.
            Assert.True(client.Until(() => Shown(ArmyAwardPanel.instance) && (row = UnityEngine.Object.FindObjectsOfType<ArmyAwardPrefab>().FirstOrDefault(r => r.gameObject.activeInHierarchy && r.getBN.activeSelf)) != null, 5), client.ToString());
            row.Get();
            // Army points 20 + 30 = 50 and one item 30014. Money goes from +100 to +600, a further
            // 500.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.armyPoint == 50 && Player.Instance.GetItemNumByExcelID(30014) == 1, 5), client.ToString());
            Assert.Equal(money + 600, Player.Instance.MONEY);
            saved = client.Role("军士甲");
            Assert.Equal(50, (int)saved["armyPoint"]);
            Assert.Equal(money + 600, (int)saved["money"]);
            // armyWarAward records enemy 1 as taken.
            Assert.Equal(new[] { 1 }, saved["armyWarAward"].Select(a => (int)a));
            Assert.Equal(1, (int)saved["items"].Single(i => (int)i["id"] == 30014)["curNum"]);
            // taken: refused, as is the award of the enemy not beaten yet
            ArmyAwardPanel.instance.GetAwardLevel(1);
            ArmyAwardPanel.instance.SendGetFinishWarAwardMsg();
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == notice, 5), client.ToString());
            client.Do("click NoticePanel.ClickOK");
            // Level 2 is not beaten yet and is refused with the not-fallen text, leaving army
            // points at 50.
            ArmyAwardPanel.instance.GetAwardLevel(2);
            ArmyAwardPanel.instance.SendGetFinishWarAwardMsg();
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == notFallen, 5), client.ToString());
            Assert.Equal(50, (int)client.Role("军士甲")["armyPoint"]);
            client.Do("click NoticePanel.ClickOK");
            client.Do("click ArmyAwardPanel.Hide");

            // the members' war of the day: one attack, the 1000 troops it killed
            client.Do("click ArmyWarPanel.ShowMemberBattleInfo");
            // The kill count of 1000 equals the front camp's troops from the one attack.
            Assert.True(client.Until(() => Shown(ArmyBattleMemberInfoPanel.instance) && ArmyBattleMemberInfoPanel.instance.killNum.text == "1000", 5), client.ToString());
            Assert.Equal("1", ArmyBattleMemberInfoPanel.instance.attckNum.text);
            // The member row for this role shows the same 1000.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<ArmyBattleMemberInfoPrefab>(), r => r.gameObject.activeInHierarchy && r.playerName.text == "军士甲" && r.killNum.text == "1000");
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // two friends (A asks, B accepts, as above, by the server's calls), then A spars with B's copy
    // A (a) asks B (b) by name, B accepts (by the server's call), each logged in in turn; ends logged in as B
    static void MakeFriends(Client client, string a, string aName, string b, string bName)
    {
            // B is created first so that A can find it by name; A is entered last and sends the
            // request.
            client.Boot();
            client.EnterCity(b, bName);
            client.Boot();
            client.EnterCity(a, aName);
            OpenFriendPanel(client);
            client.Do("click FriendPanel.ShowFriendRequestPanel");
            Assert.True(client.Until(() => Shown(FriendRequestPanel.instance), 5), client.ToString());
            client.Do("type FriendRequestPanel/nameInput " + bName);
            client.Do("click FriendRequestPanel.SendRequest");
            Assert.True(client.Until(() => !FriendRequestPanel.instance.IsShow(), 5), client.ToString());
            client.LoginAs(b);
            // After switching to B, the wait is for the one pending request.
            Assert.True(client.Until(() => Player.Instance.FriendRequestList.Count == 1, 5), client.ToString());
            // The only request is answered with respond 1 by a message built directly, without
            // opening the info panel.
            Messages.RespondFriendRequestMsg yes = new Messages.RespondFriendRequestMsg { roleID = Player.Instance.FriendRequestList[0].mongoID, respond = 1 };
            NetworkManager.Instance.respondFriend.SendMessage(yes);
            // Done once B's friend list holds the one friend.
            Assert.True(client.Until(() => Player.Instance.FriendList.Count == 1, 5), client.ToString());

    }

    [Fact]
    public void FriendPK_SelectFriend_Spar_DuelWithFriendsCopy()
    {
        using (Client client = new Client())
        {
            MakeFriends(client, "spara", "切磋甲", "sparb", "切磋乙");
            // Switch to A, the one who asked, to start the spar.
            client.LoginAs("spara");
            OpenFriendPanel(client);
            FriendCellPrefab cell = null;
            Assert.True(client.Until(() => (cell = UnityEngine.Object.FindObjectsOfType<FriendCellPrefab>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.nameLabel.text == "切磋乙")) != null, 5), client.ToString());
            // Selecting the cell sets the friend that FriendPK acts on.
            FriendPanel.instance.SelectFriend(cell);
            client.Do("click FriendPanel.FriendPK");
            Assert.True(client.Until(() => Shown(FriendPKRequestPanel.instance), 5), client.ToString());
            client.Do("click FriendPKRequestPanel.RequestOK");
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_FriendPK" && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            // This first spar makes FriendPKCount 1, and the saved friendPKNum matches it below.
            Assert.Equal(1, Player.Instance.FriendPKCount);
            // the duel's right side is the friend's copy; the duel is fought out, its result shown, then back to the city
            Assert.True(client.Until(() => GameObject.FindGameObjectWithTag("PlayerPKTwo") != null, 5), client.ToString());
            // The object tagged PlayerPKTwo carries the friend's saved info, so its name is the
            // friend's.
            Assert.Equal("切磋乙", GameObject.FindGameObjectWithTag("PlayerPKTwo").GetComponent<PlayerPK>().playerSaveInfo.name);
            Assert.Equal(1, (int)client.Role("切磋甲")["friendPKNum"]);
            Assert.True(client.Until(() => JjcResultPanel.instance != null && JjcResultPanel.instance.IsShow(), 60), client.ToString());
            // The result shows the friend section and its win title.
            Assert.True(JjcResultPanel.instance.friendInfo.activeSelf && JjcResultPanel.instance.friendWinTitle.activeSelf);
            client.Do("click JjcResultPanel.GoCapital");
            client.Do("click JjcResultPanel.GoCapital");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            // the friend is told at its next start (a spar it lost), until it has read its notices
            client.LoginAs("sparb");
            // At B's login there is exactly one notice.
            Assert.True(client.Until(() => Player.Instance.HaveFriendNotice && Player.Instance.FriendNoticeList.Count == 1, 5), client.ToString());
            OpenFriendPanel(client);
            client.Do("click FriendPanel.ShowFriendInfoPanel");
            // The notice row names A and ends with a fixed suffix.
            Assert.True(client.Until(() => FriendInfoPanel.instance.infoListGrid.GetComponentsInChildren<FriendInfoPrefab>().Any(p => p.IsUsed() && p.infoText.text.Contains("切磋甲") && p.infoText.text.EndsWith("你输了")), 5), client.ToString());
            // Reading the notices removes friendNotices from B's saved role.
            Assert.True(client.Until(() => client.Role("切磋乙")["friendNotices"] == null, 5), client.ToString());
            // A fresh login then starts with no notice flag and an empty list.
            client.LoginAs("sparb");
            Assert.False(Player.Instance.HaveFriendNotice);
            Assert.Empty(Player.Instance.FriendNoticeList);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // a private word to an offline friend waits on the server and comes with the friend's next start
    [Fact]
    public void FriendTalk_ToOfflineFriend_ArrivesAtItsLogin()
    {
        using (Client client = new Client())
        {
            // The order is reversed from the other tests: talkb asks and talka accepts, so the
            // session ends as 私聊甲, who writes to 私聊乙 while it is not logged in.
            MakeFriends(client, "talkb", "私聊乙", "talka", "私聊甲");
            OpenFriendPanel(client);
            FriendCellPrefab cell = null;
            Assert.True(client.Until(() => (cell = UnityEngine.Object.FindObjectsOfType<FriendCellPrefab>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.nameLabel.text == "私聊乙")) != null, 5), client.ToString());
            FriendPanel.instance.SelectFriend(cell);
            client.Do("type FriendPanel/talkInput 明日同去打猎");
            client.Do("click FriendPanel.SendTalk");
            // The talk label shows the sender's name, a colon and space, the text and a newline.
            Assert.True(client.Until(() => FriendPanel.instance.talkLabel.text == "私聊甲: 明日同去打猎\n", 5), client.ToString());
            // a gift, once a day to each friend
            client.Do("click FriendPanel.PresentGift");
            // The first gift of the day shows text 81227, and a second one to the same friend
            // shows 81228.
            Assert.True(Noticed(client, 81227), client.ToString());
            client.Do("click NoticePanel.ClickOK");
            client.Do("click FriendPanel.PresentGift");
            Assert.True(Noticed(client, 81228), client.ToString());
            // The giver's id is read while 私聊甲 is still logged in.
            string giver = Player.Instance.MongodbID;

            client.LoginAs("talkb");
            Assert.True(client.Until(() => FriendManager.instance != null && FriendManager.instance.HaveNewFriendTalk(), 5), client.ToString());
            // The talk was delivered at login and is no longer in the saved role.
            Assert.Null(client.Role("私聊乙")["friendTalks"]);
            // The gift stays saved under the giver's id until it is received.
            Assert.Equal(new[] { giver }, client.Role("私聊乙")["friendGifts"].Select(g => (string)g));
            // the friend's talk shows when the friend is chosen; the gift is taken once
            OpenFriendPanel(client);
            Assert.True(client.Until(() => (cell = UnityEngine.Object.FindObjectsOfType<FriendCellPrefab>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.nameLabel.text == "私聊甲")) != null, 5), client.ToString());
            FriendPanel.instance.SelectFriend(cell);
            Assert.Equal("私聊甲: 明日同去打猎\n", FriendPanel.instance.talkLabel.text);
            client.Do("click FriendPanel.ReceiveGift");
            // Receiving the gift gives one item 30003 and empties the saved gift list.
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 1, 5), client.ToString());
            Assert.Empty(client.Role("私聊乙")["friendGifts"]);
            Assert.Equal(1, (int)client.Role("私聊乙")["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            client.Do("click FriendPanel.ReceiveGift");
            // A second receive is refused with text 81230.
            Assert.True(Noticed(client, 81230), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // the day's spars used up: the spar button buys one more (buyFriendPKCost gold), then spars
    [Fact]
    public void FriendPK_NoSparsLeft_BuysOne()
    {
        using (Client client = new Client())
        {
            MakeFriends(client, "buya", "买甲", "buyb", "买乙");
            // B's save gets 100 gold, today's day number (Unix seconds divided by 86400, in UTC)
            // and friendPKNum 5, so today's spars count as used.
            JObject saved = client.Role("买乙");
            saved["gold"] = 100;
            saved["friendPKDay"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
            saved["friendPKNum"] = 5;
            Client.WriteWhole(client.RoleFile(saved), saved.ToString());
            // Logging in again loads the edited save.
            client.LoginAs("buyb");
            OpenFriendPanel(client);
            FriendCellPrefab cell = null;
            Assert.True(client.Until(() => (cell = UnityEngine.Object.FindObjectsOfType<FriendCellPrefab>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.nameLabel.text == "买甲")) != null, 5), client.ToString());
            FriendPanel.instance.SelectFriend(cell);
            client.Do("click FriendPanel.FriendPK");
            Assert.True(client.Until(() => Shown(FriendPKRequestPanel.instance), 5), client.ToString());
            client.Do("click FriendPKRequestPanel.RequestOK");
            // With no spars left, the request opens the buy confirmation instead of the spar.
            Assert.True(client.Until(() => Shown(ExchangeMakeSurePanel.Instance), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // One spar bought: 100 - 20 = 80 gold and a buy count of 1.
            Assert.True(client.Until(() => Player.Instance.BuyFriendPK == 1 && Player.Instance.PLAYERSAVEINFO.gold == 80, 5), client.ToString());
            Assert.Equal(80, (int)client.Role("买乙")["gold"]);
            Assert.Equal(1, (int)client.Role("买乙")["friendPKBuy"]);
            // After buying, the spar button opens the spar request again.
            client.Do("click FriendPanel.FriendPK");
            Assert.True(client.Until(() => Shown(FriendPKRequestPanel.instance), 5), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    static bool Noticed(Client client, int text)
    {
        // The label is compared with the text table's entry for the id, so the check does not
        // depend on the wording.
        return client.Until(() => Shown(NoticePanel.Instance) && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(text), 5);
    }
}
