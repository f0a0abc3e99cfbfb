/*
 * Lets the player add a friend by name. SendRequest trims the input and sends a request unless the
 * result is empty. Hide clears the input so that a reopened panel starts blank.
 */
using UnityEngine;

/// <summary>
/// 按名字加好友: 输入对方名字发送好友请求, 请求成功后由 Player 的回复处理关闭本界面。
/// </summary>
public class FriendRequestPanel : PanelCommon
{
    public static FriendRequestPanel instance;

    public UIInput nameInput;

    void Awake()
    {
        instance = this;
        Hide();
    }

    public void SendRequest()
    {
        string name = nameInput.value.Trim();
        if (name == string.Empty)
        {
            return;
        }
        Messages.RequestFriendToOtherMsg msg = new Messages.RequestFriendToOtherMsg();
        msg.otherName = name;
        NetworkManager.Instance.requestFriend.SendMessage(msg);
    }

    public override void Hide()
    {
        nameInput.value = string.Empty;
        base.Hide();
    }
}
