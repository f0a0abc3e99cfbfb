/*
 * Checks the registration form, then sends the username, the hashed password and the device
 * identifier to the login server and handles the reply. Start installs OnRegUserCallBack as the
 * RegisterNetwork reply handler, replacing any earlier handler. On any reply other than exist, the
 * name and hashed password go to PlayerPrefs, the password fields are cleared and the panel hides.
 */
using Messages;
using UnityEngine;

/// <summary>
/// 注册账号: 检查输入后把账号和加密的密码发给登录服务器, 成功后记下账号密码, 回到登录界面登录。
/// </summary>
public class Login_RegUserPanel : PanelCommon
{
    public static Login_RegUserPanel Instance;
    public UIInput usernameInput;
    public UIInput passwordInput;
    public UIInput password2Input;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        RegisterNetwork.Instance.OnTRCallBack = OnRegUserCallBack;
    }

    public void ClickReg()
    {
        // Checks run in order and stop at the first failure. An empty field is reported before any
        // format problem, and the password match is checked last.
        if (usernameInput.value == string.Empty || passwordInput.value == string.Empty || password2Input.value == string.Empty)
        {
            NoticePanel.Instance.ShowNotice("请完成输入:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        if (!CheckSubmit.CheckUsername(usernameInput.value))
        {
            NoticePanel.Instance.ShowNotice("账号输入不合法，请输入4-16个英文或数字", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        if (!CheckSubmit.CheckPassWord(passwordInput.value))
        {
            NoticePanel.Instance.ShowNotice("密码输入不合法，请输入6-18个英文或数字", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        if (passwordInput.value != password2Input.value)
        {
            NoticePanel.Instance.ShowNotice("两次输入的密码不同", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }

        RegUserMsg msg = new RegUserMsg();
        msg.type = "Username";
        msg.info["username"] = usernameInput.value;
        // Only the hash is sent; the plain text stays in the input field.
        msg.info["password"] = LoginBase.GetEncryptionstr(passwordInput.value);
        msg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
        RegisterNetwork.Instance.SendMessage(msg);
    }

    void OnRegUserCallBack(RegUserMsgReply reply)
    {
        // Only exist counts as failure. Any other result, including an unexpected one, is treated
        // as success.
        if (reply.result == "exist")
        {
            NoticePanel.Instance.ShowNotice("此用户名已存在，请重新输入用户名！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        // The username is read from the input when the reply arrives, so editing the field before
        // then changes what is saved.
        PlayerPrefs.SetString("LastUserName", usernameInput.value);
        PlayerPrefs.SetString("LastPassWord", LoginBase.GetEncryptionstr(passwordInput.value));
        PlayerPrefs.Save();

        passwordInput.value = string.Empty;
        password2Input.value = string.Empty;
        Hide();
    }

    public void ClickColse()
    {
        Hide();
    }
}
