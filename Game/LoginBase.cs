/*
 * Holds the login screen's shared state (the chosen server, the login flags and a token) and
 * handles the login server's replies. Init resets both flags, draws a random token and, when
 * networking is on, starts the login server connection. OnSelectServer stores the choice both here
 * and in ConnectTool. OnLoginCallback sets IsLogin on success and clears IsLogining on failure.
 * Subclasses can override each of these virtual steps.
 */
using Messages;
using UnityEngine;

/// <summary>
/// 登录界面的基类: 选择的服务器、登录状态、登录服务器的回复
/// </summary>
public class LoginBase : MonoBehaviour
{
    public static LoginBase Instance;

    public UILabel servernameLabel;
    public GameObject selectServerPanel;
    [HideInInspector]
    public ServerInfo serverinfo;
    [HideInInspector]
    public VersionInfo localVersionInfo;
    [HideInInspector]
    public LoginAgentType loginType;
    [HideInInspector]
    public bool IsHaveUser;
    [HideInInspector]
    public bool IsLogin;
    [HideInInspector]
    public bool IsLogining;
    [HideInInspector]
    public int ServerMinorvVersion;
    [HideInInspector]
    public int RandomToken;

    /// <summary>
    /// 密码和令牌发送前的加密(MD5)
    /// </summary>
    public static string GetEncryptionstr(string str)
    {
        // Returns FileToMD5's digest of the string. The registration panel uses it both for the
        // password it sends and for the one it stores.
        return FileToMD5.GetMd5FromString(str);
    }

    protected virtual void Init()
    {
        // Random.Range with integers excludes the upper bound, so the token is a six-digit number
        // from 100000 to 999999.
        RandomToken = Random.Range(100000, 1000000);
        IsLogin = false;
        IsLogining = false;
        if (StaticInstance.useNetWork)
        {
            StartCoroutine(ConnectTool.Instance.ConnectLoginServer());
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    //监测网络是否通畅
    public virtual bool CheckInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void RetryLoginLoginSeverCallBack()
    {
        StartCoroutine(ConnectTool.Instance.ConnectLoginServer());
    }

    public virtual void OnSelectServer(ServerInfo info)
    {
        serverinfo = info;
        ConnectTool.Instance.serverInfo = info;
        // A null server resets the label to the prompt text.
        servernameLabel.text = info != null ? info.serverName : "点击选择服务器";
    }

    public virtual void OnLoginCallback(LoginMsgReply msg)
    {
        // On success the player's id and role name are copied and IsLogin is set, while IsLogining
        // is left unchanged. Any other result clears IsLogining. Results other than the three
        // known ones show no notice.
        if (msg.result == "ok")
        {
            Player.Instance.userID = msg.userID;
            Player.Instance.roleName = msg.roleName;
            if (Login_ModiUserPanel.Instance)
            {
                Login_ModiUserPanel.Instance.gameObject.SetActive(false);
            }
            IsLogin = true;
            return;
        }
        IsLogining = false;
        if (msg.result == "notexist")
        {
            NoticePanel.Instance.ShowNotice("用户名不存在:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
        }
        else if (msg.result == "passworderror")
        {
            NoticePanel.Instance.ShowNotice("密码错误:", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
        }
        else if (msg.result == "online")
        {
            NoticePanel.Instance.ShowNotice("角色已经在线！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
        }
    }

    public virtual void OnRequestSererVersionCallBack(RequestServerVersionReply reply)
    {
        ServerMinorvVersion = reply.minorVersion;
    }
}
