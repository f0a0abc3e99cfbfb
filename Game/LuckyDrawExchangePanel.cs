/*
 * Exchange screen that trades lucky-draw points for equipment. Show rebuilds one
 * ExchangeItemPrefab for each LuckyDrawPoint table row whose item exists, then selects the first.
 * Selecting a row shows its equipment in EquipInfoPanel and fills the point label and bar with the
 * player's points against the cost. OnExchange checks the points locally and sends the item ID.
 * The reply adds the items and stores the new point total.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽奖点数兑换界面
/// </summary>
public class LuckyDrawExchangePanel : PanelCommon
{
    private static LuckyDrawExchangePanel instance;

    public GameObject itemPrefab;
    public UIScrollView itemView;
    public UIGrid itemGrid;
    public UISlider pointSlider;
    public UILabel needPointNum;
    public UILabel pointNum;

    /// <summary>
    /// Current selection; after a rebuild it refers to a destroyed row, which Unity's overloaded
    /// null comparison treats as null.
    /// </summary>
    private ExchangeItemPrefab selectItem;
    /// <summary>
    /// Filled together with itemPrefabs: this list holds the objects to destroy, the other holds
    /// their components in table order.
    /// </summary>
    private List<GameObject> exchangeItems = new List<GameObject>();
    private List<ExchangeItemPrefab> itemPrefabs = new List<ExchangeItemPrefab>();

    public static LuckyDrawExchangePanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.luckyDrawExchange.OnTRCallBack = OnLuckyDrawExchangeReply;
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.LuckyDrawExchange;
        }
        base.Show();
        pointNum.text = Player.Instance.LuckyDrawPoint.ToString();
        UpdateEquipList();
        if (itemPrefabs.Count > 0)
        {
            SelectItem(itemPrefabs[0]);
        }
    }
    
    /// <summary>
    /// 更新当前显示装备信息
    /// </summary>
    private void UpdateEquipList()
    {
        if (DataTableManager.Instance == null)
        {
            return;
        }
        //清空装备格子
        foreach (GameObject go in exchangeItems)
        {
            // Every row is destroyed and recreated on each Show, so the list follows the current
            // table.
            DestroyImmediate(go);
        }
        exchangeItems.Clear();
        itemPrefabs.Clear();
        ItemData item;
        //装备抽奖界面中的装备，直接从LuckyDrawPointExchangeTable表中读取
        foreach (KeyValuePair<int, LuckyDrawPointExchange> pair in DataTableManager.Instance.GetLuckyDrawPointTable())
        {
            // Table entries whose ID has no item data are skipped.
            item = DataTableManager.Instance.GetItemDataByID(pair.Value.id);
            if (item != null)
            {
                AddEquipToGrid(item,pair.Value.luckydrawpoint);
            }
        }
        itemGrid.Reposition();
    }

    /// <summary>
    /// 添加物品到兑换网格
    /// </summary>
    /// <param name="itemData">物品基本信息</param>
    /// <param name="point">兑换点数</param>
    private void AddEquipToGrid(ItemData itemData,int point)
    {
        if (itemData == null)
        {
            return;
        }
        GameObject tempItemObj = Instantiate(itemPrefab) as GameObject;
        if (tempItemObj != null)
        {
            ExchangeItemPrefab itemPre = tempItemObj.GetComponent<ExchangeItemPrefab>();
            itemPre.UpdateInfo(itemData, point, itemView);
            exchangeItems.Add(tempItemObj);
            itemPrefabs.Add(itemPre);
            // Added under the grid with its scale reset to one; UpdateEquipList calls Reposition
            // once all rows are in.
            itemGrid.AddChild(tempItemObj.transform);
            tempItemObj.transform.localScale = Vector3.one;
        }
    }

    public void SelectItem(ExchangeItemPrefab prefab)
    {
        // A row without an item is refused and the previous selection stays.
        if (prefab.GetItem() == null)
        {
            Debug.LogError("抽奖碎片兑换界面ItemPrefab装备为空！");
            return;
        }
        // Selecting the already selected row does nothing.
        if (prefab == selectItem)
        {
            return;
        }
        if (selectItem != null)
        {
            selectItem.UnSelectMe();
        }
        selectItem = prefab;
        selectItem.SelectMe();
        UpdateSelectInfo();
    }

    private void UpdateSelectInfo()
    {
        if (selectItem == null)
        {
            return;
        }
        // Only equipment types are shown in EquipInfoPanel; any other type logs an error, but the
        // point display below still updates.
        switch(selectItem.GetItem().itemType)
        {
            case ITEMTYPE.WEAPON:
            case ITEMTYPE.HELMET:
            case ITEMTYPE.ARMOR:
            case ITEMTYPE.SHOSE:
            case ITEMTYPE.JEWELRY:
            case ITEMTYPE.TALISMAN:
                if (EquipInfoPanel.Instance != null)
                {
                    EquipInfoPanel.Instance.ShowInExchangePanel(selectItem.GetItem());
                }
                break;
            default:
                Debug.LogError("抽奖碎片兑换界面出现非装备道具！");
                break;
        }
        needPointNum.text = Player.Instance.LuckyDrawPoint + "/" + selectItem.GetPoint();
        if (selectItem.GetPoint() > 0)
        {
            // The bar value is points over cost, e.g. 30 of 120 gives 0.25; the float cast keeps
            // this from becoming integer division.
            pointSlider.value = (float)Player.Instance.LuckyDrawPoint / selectItem.GetPoint();
        }
        else
        {
            // For a cost of zero or less the division is skipped, the bar is set to 0 and an error
            // is logged.
            Debug.LogError(selectItem.GetItem().name + "兑换所需碎片为" + selectItem.GetPoint());
            pointSlider.value = 0;
        }
    }

    public void OnExchange()
    {
        if (selectItem == null)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81355));
            return;
        }
        // Without a selection, or with fewer points than the cost, a notice is shown and nothing
        // is sent.
        if (Player.Instance.LuckyDrawPoint < selectItem.GetPoint())
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81356));
            return;
        }
        Messages.ExchangeLuckyDrawPoint sendMsgData = new Messages.ExchangeLuckyDrawPoint();
        sendMsgData.itemid = selectItem.GetItem().id;
        NetworkManager.Instance.luckyDrawExchange.SendMessage(sendMsgData);
    }

    private void OnLuckyDrawExchangeReply(Messages.ExchangeLuckyDrawPointReply reply)
    {
        // Replies other than "ok" are ignored without a notice.
        if (reply.result.Equals("ok"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80114));
            Messages.TempItemInfos getItemList = new Messages.TempItemInfos();
            getItemList = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            foreach (ItemSaveInfo newItemData in getItemList.items)
            {
                Player.Instance.AddItem(newItemData);
            }
            // The reply carries the new point total, which replaces the local value instead of the
            // cost being subtracted here.
            Player.Instance.LuckyDrawPoint = reply.luckydrawpoint;
            pointNum.text = reply.luckydrawpoint.ToString();
            // Refreshes the label and bar for the row that is still selected, using the new total.
            UpdateSelectInfo();
        }
    }
}
