using UnityEngine;

/// <summary>
/// Desc: 排行榜奖励按钮
/// </summary>
public class RankAndAwardBnPrefab : MonoBehaviour {

    #region Field-Public
    /// <summary>
    /// 图标
    /// </summary>
    public UISprite[] icon;

    /// <summary>
    /// 选中框
    /// </summary>
    public GameObject selectBk;

    /// <summary>
    /// new！标识
    /// </summary>
    public GameObject newFlag;

    /// <summary>
    /// 标签名字
    /// </summary>
    public UILabel nameLabel;
    #endregion

    #region Field - Private
    /// <summary>
    /// 类型标识
    /// </summary>
    [HideInInspector]
    public RANKANDAWARDTYPE myPanelType;
    #endregion

    #region Method - Public
    /// <summary>
    /// 根据类型和图标更新信息
    /// </summary>
    /// <param name="panelType"></param>
    /// <param name="iconIndex"></param>
    /// <param name="iconName"></param>
    /// <param name="activeName"></param>
    public void UpdateInfo(RANKANDAWARDTYPE panelType, int iconIndex, string iconName, string activeName)
    {
        myPanelType = panelType;
        for (int i = 0; i < icon.Length; i++)
        {
            icon[i].gameObject.SetActive(false);
        }
        icon[iconIndex].gameObject.SetActive(true);
        icon[iconIndex].spriteName = iconName;
        nameLabel.text = activeName;
    }

    /// <summary>
    /// 设置选中状态
    /// </summary>
    /// <param name="state"></param>
    public void SetSelectState(bool state)
    {
        selectBk.SetActive(state);
    }

    /// <summary>
    /// 设置是否显示new！
    /// </summary>
    /// <param name="state"></param>
    public void SetFlagState(bool state)
    {
        newFlag.SetActive(state);
    }

    /// <summary>
    /// 选择进入相应的界面
    /// </summary>
    public void GoMyPanel()
    {
        RankAndAwardPanel.Instance.SetBnSelectState();
        SetSelectState(true);
        RankAndAwardPanel.Instance.ChangePanelByType(myPanelType);
    }
    #endregion
}
