using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// 好友界面: 好友列表, 选中一个好友后可以私聊(聊天区显示)、切磋、删除; 也能打开按名字加好友和好友消息界面。
/// </summary>
public class FriendPanel : PanelCommon
{
    public static FriendPanel instance;

    public UIGrid friendGrid;
    public FriendCellPrefab cellPrefab;
    public GameObject friendTalk;
    public UILabel talkName;
    public UIInput talkInput;

    [HideInInspector]
    public FriendCellPrefab selectFriendPrefab;

    List<FriendCellPrefab> cellList = new List<FriendCellPrefab>();

    void Awake()
    {
        instance = this;
        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.friendDelete.OnTRCallBack = OnFriendDeleteReply;
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.FriendPanel;
        }
        base.Show();
        UpdateFriendList();
        NetworkManager.Instance.updateFriendList.SendMessage(new UpdateFriendListMsg());
    }

    public void UpdateFriendList()
    {
        List<FriendSaveInfo> friends = Player.Instance.FriendList;
        for (int i = 0; i < friends.Count; i++)
        {
            if (cellList.Count <= i)
            {
                GameObject go = NGUITools.AddChild(friendGrid.gameObject, cellPrefab.gameObject);
                cellList.Add(go.GetComponent<FriendCellPrefab>());
            }
            cellList[i].gameObject.SetActive(true);
            cellList[i].UpdateInfo(friends[i]);
            if (selectFriendPrefab == cellList[i])
            {
                cellList[i].SelectMe();
            }
        }
        for (int i = friends.Count; i < cellList.Count; i++)
        {
            cellList[i].gameObject.SetActive(false);
        }
        friendGrid.Reposition();
    }

    public void SelectFriend(FriendCellPrefab cell)
    {
        if (selectFriendPrefab != null)
        {
            selectFriendPrefab.UnSelectMe();
        }
        selectFriendPrefab = cell;
        cell.SelectMe();
        FriendPKRequestPanel.instance.SetFriendSaveInfo(cell.friendInfo);
        talkName.text = cell.friendInfo.name;
        friendTalk.SetActive(true);
    }

    // 私聊: 发给选中的好友
    public void SendTalk()
    {
        string text = talkInput.value.Trim();
        if (selectFriendPrefab == null || text == string.Empty)
        {
            return;
        }
        SendFriendTalkMsg msg = new SendFriendTalkMsg();
        msg.roleID = selectFriendPrefab.RoleID;
        msg.talkInfo = new FriendTalkInfo();
        msg.talkInfo.talkInfo = text;
        msg.talkInfo.pro = Player.Instance.PLAYERSAVEINFO.sex.ToString();
        NetworkManager.Instance.sendFriendTalk.SendMessage(msg);
        talkInput.value = string.Empty;
    }

    public void HideFriendTalk()
    {
        friendTalk.SetActive(false);
    }

    // 切磋
    public void FriendPK()
    {
        if (selectFriendPrefab != null)
        {
            FriendPKRequestPanel.instance.ShowPKRequest(selectFriendPrefab.friendInfo);
        }
    }

    // 删除好友
    public void DeleteFriend()
    {
        if (selectFriendPrefab != null)
        {
            FriendPKRequestPanel.instance.ShowDeleteRequest();
        }
    }

    // 按名字加好友
    public void ShowFriendRequestPanel()
    {
        ShowPanel.Inst.OpenPanel(() => FriendRequestPanel.instance);
    }

    // 好友消息
    public void ShowFriendInfoPanel()
    {
        if (FriendInfoPanel.instance)
        {
            FriendInfoPanel.instance.Show();
        }
    }

    void OnFriendDeleteReply(FriendDeleteMsgReply reply)
    {
        if (reply.result != "ok")
        {
            return;
        }
        Player.Instance.FriendList.RemoveAll(f => f.mongoID == reply.rolemongoid);
        if (selectFriendPrefab != null && selectFriendPrefab.RoleID == reply.rolemongoid)
        {
            selectFriendPrefab.UnSelectMe();
            selectFriendPrefab = null;
            HideFriendTalk();
        }
        UpdateFriendList();
    }

    public override void Hide()
    {
        if (selectFriendPrefab != null)
        {
            selectFriendPrefab.UnSelectMe();
            selectFriendPrefab = null;
        }
        friendTalk.SetActive(false);
        base.Hide();
    }
}
