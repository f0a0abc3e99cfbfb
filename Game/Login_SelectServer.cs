/*
 * Turns the server list from the login server into clickable labels and passes the chosen entry to
 * LoginBase. Each label is named with its server id, which ClickServer uses to find the matching
 * ServerInfo. Show rebuilds every label from serverInfos each time it runs. When a list arrives
 * and no server is chosen yet, the id stored under RecentlyServer is selected if the list contains
 * it.
 */
using System.Collections.Generic;
using Messages;
using UnityEngine;

/// <summary>
/// 选择服务器: 登录服务器发来的服务器列表排在格子里, 点击一个就选中它; 上次进入的服务器记在本地, 列表到达时自动选中。
/// 令牌和服务器公告也由这里接收。
/// </summary>
public class Login_SelectServer : PanelCommon
{
    public static Login_SelectServer Instance;
    public UIGrid serverGrid;
    public UILabel serverPrefab;
    [HideInInspector]
    public List<ServerInfo> serverInfos = new List<ServerInfo>();

    List<GameObject> serverGOs = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public override void Show()
    {
        foreach (GameObject go in serverGOs)
        {
            Destroy(go);
        }
        serverGOs.Clear();
        foreach (ServerInfo info in serverInfos)
        {
            GameObject go = NGUITools.AddChild(serverGrid.gameObject, serverPrefab.gameObject);
            go.name = info.serverID.ToString();
            go.GetComponent<UILabel>().text = info.serverName;
            UIEventListener.Get(go).onClick = ClickServer;
            serverGOs.Add(go);
        }
        serverGrid.Reposition();
        base.Show();
    }

    void ClickServer(GameObject go)
    {
        // If no entry matches, Find returns null and the selection is cleared, which also resets
        // the server label.
        SelectServer(serverInfos.Find(s => s.serverID.ToString() == go.name));
        Hide();
    }

    void SelectServer(ServerInfo info)
    {
        LoginBase.Instance.OnSelectServer(info);
    }

    // 记下进入过的服务器
    public void SaverecentlyServer(ServerInfo info)
    {
        if (info == null)
        {
            return;
        }
        PlayerPrefs.SetInt("RecentlyServer", info.serverID);
        PlayerPrefs.Save();
    }

    public void OnRequestSererListCallBack(RequestServerListReply reply)
    {
        // A null list becomes an empty one, so Show and Find need no null checks.
        serverInfos = reply.serverlist ?? new List<ServerInfo>();
        if (LoginBase.Instance.serverinfo == null)
        {
            // -1 means no server has been saved. A saved id that is missing from the new list
            // leaves the choice empty.
            int recently = PlayerPrefs.GetInt("RecentlyServer", -1);
            ServerInfo info = serverInfos.Find(s => s.serverID == recently);
            if (info != null)
            {
                SelectServer(info);
            }
        }
    }

    public void OnRequestTonkenCallBack(RequestTonkenReply reply)
    {
        // Replaces the random token drawn in Init with the server's token.
        LoginBase.Instance.RandomToken = reply.token;
    }

    public void GetServerNotice(RequestServerNoticeReply reply)
    {
        if (SystemAnnouncementPanel.Instance)
        {
            SystemAnnouncementPanel.Instance.SetNotice(reply.info);
        }
    }
}
