/*
 * The arena-point shop. Show displays the player's point balance and fills a grid with one row per
 * JjcPointExchange table entry, reusing rows that already exist. Purchases are confirmed from the
 * rows. The server reply arrives in OnJJcPointExchangeReply, registered in Start, which adds the
 * received items, updates the matching row's remaining daily count and sets the balance from the
 * reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Messages;
using JsonFx.Json;

public class ArenaExchangePanel : PanelCommon
{
    private static ArenaExchangePanel instance;
    public UILabel battlePoint;
    public GameObject arenaExchangePrefab;
    public UIScrollView infoView;
    public UIGrid itemGrid;
    /// <summary>
    /// objList and prefabList grow together, so index i in both always refers to the same row.
    /// </summary>
    private List<GameObject> objList = new List<GameObject>();
    private List<ArenaExchangePrefab> prefabList = new List<ArenaExchangePrefab>();
    private bool isInit;

    public static ArenaExchangePanel Instance
    {
        get { return instance; }
    }

    #region unity

    void Awake()
    {
        instance = this;

        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.jjcExchange.OnTRCallBack = OnJJcPointExchangeReply;
    }

    #endregion

    #region override

    public override void Show()
    {
        if(MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.ArenaExchange;
        }
        battlePoint.text = Player.Instance.JjcPoint.ToString();
        base.Show();
        UpdatePrefabList();
    }

    #endregion

    #region function

    void UpdatePrefabList()
    {
        if(DataTableManager.Instance == null)
        {
            return;
        }

        int num = 0;
        List<JjcPointExchange> exchangeList = DataTableManager.Instance.jjcPointExchange;
        for (int i = 0; i < exchangeList.Count; i++)
        {
            // New rows are created only when the table has more entries than there are rows, so
            // repeated Show calls reuse them; e.g. 10 rows and 12 entries create two.
            if (i >= prefabList.Count)
            {
                GameObject obj = GameObject.Instantiate(arenaExchangePrefab) as GameObject;
                ArenaExchangePrefab prefab = obj.transform.FindChild("ArenaExchange").GetComponent<ArenaExchangePrefab>();
                itemGrid.AddChild(obj.transform);
                obj.transform.localScale = Vector3.one;
                objList.Add(obj);
                prefabList.Add(prefab);
            }

            // Each entry's itemId is looked up as an item first, and as a card when no item
            // matches.
            ItemData data = DataTableManager.Instance.GetItemDataByID(exchangeList[i].itemId);
            if(data != null)
            {
                prefabList[i].UpdateInfo(data, exchangeList[i].jjcPoint, exchangeList[i].id, infoView, exchangeList[i].itemnum, exchangeList[i].exchangeTime);
                objList[i].SetActive(true);
                num++;
            }
            else
            {
                CardData tempdata = DataTableManager.Instance.GetCardDataByID(exchangeList[i].itemId);
                prefabList[i].UpdateInfo(tempdata, exchangeList[i].jjcPoint, exchangeList[i].id, infoView, exchangeList[i].itemnum, exchangeList[i].exchangeTime);
                objList[i].SetActive(true);
                num++;
            }
        }

        // Rows past num are hidden, which covers a table shorter than the set of rows built
        // earlier; Reposition then lays the grid out again.
        for (int i = num; i < objList.Count; i++)
        {
            objList[i].SetActive(false);
        }
        itemGrid.Reposition();
    }

    void AddPrefabToGrid(BaseItemDate itemData, int point, int index, int itemNum, int maxNum)
    {
        // Returns without adding a row when given no data; otherwise it appends to both lists in
        // step, as UpdatePrefabList does.
        if(itemData == null)
        {
            return;
        }
        GameObject obj = GameObject.Instantiate(arenaExchangePrefab) as GameObject;
        if (obj != null)
        {
            ArenaExchangePrefab prefab = obj.transform.FindChild("ArenaExchange").GetComponent<ArenaExchangePrefab>();
            prefab.UpdateInfo(itemData, point, index, infoView, itemNum, maxNum);
            objList.Add(obj);
            prefabList.Add(prefab);
            itemGrid.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one;
        }
    }

    #endregion

    #region event

    void OnJJcPointExchangeReply(ExchangeJJcPointReply reply)
    {
        if (reply.result.Equals("ok"))
        {
            Messages.TempItemInfos items = new Messages.TempItemInfos();
            // reply.items is JSON for a TempItemInfos object.
            items = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            foreach (ItemSaveInfo iteminfo in items.items)
            {
                // Counting before and after AddItem records the amount actually gained for the
                // effect panel shown next; e.g. 3 before and 5 after records 2.
                int lastnum = Player.Instance.GetItemNumByExcelID(iteminfo.id);
                Player.Instance.AddItem(iteminfo);
                int curnum = Player.Instance.GetItemNumByExcelID(iteminfo.id);
                Player.Instance.PPTL.SetItemToList(iteminfo.id, curnum - lastnum);
            }
            ShowPanel.Inst.ShowExchangeItemEffectPanel(Player.Instance.PPTL.ShowEndEIEP);
            // exchangetime is the total number of times this entry has been exchanged today. A
            // positive value is stored under "jjcExchange", and the row whose index matches
            // reply.itemindex shows the new remainder.
            if (reply.exchangetime > 0)
            {
                Player.Instance.UpdateDailyLimitContent2("jjcExchange", reply.itemindex, reply.exchangetime);
                foreach (ArenaExchangePrefab prefab in prefabList)
                {
                    if (prefab.IsSameItem(reply.itemindex))
                    {
                        prefab.UpdateLeftNum(reply.exchangetime);
                        break;
                    }
                }
            }
            // The balance is taken from the server rather than reduced locally.
            Player.Instance.JjcPoint = reply.jjcPoint;
            battlePoint.text = reply.jjcPoint.ToString();
        }
        else if (reply.result.Equals("exchangeTimeMax"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80208), 0);
        }
        else if (reply.result.Equals("insuffcientJjcmoney"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80897), 0);
        }
        else if (reply.result.Equals("surpassBagHaveItem"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0);
        }
    }

    #endregion

}
