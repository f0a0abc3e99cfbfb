/*
 * Runs an exchange shop that spends kofPoint and material items. Show sets two material icons,
 * refreshes the point and material counts, and rebuilds one CrossPKExchangePrefab per row of the
 * multiserver KOF shop table. The buy reply handler, wired in Start, works through the result in
 * order. It updates the daily purchase counter and the matching row, sets the point total, removes
 * spent material, adds the bought items, then opens the exchange effect panel. Failure results
 * each map to a notice.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;
public class CrossPKExchangePanel : PanelCommon
{
    /// <summary>
    /// Set in Awake before the panel hides itself.
    /// </summary>
    public static CrossPKExchangePanel instance;
    public UILabel pointNum;                   //积分数目
    public UISprite hzsjIcon;                 //寒翡翠图片
    public UILabel hzsjNum;                   //寒翡翠
    public UISprite hjsjIcon;                 //寒镜石图片
    public UILabel hjsjNum;                   //寒镜石
    public GameObject crossPKExchangePrefab;
    public UIScrollView infoView;
    public UIGrid itemGrid;

    public UILabel txtLabel1;                 //横幅

    private List<GameObject> objList = new List<GameObject>();                  //保存生成对象
    private List<CrossPKExchangePrefab> prefabList = new List<CrossPKExchangePrefab>();
    void Awake()
    {
        instance = this;

        Hide();
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CrossPKExchangePanel;
        }

        //设置寒翡翠图标
        IconData hanfeicuiIcon = DataTableManager.Instance.GetIconDataByID(35069);
        // The icon coroutine runs on StaticInstance rather than on this panel, so it does not
        // depend on this panel's own active state.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(hanfeicuiIcon.atlas, hzsjIcon, hanfeicuiIcon.name, null));

        //设置寒晶石图标
        IconData hanjingshiIcon = DataTableManager.Instance.GetIconDataByID(35068);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(hanjingshiIcon.atlas, hjsjIcon, hanjingshiIcon.name, null));

        UpdateKofPointNum();
        base.Show();
        UpdatePrefabList();
    }

    void Start()
    {
        // The reply handler is wired in Start, which Unity runs after Awake.
        NetworkManager.Instance.buyMultiserverKofItemMsg.OnTRCallBack = OnBuyMultiserverKofItemMsgReplyReply;
       
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80792);
    }

    public void UpdateKofPointNum()
    {
        // The point total and the counts of items 31006 and 31005 are read fresh from the player
        // on each call. The buy reply calls this again after applying its changes.
        pointNum.text = Player.Instance.PLAYERSAVEINFO.kofPoint.ToString();

        //hanfeicui
        hzsjNum.text = Player.Instance.GetItemNumByExcelID(31006).ToString();

        //hanjingshi
        hjsjNum.text = Player.Instance.GetItemNumByExcelID(31005).ToString();
    }

    private void UpdatePrefabList()
    {
        if (DataTableManager.Instance == null) return;
        
        // Every Show destroys all earlier rows and rebuilds them, so the rows always follow the
        // current table.
        foreach (GameObject go in objList)
        {
            DestroyImmediate(go);
        }
        objList.Clear();
        prefabList.Clear();
        foreach (KeyValuePair<int, MultiserverKofShopData> kv in DataTableManager.Instance.GetMultiserverKofShopDataTable())
        {
            ItemData itemData = DataTableManager.Instance.GetItemDataByID(kv.Value.itemId);
            // Table rows whose itemId has no ItemData are skipped.
            if (itemData != null)
            {
                AddPrefabToGrid(itemData, kv.Value.costPoint, kv.Value.costStuff, kv.Value.costNum, kv.Value.id,kv.Value.itemNum,kv.Value.buyNum);
            }            
        }

        // Called once after all rows are added, so the grid lays them out in one pass.
        itemGrid.Reposition();
    }

    private void AddPrefabToGrid(ItemData itemData, int costPoint, int costStuff, int costNum, int dataId,int itemNum,int maxNum)
    {
        if (itemData == null) return;
        GameObject go = Instantiate(crossPKExchangePrefab) as GameObject;
        if (go != null)
        {
            // The script sits on a child named "CrossPKExchange", not on the instantiated root.
            // infoView is passed down to each row.
            CrossPKExchangePrefab crossPKPrefab = go.transform.FindChild("CrossPKExchange").GetComponent<CrossPKExchangePrefab>();
            crossPKPrefab.UpdateInfo(itemData, costPoint, costStuff, costNum, dataId, infoView,itemNum,maxNum);
            objList.Add(go);
            prefabList.Add(crossPKPrefab);
            itemGrid.AddChild(go.transform);
            // Scale is reset after the grid takes the row, so every row shows at its prefab size.
            go.transform.localScale = Vector3.one;
        }
    }

    private void OnBuyMultiserverKofItemMsgReplyReply(BuyMultiserverKofItemMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // The daily counter for this shop entry grows by the amount bought. For example, 2
            // bought earlier plus buyNum 3 stores 5, and the matching row gets the same total.
            int count = Player.Instance.GetDailyLimitContent2("multiserverKofBuyItem", reply.dataId);
            Player.Instance.UpdateDailyLimitContent2("multiserverKofBuyItem", reply.dataId, count + reply.buyNum);

            foreach (var v in prefabList)
            {
                // Only the first row with the same data id is updated; the loop then stops.
                if (v.IsSameItem(reply.dataId))
                {
                    v.UpdateLeftNum(count + reply.buyNum);
                    break;
                }
            }

            // The server's point total replaces the local value rather than being subtracted from
            // it.
            Player.Instance.PLAYERSAVEINFO.kofPoint = reply.newPoint;
            // Material is removed only when the entry has a positive costStuff id.
            if (reply.costStuff > 0)
            {
                Player.Instance.MinusItemNum(reply.costStuff, reply.costNum);
            }

            Messages.TempItemInfos iteminfos = new Messages.TempItemInfos();
            iteminfos = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            // Each bought item's added count is passed to PPTL.SetItemToList. The effect panel
            // opened next is given PPTL.ShowEndEIEP as its callback.
            foreach (ItemSaveInfo info in iteminfos.items)
            {
                int oldnum = Player.Instance.GetItemNumByExcelID(info.id);
                Player.Instance.AddItem(info);
                int newnum = Player.Instance.GetItemNumByExcelID(info.id);
                Player.Instance.PPTL.SetItemToList(info.id, newnum - oldnum);
            }

            ShowPanel.Inst.ShowExchangeItemEffectPanel(Player.Instance.PPTL.ShowEndEIEP);

            UpdateKofPointNum();            
        }
        else
        {
            // Each known failure result shows its own text. Any other result is ignored silently.
            if (reply.result == "noiteminfo")
            {
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80868), 0);
                }
            }
            else if (reply.result == "errornum")
            {
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81100), 0);
                }
            }
            else if (reply.result == "maxnum")
            {
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80382), 0);
                }
            }
            else if (reply.result == "nomoney")
            {
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81101), 0);
                }
            }
            else if (reply.result == "nostuff")
            {
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(966), 0);
                }
            }
        }
    }
}
