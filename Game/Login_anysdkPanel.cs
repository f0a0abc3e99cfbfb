/*
 * Drives the login screen: on start it routes server replies to its handlers, optionally connects
 * to the registration server, and hides every public UIPanel field. Pressing login, at most once
 * per five seconds, runs the Login coroutine. That coroutine sends a platform login message when
 * IsLogin is false and polls IsLogin each second, then switches to the game server connection. A
 * reply other than "ok" stops the coroutine by name, and LoginBase.Instance keeps a single live
 * panel.
 */
using System;
using System.Collections;
using Messages;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 登陆界面
/// </summary>
public class Login_anysdkPanel : LoginBase
{
    /// <summary>
    /// Tick count of the last accepted ClickLogin, used as a five-second debounce.
    /// </summary>
    long delay;

    private void Awake()
    {
        // Only the first panel becomes LoginBase.Instance; a later copy destroys its GameObject
        // and returns before Init runs.
        if (LoginBase.Instance == null)
        {
            LoginBase.Instance = this;
        }
        else
        {
            DestroyObject(this.gameObject);
            return;
        }
        Init();
    }

    // Use this for initialization
    void Start()
    {
        NetworkManager.Instance.requestServerListNetWork.OnTRCallBack = Login_SelectServer.Instance.OnRequestSererListCallBack;
        NetworkManager.Instance.requestServerversionMsg.OnTRCallBack = OnRequestSererVersionCallBack;
        NetworkManager.Instance.activationDeviceMsg.OnTRCallBack = OnActivationDeviceMsg;
        NetworkManager.Instance.loginNetWork.OnTRCallBack = OnLoginCallback;

        // With networking on, heartbeats stay off while the registration server is used; Login
        // later enables them on MessageDispatcher when moving to the game server.
        if (StaticInstance.useNetWork)
        {
            LoginMessageDispatcher.instance.SendHeartMsg = false;
            ConnectTool.Instance.Type = ConnectServerType.Type_RegisterUserServer;
            if (WaitMsgPanel.instance)
            {
                WaitMsgPanel.instance.Show();
            }
            else
            {
                Debug.LogError("WaitMsgPanel 没有初始化");
            }
            StartCoroutine(ConnectTool.Instance.ConnectLoginServer());
        }

        OnSelectServer(serverinfo);

        HideAllPanel();
    }

    public void ClickSelectServer()
    {
        Login_SelectServer.Instance.Show();
    }

    //监测网络是否通畅
    public override bool CheckInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    public void ClickLogin()
    {
        // A tick is 100 ns, so 50,000,000 ticks is 5 seconds; a click 3 s after the last accepted
        // one gives 30,000,000 and returns without touching delay.
        if (System.DateTime.Now.Ticks - delay < 50000000)
        {
            return;
        }
        delay = System.DateTime.Now.Ticks;

        Debug.Log("AnySDK ClickLogin begin");
        if (string.IsNullOrEmpty(servernameLabel.text))
        {
            NoticePanel.Instance.ShowNotice("请选择服务器！", 0);
        }
        else if (StaticInstance.useNetWork)
        {
            if (!CheckInternet())
            {
                LoginMsgPanel.instance.SetErrorCode(100010, null);
                LoginMsgPanel.instance.Show();
            }
            else
            {
                // Started by name so that OnLoginCallback can stop it with StopCoroutine("Login").
                StartCoroutine("Login");
            }
        }
        Debug.Log("AnySDK ClickLogin end");
    }

    public void OnAnySDKCallback(bool success)
    {
        // A successful SDK callback clears IsLogin, so the next Login run goes through
        // WaitLoginServer again.
        if (success)
            IsLogin = false;
    }

    public override void OnLoginCallback(LoginMsgReply msg)
    {
        base.OnLoginCallback(msg);
        if (msg.result != "ok")
            StopCoroutine("Login");

    }

    IEnumerator Login()
    {
        Debug.Log("Login begin");
        // WaitLoginServer returns once IsLogin becomes true, or at once when the user ID is empty;
        // the game server connection follows in both cases.
        if (!IsLogin)
        {
            yield return StartCoroutine(WaitLoginServer());
        }
        Debug.Log("Login 1");
        MessageDispatcher.instance.SendHeartMsg = true;
        ConnectTool.Instance.Type = ConnectServerType.Type_GameServer;
        StartCoroutine(ConnectTool.Instance.ConnectServer());
        Debug.Log("Login end");
    }

    IEnumerator WaitLoginServer()
    {
        if (!LoginMessageDispatcher.instance.Connected)
        {
            Debug.LogError("Connect error?");
        }
        // An empty platform user ID aborts the login: it shows a notice, removes the player prefab
        // and returns the logic to Login mode, each step only if its singleton exists.
        if (game.GameUser.getInstance().getUserID() == string.Empty)
        {
            if(NoticePanel.Instance)
            NoticePanel.Instance.ShowNotice("账号信息错误，请重新登录！", 0);

            if(PlayerManager.instance)
            PlayerManager.instance.DeletePlayerPrefab();

            if(LogicManage.Instance)
            LogicManage.Instance.ChangeLogic(LOGICMODE.Login);

            yield break;
        }
        LoginMsg msg = new LoginMsg();
        msg.type = "Platform";
        msg.info["username"] = game.GameUser.getInstance().getUserID();
        Player.Instance.userName = game.GameUser.getInstance().getUserID();
        msg.info["channelId"] = game.Game.getInstance().getChannelId();
        msg.info["email"] = "";
        msg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
        msg.info["password"] = "";
        //token 
        var token = GetEncryptionstr(LoginBase.Instance.RandomToken.ToString());
        msg.info["token"] = token;
        NetworkManager.Instance.loginNetWork.SendMessage(msg);
        // Polls once a second; only IsLogin turning true ends this loop.
        while (!IsLogin)
        {
            yield return new WaitForSeconds(1);
        }
        yield return null;
    }

    private void HideAllPanel()
    {
        System.Type t = this.GetType();
        // GetFields returns public fields only, and the exact type match skips subclasses of
        // UIPanel.
        System.Reflection.FieldInfo[] infos = t.GetFields();
        foreach (System.Reflection.FieldInfo field in infos)
        {
            if (field.FieldType == typeof(UIPanel))
            {
                UIPanel curPanel = field.GetValue(this) as UIPanel;
                curPanel.gameObject.SetActive(false);
            }
        }
    }

    public void OnActivationDeviceMsg(ActivationDeviceMsgReply reply)
    {
        // Any activation reply, whatever its content, stores the "ActivationDevice" flag as "ok".
        PlayerPrefs.SetString("ActivationDevice", "ok");
        PlayerPrefs.Save();
    }
}
