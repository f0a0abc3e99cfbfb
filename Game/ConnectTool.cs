/*
 * Runs the login sequence in two coroutines plus two reply handlers. ConnectLoginServer opens the
 * login link and asks for version, server list, notice and token. ConnectServer opens the game
 * link with the account id, then the chat link, and sends the login message. The login reply
 * either opens role creation or asks to enter the returned role; the enter reply loads the JSON
 * save into Player and switches to the capital. serverInfo supplies the server id sent at login (0
 * when null) and the recent server saved on success.
 */
using System.Collections;
using Messages;
using UnityEngine;

public enum ConnectServerType
{
    Type_Login,
    Type_RegisterUserServer,
    Type_GameServer,
    Type_Reconnection,
    Type_ReconnectionRegisterUserServer,
}

/// <summary>
/// 连接登录服务器和游戏服务器(地址来自 VersionInfo), 登录游戏服务器后进入角色或创建角色
/// </summary>
public class ConnectTool : MonoBehaviour
{
    static ConnectTool _instance;

    public ConnectServerType Type;
    public bool IsTest;
    public ServerInfo serverInfo;

    public static ConnectTool Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ConnectTool");
                DontDestroyOnLoad(go);
                // AddComponent runs Awake at once, so _instance is set and both handlers are
                // registered before the getter returns.
                go.AddComponent<ConnectTool>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        MessageDispatcher.instance.RegisterHandler<LoginGameServerInfoReply>(OnLoginGameServerReply);
        MessageDispatcher.instance.RegisterHandler<SelectRoleEnterGameMsgReply>(OnSelectRoleEnterGameReply);
    }

    public bool LoginServerConnect
    {
        get { return LoginMessageDispatcher.instance.Connected; }
    }

    public bool GameServerConnect
    {
        get { return MessageDispatcher.instance.Connected; }
    }

    public ServerInfo GetSelectServer()
    {
        return serverInfo;
    }

    /// <summary>
    /// 连接登录服务器, 然后请求服务器版本、列表、公告和令牌
    /// </summary>
    public IEnumerator ConnectLoginServer()
    {
        LoginMessageDispatcher link = LoginMessageDispatcher.instance;
        // An existing login connection is reused, and only the requests below are sent again.
        if (!link.Connected)
        {
            link.Connect(VersionUpdater.Instance.LocalVersionInfo.loginServer);
            // Polled once per frame until the connect attempt finishes, successfully or not.
            while (!link.IsDone)
            {
                yield return null;
            }
            if (!link.Connected)
            {
                Debug.LogError("ConnectLoginServer " + (link.Exception != null ? link.Exception.Message : ""));
                if (WaitMsgPanel.instance)
                {
                    // The retry callback starts this coroutine afresh.
                    WaitMsgPanel.instance.SetErrorCode((int)NetError.CON_LOGINSERVER_ERROR, () => StartCoroutine(ConnectLoginServer()));
                }
                yield break;
            }
        }
        if (WaitMsgPanel.instance)
        {
            WaitMsgPanel.instance.OnReplyMsg();
        }
        NetworkManager.Instance.requestServerversionMsg.SendMessage(new RequestServerVersion());
        NetworkManager.Instance.requestServerListNetWork.SendMessage(new RequestServerList());
        NetworkManager.Instance.requestServerNotice.SendMessage(new RequestServerNotice());
        NetworkManager.Instance.requestTonkenMsg.SendMessage(new RequestTonken());
        // The device activation message is sent on every login connect unless the ActivationDevice
        // preference holds ok.
        if (PlayerPrefs.GetString("ActivationDevice") != "ok")
        {
            ActivationDeviceMsg msg = new ActivationDeviceMsg();
            msg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
            NetworkManager.Instance.activationDeviceMsg.SendMessage(msg);
        }
    }

    /// <summary>
    /// 连接游戏服务器(地址带上账号 id), 然后登录游戏服务器
    /// </summary>
    public IEnumerator ConnectServer()
    {
        MessageDispatcher link = MessageDispatcher.instance;
        // The account id is URL-escaped so its characters cannot break the query string.
        link.Connect(VersionUpdater.Instance.LocalVersionInfo.gameServer + "?userID=" + System.Uri.EscapeDataString(Player.Instance.userID));
        while (!link.IsDone)
        {
            yield return null;
        }
        // On failure, neither chat nor game login is attempted.
        if (!link.Connected)
        {
            Debug.LogError("ConnectServer " + (link.Exception != null ? link.Exception.Message : ""));
            if (WaitMsgPanel.instance)
            {
                WaitMsgPanel.instance.connectError();
            }
            yield break;
        }
        // Chat connects only after the game link is up, and its result is not awaited before the
        // login message is sent.
        ChatNetwork.Instance.Connect(VersionUpdater.Instance.LocalVersionInfo.chatServer + "?userID=" + System.Uri.EscapeDataString(Player.Instance.userID));
        LoginGameServerInfo msg = new LoginGameServerInfo();
        msg.info["userID"] = Player.Instance.userID;
        msg.info["username"] = Player.Instance.userName;
        msg.info["serverID"] = serverInfo != null ? serverInfo.serverID.ToString() : "0";
        msg.info["mac"] = SystemInfo.deviceUniqueIdentifier;
        link.SendMessage(msg);
    }

    //登录游戏服务器的回复: info 为角色 id, 没有角色时为空
    void OnLoginGameServerReply(LoginGameServerInfoReply reply)
    {
        // A ban takes precedence in the message, even when result is ok.
        if (reply.result != "ok" || reply.banstate != 0)
        {
            NoticePanel.Instance.ShowNotice(reply.banstate != 0 ? "账号已被封停！" : "登录游戏服务器失败！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        // 进入成功: 记下这个服务器, 下次启动时自动选中
        if (Login_SelectServer.Instance != null)
        {
            Login_SelectServer.Instance.SaverecentlyServer(serverInfo);
        }
        // With no role id, role creation opens and no enter request is sent.
        if (string.IsNullOrEmpty(reply.info))
        {
            Login_CreatePlayer.Instance.Show();
            return;
        }
        SelectRoleEnterGameMsg msg = new SelectRoleEnterGameMsg();
        msg.userMongoid = Player.Instance.userID;
        msg.roleMongoid = reply.info;
        MessageDispatcher.instance.SendMessage(msg);
    }

    //进入游戏的回复: info 为角色存档
    void OnSelectRoleEnterGameReply(SelectRoleEnterGameMsgReply reply)
    {
        if (reply.result != "ok" || reply.banstate != 0)
        {
            NoticePanel.Instance.ShowNotice(reply.banstate != 0 ? "账号已被封停！" : "账号信息错误，请重新登录！", (int)NoticePanel.NOTICETYPE.NOTICE_NORAML);
            return;
        }
        // reply.info is the role save as JSON, deserialized into PlayerSaveInfo before
        // Player.Init.
        PlayerSaveInfo saveinfo = JsonFx.Json.JsonReader.Deserialize<PlayerSaveInfo>(reply.info);
        Player.Instance.Init(saveinfo);
        // the recovery clocks run from the moments the server keeps, so both regain alike
        Player.Instance.energyUsedTicks = saveinfo.energyrecovertime;
        Player.Instance.bountyUsdTicks = saveinfo.bountyrecovertime;
        Player.Instance.siegeUsdTicks = saveinfo.citysiegetokenrecovertime;
        Player.Instance.siegePlunderTicks = saveinfo.citysiegeplunderrecovertime;
        // A bounty task of 0 or below is stored as -1.
        Player.Instance.BountyTask = saveinfo.bountytask > 0 ? saveinfo.bountytask : -1;
        // the role's grain (PPTL.myGrainInfo), which the grain and revenge windows read
        Player.Instance.SendRequestMyTFInfoMsg();
        Player.Instance.ReloadData();
        // Switching to the capital comes last, after Player holds the save and has reloaded its
        // data.
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }
}
