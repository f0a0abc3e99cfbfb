/*
 * Drives one grid entry. UpdateInfo stores the item and its cost and fills the icon, name, count,
 * description and cost labels. Exchange checks the cached balance and sends a trade request by
 * item id, and the panel's reply handler applies the outcome.
 */
using Messages;
using UnityEngine;

public class SiegeExchangePrefab : MonoBehaviour
{
    public UISprite icon;
    public UISprite iconBK;
    public UISprite iconBg;
    public UILabel nameLabel;
    public UILabel tip;
    public UILabel cost;
    public UILabel num;
    public UILabel txtLabel;

    ItemData myItem;
    int costNum;
    UIDragScrollView dragScrollView;

    void Awake()
    {
        // Expects a UIDragScrollView on the same GameObject. UpdateInfo later points it at the
        // panel's list so that dragging an entry scrolls that list.
        dragScrollView = GetComponent<UIDragScrollView>();
    }

    void Start()
    {
        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(80478);
    }

    /// <summary>
    /// 更新兑换物信息
    /// </summary>
    public void UpdateInfo(ItemData item, int costI, UIScrollView itemView, int itemNum)
    {
        myItem = item;
        costNum = costI;
        dragScrollView.scrollView = itemView;
        // With a null item the cost and scroll view are still stored, but the labels keep their
        // previous contents.
        if (myItem == null) return;
        staticFun.UpdateItemIconInfo(nameLabel, iconBK, icon, iconBg, myItem);

        // Quantities of 0 or 1 hide the count label, while 3 shows "x3".
        if (1 >= itemNum)
        {
            num.gameObject.SetActive(false);
        }
        else
        {
            num.gameObject.SetActive(true);
            num.text = "x" + itemNum.ToString();
        }

        tip.text = DataTableManager.Instance.GetTxtDataByID(myItem.description);
        cost.text = costNum.ToString();
    }

    /// <summary>
    /// 兑换物品按钮事件
    /// </summary>
    public void Exchange()
    {
        if (!Player.Instance)
            return;
        // Compares against the locally cached balance. For example, with 50 points and a cost of
        // 80 it shows a notice and sends nothing.
        if (Player.Instance.CITYSIEGGEMONEY < costNum)
        {
            NoticePanel.Instance.ShowNotice("功勋不足！", 0);
            return;
        }
        ExchangeCitySiegePointMsg exchangeCitySiegeMsg = new ExchangeCitySiegePointMsg();
        exchangeCitySiegeMsg.itemid = myItem.id;
        NetworkManager.Instance.siegeExchange.SendMessage(exchangeCitySiegeMsg);
    }

    public void ShowItemTips()
    {
        if (myItem != null)
            TipsPanel.Instance.ShowItemTipsAtCurPos(myItem.id, false, 0, 0, 0f);
        else
            return;
    }

    public void HidePanel()
    {
        TipsPanel.Instance.Hide();
    }
}
