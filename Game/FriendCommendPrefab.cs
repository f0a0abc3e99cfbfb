/*
 * Fills one recommended-friend row and handles its two actions. UpdateInfo copies the saved friend
 * data into the labels and icons, links the row to the list's scroll view and shows the row.
 * RequestFriend sends a friend request and, during the matching tutorial step, advances that step.
 * FriendCards asks the server for the other player's details. The FriendSaveInfo object is kept so
 * later button presses act on that same entry.
 */
using UnityEngine;

public class FriendCommendPrefab : MonoBehaviour
{
    public UIDragScrollView dragScrollView;

    public UISprite myIcon;
    public UISprite vipLevel;
    public UISprite vipTens, vipUnits;
    public UILabel friendLevel;
    public UILabel myName;
    public UILabel myBPNum;
    public UILabel myPowerName;

    public GameObject requestButton;
    public GameObject usedButton;

    FriendSaveInfo myFriendInfo;

    public void UpdateInfo(FriendSaveInfo friendInfo, UIScrollView scrollView)
    {
        // Linking the drag component to the parent scroll view lets the list be scrolled by
        // dragging on this row.
        dragScrollView.scrollView = scrollView;
        myFriendInfo = friendInfo;

        // pro is stored as a numeric string; int.Parse throws if it is not a valid integer.
        ENUM_PROFESSION proFession = (ENUM_PROFESSION)(int.Parse(friendInfo.pro));
        myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(friendInfo.fashion_id, proFession);
        Player.Instance.VipIcon(myFriendInfo.vipLevel,vipLevel);
        friendLevel.text = myFriendInfo.level.ToString();
        myName.text = myFriendInfo.name;

        // Scores above 999999 are shown in ten-thousands with integer division, so 1234567 becomes
        // "123万".
        if (myFriendInfo.battleScore > 999999)
        {
            myBPNum.text = myFriendInfo.battleScore / 10000 + "万";
        }
        else
        {
            myBPNum.text = myFriendInfo.battleScore.ToString();
        }

        // An armyid of "0" is shown as the fallback text 80074 instead of an army name.
        if (myFriendInfo.armyid != "0")
        {
            myPowerName.text = myFriendInfo.armyname;
        }
        else
        {
            myPowerName.text = DataTableManager.Instance.GetTxtDataByID(80074);
        }

        // Here onLine decides whether the request button is still offered. RequestFriend sets it
        // false, so a row rebuilt from the same object later shows the used button.
        if (myFriendInfo.onLine)
        {
            requestButton.SetActive(true);
            usedButton.SetActive(false);
        }
        else
        {
            requestButton.SetActive(false);
            usedButton.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    public void HidePrefab()
    {
        gameObject.SetActive(false);
    }

    public void RequestFriend()
    {
        // The shared FriendSaveInfo is changed so the request state survives when the list is
        // refreshed.
        myFriendInfo.onLine = false;
        requestButton.SetActive(false);
        usedButton.SetActive(true);

        // The tutorial is advanced only when the player is on the friend step and the guide panel
        // exists. The step is recorded locally and on the server, then the next step is taken from
        // LastPlayerGuide.
        if (GuidePanel.Instance != null && Player.Instance.NewPlayerGuide == GuideStep.Step_Friend)
        {
            GuidePanel.Instance.ResetGuideGO(true);
            GuidePanel.Instance.Hide();

            Player.Instance.AddGuideStep(GuideStep.Step_Friend);

            Messages.AddGuideInfoMsg addMsg = new Messages.AddGuideInfoMsg();
            addMsg.guideID = 103;
            NetworkManager.Instance.addGuidInfo.SendMessage(addMsg);

            //更新下一步
            Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
        }
     

        // The friend request is sent whether or not the tutorial branch ran.
        Messages.RequestFriendToOtherMsg requestMsg = new Messages.RequestFriendToOtherMsg();
        requestMsg.mongoID = myFriendInfo.mongoID;
        NetworkManager.Instance.requestFriend.SendMessage(requestMsg);
    }

    public void FriendCards()
    {
        Messages.RequestOtherInfoMsg requestMsg = new Messages.RequestOtherInfoMsg();
        requestMsg.otherMongoID = myFriendInfo.mongoID;
        NetworkManager.Instance.requestOtherInfo.SendMessage(requestMsg);
    }


}
