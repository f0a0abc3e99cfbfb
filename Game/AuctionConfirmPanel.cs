/*
 * A confirmation dialog for auction buying and for taking an item off sale. ShowConfirmBuy and
 * ShowConfirmOff switch between the two sub-views, fill in the item name coloured by its star
 * (plus the price when buying), and show the panel. OnClickOK runs the OnClickOkEvent callback,
 * then hides. The callback is never cleared here, so it runs again on a later OK unless the caller
 * replaces it.
 */
using UnityEngine;
using System;

public class AuctionConfirmPanel : PanelCommon
{
    public GameObject confirmBuy;
    public UILabel costNum;
    public UILabel buyItem;


    public GameObject confirmOff;
    public UILabel offItem;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;

    /// <summary>
    /// Assigned by the caller before confirmation. It may be null, in which case OK only hides the
    /// panel.
    /// </summary>
    public Action OnClickOkEvent;
    public static AuctionConfirmPanel instance;
    void Awake()
    {
        // The instance is published and the panel hidden as soon as it wakes.
        instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80636);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80486);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81617);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80366);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80365);
    }


    public void ShowConfirmBuy(ShealveItemInfo itemInfo )
    {
        confirmBuy.SetActive(true);
        confirmOff.SetActive(false);
		
		//情况显示价格
        costNum.text = itemInfo.sellmoney.ToString();
        ItemData itemData = DataTableManager.Instance.GetItemDataByID(itemInfo.excelid);
        // If the item id has no table row, the name label keeps its previous text and colour while
        // the price is still updated.
        if (itemData != null)
        {
            buyItem.color = FontColorManager.instance.GetItemNameColorByStar(itemData.star);
            buyItem.text = DataTableManager.Instance.GetTxtDataByID(itemData.name);
        }
        Show();
    }

    //显示下架确认界面
    public void ShowConfirmOff(ShealveItemInfo itemInfo )
    {
        confirmBuy.SetActive(false);
        confirmOff.SetActive(true);
        ItemData itemData = DataTableManager.Instance.GetItemDataByID(itemInfo.excelid);
        if (itemData != null)
        {
            offItem.color = FontColorManager.instance.GetItemNameColorByStar(itemData.star);
            offItem.text = DataTableManager.Instance.GetTxtDataByID(itemData.name);
        }
        Show();
    }

    public void OnClickOK()
    {
        if (OnClickOkEvent != null)
        {
            // The callback runs before Hide, so it can still read the panel's state.
            OnClickOkEvent();
        }
        Hide();
    }
}
