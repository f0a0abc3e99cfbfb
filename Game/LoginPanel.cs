using JsonFx.Json;
using Messages;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;

public class LoginPanel : LoginBase
{
    public UIPanel registerUserPanel;
    public UIPanel modiUserPanel;
    public UIPanel changePassPanel;
    public UILabel usernameLabel;
    public UILabel versionLabel;

    public GameObject debugGO;

    protected override void Init()
    {
        loginType = LoginAgentType.FenveMex;
        base.Init();
    }

    private void Awake()
    {
		if (Instance == null) {
			Instance = this;
		} else {

			DestroyObject(gameObject);
			return;
		}

        debugGO.SetActive(false);
		Init ();
    }
   
    private void Start()
    {
        NetworkManager.Instance.loginNetWork.OnTRCallBack = OnLoginCallback;
        NetworkManager.Instance.requestTonkenMsg.OnTRCallBack = Login_SelectServer.Instance.OnRequestTonkenCallBack;
        NetworkManager.Instance.requestServerListNetWork.OnTRCallBack = Login_SelectServer.Instance.OnRequestSererListCallBack;
        NetworkManager.Instance.activationDeviceMsg.OnTRCallBack = OnActivationDeviceMsg;
        NetworkManager.Instance.requestServerNotice.OnTRCallBack = Login_SelectServer.Instance.GetServerNotice;
        NetworkManager.Instance.visitorsLoginMsgNetWork.OnTRCallBack = OnVisitorsLoginCallBack;
        NetworkManager.Instance.requestServerversionMsg.OnTRCallBack = OnRequestSererVersionCallBack;

		LogicManage.Instance.m_eMode = LOGICMODE.Login;

#if UNITY_ANDROID
        if (StaticInstance.useNetWork)
        {
            bool isCheckInternet = CheckInternet();
            if (!isCheckInternet)
            {
                if (WaitMsgPanel.instance == null)
                {
                    UnityEngine.Debug.LogError("WaitMsgPanel 没有初始化");
                }
                else
                {
                    WaitMsgPanel.instance.SetErrorCode(100010, RetryLoginLoginSeverCallBack);
                    WaitMsgPanel.instance.Show();
                }
            }
            else
            {
                MessageDispatcher.instance.SendHeartMsg = false;
                ConnectTool.Instance.Type = ConnectServerType.Type_RegisterUserServer;
                if (WaitMsgPanel.instance)
                {
                    WaitMsgPanel.instance.conType = ConnectServerType.Type_RegisterUserServer;
                    WaitMsgPanel.instance.ConnectServer(() => 
                    { 
                        WaitMsgPanel.instance.ConnectServer();
                        StartCoroutine(ConnectTool.Instance.ConnectLoginServer());
                    });                    
                }
                else
                {
                    UnityEngine.Debug.LogError("WaitMsgPanel 没有初始化");
                }
                StartCoroutine(ConnectTool.Instance.ConnectLoginServer());
            }
        }
        #endif

        string versionInfoJosn = File.ReadAllText(VersionUpdater.GetVersionInfoPath());
        localVersionInfo = JsonReader.Deserialize<VersionInfo>(versionInfoJosn);
        if (localVersionInfo != null)
        {
            System.Text.StringBuilder _ver=new System.Text.StringBuilder( "version:");
            _ver.AppendFormat("{0}.{1}.{2}", localVersionInfo.version.major, localVersionInfo.version.minor,localVersionInfo.version.build);
            versionLabel.text = _ver.ToString();
        }
		#if UNITY_IPHONE
		VipPurchase.instance.QueryInventory();
		#endif

        OnSelectServer(serverinfo);
        HideAllPanel();
    }

	void Update()
	{
        string username = PlayerPrefs.GetString("LastUserName");
        if (string.IsNullOrEmpty(username))
        {
            IsHaveUser = false;
            if (usernameLabel != null)
            {
                usernameLabel.text = "点击注册账号";
            }
        }
        else
        {
            IsHaveUser = true;
            if (usernameLabel != null)
            {
                usernameLabel.text = username;
            }
        }
	}

    public override void Show()
    {
        base.Show();
    }

    public void ClickUser()
    {
        Login_ModiUserPanel.Instance.Show();
    }

    public void ClickSelectServer()
    {
        Login_SelectServer.Instance.Show();
    }

    public void ClickChangePass()
    {
        Login_ChangePassword.Instance.Show();
    }

    public void ClickLogin()
    {
        if (string.IsNullOrEmpty(servernameLabel.text) || servernameLabel.text == "点击选择服务器")
        {
            NoticePanel.Instance.ShowNotice("请选择服务器！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }

        if (StaticInstance.useNetWork)
        {
            bool isCheckInternet = CheckInternet();
            if (!isCheckInternet)
            {
                LoginMsgPanel.instance.SetErrorCode(100010, null);
                LoginMsgPanel.instance.Show();
                return;
            }           
            if (ConnectTool.Instance.GetSelectServer().runState == 0 || ConnectTool.Instance.GetSelectServer().runState == 2)
            {              
                if (WaitMsgPanel.instance)
                {
                    WaitMsgPanel.instance.ServerMaintenance();                   
                }
                else
                {
                    UnityEngine.Debug.LogError("WaitMsgPanel 没有初始化");
                }
                return;
            }

            CheckGameServerVersion();

        }
        else
        {
            selectServerPanel.GetComponent<Login_SelectServer>().SaverecentlyServer(serverinfo);
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
        }
    }

    public void ShowPanel(string panleName)
    {
        Type type = GetType();
        // 获取所有字段
        FieldInfo[] fieldList = type.GetFields();
        foreach (FieldInfo field in fieldList)
        {
            {
                // 跳过所有非UIPanel类型的字段
                if (field.FieldType != typeof(UIPanel)) continue;
                UIPanel uiPanel = field.GetValue(this) as UIPanel;
                // 如果找到相匹配的字段, 则显示该UIPanel不隐藏
                if (field.Name == panleName)
                {
                    uiPanel.gameObject.SetActive(true);
                    continue;
                } // if
                // 否则隐藏UIPanel
                uiPanel.gameObject.SetActive(false);
            }
        } // foreach
    }

    private void HideAllPanel()
    {
        Type type = GetType();
        // 获取所有字段
        FieldInfo[] fieldList = type.GetFields();
        foreach (FieldInfo field in fieldList)
        {
            {
                // 跳过所有非UIPanel类型的字段
                if (field.FieldType != typeof(UIPanel)) continue;
                UIPanel uiPanel = field.GetValue(this) as UIPanel;
                uiPanel.gameObject.SetActive(false);
            }
        }
    }

    public void RegUserFinish(string username)
    {
        usernameLabel.text = username;
        IsHaveUser = true;
    }

    /// <summary>
    /// 登陆
    /// </summary>
    IEnumerator Login()
    {
        if (IsLogining)
        {
			yield break;
        }

        IsLogining = true;
        if (!IsLogin)
        {
            yield return StartCoroutine(WaitLoginServer());
        }
        MessageDispatcher.instance.SendHeartMsg = true;
        ConnectTool.Instance.Type = ConnectServerType.Type_GameServer;
        if (WaitMsgPanel.instance == null)
        {
            UnityEngine.Debug.LogError("WaitMsgPanel 没有初始化");
        }
        if (WaitMsgPanel.instance != null)
        {
             WaitMsgPanel.instance.conType = ConnectServerType.Type_GameServer;
             WaitMsgPanel.instance.ConnectServer(()=>{
				 WaitMsgPanel.instance.ConnectServer();
				 StartCoroutine(ConnectTool.Instance.ConnectServer());
			 });
        }

        StartCoroutine(ConnectTool.Instance.ConnectServer());
        yield return null;
    }

    IEnumerator WaitLoginServer()
    {
       
        if (IsHaveUser)
        {
            string userid = SystemInfo.deviceUniqueIdentifier + ":" + PlayerPrefs.GetString("LastUserName");
            LoginMsg msg = new LoginMsg();
            msg.type = "Username";
            msg.info["username"] = PlayerPrefs.GetString("LastUserName");
            Player.Instance.userName = PlayerPrefs.GetString("LastUserName");

			string password = PlayerPrefs.GetString("LastPassWord");
         string token = LoginBase.GetEncryptionstr(LoginBase.Instance.RandomToken.ToString());

          msg.info["password"] = password + token;

            NetworkManager.Instance.loginNetWork.SendMessage(msg);
        }
        else
        {
            VisitorsLoginMsg msg = new VisitorsLoginMsg();
            msg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
            NetworkManager.Instance.visitorsLoginMsgNetWork.SendMessage(msg);
        }

        while (!IsLogin)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public override void OnLoginCallback(LoginMsgReply msg)
    {
        base.OnLoginCallback(msg);
        if (msg.result != "ok")
        {
            StopCoroutine("Login");
        }
    }

    public override void OnRequestSererVersionCallBack(RequestServerVersionReply reply)
    {
        base.OnRequestSererVersionCallBack(reply);
    }

    public void OnActivationDeviceMsg(ActivationDeviceMsgReply reply)
    {
        PlayerPrefs.SetString("ActivationDevice", "ok");
        PlayerPrefs.Save();
    }

    public void OnVisitorsLoginCallBack(VisitorsLoginMsgReply reply)
    {
        if (reply.result == "ok")
        {
            Player.Instance.userName = usernameLabel.text;
            Player.Instance.userID = reply.userID;
            if (Login_ModiUserPanel.Instance)
            {
                Login_ModiUserPanel.Instance.gameObject.SetActive(false);

            }
            IsLogin = true;
            return;
        }
        else if (reply.result == "online")
        {
            UnityEngine.Debug.Log("已经在线了！");
            NoticePanel.Instance.ShowNotice("角色已经在线！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
        }
        StopCoroutine("Login");
    }

    public void ClickGonggao()
    {
        if(SystemAnnouncementPanel.Instance)
        {
            SystemAnnouncementPanel.Instance.Show();
        }
    }

    void CheckGameServerVersion()
    {
        if (localVersionInfo.version.minor < ServerMinorvVersion)
        {
            UpdateClientVersionPanel.instance.ShowPromptGSVersion(EnterGame);
        }
        else
        {
            EnterGame();
        }
    }

    public void EnterGame()
    {
        StartCoroutine("Login");
    }
}
