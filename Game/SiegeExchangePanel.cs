/*
 * Keeps one live panel that rebuilds a grid of exchange entries from the siege point table each
 * time it is shown, and applies the server's reply to a trade. Show sets the balance label first,
 * then clears and refills the grid. Start registers the reply handler on the network channel, so
 * replies arriving before Start are not routed here. On an "ok" reply the returned JSON item list
 * is deserialized, each item is added to the player, and both the stored and shown balance take
 * the server's value.
 */
using Messages;
using UnityEngine;
using System.Collections.Generic;

public class SiegeExchangePanel : PanelCommon
{
    public UILabel siegePoint;
    public GameObject siegeExchangePrefab;
    public UIScrollView infoView;
    public UIGrid itemGrid;

    /// <summary>
    /// Set in Awake, so Instance stays null until this panel has awakened, and the last panel to
    /// awaken replaces any earlier one.
    /// </summary>
    static SiegeExchangePanel instance = null;
    List<GameObject> prefabList = new List<GameObject>();

    public static SiegeExchangePanel Instance
    { get { return instance; } }

    void Awake()
    {
        instance = this;
        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.siegeExchange.OnTRCallBack = OnSiegePointExchangeReply;
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.SISEGEEXCHAGE;
        }

        siegePoint.text = Player.Instance.CITYSIEGGEMONEY.ToString();
        base.Show();
        UpdatePrefabList();
    }

    void UpdatePrefabList()
    {
        if (DataTableManager.Instance == null)
            return;
        foreach (var prefab in prefabList)
        {
            // DestroyImmediate removes old entries at once, so the Reposition call below lays out
            // only the new children.
            DestroyImmediate(prefab);
        }
        prefabList.Clear();

        ItemData itemData;
        foreach (var item in DataTableManager.Instance.GetSiegePointTable())
        {
            itemData = DataTableManager.Instance.GetItemDataByID(item.Value.id);
            // Table rows whose id has no item data are skipped without any message.
            if (itemData != null)
                AddPrefabToGrid(itemData, item.Value.point, item.Value.itemnum);
        }
        itemGrid.Reposition();
    }

    void AddPrefabToGrid(ItemData itemData, int point, int itemNum)
    {
        if (itemData == null) return;

        GameObject item = Instantiate(siegeExchangePrefab) as GameObject;
        if (item != null)
        {
            SiegeExchangePrefab siegeExchange = item.transform.FindChild("SiegeExchange").GetComponent<SiegeExchangePrefab>();
            siegeExchange.UpdateInfo(itemData, point, infoView, itemNum);
            prefabList.Add(item);

            itemGrid.AddChild(item.transform);
            item.transform.localScale = Vector3.one;
        }
    }

    void OnSiegePointExchangeReply(ExchangeCitySiegePointMsgReply reply)
    {
        // Any result other than "ok" leaves items and balance unchanged and shows nothing.
        if (reply.result.Equals("ok"))
        {
            NoticePanel.Instance.ShowNotice("兑换成功!", 0);
            TempItemInfos itemInfos = new TempItemInfos();
            itemInfos = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
            foreach (ItemSaveInfo itemInfo in itemInfos.items)
            {
                Player.Instance.AddItem(itemInfo);
            }
            // The balance is overwritten with the server's value rather than reduced locally by
            // the cost.
            Player.Instance.CITYSIEGGEMONEY = reply.citysiegepoint;
            siegePoint.text = reply.citysiegepoint.ToString();
        }
    }
}
