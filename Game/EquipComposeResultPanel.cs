/*
 * Shows the result of an equipment compose step from data the player object holds in PPTL
 * (ecrpItems, ecrpGetMoney, ecrpAddNum, ecrpstarNow). Show counts it as a success when the first
 * result item's table star is higher than ecrpstarNow. On success it shows that item with a scale
 * tween; otherwise it shows the failure view with the returned item and, if money came back, a
 * second slot for it. The compose panel's luck effect is turned off while this panel is up, and
 * Hide turns it back on after a half-second delay through a coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 合成结果提示界面代码
/// </summary>
public class EquipComposeResultPanel : PanelCommon
{
    /// <summary>
    /// 对象实例(单例)
    /// </summary>
    public static EquipComposeResultPanel Instance;

    /// <summary>
    /// 确定按钮对象
    /// </summary>
    public GameObject okGO;

    /// <summary>
    /// 提示父对象
    /// </summary>
    public GameObject failGo;

    /// <summary>
    /// 结果对象
    /// </summary>
    public GameObject successItem;
    /// <summary>
    /// 动画组件
    /// </summary>
    public TweenScale successTS;

    /// <summary>
    /// 失败道具对象1
    /// </summary>
    public GameObject failItem1;

    /// <summary>
    /// 失败道具对象2
    /// </summary>
    public GameObject failItem2;

    /// <summary>
    /// 失败提行原因
    /// </summary>
    public UILabel txtLabel1;

    /// <summary>
    /// 失败提示原因
    /// </summary>
    public UILabel txtLabel2;

    /// <summary>
    /// Set by Show right after the tween is reset; Update consumes it on a later frame to play the
    /// tween forward once, then clears it.
    /// </summary>
    bool resetScale = false;

    /// <summary>
    /// 设置显示
    /// </summary>
    [HideInInspector]
    void Awake()
    {
        // Calls base.Hide rather than the override, so startup neither starts the delayed-hide
        // coroutine nor touches the compose panel's luck effect.
        Instance = this;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81667);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81668) + ":";
        base.Hide();
    }

    /// <summary>
    /// 更新方法
    /// </summary>
    void Update()
    {
        // Playing the tween here, not in Show, starts it on a frame after ResetToBeginning and the
        // item's activation.
        if (resetScale)
        {
            successTS.PlayForward();
            resetScale = false;
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        // The compose panel may not exist; its luck effect is switched off only when present, and
        // DelayHide switches it back on.
        if (EquipComposePanel.Instance)
        {
            EquipComposePanel.Instance.SetLuckEffectState(false);
        }
        Messages.TempItemInfos tempItem = Player.Instance.PPTL.ecrpItems;
        int addMoney = Player.Instance.PPTL.ecrpGetMoney;
        int num = Player.Instance.PPTL.ecrpAddNum;
        ItemData itemData = null;
        bool composeOK = false;

        // Only items[0] decides the outcome, and missing table data counts as failure. Example:
        // ecrpstarNow 3 with item star 4 is a success, while star 3 is a failure.
        itemData = DataTableManager.Instance.GetItemDataByID(tempItem.items[0].id);
        if (itemData != null && itemData.star > Player.Instance.PPTL.ecrpstarNow)
            composeOK = true;
        else
            composeOK = false;

        if (composeOK)
        {
            failGo.SetActive(false);
            successItem.SetActive(true);
            okGO.SetActive(true);
            successTS.ResetToBeginning();
            resetScale = true;
            // The `i < 1` bound limits the display to the first item at most.
            for (int i = 0; i < tempItem.items.Length && i < 1; i++)
            {
                itemData = DataTableManager.Instance.GetItemDataByID(tempItem.items[i].id);
                ShowItemInfo showItemInfo = successItem.GetComponent<ShowItemInfo>();
                showItemInfo.showName = true;
                // The count shown is ecrpAddNum, raised to at least 1, so 0 is displayed as 1.
                int colNum = num;
                if (colNum <= 0)
                    colNum = 1;
                showItemInfo.Init(tempItem.items[i], colNum);
            }
        }
        else     //合成失败
        {
            failGo.SetActive(true);
            successItem.SetActive(false);

            // Uses the star from the first lookup: 4, 5 or 6 activates the compose panel's zi,
            // orange or red object, and any other star activates none.
            if (itemData != null && itemData.star == 4)
            {
                EquipComposePanel.Instance.zi.SetActive(true);
            }
            if (itemData != null && itemData.star == 5)
            {
                EquipComposePanel.Instance.orange.SetActive(true);
            }
            if (itemData != null && itemData.star == 6)
            {
                EquipComposePanel.Instance.red.SetActive(true);
            }
            okGO.SetActive(false);
            for (int i = 0; i < tempItem.items.Length && i < 1; i++)
            {
                itemData = DataTableManager.Instance.GetItemDataByID(tempItem.items[i].id);
                ShowItemInfo showItemInfo = failItem1.GetComponent<ShowItemInfo>();
                // The count shown is the item's curNum minus how many of that id the player now
                // holds, floored at 1. Example: curNum 5 with 3 held shows 2; curNum 3 with 3 held
                // gives 0 and shows 1.
                int n = Player.Instance.GetItemNumByExcelID(tempItem.items[i].id);
                int num2 = tempItem.items[i].curNum;
                showItemInfo.showName = true;
                int colNum = num2 - n;
                if (colNum <= 0)
                    colNum = 1;
                showItemInfo.Init(tempItem.items[i], colNum);
            }
            // Returned money appears as a second item using the lkkitousenPoint id; zero or
            // negative hides that slot.
            if (addMoney > 0)
            {
                failItem2.SetActive(true);
                ShowItemInfo showItemInfo = failItem2.GetComponent<ShowItemInfo>();
                showItemInfo.showName = true;
                showItemInfo.Init(CommonItemID.lkkitousenPoint, addMoney);
            }
            else
            {
                failItem2.SetActive(false);
            }
        }
        base.Show();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void Hide()
    {
        // The panel stays visible for 0.5 s before it actually hides.
        StartCoroutine(DelayHide());
    }

    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(0.5f);
        base.Hide();
        // Checked again after the wait, since the compose panel may have gone in the meantime.
        if (EquipComposePanel.Instance)
        {
            EquipComposePanel.Instance.SetLuckEffectState(true);
        }
    }
}
