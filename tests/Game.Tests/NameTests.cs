/*
 * Exercises the name and gift-code rules through the client's panels and checks each result in the
 * server's saved role. It covers a random name at character creation, a paid random rename, the
 * bad-word filter on chat and on renaming, and one gift code tried against a repeat and an unknown
 * code. Each test ends by requiring that Engine recorded no exceptions.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Names and codes: the random name on character creation and renaming, the bad-word rule, redeeming a gift code.
public class NameTests
{
    /// <summary>
    /// Fails with every exception Engine collected, one per line.
    /// </summary>
    static void NoExceptions()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
    }

    [Fact]
    public void CreatePlayer_RandomName_FromTheNameList_CreatesTheRole()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.RegisterAndEnter("random1", "secret1");
            Assert.True(client.Until(() => Login_CreatePlayer.Instance != null && Login_CreatePlayer.Instance.IsShow()), client.ToString());
            // OnClickNv is clicked before the random name, and the saved role's sex is then
            // expected to be 1.
            client.Do("click Login_CreatePlayer.OnClickNv");
            client.Do("click Login_CreatePlayer.RandomName");
            string name = Login_CreatePlayer.Instance.nameInput.value;
            string[] lines = File.ReadAllLines(Path.Combine(client.Assets, "Resources", "Config", "RandomName.txt"));
            // The name must be an entry of RandomName.txt's first line followed by an entry of its
            // third. With a first line of A,B and a third of x,y, the name Ax passes and xA does
            // not.
            Assert.Contains(lines[0].Split(','), f => name.StartsWith(f) && lines[2].Split(',').Contains(name.Substring(f.Length)));
            client.Do("click Login_CreatePlayer.OnClickCreate");
            // Creating the role leads straight into the guide stage.
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.name == name && Application.loadedLevelName == "GuanQia_Guide"), client.ToString());
            Assert.Equal(name, (string)client.Role()["name"]);
            Assert.Equal(1, (int)client.Role()["sex"]);
            NoExceptions();
        }
    }

    [Fact]
    public void Rename_RandomName_PaysTheGold_ServerKeepsTheName()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("rename1", "赵子龙");
            JObject role = client.Role();
            // Seeds 100 gold in the save; the new login below loads it into the client.
            role["gold"] = 100;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            client.Do("click TopPanel.ShowInfoPanel");
            Assert.True(client.Until(() => InfoPanel.Instance != null && InfoPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click InfoPanel.ShowChangeName");
            Assert.True(client.Until(() => ChangeNamePanel.Instance != null && ChangeNamePanel.Instance.IsShow(), 5), client.ToString());
            // The shown rename price starts with 10, matching the drop from 100 to 90 gold checked
            // afterwards.
            Assert.StartsWith("10", ChangeNamePanel.Instance.costNum.text);
            client.Do("click ChangeNamePanel.RandomName");
            string name = ChangeNamePanel.Instance.nameInput.value;
            Assert.NotEqual("赵子龙", name);
            client.Do("click ChangeNamePanel.ChangeName");
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.name == name && !ChangeNamePanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal(90, Player.Instance.GOLD);
            role = client.Role();
            Assert.Equal(name, (string)role["name"]);
            Assert.Equal(90, (int)role["gold"]);
            // The rename is counted once in the save's achievements under changenameNum.
            Assert.Equal(1, (int)role["achievementList"].Single(a => (string)a["behaviorName"] == "changenameNum")["time"]);
            NoExceptions();
        }
    }

    // the bad-word list (Resources/Config/BadWord): a chat line's bad words become *, a name holding one is refused
    [Fact]
    public void BadWords_ChatLineFiltered_NameRefused()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("badword1", "孙伯符");
            client.Do("click MainWindow.ShowChatPanel");
            Assert.True(client.Until(() => ChatPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("type ChatPanel/inputInfo 你个傻逼");
            // The typed line goes through the panel's input-change handler before it is sent.
            client.Do("click ChatPanel.OnInputChage");
            client.Do("click ChatPanel.SendTalk");
            // The chat line comes back through the chat link with its bad-word part starred.
            Assert.True(client.Until(() => ChatNetwork.Instance.talkList.Any(t => t.info == "你个**"), 5), client.ToString());

            client.Do("click TopPanel.ShowInfoPanel");
            Assert.True(client.Until(() => InfoPanel.Instance != null && InfoPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click InfoPanel.ShowChangeName");
            Assert.True(client.Until(() => ChangeNamePanel.Instance != null && ChangeNamePanel.Instance.IsShow(), 5), client.ToString());
            client.Do("type ChangeNamePanel/nameInput 傻逼将军");
            client.Do("click ChangeNamePanel.ChangeName");
            // This is checked right after the click with no frames run, so the refusal is shown on
            // the client before any server reply could arrive.
            Assert.Equal("名字有非法字符，请重新输入！", NoticePanel.Instance.label.text);
            NoExceptions();
        }
    }

    [Fact]
    public void GiftCode_RedeemedOncePerRole_OthersRefused_WechatCopied()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("gift1", "孙仲谋");
            int money = (int)client.Role()["money"];
            client.Do("click MainWindow.ShowBoonActivePanel");
            // the gift box texts come in the login's reply to GetGiftBoxMsg
            Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow() && Player.Instance.PPTL.giftboxWechatText != string.Empty, 5), client.ToString());
            // The exchange cell is found among all the cells by its BnType and opened directly.
            Array.Find(UnityEngine.Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.ExchangeAwardPanel).GoMyPanel();
            Assert.True(client.Until(() => ExchangeAwardPanel.Instance != null && ExchangeAwardPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click ExchangeAwardPanel.ClipWechat");
            // The copy button puts the gift box's wechat text on the system clipboard.
            Assert.Equal("gift_wechat", GUIUtility.systemCopyBuffer);
            // Tries a valid code, the same code again and an unknown one; each gets its own
            // notice, which is dismissed before the next code.
            foreach ((string code, string notice) in new[] { ("WELCOME1", "兑换成功"), ("WELCOME1", "该礼包已领取"), ("NOSUCH", "兑换码错误") })
            {
                client.Do("type ExchangeAwardPanel/idInput " + code);
                client.Do("click ExchangeAwardPanel.ExchangeButton");
                Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == notice, 5), client.ToString());
                NoticePanel.Instance.ClickOK();
            }
            // Only the first redemption paid, adding 1000 money.
            Assert.Equal(money + 1000, (int)client.Role()["money"]);
            NoExceptions();
        }
    }
}
