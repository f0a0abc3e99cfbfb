/*
 * Lists pending friend requests and friend notices in one scroll view, using a pool of reusable
 * row prefabs. Show clears the unread-notice flag, notifies the main menu and server, then
 * rebuilds the list. UpdateInfo fills rows through AddPrefab: requests come first in list order,
 * then notices from newest to oldest, until the configured maximum is reached. Rows left over from
 * an earlier, longer list are hidden, not destroyed. The grid and scroll position are reset after
 * each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendInfoPanel : PanelCommon
{
    public GameObject emptyTip;
    public UIScrollView infoListView;
    public UIGrid infoListGrid;
    public GameObject friendInfoPrefab;

    public UILabel txtLabel1;
    public UILabel txtLabel2;

    public static FriendInfoPanel instance;

    List<FriendInfoPrefab> prefabList = new List<FriendInfoPrefab>();

    void Awake()
    {
        instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80546);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80547);
    }

    public override void Show()
    {
        // The read notice is sent only when the flag was set, so opening the panel again does not
        // resend it.
        if (Player.Instance != null && Player.Instance.HaveFriendNotice == true)
        {
            Player.Instance.HaveFriendNotice = false;

            if (MainMenuPanel.Instance != null)
            {
                MainMenuPanel.Instance.UpdateButtonState();
            }

            Messages.ReadFriendNoticeMsg msg = new Messages.ReadFriendNoticeMsg();
            NetworkManager.Instance.readFriendNotice.SendMessage(msg);
        }

        UpdateInfo();
        base.Show();
    }

    public void UpdateInfo()
    {
        int number = 0;
        if (Player.Instance && Player.Instance.FriendRequestList.Count > 0)
        {
            for (int i = 0; i < Player.Instance.FriendRequestList.Count; i++)
            {
                // One counter caps requests and notices together. With a cap of 10, 4 requests and
                // 8 notices, all 4 requests show, followed by the last 6 notices in the list.
                if (number >= GameConfigManager.gameConfig.friendNoticeMax)
                {
                    break;
                }

                AddPrefab<FriendRequestSaveInfo>(number++, Player.Instance.FriendRequestList[i]);
                
            }
        }

        if (Player.Instance && Player.Instance.FriendNoticeList.Count > 0)
        {
            // Iterating from the end lists the most recently appended notices first.
            for (int i = Player.Instance.FriendNoticeList.Count-1; i >= 0; i--)
            {
                if (number >= GameConfigManager.gameConfig.friendNoticeMax)
                {
                    break;
                }

                AddPrefab<FriendNoticeInfo>(number++, Player.Instance.FriendNoticeList[i]);
            }
        }

        // Pooled rows beyond this rebuild's count are hidden so they cannot show data from an
        // earlier list.
        for (int i = number; i < prefabList.Count; i++)
        {
            prefabList[i].HidePrefab();
        }

        if (number == 0)
        {
            emptyTip.SetActive(true);
        }
        else
        { 
            emptyTip.SetActive(false);
        }

        infoListGrid.Reposition();
        infoListView.ResetPosition();
    }

    public void AddPrefab<T>(int index, T friendInfo)
    {
        // The pool grows only as needed until a row exists at the index. It is never shrunk, so
        // later calls reuse the existing rows.
        while (prefabList.Count <= index)
        {
            GameObject prefabObject = Instantiate(friendInfoPrefab) as GameObject;
            if (prefabObject != null)
            {
                FriendInfoPrefab fragMentPrefab = prefabObject.GetComponent<FriendInfoPrefab>();
                if (fragMentPrefab != null)
                {
                    prefabList.Add(fragMentPrefab);
                    infoListGrid.AddChild(prefabObject.transform);
                    // The scale is reset to one after the object is added to the grid, so the new
                    // row is not scaled by its new parent.
                    prefabObject.transform.localScale = Vector3.one;
                }
            }
        }

        prefabList[index].UpdateInfo<T>(friendInfo, infoListView);
    }
}
