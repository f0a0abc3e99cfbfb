/*
 * Confirmation dialog for two friend actions, a PK challenge and a friend deletion, sharing one
 * tip label and one OK handler. ShowPKRequest and ShowDeleteRequest set requestType to 1 or 2 and
 * fill the tip text; RequestOK then sends the matching network message and hides the panel.
 * ShowDeleteRequest needs SetFriendSaveInfo to have supplied a friend first.
 */
using UnityEngine;

public class FriendPKRequestPanel : PanelCommon
{
    public UILabel tipLabel;

    public UILabel txtLabel1;
    public UILabel txtLabel2;

    FriendSaveInfo myFriendInfo;

    /// <summary>
    /// Stays 0 until a Show method runs and is not reset after RequestOK, so OK with 0 only hides
    /// the panel.
    /// </summary>
    int requestType = 0;

    public static FriendPKRequestPanel instance;

    string nameColor = "[00EF3D]";
    string textColor = "[B6EEFB]";
    string textColor2 = "[D19C70]";

    void Awake()
    {
        // Registers the static instance and starts hidden until a Show method is called.
        instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80366);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80365);
    }

    public void ShowPKRequest(FriendSaveInfo friendInfo)
    {
        if (friendInfo == null)
        {
            return;
        }

        requestType = 1;
        myFriendInfo = friendInfo;

        tipLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81248), textColor, nameColor, myFriendInfo.name, textColor2);

        Show();
    }

    public void SetFriendSaveInfo(FriendSaveInfo friendInfo)
    {
        myFriendInfo = friendInfo;
    }

    public void ShowDeleteRequest()
    {
        if (myFriendInfo == null)
        {
            return;
        }

        requestType = 2;

        tipLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81249), textColor, nameColor, myFriendInfo.name);

        Show();
    }

    public void RequestOK()
    {
        if (requestType == 1)
        {
            // A full bag cancels the challenge and opens the bag-full panel instead.
            if (Player.Instance.BagFull())
            {
                ShowPanel.Inst.ShowBagFullPanel();
                Hide();
                return;
            }

            if (FriendManager.instance != null)
            {
                // Recorded before the time-limit check, so it is set even when LimitPKTime stops
                // the request from being sent.
                FriendManager.instance.FriendPKRoleID = myFriendInfo.mongoID;
            }

            if (Player.Instance.LimitPKTime(1))
            {
                Messages.RequestFriendPKMsg msg = new Messages.RequestFriendPKMsg();
                msg.rolemongoid = myFriendInfo.mongoID;
                NetworkManager.Instance.requestFriendPK.SendMessage(msg);
            }
        }
        else if (requestType == 2)
        {
            Messages.FriendDeleteMsg msg = new Messages.FriendDeleteMsg();
            msg.rolemongoid = myFriendInfo.mongoID;
            NetworkManager.Instance.friendDelete.SendMessage(msg);
        }

        Hide();
    }
}
