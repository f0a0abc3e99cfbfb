/*
 * Reads the target id from PPTL on every action, and Hide releases it, so both buttons send their
 * request before hiding.
 */
using UnityEngine;

/// <summary>
/// 点击聊天里的玩家名字弹出的按钮列表: 加为好友、查看阵容; 玩家 ID 由 ShowPanel.ShowChatBnListPanel 放进 PPTL.cblpMongoID。
/// </summary>
public class ChatBnListPanel : PanelCommon
{
    public static ChatBnListPanel Instance;

    public GameObject bnMakeFriend;

    void Awake()
    {
        Instance = this;
        base.Hide(); // PPTL 里已是这次打开的参数, 不清
    }

    public override void Show()
    {
        string mongoID = Player.Instance.PPTL.cblpMongoID;
        // An empty id or the player's own id leaves the panel closed.
        if (string.IsNullOrEmpty(mongoID) || mongoID == Player.Instance.MongodbID)
        {
            return;
        }
        // The add-friend button is hidden when the player is already a friend.
        bnMakeFriend.SetActive(!Player.Instance.IsMyFriend(mongoID));
        base.Show();
    }

    public void MakeFriend()
    {
        string mongoID = Player.Instance.PPTL.cblpMongoID;
        // When TestRequest returns true, a notice is shown and no request is sent.
        if (Player.Instance.TestRequest(mongoID))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80120), 0);
            return;
        }
        Messages.RequestFriendToOtherMsg requestFriendMsg = new Messages.RequestFriendToOtherMsg();
        requestFriendMsg.mongoID = mongoID;
        NetworkManager.Instance.requestFriend.SendMessage(requestFriendMsg);
        Hide();
    }

    // 查看阵容
    public void ShowCards()
    {
        Messages.RequestOtherInfoMsg requestMsg = new Messages.RequestOtherInfoMsg();
        requestMsg.otherMongoID = Player.Instance.PPTL.cblpMongoID;
        NetworkManager.Instance.requestOtherInfo.SendMessage(requestMsg);
        Hide();
    }

    public override void Hide()
    {
        Player.Instance.PPTL.ShowReleaseCBLP();
        base.Hide();
    }
}
