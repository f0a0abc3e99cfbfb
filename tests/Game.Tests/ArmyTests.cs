/*
 * These tests drive one Unity client through a local game server and log it in as two roles in
 * turn, so that each role acts on the same army. The client's windows are worked through
 * `client.Do` clicks and typing. Helpers find visible panels and rows, wait on notices, and open
 * the chat window or the member window. Each step is checked two ways: on the screen, and in the
 * server's saved JSON (`armies.json`, the role files, `accounts.json`). `Army` and `SetGold` read
 * and write that saved JSON directly. Every test ends by requiring `Engine.Exceptions` to be
 * empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The army's jobs between two players of one server (one client, logged in as each in turn): join requests, ranks,
// the notice, leaving; the offering and the shop.
public class ArmyTests
{
    /// <summary>
    /// Reads the server's `armies.json` and returns the value of its only property. `Single` throws
    /// if the save holds no army or more than one, so each test must create exactly one army.
    /// </summary>
    static JObject Army(Client client)
    {
        // Reads the file again on every call, so each assertion sees the server's latest write
        // rather than an earlier snapshot.
        return (JObject)client.Saved("armies.json").Children<JProperty>().Single().Value;
    }

    // the role's gold set in the server's save (before its login)
    static void SetGold(Client client, string name, int gold)
    {
        // Loads the saved role, replaces its gold and rewrites the whole role file. The tests call
        // it between `EnterCity` and `LoginAs`, so the login that follows starts from this amount.
        JObject role = client.Role(name);
        role["gold"] = gold;
        Client.WriteWhole(client.RoleFile(role), role.ToString());
    }

    static bool Shown(PanelCommon panel)
    {
        // The null check lets this be called on a panel whose `Instance` has not been set yet;
        // that counts as not shown.
        return panel != null && panel.IsShow();
    }

    internal static bool Noticed(Client client, int text)
    {
        // True only when the notice panel is visible and its label matches the table text with the
        // given ID, within `Until`'s limit of 5. A notice with other text keeps the wait going
        // until the limit runs out.
        return client.Until(() => Shown(NoticePanel.Instance) && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(text), 5);
    }

    static T Row<T>(System.Func<T, bool> which) where T : MonoBehaviour
    {
        // `FindObjectsOfType` gives every `T` in the scene; the `activeInHierarchy` filter drops
        // rows that are switched off. Among the rest, the first that `which` accepts is returned,
        // or null when none matches. Callers name a row by its label text.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(r => r.gameObject.activeInHierarchy && which(r));
    }

    // a chat link of another account, as its client opens it
    static ClientWebSocket ChatOf(Client client, string user)
    {
        // The account's `userID` is read from the server's `accounts.json` by user name. A chat
        // link can then be opened for a role that is not the one logged in.
        string id = (string)client.Saved("accounts.json")[user]["userID"];
        ClientWebSocket chat = new ClientWebSocket();
        // `.Wait()` blocks until the handshake ends and throws if it fails, so a test never goes
        // on with a link that is not open.
        chat.ConnectAsync(new Uri("ws://127.0.0.1:" + client.Port + "/chat?userID=" + id), CancellationToken.None).Wait();
        return chat;
    }

    // the next chat line that link gets within a second, or null
    static string Heard(ClientWebSocket chat)
    {
        // The reply is read from a single receive into this buffer, and only the first `r.Count`
        // bytes are decoded.
        byte[] buffer = new byte[8192];
        try
        {
            // The token source cancels after 1000 ms. When no frame comes by then, the receive
            // fails, and `.Result` throws that failure wrapped in an `AggregateException`.
            WebSocketReceiveResult r = chat.ReceiveAsync(new ArraySegment<byte>(buffer), new CancellationTokenSource(1000).Token).Result;
            // The frame is JSON, and the chat text sits at `data.info`.
            return (string)JObject.Parse(Encoding.UTF8.GetString(buffer, 0, r.Count))["data"]["info"];
        }
        catch (AggregateException)
        {
            // Reached on the one-second timeout. This null is what the first test asserts once A
            // has been sent away.
            return null;
        }
    }

    // from the city, a line on the army channel, back to the sender too
    static void ArmyLine(Client client, string line)
    {
        // Clicks Return as many times as needed, whatever window is open, until the main menu
        // shows.
        while (!Shown(MainMenuPanel.Instance))
            client.Do("click TopPanel.Return");
        client.Do("click MainWindow.ShowChatPanel");
        Assert.True(client.Until(() => Shown(ChatPanel.Instance), 5), client.ToString());
        client.Do("click ChatPanel.ChangeToArmy");
        client.Do("type ChatPanel/inputInfo " + line);
        // Zeroed just before the send. `ArmyLine` runs twice in the first test, the second time as
        // a different role.
        Player.Instance.PLAYERLOCALINFO.lastChatTime = 0;
        client.Do("click ChatPanel.SendTalk");
        // Waits until the sender's own army list holds the line, so the line has come back from
        // the server before the window closes.
        Assert.True(client.Until(() => ChatNetwork.Instance.teamTalkList.Any(t => t.info == line), 5), client.ToString());
        client.Do("click ChatPanel.Hide");
    }

    // the leader's hall: the member window
    static void OpenMembers(Client client)
    {
        client.Do("click MainWindow.ShowTeam");
        Assert.True(client.Until(() => Shown(ArmyMainPanel.Instance), 5), client.ToString());
        client.Do("click ArmyMainPanel.ShowArmyManagePanel");
        // Also waits for at least one member row, because the panel can show before its rows are
        // filled.
        Assert.True(client.Until(() => Shown(ArmyMemberManagePanel.instance) && Row<ArmyMemberInfo>(r => true) != null, 5), client.ToString());
    }

    [Fact]
    public void Army_RequestToJoin_LeaderAccepts_Promotes_Notice_Kick()
    {
        using (Client client = new Client())
        {
            client.Boot();
            // The same client boots and enters the city twice, so both roles exist on the server
            // before any gold is set.
            client.EnterCity("armya", "甲帅");
            client.Boot();
            client.EnterCity("armyb", "乙兵");
            // the army's price (army_need_create_gold 200) and the notice's (50)
            SetGold(client, "甲帅", 300);
            // the impeachment's price (Events.json armyKickLead: 100)
            SetGold(client, "乙兵", 150);
            client.LoginAs("armya");
            SocialTests.CreateArmy(client, "飞虎营");

            // B asks to join from the army list: a pending request, not a member yet
            client.LoginAs("armyb");
            client.Do("click MainWindow.ShowTeam");
            ArmyPrefab row = null;
            Assert.True(client.Until(() => (row = Row<ArmyPrefab>(r => r.armyName.text == "飞虎营")) != null, 5), client.ToString());
            // The list counts the leader alone, so the army shows 1 member.
            Assert.Equal("1", row.armyCurNum.text);
            row.Request();
            Assert.True(client.Until(() => row.cancelRequestBN.activeSelf, 5), client.ToString());
            // Until the leader accepts, the saved role still holds army ID "0". Its `MongodbID` is
            // already listed under `requests`.
            Assert.Equal("0", (string)client.Role("乙兵")["armyinfo"]["armyId"]);
            Assert.Equal(new[] { Player.Instance.MongodbID }, Army(client)["requests"].Select(r => (string)r));

            // A sees the request and takes B in
            client.LoginAs("armya");
            OpenMembers(client);
            client.Do("click ArmyMemberManagePanel.ShowRequestInfo");
            ArmyRequestPrefab request = null;
            Assert.True(client.Until(() => (request = Row<ArmyRequestPrefab>(r => r.playerName.text == "乙兵")) != null, 5), client.ToString());
            request.Accept();
            Assert.True(client.Until(() => Row<ArmyMemberInfo>(r => r.memberName.text == "乙兵") != null, 5), client.ToString());
            // Accepting writes the army's ID into B's role and empties `requests` in the same
            // step.
            Assert.Equal(Army(client)["id"], client.Role("乙兵")["armyinfo"]["armyId"]);
            Assert.Empty(Army(client)["requests"]);
            client.Do("click ArmyRequestInfopanel.Hide");
            // an army line reaches the new member's chat
            ClientWebSocket chatB = ChatOf(client, "armyb");
            ArmyLine(client, "今晚攻城");
            Assert.Equal("今晚攻城", Heard(chatB));
            OpenMembers(client);
            // the leader can't leave an army that has other members
            Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅").Exit();
            Assert.True(client.Until(() => Shown(ArmyMakeSurePanel.instance), 5), client.ToString());
            client.Do("click ArmyMakeSurePanel.SendMsgByType");
            Assert.True(Noticed(client, 917), client.ToString());
            // The refusal leaves both members in place.
            Assert.Equal(2, Army(client)["members"].Count());

            // B made vice leader
            Row<ArmyMemberInfo>(r => r.memberName.text == "乙兵").Charge();
            Assert.True(client.Until(() => Shown(ArmyChargePanel.instance), 5), client.ToString());
            client.Do("click ArmyChargePanel.UpClass");
            Assert.True(client.Until(() => Shown(ArmyMakeSurePanel.instance), 5), client.ToString());
            client.Do("click ArmyMakeSurePanel.SendMsgByType");
            // The rank label must change to the text with ID 80282, and B's ID must be the only
            // entry in `vices`.
            Assert.True(client.Until(() => Row<ArmyMemberInfo>(r => r.memberName.text == "乙兵" && r.rank.text == DataTableManager.Instance.GetTxtDataByID(80282)) != null, 5), client.ToString());
            Assert.Equal(new[] { (string)client.Role("乙兵")["mongodbID"] }, Army(client)["vices"].Select(r => (string)r));

            // the notice, for its gold
            int gold = Player.Instance.PLAYERSAVEINFO.gold;
            client.Do("click ArmyMemberManagePanel.ShowChangeNoticePanel");
            Assert.True(client.Until(() => Shown(ArmyNoticePanel.instance), 5), client.ToString());
            client.Do("type ArmyNoticePanel/inputNotice 明日辰时校场集合");
            client.Do("click ArmyNoticePanel.UpdateNotice");
            Assert.True(client.Until(() => ArmyMemberManagePanel.instance.noticeInfo.text == "明日辰时校场集合", 5), client.ToString());
            Assert.Equal(gold - 50, Player.Instance.PLAYERSAVEINFO.gold);
            Assert.Equal(gold - 50, (int)client.Role("甲帅")["gold"]);
            Assert.Equal("明日辰时校场集合", (string)Army(client)["notice"]);

            // B takes the lead only once A has not entered the game for Events.json armyKickLead awayDays (7)
            client.LoginAs("armyb");
            OpenMembers(client);
            Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅").Kick();
            Assert.True(client.Until(() => Shown(ArmyMakeSurePanel.instance), 5), client.ToString());
            client.Do("click ArmyMakeSurePanel.SendMsgByType");
            Assert.True(Noticed(client, 912), client.ToString());
            // The first attempt is refused while A's login time is recent, and the leader in the
            // save is unchanged.
            Assert.Equal((string)client.Role("甲帅")["mongodbID"], (string)Army(client)["leader"]);
            // the server noted when A last entered: set back eight days
            JObject roleA = client.Role("甲帅");
            // Sets A's saved `logintime` to eight days before now in Unix seconds (8 × 86400).
            // That is past the seven days the takeover needs.
            roleA["logintime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 8 * 86400;
            Client.WriteWhole(client.RoleFile(roleA), roleA.ToString());
            Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅").Kick();
            client.Do("click ArmyMakeSurePanel.SendMsgByType");
            // After the retry, B's rank label is the text with ID 80281, B is the leader, and
            // `vices` is empty.
            Assert.True(client.Until(() => Row<ArmyMemberInfo>(r => r.memberName.text == "乙兵" && r.rank.text == DataTableManager.Instance.GetTxtDataByID(80281)) != null, 5), client.ToString());
            Assert.Equal(Player.Instance.MongodbID, (string)Army(client)["leader"]);
            Assert.Empty(Army(client)["vices"]);
            // B had 150 and the takeover took 100, which leaves 50 both in the client and in the
            // save.
            Assert.Equal(50, Player.Instance.PLAYERSAVEINFO.gold);
            Assert.Equal(50, (int)client.Role("乙兵")["gold"]);

            // A sent away by the new leader: no army, the list shows B alone
            Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅").Charge();
            Assert.True(client.Until(() => Shown(ArmyChargePanel.instance), 5), client.ToString());
            client.Do("click ArmyChargePanel.KickMember");
            Assert.True(client.Until(() => Shown(ArmyMakeSurePanel.instance), 5), client.ToString());
            client.Do("click ArmyMakeSurePanel.SendMsgByType");
            Assert.True(client.Until(() => Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅") == null, 5), client.ToString());
            // A's role falls back to army ID "0", and only B remains in `members`.
            Assert.Equal("0", (string)client.Role("甲帅")["armyinfo"]["armyId"]);
            Assert.Single(Army(client)["members"]);
            // no longer the army's: its lines don't reach A
            ClientWebSocket chatA = ChatOf(client, "armya");
            ArmyLine(client, "明日再战");
            // Waits the full second and gets nothing.
            Assert.Null(Heard(chatA));
            // sent away, A waits army_cd_time before asking again
            client.LoginAs("armya");
            client.Do("click MainWindow.ShowTeam");
            Assert.True(client.Until(() => (row = Row<ArmyPrefab>(r => r.armyName.text == "飞虎营")) != null, 5), client.ToString());
            row.Request();
            // Asking again right after being sent away shows notice 947, and no request is stored.
            Assert.True(Noticed(client, 947), client.ToString());
            Assert.Empty(Army(client)["requests"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    // the day's offering raises the army's progress and exp and gives army points; a reached step's award once; the points
    // buy in the army's point shop
    // an army that takes requests by itself (the leader's setting): the asker is a member at once, its hall opens; the
    // leader, new, has entered the game only through its creation: it shows as just seen, and no member takes its lead
    [Fact]
    public void Army_AutoAccept_AskerInAtOnce()
    {
        using (Client client = new Client())
        {
            // Rewrites `GameConfig.json` under this client's assets so that creating an army costs
            // 0 gold. The match needs that exact text with no spaces; if the text differs, the
            // file is written back unchanged.
            string config = Path.Combine(client.Assets, "Tables", "GameConfig.json");
            Client.WriteWhole(config, File.ReadAllText(config).Replace("\"army_need_create_gold\":200", "\"army_need_create_gold\":0"));
            client.Boot();
            client.EnterCity("autob", "乙兵");
            client.Boot();
            // A is made through `CreateRole` and leaves the first guide for the capital. Its only
            // time in the game is that creation.
            client.CreateRole("autoa", "甲帅");
            client.Do("click FirstGuidePanel.ReturnCapital");
            Assert.True(client.Until(() => Shown(MainMenuPanel.Instance)), client.ToString());
            SocialTests.CreateArmy(client, "飞虎营");
            client.Do("click ArmyMainPanel.ShowArmyManagePanel");
            Assert.True(client.Until(() => Shown(ArmyMemberManagePanel.instance), 5), client.ToString());
            client.Do("click ArmyMemberManagePanel.ShowRequestInfo");
            Assert.True(client.Until(() => Shown(ArmyRequestInfopanel.instance), 5), client.ToString());
            client.Do("click ArmyRequestInfopanel.AutoAccept");
            // The leader's switch shows in the save as `isauto` equal to 1.
            Assert.True(client.Until(() => (int?)Army(client)["isauto"] == 1, 5), client.ToString());
            // A leaves the game: its link closes
            UnityEngine.Object.DestroyImmediate(MessageDispatcher.instance.gameObject);

            client.LoginAs("autob");
            client.Do("click MainWindow.ShowTeam");
            ArmyPrefab row = null;
            Assert.True(client.Until(() => (row = Row<ArmyPrefab>(r => r.armyName.text == "飞虎营")) != null, 5), client.ToString());
            row.Request();
            // With `isauto` set, the request makes B a member at once. B's client opens the army's
            // hall, and `requests` stays empty.
            Assert.True(client.Until(() => Shown(ArmyMainPanel.Instance) && ArmyMainPanel.Instance.armyNameLabel.text == "飞虎营", 5), client.ToString());
            Assert.Equal(Army(client)["id"], client.Role("乙兵")["armyinfo"]["armyId"]);
            Assert.Equal(2, Army(client)["members"].Count());
            Assert.Empty(Army(client)["requests"]);
            client.Do("click ArmyMainPanel.ShowArmyManagePanel");
            Assert.True(client.Until(() => Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅") != null, 5), client.ToString());
            // A has just disconnected, yet its state label shows the text with ID 80284.
            Assert.Equal(DataTableManager.Instance.GetTxtDataByID(80284), Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅").onLineState.text);
            Row<ArmyMemberInfo>(r => r.memberName.text == "甲帅").Kick();
            Assert.True(client.Until(() => Shown(ArmyMakeSurePanel.instance), 5), client.ToString());
            client.Do("click ArmyMakeSurePanel.SendMsgByType");
            // B is refused the lead with the same notice, 912, because A was seen too recently.
            Assert.True(Noticed(client, 912), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void Army_Offering_StepAward_PointShop()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("offera", "祭酒");
            // 500 gold, of which the creation takes 200 (the price noted in the first test),
            // leaving 300 for the offering.
            SetGold(client, "祭酒", 500);
            client.LoginAs("offera");
            SocialTests.CreateArmy(client, "青龙营");
            // the hall marks the day's offering not made yet (GetRedInfo)
            Assert.True(client.Until(() => ArmyMainPanel.Instance.armyHeavenFlag.activeSelf, 5), client.ToString());

            client.Do("click ArmyMainPanel.ShowArmyHeaven");
            // Progress "0/1" means no offering has been made today.
            Assert.True(client.Until(() => Shown(ArmyHeavenPanel.Instance) && ArmyHeavenPanel.Instance.nowHeavenNum.text == "0/1", 5), client.ToString());
            // the third offering needs VIP 2
            client.Do("click ArmyHeavenPanel.OnClick3");
            // Clicking the third offering with too low a VIP level shows notice 80265 and changes
            // nothing.
            Assert.True(Noticed(client, 80265), client.ToString());
            client.Do("click NoticePanel.ClickOK");
            client.Do("click ArmyHeavenPanel.OnClick2");
            // The second offering moves progress to 100 and gives 50 army points. Gold goes from
            // 300 to 250, a cost of 50.
            Assert.True(client.Until(() => ArmyHeavenPanel.Instance.nowHeavenProgress.text == "100" && Player.Instance.PLAYERSAVEINFO.armyPoint == 50, 5), client.ToString());
            Assert.Equal(250, Player.Instance.PLAYERSAVEINFO.gold);
            JObject role = client.Role("祭酒");
            Assert.Equal(250, (int)role["gold"]);
            Assert.Equal(50, (int)role["armyPoint"]);
            Assert.Equal(100, (int)Army(client)["exp"]);
            // The army's `exp` and `sacrifice.process` both rise by the same 100.
            Assert.Equal(100, (int)Army(client)["sacrifice"]["process"]);
            // once a day
            client.Do("click ArmyHeavenPanel.OnClick2");
            // A second offering on the same day shows notice 80263 and takes no gold.
            Assert.True(Noticed(client, 80263), client.ToString());
            client.Do("click NoticePanel.ClickOK");
            Assert.Equal(250, (int)client.Role("祭酒")["gold"]);

            // the first step (100) reached: its award
            client.Do("click ArmyHeavenPanel.GetScoreAward0");
            Assert.True(client.Until(() => Shown(ArmyHeavenAwardPanel.Instance), 5), client.ToString());
            client.Do("click ArmyHeavenAwardPanel.GetAward");
            Assert.True(client.Until(() => Player.Instance.GetItemNumByExcelID(30003) == 1, 5), client.ToString());
            // The award taken is recorded under the player's ID as the step value 100, so the same
            // step cannot be taken twice.
            Assert.Equal(new[] { 100 }, Army(client)["sacrifice"]["awards"][Player.Instance.MongodbID].Select(a => (int)a));
            Assert.Equal(1, (int)client.Role("祭酒")["items"].Single(i => (int)i["id"] == 30003)["curNum"]);

            // the point shop: row 1 (one of item 30003 for 20 points)
            client.Do("click TopPanel.Return");
            // The hall reports army level 1 after the return.
            Assert.True(client.Until(() => Shown(ArmyMainPanel.Instance) && ArmyMainPanel.Instance.armyLevelNum == 1, 5), client.ToString());
            // offered and its step taken: no mark
            Assert.True(client.Until(() => !ArmyMainPanel.Instance.armyHeavenFlag.activeSelf, 5), client.ToString());
            client.Do("click ArmyMainPanel.ShowArmyShopPanel");
            ArmyExchangePrefab row = null;
            Assert.True(client.Until(() => Shown(ArmyShopPanel.Instance) && (row = Row<ArmyExchangePrefab>(r => r.myId == 1 && r.myType == ARMYSHOPTYPE.PointShop)) != null, 5), client.ToString());
            row.Exchange();
            Assert.True(client.Until(() => Shown(ExchangeMakeSurePanel.Instance), 5), client.ToString());
            client.Do("click ExchangeMakeSurePanel.SendExchangeMessage");
            // Row 1 costs 20 points, so 50 becomes 30 both in the client and on the shop's label.
            // Item 30003 goes from 1 to 2.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.armyPoint == 30 && ArmyShopPanel.Instance.honorNum.text == "30", 5), client.ToString());
            Assert.Equal(2, Player.Instance.GetItemNumByExcelID(30003));
            role = client.Role("祭酒");
            Assert.Equal(30, (int)role["armyPoint"]);
            Assert.Equal(2, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
            // the forever shop's row costs 50 points: refused by the client, as it has 30
            Row<ArmyShopBNPrefab>(b => b.panelType == ARMYSHOPTYPE.ForeverShop).GoMyPanel();
            Assert.True(client.Until(() => (row = Row<ArmyExchangePrefab>(r => r.myId == 1 && r.myType == ARMYSHOPTYPE.ForeverShop)) != null, 5), client.ToString());
            row.Exchange();
            // The client itself shows notice 80260, and no send is made.
            Assert.True(Noticed(client, 80260), client.ToString());
            // the discount shop of the army's level
            client.Do("click NoticePanel.ClickOK");
            Row<ArmyShopBNPrefab>(b => b.panelType == ARMYSHOPTYPE.DiscountShop).GoMyPanel();
            Assert.True(client.Until(() => (row = Row<ArmyExchangePrefab>(r => r.myId == 1 && r.myType == ARMYSHOPTYPE.DiscountShop)) != null, 5), client.ToString());
            row.Exchange();
            // Gold goes from 250 to 190, a cost of 60, and item 30003 goes from 2 to 7, a gain of
            // 5. No confirm window is clicked for this row.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.gold == 190 && Player.Instance.GetItemNumByExcelID(30003) == 7, 5), client.ToString());
            Assert.Equal(190, (int)client.Role("祭酒")["gold"]);
            // The save counts one use of discount row 1 under `discount.army`.
            Assert.Equal(1, (int)Army(client)["discount"]["army"]["1"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
