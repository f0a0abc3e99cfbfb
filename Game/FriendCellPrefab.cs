/*
 * Shows one friend row. UpdateInfo fills the labels from a FriendSaveInfo and clears the
 * highlight. A click forwards the cell to FriendPanel, which calls SelectMe or UnSelectMe to
 * toggle the highlight.
 */
using UnityEngine;

/// <summary>
/// 好友列表的一格: 名字、等级、战力、在线状态; 点击选中(FriendPanel.selectFriendPrefab)。
/// </summary>
public class FriendCellPrefab : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel battleScoreLabel;
    public GameObject onLineFlag;
    public GameObject selectFlag;

    [HideInInspector]
    public FriendSaveInfo friendInfo;

    /// <summary>
    /// Reads the role ID from mongoID. Reading it before UpdateInfo has set friendInfo throws a
    /// null reference.
    /// </summary>
    public string RoleID
    {
        get { return friendInfo.mongoID; }
    }

    public void UpdateInfo(FriendSaveInfo info)
    {
        friendInfo = info;
        nameLabel.text = info.name;
        levelLabel.text = info.level.ToString();
        battleScoreLabel.text = info.battleScore.ToString();
        onLineFlag.SetActive(info.onLine);
        // Because the highlight is cleared here, FriendPanel re-marks the selected row after each
        // refresh.
        selectFlag.SetActive(false);
    }

    void OnClick()
    {
        FriendPanel.instance.SelectFriend(this);
    }

    public void SelectMe()
    {
        selectFlag.SetActive(true);
    }

    public void UnSelectMe()
    {
        selectFlag.SetActive(false);
    }
}
