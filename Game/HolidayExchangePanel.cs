/*
 * Show rebuilds the list and then the currency label. UpdateExchangeInfo keeps the rows of type 2
 * for the player's current holiday and wraps them with state 0. It sorts them and fills pooled
 * prefab cells, adding cells when needed and hiding the extras. UpdateItemNum shows how many of
 * the first row's cost item the player holds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 假日兑换界面: 列出本次假日活动的兑换项(type 2), 显示持有的兑换道具数量。
/// </summary>
public class HolidayExchangePanel : PanelCommon
{
    public static HolidayExchangePanel instance;
    public HolidayExchangePrefab exchangePrefab;
    public UIGrid exchangeGrid;
    public UILabel itemNum;
    private List<HolidayExchangePrefab> prefabList = new List<HolidayExchangePrefab>();
    /// <summary>
    /// Rebuilt from the table on each UpdateExchangeInfo call.
    /// </summary>
    private List<HolidayExchangeAwardDataEx> dataList = new List<HolidayExchangeAwardDataEx>();

    void Awake()
    {
        instance = this;
        Hide();
    }

    public override void Show()
    {
        base.Show();
        UpdateExchangeInfo();
        UpdateItemNum();
    }

    public void UpdateExchangeInfo()
    {
        dataList.Clear();
        foreach (HolidayExchangeAwardData data in DataTableManager.Instance.holidayExchangeAwardData)
        {
            if (data.type == 2 && data.holidayId == Player.Instance.PPTL.actholidayid)
            {
                dataList.Add(new HolidayExchangeAwardDataEx(data, 0));
            }
        }
        // Every entry has state 0, so the sort reduces to ascending id.
        dataList.Sort();

        for (int i = 0; i < dataList.Count; i++)
        {
            // The pool only grows, so cells made for a longer list are reused or hidden later,
            // never destroyed.
            if (prefabList.Count <= i)
            {
                GameObject go = NGUITools.AddChild(exchangeGrid.gameObject, exchangePrefab.gameObject);
                prefabList.Add(go.GetComponent<HolidayExchangePrefab>());
            }
            prefabList[i].UpdateInfo(dataList[i]);
            prefabList[i].gameObject.SetActive(true);
        }
        // Hides leftovers, so 3 rows with 5 pooled cells hides cells 3 and 4.
        for (int i = dataList.Count; i < prefabList.Count; i++)
        {
            prefabList[i].gameObject.SetActive(false);
        }
        exchangeGrid.Reposition();
    }

    // 兑换道具的持有数量
    public void UpdateItemNum()
    {
        // With no rows the label keeps whatever text it had.
        if (dataList.Count > 0)
        {
            // Reads the cost item of the first row only, after FakeItem maps it to a real item id.
            itemNum.text = Player.Instance.GetItemNumByExcelID(FakeItem.GetTrueItemID(dataList[0].NeedawardID1)).ToString();
        }
    }
}
