/*
 * Fills one reward row with a formatted boss name and a grid of item icons, reusing a pool of
 * instantiated icon prefabs. Pool slot 0 is kept for the coin reward and slot i+1 for entry i of
 * the item list. All slots are hidden first, then only those with a positive amount are shown
 * again, and the grid is laid out at the end.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Text;

public class ActiveLkkGetAwardCellPrefab : MonoBehaviour {

    public UILabel bossName;

    public UIGrid itemGrid;

    public GameObject showItemPrefab;

    /// <summary>
    /// Pooled icon instances kept across calls, so later updates reuse them instead of
    /// instantiating again.
    /// </summary>
    List<GameObject> prefabList = new List<GameObject>();

    public void UpdateInfo(string bossname,int lkkCoin,List<LKKGetAwardItem> itemList,int index)
    {
        StringBuilder bossNameStr = new StringBuilder();
        bossNameStr.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80870),bossname);

        bossName.text = bossNameStr.ToString();

        // Hide every pooled icon so icons from an earlier call do not remain when this call shows
        // fewer.
        for (int i = 0; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        if (lkkCoin > 0)
        {
            if (prefabList.Count <= 0)
            {
                GameObject instance = Instantiate(showItemPrefab) as GameObject;
                itemGrid.AddChild(instance.transform);
                instance.transform.localScale = Vector3.one;

                prefabList.Add(instance);
            }

            prefabList[0].SetActive(true);
            ShowItemInfo info = prefabList[0].GetComponent<ShowItemInfo>();

            if (info != null)
            {
                // The double-award flag is set only when the switch is on and the server date
                // falls on a Sunday.
                if (DataTableManager.Instance.GetSwitchState(SYSSWITCHER.DAILYBEHAVIOR) && ServersTimeManage.Instance.GetCurServersTime().DayOfWeek == System.DayOfWeek.Sunday)
                {
                    info.showDoubleAward = true;
                }
                else
                {
                    info.showDoubleAward = false;
                }
                info.Init(CommonItemID.lkkitousenPoint, lkkCoin);
            }
            else
            {
                Debug.Log("ActiveLkkGetAwardCellPrefab " + "showitem[0].showiteminfo组件丢了！");
            }
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].itemNum > 0)
            {
                // Grows the pool until index i+1 exists. For example, an empty pool with i = 2
                // gets four hidden instances (slots 0 to 3), and only slot 3 is then shown.
                while (prefabList.Count <= i + 1)
                {
                    GameObject instance = Instantiate(showItemPrefab) as GameObject;
                    itemGrid.AddChild(instance.transform);
                    instance.transform.localScale = Vector3.one;
                    instance.SetActive(false);
                    prefabList.Add(instance);
                }

                prefabList[i + 1].SetActive(true);
                ShowItemInfo info = prefabList[i + 1].GetComponent<ShowItemInfo>();
                if (info != null)
                {
                    info.Init(itemList[i].itemID, itemList[i].itemNum);
                }
                else
                {
                    Debug.Log("ActiveLkkGetAwardCellPrefab " + "showitem[0].showiteminfo组件丢了！");
                }
            }
        }
        // Re-lay out the grid after icons were shown or hidden.
        itemGrid.Reposition();
    }
}
