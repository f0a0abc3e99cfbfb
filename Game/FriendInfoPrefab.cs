/*
 * Fills one row of a friend-message list from either a pending friend request or a friend notice,
 * building NGUI-tagged text from text-table templates and colour tags. UpdateInfo picks the
 * overload by runtime type. The request overload shows the accept and refuse buttons and remembers
 * the request, while the notice overload hides them, forgets any request and shows an age stamp
 * instead. AgreeRequest and RefuseRequest act only on the remembered request: each sends a
 * response, drops the request from the player's list and asks FriendInfoPanel to refresh. The
 * GameObject's active state doubles as the row's in-use flag through IsUsed and HidePrefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendInfoPrefab : MonoBehaviour
{
    /// <summary>
    /// Its scrollView is reassigned on every fill, so dragging the row scrolls whichever list it is
    /// currently shown in.
    /// </summary>
    public UIDragScrollView dragScrollView;
    
    public UILabel title;
    public UILabel infoText;
    public UILabel infoTime;

    /// <summary>
    /// Visible only for request rows; the notice overload turns both off.
    /// </summary>
    public GameObject agreeButton;
    public GameObject refuseButton;
    
    public UILabel txtLabel1;
    public UILabel txtLabel2;

    /// <summary>
    /// Set only by the request overload and nulled by the notice overload, so a reused row never
    /// answers a stale request; AgreeRequest and RefuseRequest return early while it is null.
    /// </summary>
    private FriendRequestSaveInfo myRequestInfo;

    /// <summary>
    /// NGUI colour tags passed as format arguments into text templates; the argument order in each
    /// case must match the placeholders of its text entry.
    /// </summary>
    private string nameColor = "[00EF3D]";
    private string textColor = "[B6EEFB]";
    private string textColor2 = "[CFBFB2]";
    private string awardColor = "[ff8400]";

    /// <summary>
    /// Static captions are set once here; all row content comes from UpdateInfo.
    /// </summary>
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81563);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81564);
    }

    /// <summary>
    /// Dispatches by runtime type because T is unconstrained; any other type matches neither branch
    /// and leaves the row's text and visibility untouched.
    /// </summary>
    public void UpdateInfo<T>(T friendInfo, UIScrollView scrollView)
    {
        if (friendInfo is FriendRequestSaveInfo)
        {
            UpdateMyInfo(friendInfo as FriendRequestSaveInfo, scrollView);
        }
        else if (friendInfo is FriendNoticeInfo)
        {
            UpdateMyInfo(friendInfo as FriendNoticeInfo, scrollView);
        }
    }

    void UpdateMyInfo(FriendRequestSaveInfo friendRequestInfo, UIScrollView scrollView)
    {
        dragScrollView.scrollView = scrollView;
        myRequestInfo = friendRequestInfo;

        title.text = DataTableManager.Instance.GetTxtDataByID(81203);

        // Template receives text colour, name colour, then the requester's name.
        infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81204), textColor, nameColor, friendRequestInfo.userName);

        // Request rows carry no age stamp; the buttons are switched on explicitly because a row
        // last used for a notice had them off.
        infoTime.gameObject.SetActive(false);
        agreeButton.SetActive(true);
        refuseButton.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each noticeType picks a title and a body template. Types outside 1–18 match no case, so
    /// title and body keep whatever a previous fill left and only the age stamp is refreshed.
    /// </summary>
    void UpdateMyInfo(FriendNoticeInfo friendNoticeInfo, UIScrollView scrollView)
    {
        dragScrollView.scrollView = scrollView;
        // Clearing the request makes the accept and refuse handlers no-ops for notice rows.
        myRequestInfo = null;

        switch (friendNoticeInfo.noticeType)
        {
            case 1:
                title.text = DataTableManager.Instance.GetTxtDataByID(81205);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81206), textColor, nameColor, friendNoticeInfo.userName, textColor2);
                break;
            case 2:
                title.text = DataTableManager.Instance.GetTxtDataByID(81205);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81207), textColor, nameColor, friendNoticeInfo.userName);
                break;
            case 3:
                title.text = DataTableManager.Instance.GetTxtDataByID(81208);
                string txt3 = string.Empty;
                // The number is wrapped in the secondary colour and closed with [-]; with an empty
                // list the placeholder gets an empty string.
                if (friendNoticeInfo.contentInt.Count > 0)
                {
                    txt3 = textColor2 + friendNoticeInfo.contentInt[0] + "[-]";
                }
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81209), textColor, nameColor, friendNoticeInfo.userName, txt3);

                break;
            case 4:
                title.text = DataTableManager.Instance.GetTxtDataByID(81208);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81210), textColor, nameColor, friendNoticeInfo.userName);
                break;
            case 5:
                title.text = DataTableManager.Instance.GetTxtDataByID(81208);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81211), textColor, nameColor, friendNoticeInfo.userName);
                break;
            case 6:
                title.text = DataTableManager.Instance.GetTxtDataByID(81205);
                string txt5 = string.Empty;
                // Award parts are optional: each slot of contentInt adds text only when present
                // and positive. For example, contentInt [100, 0, 5001] gives the 81212 text for
                // 100, nothing for the second slot, and "[item name*3]" if 5001 is a known item,
                // all after awardColor.
                if (friendNoticeInfo.contentInt.Count > 0 && friendNoticeInfo.contentInt[0] > 0)
                {
                    txt5 = string.Format(DataTableManager.Instance.GetTxtDataByID(81212), friendNoticeInfo.contentInt[0]);
                }
                string txt6 = string.Empty;
                if (friendNoticeInfo.contentInt.Count > 1 && friendNoticeInfo.contentInt[1] > 0)
                {
                    txt6 = string.Format(DataTableManager.Instance.GetTxtDataByID(81212), friendNoticeInfo.contentInt[1]);
                }
                string txt7 = string.Empty;
                if (friendNoticeInfo.contentInt.Count > 2 && friendNoticeInfo.contentInt[2] > 0)
                {
                    ItemData item = DataTableManager.Instance.GetItemDataByID(friendNoticeInfo.contentInt[2]);
                    if (item != null)
                    {
                        txt7 = "[" + DataTableManager.Instance.GetTxtDataByID(item.name) + "*3]";
                    }
                }
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81214), textColor, nameColor, friendNoticeInfo.userName, awardColor + txt5 + txt6 + txt7);
                break;
            case 7:
                title.text = DataTableManager.Instance.GetTxtDataByID(81205);
                // Same as type 6 with only the first two amounts and no item part.
                string txt8 = string.Empty;
                if (friendNoticeInfo.contentInt.Count > 0 && friendNoticeInfo.contentInt[0] > 0)
                {
                    txt8 = string.Format(DataTableManager.Instance.GetTxtDataByID(81212), friendNoticeInfo.contentInt[0]);
                }
                string txt9 = string.Empty;
                if (friendNoticeInfo.contentInt.Count > 1 && friendNoticeInfo.contentInt[1] > 0)
                {
                    txt9 = string.Format(DataTableManager.Instance.GetTxtDataByID(81212), friendNoticeInfo.contentInt[1]);
                }
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81215), textColor, nameColor, friendNoticeInfo.userName, awardColor + txt8 + txt9);
                break;
            case 8:
                title.text = DataTableManager.Instance.GetTxtDataByID(81203);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81216), textColor, nameColor, friendNoticeInfo.userName);
                break;
            case 9:
                title.text = DataTableManager.Instance.GetTxtDataByID(81208);
                string txt10 = string.Empty;
                if (friendNoticeInfo.contentInt.Count > 0)
                {
                    txt10 = textColor2 + friendNoticeInfo.contentInt[0] + "[-]";
                }
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81217), textColor, nameColor, friendNoticeInfo.userName, txt10);
                break;
            case 10:
                title.text = DataTableManager.Instance.GetTxtDataByID(81208);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81218), textColor, nameColor, friendNoticeInfo.userName);
                break;
            case 11:
                title.text = DataTableManager.Instance.GetTxtDataByID(81208);
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81219), textColor, nameColor, friendNoticeInfo.userName);
                break;
            case 12:
                title.text = DataTableManager.Instance.GetTxtDataByID(81220);
                string txt13 = string.Empty;
                // The id is tried as an item first, then as a card; if neither is found, only
                // awardColor reaches the award slot.
                if (friendNoticeInfo.contentInt.Count > 1 && friendNoticeInfo.contentInt[0] > 0)
                {
                    ItemData item = DataTableManager.Instance.GetItemDataByID(friendNoticeInfo.contentInt[0]);
                    if (item != null)
                    {
                        txt13 = "[" + DataTableManager.Instance.GetTxtDataByID(item.name) + "*1]";
                    }
                    else
                    {
                        CardData cardData = DataTableManager.Instance.GetCardDataByID(friendNoticeInfo.contentInt[0]);
                        if (cardData != null)
                        {
                            txt13 = "[" + DataTableManager.Instance.GetTxtDataByID(cardData.name) + "*1]";
                        }
                    }
                }
                // This template takes the name colour and name first, then text colour, the award
                // and text colour again, unlike most other types.
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81221), nameColor, friendNoticeInfo.userName, textColor, awardColor + txt13, textColor);
                break;
            case 13:
                title.text = DataTableManager.Instance.GetTxtDataByID(81222);
                // No user name here; only the two colours are supplied.
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81223), textColor, awardColor);
                break;
            case 14:
                title.text = DataTableManager.Instance.GetTxtDataByID(81224);
                string txt15 = string.Empty;
                // Same item-then-card lookup as type 12 but with a count of 3, and this template
                // has no name slot.
                if (friendNoticeInfo.contentInt.Count > 0 && friendNoticeInfo.contentInt[0] > 0)
                {
                    ItemData item = DataTableManager.Instance.GetItemDataByID(friendNoticeInfo.contentInt[0]);
                    if (item != null)
                    {
                        txt15 = "[" + DataTableManager.Instance.GetTxtDataByID(item.name) + "*3]";
                    }
                    else
                    {
                        CardData cardData = DataTableManager.Instance.GetCardDataByID(friendNoticeInfo.contentInt[0]);
                        if (cardData != null)
                        {
                            txt15 = "[" + DataTableManager.Instance.GetTxtDataByID(cardData.name) + "*3]";
                        }
                    }
                }
                infoText.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81225), textColor, awardColor + txt15, textColor);
                break;
            case 15:
                title.text = DataTableManager.Instance.GetTxtDataByID(81565);
                string txt16 = string.Empty;
                // contentInt[1] picks a category label and contentInt[0] is appended after it; for
                // example [7, 2] gives the label for 2 followed by "7". Fewer than two entries
                // leaves the slot empty.
                if (friendNoticeInfo.contentInt.Count > 1)
                {
                    txt16 = getMultiserverJJCIndexTypeName(friendNoticeInfo.contentInt[1]) + friendNoticeInfo.contentInt[0];
                }
                string fmt16 = DataTableManager.Instance.GetTxtDataByID(2000);
                // Text colour is prefixed outside the template, so the template's first argument
                // is the name colour.
                infoText.text = textColor + string.Format(fmt16, nameColor, friendNoticeInfo.userName, awardColor, txt16);
                break;
            case 16:
                title.text = DataTableManager.Instance.GetTxtDataByID(81565);
                string txt17 = string.Empty;
                if (friendNoticeInfo.contentInt.Count > 1)
                {
                    txt17 = getMultiserverJJCIndexTypeName(friendNoticeInfo.contentInt[1]) + friendNoticeInfo.contentInt[0];
                }
                string fmt17 = DataTableManager.Instance.GetTxtDataByID(2002);
                infoText.text = textColor + string.Format(fmt17, nameColor, friendNoticeInfo.userName, awardColor, txt17);
                break;
            case 17:
                // Types 17 and 18 pass only the name colour and name.
                title.text = DataTableManager.Instance.GetTxtDataByID(81565);
                string fmt18 = DataTableManager.Instance.GetTxtDataByID(2001);
                infoText.text = textColor + string.Format(fmt18, nameColor, friendNoticeInfo.userName);
                break;
            case 18:
                title.text = DataTableManager.Instance.GetTxtDataByID(81565);
                string fmt19 = DataTableManager.Instance.GetTxtDataByID(2003);
                infoText.text = textColor + string.Format(fmt19, nameColor, friendNoticeInfo.userName);
                break;
        }

        // noticeTime is seconds since 1970-01-01; converting to ticks and adding the epoch's ticks
        // gives a DateTime, so 86400 becomes 1970-01-02. No time-zone conversion is applied before
        // subtracting from server time.
        System.DateTime dt = new System.DateTime(1970, 1, 1);
        System.DateTime nt = new System.DateTime(friendNoticeInfo.noticeTime * System.TimeSpan.TicksPerSecond + dt.Ticks);
        System.TimeSpan ts = ServersTimeManage.Instance.GetCurServersTime() - nt;
        // The coarsest unit wins: over 30 days gives the fixed 81226 text, 3 days 5 hours gives
        // the day template with 3, 45 minutes the minute template with 45. Anything under two
        // minutes, including a future time whose span is negative, falls to the fixed 81230 text.
        if (ts.Days > 30)
        {
            infoTime.text = DataTableManager.Instance.GetTxtDataByID(81226);
        }
        else if (ts.Days > 0)
        {
            infoTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81227), ts.Days);
        }
        else if (ts.Hours > 0)
        {
            infoTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81228), ts.Hours);
        }
        else if (ts.Minutes > 1)
        {
            infoTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81229), ts.Minutes);
        }
        else
        {
            infoTime.text = DataTableManager.Instance.GetTxtDataByID(81230);
        }

        // Reverse of the request overload: age stamp on, answer buttons off.
        infoTime.gameObject.SetActive(true);
        agreeButton.SetActive(false);
        refuseButton.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps category 0–4 to text entries; any other value returns a fixed literal instead of
    /// failing.
    /// </summary>
    public string getMultiserverJJCIndexTypeName(int _Type)
    {
        switch (_Type)
        {
            case 0: return DataTableManager.Instance.GetTxtDataByID(80922);
            case 1: return DataTableManager.Instance.GetTxtDataByID(80923);
            case 2: return DataTableManager.Instance.GetTxtDataByID(80924);
            case 3: return DataTableManager.Instance.GetTxtDataByID(80925);
            case 4: return DataTableManager.Instance.GetTxtDataByID(80926);
            default: return "Unknow";
        }
    }

    public void HidePrefab()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The active state is the only in-use marker: HidePrefab frees the row and either UpdateMyInfo
    /// overload claims it.
    /// </summary>
    public bool IsUsed()
    {
        return gameObject.activeSelf;
    }

    public void AgreeRequest()
    {
        // Notice rows hold no request, so nothing is sent for them.
        if (myRequestInfo == null || Player.Instance == null)
        {
            return;
        }

        // Accepting is blocked once the friend list is at or above the configured cap; the request
        // stays in the list, so it can still be refused or accepted later.
        if (Player.Instance.FriendList.Count >= GameConfigManager.gameConfig.friendMaxCount)
        {
            // 好友数量上限。
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80121) + "！",NoticeStyle.NoticeStyle_Center);
            return;
        }

        Messages.RespondFriendRequestMsg msg = new Messages.RespondFriendRequestMsg();
        msg.roleID = myRequestInfo.mongoID;
        // 1 answers yes; RefuseRequest sends 0 in the same message type.
        msg.respond = 1;
        NetworkManager.Instance.respondFriend.SendMessage(msg);

        // Removed locally without waiting for a server reply, then the panel is asked to refresh
        // its list.
        Player.Instance.FriendRequestList.Remove(myRequestInfo);

        if (FriendInfoPanel.instance != null)
        {
            FriendInfoPanel.instance.UpdateInfo();
        }
    }

    public void RefuseRequest()
    {
        if (myRequestInfo == null)
        {
            return;
        }

        Messages.RespondFriendRequestMsg msg = new Messages.RespondFriendRequestMsg();
        msg.roleID = myRequestInfo.mongoID;
        msg.respond = 0;
        // The refusal is sent even when Player.Instance is null; only the local removal and
        // refresh depend on it.
        NetworkManager.Instance.respondFriend.SendMessage(msg);

        if (Player.Instance != null)
        {
            Player.Instance.FriendRequestList.Remove(myRequestInfo);

            if (FriendInfoPanel.instance != null)
            {
                FriendInfoPanel.instance.UpdateInfo();
            }
        }
    }
}
