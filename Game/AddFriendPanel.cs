/*
 * A pop-up for another player's ID. ShowBnList stores the ID and places the panel beside the
 * click, MakeFriend sends a friend request for that ID and closes, and Hide clears the stored ID
 * so it only lives while the panel is open.
 */
using UnityEngine;

public class AddFriendPanel : PanelCommon
{
    public static AddFriendPanel instance;

    public GameObject bnMakeFriend;
    public UILabel txtLabel1;

    private string curMongoID;

    void Awake()
    {
        instance = this;

        Hide();
    }

    // Use this for initialization
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81616);
    }

    public void ShowBnList(string mongoID)
    {
        curMongoID = mongoID;

        Show();

        // The mouse offset from the screen centre is scaled to a UI that is 768 units high; e.g. a
        // height of 1536 and a mouse y of 1000 give (1000-768)*0.5 = 116. Only Y follows the
        // click, and X stays at 30.
        float tempPosX = Input.mousePosition.x - Screen.width / 2;
        float tempPosY = Input.mousePosition.y - Screen.height / 2;
        tempPosX *= 768 / (float)Screen.height;
        tempPosY *= 768 / (float)Screen.height;

        transform.localPosition = new Vector3(30, tempPosY, 0);

        if (Player.Instance.IsMyFriend(curMongoID))
        {
            bnMakeFriend.SetActive(false);
        }
        else
        {
            bnMakeFriend.SetActive(true);
        }
    }

    public void MakeFriend()
    {
        if (Player.Instance.TestRequest(curMongoID))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80120), 0);
            return;
        }

        if (curMongoID == Player.Instance.MongodbID)
            return;

        Messages.RequestFriendToOtherMsg requestFriendMsg = new Messages.RequestFriendToOtherMsg();
        requestFriendMsg.mongoID = curMongoID;

        NetworkManager.Instance.requestFriend.SendMessage(requestFriendMsg);

        Hide();
    }

    public override void Hide()
    {
        curMongoID = null;

        base.Hide();
    }
}
