/*
 * Drives one entry in the multi-server purchase list: it shows the entry's discount as sprite
 * digits and its reward item, and marks or opens the entry on request. Awake creates the item cell
 * from MultiServerPurchasePanel.Instance, so that panel must exist before this entry wakes;
 * UpdateInfo then fills it from a record kept in myInfo.
 */
using UnityEngine;

public class MultiServerPurchaseBNPrefab : MonoBehaviour {

    public UITable discountTable;
    public UISprite discountFNum;
    public UISprite discountSNum;
    public GameObject discountDot;

    public GameObject itemPos;
    public GameObject selectFlag;
    private ShowItemInfo itemShow;
    public MultiServerPurchaseData myInfo;

    //1到9的贴图名字
    private string[] numSprite = new[]{ "UI_Main_BanJiaXianGou_1", "UI_Main_BanJiaXianGou_2", "UI_Main_BanJiaXianGou_3", 
        "UI_Main_BanJiaXianGou_4", "UI_Main_BanJiaXianGou_5", "UI_Main_BanJiaXianGou_6", "UI_Main_BanJiaXianGou_7",
        "UI_Main_BanJiaXianGou_8", "UI_Main_BanJiaXianGou_9" };




    void Awake()
    {
        var itemObj = NGUITools.AddChild(itemPos, MultiServerPurchasePanel.Instance.showitemcell);
        if (itemObj != null)
        {
            itemShow = itemObj.GetComponent<ShowItemInfo>();
        }
    }

    public void UpdateInfo(MultiServerPurchaseData info)
    {
        myInfo = info;
        //更新折扣信息
        int tempUnint = (int)(myInfo.discount * 10) % 10;
        
        if (tempUnint > 0)
        {
            discountFNum.spriteName = numSprite[tempUnint - 1];
        }
        else
        {
            Debug.LogError("折扣数有误! discount:" + myInfo.discount + " tempUnit" + tempUnint);
        }

        // Second digit, rounded: 0.85 gives 85, so 5 with the dot shown; 0.8 gives 80, so 0, and
        // both dot and second digit are hidden.
        int tempUnint1 = (int)System.Math.Round(myInfo.discount * 100) % 10;

        if (tempUnint1 > 0)
        {
            discountDot.SetActive(true);
            discountSNum.gameObject.SetActive(true);
            discountSNum.spriteName = numSprite[tempUnint1 - 1];
        }
        else
        {
            discountDot.SetActive(false);
            discountSNum.gameObject.SetActive(false);
        }

        // Re-lays out the digits after children were shown or hidden.
        discountTable.Reposition();
        //更新道具信息
        if (itemShow)
        {
            itemShow.showEffect = true;
            itemShow.Init(myInfo.itemid, myInfo.itemnum);
        }
    }

    //是否选择该条目
    public void SetSelectFlagState(bool state)
    {
        selectFlag.SetActive(state);
    }

    //调出该条目的内容
    public void TurnToGoods()
    {
        if (MultiServerPurchasePanel.Instance)
        {
            MultiServerPurchasePanel.Instance.SetPanelShowType(myInfo.id);
        }
    }
}
