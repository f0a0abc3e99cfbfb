using System.Linq;
using Messages;
using UnityEngine;
using Xunit;

// The login link (register, log in), the game link the login button opens, and the chat link beside it.
public class NetworkTests
{
    [Fact]
    public void Register_WrongPasswordRefused_LogIn_ChatLineComesBack()
    {
        using (Client client = new Client())
        {
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            client.Do("click LoginPanel.ClickUser");
            client.Do("click modiUserPanel.RegNewUser");
            client.Do("type registerUserPanel/usernameInput tester1");
            client.Do("type registerUserPanel/passwordInput secret1");
            client.Do("type registerUserPanel/password2Input secret1");
            client.Do("click registerUserPanel.ClickReg");
            Assert.True(client.Until(() => PlayerPrefs.GetString("LastUserName") == "tester1"), client.ToString());

            client.Do("click LoginPanel.ClickUser");
            client.Do("type modiUserPanel/passwordInput secret2");
            client.Do("click modiUserPanel.ClickLogin");
            Assert.True(client.Until(() => NoticePanel.Instance != null && NoticePanel.Instance.label.text == "密码错误:"), client.ToString());
            Assert.False(LoginBase.Instance.IsLogin);

            client.Do("type modiUserPanel/passwordInput secret1");
            client.Do("click modiUserPanel.ClickLogin");
            Assert.True(client.Until(() => LoginBase.Instance.IsLogin), client.ToString());
            Assert.False(string.IsNullOrEmpty(Player.Instance.userID));

            client.Do("click LoginPanel.ClickSelectServer");
            client.Do("click serverGrid/1");
            client.Do("click LoginPanel.ClickLogin");
            Assert.True(client.Until(() => MessageDispatcher.instance.Connected && ChatNetwork.Instance.Connected), client.ToString());
            ChatNetwork.Instance.SendMessage(new BroadcastMsg { type = (int)ENUM_CHANNEL_TYPE.word, info = "大家好" });
            Assert.True(client.Until(() => ChatNetwork.Instance.talkList.Any(b => b.info == "大家好")), client.ToString());
        }
    }
}
