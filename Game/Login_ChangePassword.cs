/*
 * Lets the user change the stored account password. The panel takes a user name, the old password
 * and a new password typed twice, and checks that the two new entries match. Online, it sends a
 * ChangePassword message with encrypted passwords, and OnChangePasswordCallBack (wired in Start)
 * handles the reply. When StaticInstance.useNetWork is false, it checks and updates the
 * PlayerPrefs copy directly. Other panels open it through the static Instance set in Awake.
 */
using Messages;
using UnityEngine;

public class Login_ChangePassword : PanelCommon
{
    public static Login_ChangePassword Instance;
    public UIInput usernameInput;
    public UIInput passwordInput;

    public UIInput newPasswordInput;
    public UIInput newPassword2Input;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        NetworkManager.Instance.changePasswordNetWork.OnTRCallBack = OnChangePasswordCallBack;
    }

    /// <summary>
    /// Each time the panel opens, the user name is refilled from the last saved login and the old
    /// password is blanked.
    /// </summary>
    void OnEnable()
    {
        usernameInput.value = PlayerPrefs.GetString("LastUserName");
        passwordInput.value = string.Empty;
    }

    public void ClickChangePass()
    {
        // Both new-password fields must be filled and equal before anything is sent or stored.
        if (string.IsNullOrEmpty(newPasswordInput.value) || string.IsNullOrEmpty(newPassword2Input.value))
        {
            NoticePanel.Instance.ShowNotice("请完成输入", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        if (newPasswordInput.value != newPassword2Input.value)
        {
            NoticePanel.Instance.ShowNotice("两次输入的新密码不同", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        if (StaticInstance.useNetWork)
        {

            Messages.ChangePassword msg = new Messages.ChangePassword();
            msg.info["username"] = usernameInput.value;
            // Passwords travel and are stored only in their GetEncryptionstr form. The offline
            // branch below compares that form with LastPassWord.
            msg.info["oldpassword"] = LoginBase.GetEncryptionstr(passwordInput.value);
            msg.info["newpassword"] = LoginBase.GetEncryptionstr(newPasswordInput.value);

            NetworkManager.Instance.changePasswordNetWork.SendMessage(msg);
        }
        else
        {
            if (PlayerPrefs.GetString("LastUserName") != usernameInput.value)
            {
                NoticePanel.Instance.ShowNotice("用户名不存在:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
                return;
            }
            if (PlayerPrefs.GetString("LastPassWord") != LoginBase.GetEncryptionstr(passwordInput.value))
            {
                NoticePanel.Instance.ShowNotice("密码错误:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
                return;
            }
            PlayerPrefs.SetString("LastPassWord", LoginBase.GetEncryptionstr(newPasswordInput.value));
            Hide();
        }
    }

    void OnChangePasswordCallBack(ChangePasswordReply reply)
    {
        if (reply.result == "notexist")
        {
            NoticePanel.Instance.ShowNotice("用户名不存在:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        if (reply.result == "passworderror")
        {
            NoticePanel.Instance.ShowNotice("密码错误:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        // Any result other than "notexist" or "passworderror" counts as success. The new password
        // is read before the fields are cleared, so the encrypted value saved is the one the user
        // typed.
        string newPassword = newPasswordInput.value;
        newPasswordInput.value = string.Empty;
        newPassword2Input.value = string.Empty;
       
        // Saving both keys keeps later automatic logins, which reuse LastUserName and
        // LastPassWord, in step with the server.
        PlayerPrefs.SetString("LastUserName", usernameInput.value);
        PlayerPrefs.SetString("LastPassWord", LoginBase.GetEncryptionstr(newPassword));
        PlayerPrefs.Save();

        Hide();
       
    }

    public void ClickColse()
    {
        Hide();
    }

    public override void Show()
    {
        base.Show();
        transform.localPosition = new Vector3(0, -30, 0);
    }
}
