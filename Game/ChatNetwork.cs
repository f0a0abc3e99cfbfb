/*
 * Creates itself on first access to Instance and survives scene loads. Each broadcast from the
 * chat server is filed by channel. When the chat panel exists, it is refreshed, and if it is
 * hidden an unread flag and a menu indicator are also set.
 */
using System.Collections.Generic;
using Messages;
using UnityEngine;

/// <summary>
/// 与聊天服务器的连接: 发送 BroadcastMsg, 收到的 BroadcaseInfo 按频道存入列表
/// </summary>
public class ChatNetwork : NetLink
{
    static ChatNetwork _instance;

    public List<BroadcaseInfo> talkList = new List<BroadcaseInfo>();
    public List<BroadcaseInfo> noticeList = new List<BroadcaseInfo>();
    public List<BroadcaseInfo> teamTalkList = new List<BroadcaseInfo>();

    public static ChatNetwork Instance
    {
        get
        {
            // AddComponent runs Awake at once, which sets _instance before the getter returns.
            if (_instance == null)
            {
                GameObject go = new GameObject("ChatNetwork");
                DontDestroyOnLoad(go);
                go.AddComponent<ChatNetwork>();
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
        RegisterHandler<BroadcaseInfo>(OnBroadcase);
    }

    void OnBroadcase(BroadcaseInfo info)
    {
        // System messages go to noticeList, army messages to teamTalkList, and every other channel
        // type to talkList.
        if (info.type == (int)ENUM_CHANNEL_TYPE.system)
        {
            noticeList.Add(info);
        }
        else if (info.type == (int)ENUM_CHANNEL_TYPE.army)
        {
            teamTalkList.Add(info);
        }
        else
        {
            talkList.Add(info);
        }
        if (ChatPanel.Instance)
        {
            if (!ChatPanel.Instance.IsShow())
            {
                ChatPanel.Instance.haveNewInfo = true;
                if (MainMenuPanel.Instance)
                {
                    MainMenuPanel.Instance.SetNewChatPlay();
                }
            }
            ChatPanel.Instance.UpDateChatInfo();
        }
    }

    public void DeleteTalkList()
    {
        talkList.Clear();
        noticeList.Clear();
        teamTalkList.Clear();
    }
}
