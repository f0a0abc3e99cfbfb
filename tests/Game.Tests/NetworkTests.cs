/*
 * Drives the login link through registering and logging in, including a taken name and a wrong
 * password. It then opens the game and chat links. It also checks that a login request made while
 * the server is down fails, and that a retry after a restart succeeds.
 */
using System.Linq;
using Messages;
using UnityEngine;
using Xunit;

// The login link (register, log in), the game link the login button opens, and the chat link beside it.
public class NetworkTests
{
    [Fact]
    public void Register_LogIn_ChatLineComesBack_AndRefusals()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.Register("tester1", "secret1");
            Assert.True(client.Until(() => PlayerPrefs.GetString("LastUserName") == "tester1"), client.ToString());
            // the device keeps the password's digest (what the login sends), not the password
            Assert.Equal(LoginBase.GetEncryptionstr("secret1"), PlayerPrefs.GetString("LastPassWord"));
            // Registering the same name again is refused by the server.
            client.Register("tester1", "secret1");
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "此用户名已存在，请重新输入用户名！"), client.ToString());

            client.Do("click LoginPanel.ClickUser");
            client.Do("type modiUserPanel/passwordInput secret2");
            client.Do("click modiUserPanel.ClickLogin");
            Assert.True(client.Until(() => NoticePanel.Instance.label.text == "密码错误:"), client.ToString());
            // A wrong password shows the server's notice and leaves the client logged out.
            Assert.False(LoginBase.Instance.IsLogin);

            client.Do("type modiUserPanel/passwordInput secret1");
            client.Do("click modiUserPanel.ClickLogin");
            Assert.True(client.Until(() => LoginBase.Instance.IsLogin), client.ToString());
            // The right password logs in and gives the player a userID.
            Assert.False(string.IsNullOrEmpty(Player.Instance.userID));

            client.Do("click LoginPanel.ClickSelectServer");
            client.Do("click serverGrid/1");
            client.Do("click LoginPanel.ClickLogin");
            Assert.True(client.Until(() => MessageDispatcher.instance.Connected && ChatNetwork.Instance.Connected), client.ToString());
            // A line sent on the chat link's word channel is broadcast back into the client's
            // talkList.
            ChatNetwork.Instance.SendMessage(new BroadcastMsg { type = (int)ENUM_CHANNEL_TYPE.word, info = "大家好" });
            Assert.True(client.Until(() => ChatNetwork.Instance.talkList.Any(b => b.info == "大家好")), client.ToString());
        }
    }

    [Fact]
    public void LoginServerGone_RequestTimesOut_AndRetryReconnectsAndSendsIt()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.Register("tester2", "secret2");
            Assert.True(client.Until(() => PlayerPrefs.GetString("LastUserName") == "tester2"), client.ToString());
            client.StopServer();
            // Waits until the client sees the login link drop before trying to log in.
            Assert.True(client.Until(() => !LoginMessageDispatcher.instance.Connected), client.ToString());

            client.Do("click LoginPanel.ClickUser");
            client.Do("type modiUserPanel/passwordInput secret2");
            client.Do("click modiUserPanel.ClickLogin");
            // With no server, the request fails into WaitMsgPanel's error state, whose right
            // button offers a retry.
            Assert.True(client.Until(() => WaitMsgPanel.instance.onError), client.ToString());
            Assert.Equal("無法連接登錄伺服器，請喝杯茶休息片刻再試！", WaitMsgPanel.instance.label.text);
            Assert.True(WaitMsgPanel.instance.rightButton.activeSelf);
            Assert.False(LoginBase.Instance.IsLogin);

            client.StartServer();
            // After the server restarts, that button reconnects and the login goes through.
            client.Do("click WaitMsgPanel.Click");
            Assert.True(client.Until(() => LoginBase.Instance.IsLogin), client.ToString());
        }
    }
}
