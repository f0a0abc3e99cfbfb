/*
 * Fills one exchange-shop entry from an item record and its costs, then lets the player start an
 * exchange of it. UpdateInfo must run first: it stores the costs, slot index and daily cap in
 * fields that UpdateLeftNum and Exchange read later, and it points the drag component found in
 * Awake at the list's scroll view. Exchange checks bag space, remaining count, points and
 * material, works out the largest quantity the player can afford and opens the confirmation panel
 * with it. It then asks the exchange panel to refresh the point count. IsSameItem lets a caller
 * find the entry for a slot index so that UpdateLeftNum can refresh its count.
 */
using UnityEngine;
using Messages;

public class CrossPKExchangePrefab : MonoBehaviour {

    public UISprite icon;
    public UISprite iconBK;
    public UISprite iconBg;
    public UISprite scrap;
    public UISprite salebg;
    public UILabel num;
    public UILabel itemName;
    public UILabel tip;
    public UILabel leftTime;
    public UILabel pointCost;
    public UISprite stuffIcon;
    public UILabel stuffCost;
    public UILabel txtLabel1;
    private BaseItemDate myItem;
    private int costPoint;
    private int costStuff;
    private int costNum;
    private int itemIndex;
    /// <summary>
    /// Daily exchange cap; zero or less means no cap, so the remaining-count label is blanked and
    /// the limit checks in Exchange are skipped.
    /// </summary>
    private int exchangeMax;
    /// <summary>
    /// Exchanges left today, exchangeMax minus the count already used; only read when exchangeMax
    /// is above zero.
    /// </summary>
    private int leftNum;
    private int itemnum;
    private UIDragScrollView dragScrollView;

    void Awake()
    {
        dragScrollView = GetComponent<UIDragScrollView>();
    }

    // Use this for initialization
    void Start () 
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80478);
    }

    public void UpdateInfo(BaseItemDate itemData, int costP, int costS, int costN, int index, UIScrollView itemView, int itemNum, int maxNum)
    {
        myItem = itemData;
        costPoint = costP;
        costStuff = costS;
        costNum = costN;
        itemIndex = index;
        exchangeMax = maxNum;
        itemnum = itemNum;
        // Set before the null check, so the entry still scrolls with the list when no item is
        // given; with a null item the rest of the display keeps its previous state.
        dragScrollView.scrollView = itemView;
        if (myItem == null)
        {
            return;
        }
        staticFun.UpdateItemIconInfo(itemName, iconBK, icon, iconBg, myItem);
        if (myItem.itemType == ITEMTYPE.CARDSCRAP || myItem.itemType == ITEMTYPE.EQUIPSCRAP)
        {
            scrap.enabled = true;
            staticFun.UpdateItemScrapIcon(scrap, myItem.star);
        }
        else
        {
            scrap.enabled = false;
        }
        if (salebg != null)
        {
            if (myItem != null && myItem.itemType >= ITEMTYPE.EMBLEM && myItem.itemType <= ITEMTYPE.TREASURE_TREEGAME)
            {
                salebg.enabled = true;
                staticFun.UpdateItemSaleBg(salebg, myItem.star);
            }
            else
            {
                salebg.enabled = false;
            }
        }
        // A quantity of 1 or less hides the count label; a quantity of 5 shows "x5".
        if (1 >= itemNum)
        {
            num.gameObject.SetActive(false);
        }
        else
        {
            num.gameObject.SetActive(true);
            num.text = "x" + itemNum.ToString();
        }
        if (myItem is ItemData)                         //描述
        {
            tip.text = DataTableManager.Instance.GetTxtDataByID((myItem as ItemData).description);
        }
        else if (myItem is CardData)
        {
            tip.text = DataTableManager.Instance.GetTxtDataByID((myItem as CardData).dpInTips);
        }
        if(exchangeMax > 0)             //剩余兑换数量
        {
            if (Player.Instance != null)
            {
                // Reads today's used count stored under this slot index; a cap of 5 with 2 used
                // leaves leftNum at 3.
                var limitNum = Player.Instance.GetDailyLimitContent2("multiserverKofBuyItem", itemIndex);
                leftNum = exchangeMax - limitNum;
            }
            leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81102), leftNum);
        }
        else
        {
            leftTime.text = string.Empty;
        }
        pointCost.text = costPoint.ToString();          //消耗平台道具数量
        // Only material types 31005 and 31006 get an icon and cost; any other value hides the
        // icon, and Exchange then checks no material.
        if(costStuff == 31005)                          //消耗平台道具类型
        {
            IconData icon = DataTableManager.Instance.GetIconDataByID(35068);
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icon.atlas, stuffIcon, icon.name));
            stuffCost.text = costNum.ToString();
            stuffIcon.gameObject.SetActive(true);
        }
        else if(costStuff == 31006)
        {
            IconData icon = DataTableManager.Instance.GetIconDataByID(35069);
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icon.atlas, stuffIcon, icon.name));
            stuffCost.text = costNum.ToString();
            stuffIcon.gameObject.SetActive(true);
        }
        else
        {
            stuffIcon.gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// Takes the used count from the caller instead of reading the player's daily-limit store as
    /// UpdateInfo does.
    /// </summary>
    public void UpdateLeftNum(int nowNum)
    {
        if (exchangeMax > 0)
        {
            if (Player.Instance != null)
            {
                leftNum = exchangeMax - nowNum;
            }
            leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81102), leftNum);
        }
        else
        {
            leftTime.text = string.Empty;
        }

    }

    public void Exchange()
    {
        // Bag space is checked first, so a full bag shows its panel before any other message.
        if (Player.Instance.BagFull())
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowBagFullPanel();
            }
            return;
        }
        if (Player.Instance == null)
        {
            return;
        }
        ////剩余兑换次数
        if (exchangeMax > 0 && leftNum < 1)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80208), 0);
            return;
        }
        ////判断兑换点数
        if (Player.Instance.PLAYERSAVEINFO.kofPoint < costPoint)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81101), 0);
            return;
        }
        ////判断兑换消耗道具
        if (costStuff == 31005 || costStuff == 31006)
        {
            if (Player.Instance.GetItemNumByExcelID(costStuff) < costNum)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(966), 0);
                return;
            }
        }

        ////计算可以兑换的数量，传过去
        int num = Player.Instance.PLAYERSAVEINFO.kofPoint / costPoint;
        if(exchangeMax > 0 && leftNum < num)
        {
            num = leftNum;
        }
        if (costStuff == 31005 || costStuff == 31006)
        {
            int bNum = Player.Instance.GetItemNumByExcelID(costStuff) / costNum;
            if (bNum < num)
            {
                num = bNum;
            }            
        }

        // 玩家兑换逻辑
        ShowPanel.Inst.ShowExchangeMakeSurePanel(18, itemIndex, costPoint, itemnum, -1, DataTableManager.Instance.GetTxtDataByID(myItem.name), itemIndex, myItem.id, num);
        if (CrossPKExchangePanel.instance)
        {
            CrossPKExchangePanel.instance.UpdateKofPointNum();
        }
    }

    public void ShowItemTips()
    {
        if (myItem != null)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myItem.id);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Matches on the slot index given to UpdateInfo, not on the item id.
    /// </summary>
    public bool IsSameItem(int index)
    {
        return itemIndex == index;
    }

    public void HidePanel()
    {
        TipsPanel.Instance.Hide();
    }
}
