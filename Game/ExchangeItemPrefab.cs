using UnityEngine;

/// <summary>
/// 兑换物品预制件
/// </summary>
public class ExchangeItemPrefab : MonoBehaviour
{
    /// <summary>
    /// 图标对象
    /// </summary>
    public UISprite icon;

    /// <summary>
    /// 图标颜色对象
    /// </summary>
    public UISprite iconBg;

    /// <summary>
    /// 文本框对象
    /// </summary>
    public UILabel nameLabel;

    /// <summary>
    /// 选择对象
    /// </summary>
    public GameObject chose;

    /// <summary>
    /// 选择道具数据对象
    /// </summary>
    ItemData myItem;

    /// <summary>
    /// 兑换点数
    /// </summary>
    int myPoint;

    /// <summary>
    /// sprite对象
    /// </summary>
    UISprite iconBK;

    /// <summary>
    /// 拖动组件
    /// </summary>
    UIDragScrollView dragScrollView;

    /// <summary>
    /// 初始化时获取相关组件
    /// </summary>
    void Awake()
    {
        iconBK = GetComponent<UISprite>();
        dragScrollView = GetComponent<UIDragScrollView>();
    }

    /// <summary>
    /// 更新预制件信息
    /// </summary>
    /// <param name="item">兑换道具</param>
    /// <param name="point">兑换点数</param>
    /// <param name="itemView">兑换滚动条</param>
    public void UpdateInfo(ItemData item, int point, UIScrollView itemView)
    {
        myItem = item;
        myPoint = point;
        dragScrollView.scrollView = itemView;
        if (myItem == null)
            return;
        staticFun.UpdateItemIconInfo(nameLabel, iconBK, icon, iconBg, myItem);
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ClickMe()
    {
        if (LuckyDrawExchangePanel.Instance != null)
        {
            LuckyDrawExchangePanel.Instance.SelectItem(this);
        }
    }

    /// <summary>
    /// 选择方法
    /// </summary>
    public void SelectMe()
    {
        chose.SetActive(true);
    }

    /// <summary>
    /// 反选方法
    /// </summary>
    public void UnSelectMe()
    {
        chose.SetActive(false);
    }

    /// <summary>
    /// 获取兑换道具
    /// </summary>
    /// <returns>兑换道具</returns>
    public ItemData GetItem()
    {
        return myItem;
    }

    /// <summary>
    /// 获取兑换点数
    /// </summary>
    /// <returns>兑换点数</returns>
    public int GetPoint()
    {
        return myPoint;
    }
}
