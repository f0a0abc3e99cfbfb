/*
 * Provides the account login dialog. Online, it validates the typed name and password, saves them
 * to PlayerPrefs and sends a LoginMsg whose reply is handled elsewhere through loginNetWork's
 * callback. Offline, it only compares the input with the saved credentials and closes. It also
 * routes to the change-password and registration panels.
 */
using UnityEngine;


public class Login_ModiUserPanel : PanelCommon
{
    public static Login_ModiUserPanel Instance;
    public UIInput usernameInput;
    public UIInput passwordInput;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// Prefills the last user name and always clears the password on open.
    /// </summary>
    void OnEnable()
    {
        usernameInput.value = PlayerPrefs.GetString("LastUserName");
        passwordInput.value = string.Empty;
    }

    public void ClickLogin()
    {
        if (StaticInstance.useNetWork)
        {
            // Checks run in order: empty fields, then the CheckSubmit user name rule, then the
            // password rule. Each failure shows its own notice and stops.
            if (usernameInput.value == string.Empty || passwordInput.value == string.Empty)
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
            string userid = SystemInfo.deviceUniqueIdentifier + ":" + usernameInput.value;
            Messages.LoginMsg msg = new Messages.LoginMsg();
            msg.type = "Username";
            msg.info["username"] = usernameInput.value;
            Player.Instance.userName = usernameInput.value;

			// The password field sent is the encrypted password followed by the encrypted
			// RandomToken from LoginBase.
			string password = LoginBase.GetEncryptionstr(passwordInput.value);
			string token = LoginBase.GetEncryptionstr(LoginBase.Instance.RandomToken.ToString());
			
			msg.info["password"] = password + token;

            // Only the encrypted password is saved, which is the form LoginPanel's automatic login
            // appends a fresh token to. The credentials are saved before the reply arrives.
            PlayerPrefs.SetString("LastUserName", usernameInput.value);
            PlayerPrefs.SetString("LastPassWord", password);
            PlayerPrefs.Save();

            NetworkManager.Instance.loginNetWork.SendMessage(msg);

        }
        else
        {
            if (PlayerPrefs.GetString("LastUserName") != usernameInput.value)
            {
                NoticePanel.Instance.ShowNotice("用户名不存在:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
                return;
            }
            // Offline login succeeds only when the saved name and encrypted password both match.
            // It then simply closes the dialog.
            if (PlayerPrefs.GetString("LastPassWord") != LoginBase.GetEncryptionstr(passwordInput.value))
            {
                NoticePanel.Instance.ShowNotice("密码错误:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
                return;
            }
            gameObject.SetActive(false);
        }
    }

    public void ClickChangePass()
    {
        Hide();
        Login_ChangePassword.Instance.Show();
    }

    public void RegNewUser()
    {
        // Registration is offered only while the REGISTERID switch is on. Otherwise a notice is
        // shown and this panel stays open.
        bool isregisterid = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.REGISTERID);
        if (!isregisterid)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice("当前服务器已经停止账号注册，请选择其他服务器！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            }
            return;
        }
        Hide();
        Login_RegUserPanel.Instance.Show();
    }

    public void ClickColse()
    {
        gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        // Places the panel after the base class shows it.
        transform.localPosition = new Vector3(0, -120, 0);
    }
}
