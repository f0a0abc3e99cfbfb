/*
 * Runs the friend panel on top of PanelCommon. Show draws the cached friend list at once and asks
 * the server for a fresh one, which FriendManager stores and passes back through UpdateFriendList.
 * A selected row is kept in selectFriendPrefab; the talk, gift, sparring and delete actions all
 * use it as their target, and Hide or a matching delete clears it. Start wires the network reply
 * handlers, which report results through NoticePanel using text-table IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// 好友界面: 好友列表, 选中一个好友后可以私聊(聊天区显示与他的对话)、送礼与收礼、切磋(次数用完可购买)、删除; 也能打开按名字加好友和好友消息界面。
/// </summary>
public class FriendPanel : PanelCommon
{
    public static FriendPanel instance;

    public UIGrid friendGrid;
    public FriendCellPrefab cellPrefab;
    public GameObject friendTalk;
    public UILabel talkName;
    public UIInput talkInput;
    public UILabel talkLabel;

    [HideInInspector]
    public FriendCellPrefab selectFriendPrefab;

    List<FriendCellPrefab> cellList = new List<FriendCellPrefab>();
    /// <summary>
    /// The talk line waiting for the server's reply. Only the latest send is kept, so two sends
    /// before one reply record just the second line.
    /// </summary>
    FriendTalkInfo sendingTalk;

    void Awake()
    {
        instance = this;
        // Starts hidden. The Hide override also drops any selection and closes the chat area.
        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.friendDelete.OnTRCallBack = OnFriendDeleteReply;
        NetworkManager.Instance.sendFriendTalk.OnTRCallBack = OnSendFriendTalkReply;
        NetworkManager.Instance.presentGift.OnTRCallBack = OnPresentGiftReply;
        NetworkManager.Instance.receiveGift.OnTRCallBack = OnReceiveGiftReply;
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.FriendPanel;
        }
        base.Show();
        UpdateFriendList();
        // The cached list is drawn first so the panel has content while the request is in flight.
        NetworkManager.Instance.updateFriendList.SendMessage(new UpdateFriendListMsg());
    }

    /// <summary>
    /// Reuses pooled cells in list order, creates more when the list grows, and hides the extras.
    /// UpdateInfo clears each highlight, so the selected cell is re-marked by reference. The
    /// selection follows the cell object, not the friend, so a reordered list moves it to whoever
    /// now sits in that cell.
    /// </summary>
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
        // ShowDeleteRequest takes no friend argument, so the friend is handed to
        // FriendPKRequestPanel here, at selection time.
        FriendPKRequestPanel.instance.SetFriendSaveInfo(cell.friendInfo);
        talkName.text = cell.friendInfo.name;
        friendTalk.SetActive(true);
        UpdateTalk();
    }

    // 选中好友的对话
    public void UpdateTalk()
    {
        if (selectFriendPrefab == null)
        {
            return;
        }
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        // Each line is formatted as "name: text" and followed by a newline.
        foreach (FriendTalkInfo talk in FriendManager.instance.GetFriendTalks(selectFriendPrefab.RoleID))
        {
            text.Append(talk.talkName).Append(": ").Append(talk.talkInfo).Append("\n");
        }
        talkLabel.text = text.ToString();
    }

    // 私聊: 发给选中的好友
    public void SendTalk()
    {
        // Input that is blank or only whitespace, or a missing selection, sends nothing.
        string text = talkInput.value.Trim();
        if (selectFriendPrefab == null || text == string.Empty)
        {
            return;
        }
        SendFriendTalkMsg msg = new SendFriendTalkMsg();
        msg.roleID = selectFriendPrefab.RoleID;
        msg.talkInfo = new FriendTalkInfo();
        msg.talkInfo.talkInfo = text;
        // pro carries the player's sex value as a string.
        msg.talkInfo.pro = Player.Instance.PLAYERSAVEINFO.sex.ToString();
        NetworkManager.Instance.sendFriendTalk.SendMessage(msg);
        talkInput.value = string.Empty;
        // A local copy that adds the sender's name for display. It is added to the history only
        // after an "ok" reply.
        sendingTalk = new FriendTalkInfo { roleID = msg.roleID, talkName = Player.Instance.PLAYERSAVEINFO.name, talkInfo = text };
    }

    // 发出的话记入与该好友的对话
    void OnSendFriendTalkReply(SendFriendTalkMsgReply reply)
    {
        // On failure, text 81226 is shown and the pending line is kept until the next send
        // replaces it.
        if (reply.result != "ok")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81226), 0);
            return;
        }
        if (sendingTalk != null)
        {
            // AddMyTalk records the line without counting it as unread.
            FriendManager.instance.AddMyTalk(sendingTalk.roleID, sendingTalk);
            sendingTalk = null;
        }
        UpdateTalk();
    }

    // 送礼: 每天给每个好友一次
    public void PresentGift()
    {
        if (selectFriendPrefab != null)
        {
            NetworkManager.Instance.presentGift.SendMessage(new PresentGiftMsg { roleID = selectFriendPrefab.RoleID });
        }
    }

    void OnPresentGiftReply(PresentGiftMsgReply reply)
    {
        // Shows text 81227 on "ok", 81228 on "havepresent", and 81226 for any other result.
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(reply.result == "ok" ? 81227 : reply.result == "havepresent" ? 81228 : 81226), 0);
    }

    // 收礼: 收下选中好友送的礼物, 每天 friend_receiveGift_daliyLimit 次
    public void ReceiveGift()
    {
        if (selectFriendPrefab != null)
        {
            NetworkManager.Instance.receiveGift.SendMessage(new ReceiveGiftMsg { roleID = selectFriendPrefab.RoleID });
        }
    }

    void OnReceiveGiftReply(ReceiveGiftMsgReply reply)
    {
        if (reply.result != "ok")
        {
            // Shows text 81229 on "receivemax" and 81230 for any other failure.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(reply.result == "receivemax" ? 81229 : 81230), 0);
            return;
        }
        foreach (ItemSaveInfo item in reply.awards)
        {
            // The shown amount is the server's new total minus the count held before the item is
            // added. For example, holding 3 and receiving curNum 5 shows 2. AddItem comes after
            // this line so the old count can still be read.
            GetAwardPanel.Instance.SetItemToPanel(item.id, item.curNum - Player.Instance.GetItemNumByExcelID(item.id), false, false, false, false, false);
            Player.Instance.AddItem(item);
        }
        GetAwardPanel.Instance.ShowAwardPanel();
    }

    public void HideFriendTalk()
    {
        friendTalk.SetActive(false);
    }

    // 切磋; 当天次数用完时购买一次 (buyFriendPKCost, 每次加 buyFriendPKCost_Add)
    public void FriendPK()
    {
        if (selectFriendPrefab == null)
        {
            return;
        }
        // The daily limit is the base count plus the purchases. For example, with base 5 and 1
        // bought, 6 uses reaches the limit, and the next purchase costs buyFriendPKCost +
        // buyFriendPKCost_Add × 1.
        if (Player.Instance.FriendPKCount >= GameConfigManager.gameConfig.friendPKCount + Player.Instance.BuyFriendPK)
        {
            int cost = GameConfigManager.gameConfig.buyFriendPKCost + GameConfigManager.gameConfig.buyFriendPKCost_Add * Player.Instance.BuyFriendPK;
            ShowPanel.Inst.ShowExchangeMakeSurePanel(12, 0, cost, 1, -1L, DataTableManager.Instance.GetTxtDataByID(81231), -1, -1, 0);
            return;
        }
        FriendPKRequestPanel.instance.ShowPKRequest(selectFriendPrefab.friendInfo);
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
        // Uses Unity's object truth test, so a destroyed panel is skipped as well as a missing
        // one.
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
        // Removes every entry with that ID, and drops the selection if it pointed at the deleted
        // friend before the list is redrawn.
        Player.Instance.FriendList.RemoveAll(f => f.mongoID == reply.rolemongoid);
        if (selectFriendPrefab != null && selectFriendPrefab.RoleID == reply.rolemongoid)
        {
            selectFriendPrefab.UnSelectMe();
            selectFriendPrefab = null;
            HideFriendTalk();
        }
        UpdateFriendList();
    }

    /// <summary>
    /// Clearing the selection on hide means a reopened panel starts with no target and the chat
    /// area closed.
    /// </summary>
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
