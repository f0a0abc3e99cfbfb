/*
 * Shows one stage of a repeated quick-pass result. UpdateInfo writes a title, experience, money
 * and the created drop items into the labels and the item storage, and the two tween methods
 * animate the row. Awake must run first, because the title is built from the ten localized digit
 * texts it loads.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// Desc: 连续挑战Cell
/// </summary>
public class QuickPassSceneResultCell : MonoBehaviour
{
    #region Field - Public
    /// <summary>
    /// Title
    /// </summary>
    public UILabel title;

    /// <summary>
    /// AddExp
    /// </summary>
    public UILabel addExp;

    /// <summary>
    /// AddMoney
    /// </summary>
    public UILabel addMoney;

    /// <summary>
    /// ItemStorage
    /// </summary>
    public ItemStorage itemStorage;

    /// <summary>
    /// TweenPosition.
    /// </summary>
    public TweenPosition myTweenP;

    /// <summary>
    /// TweenScale.
    /// </summary>
    public TweenScale myTweenS;
    #endregion

    #region Field - Private
    /// <summary>
    /// myIndex
    /// </summary>
    private int myIndex;
    /// <summary>
    /// itemInfo
    /// </summary>
    private List<ItemSaveInfo> itemInfo = new List<ItemSaveInfo>();
    #endregion

    #region Method - MonoBehaviour


    /// <summary>
    /// 初始化
    /// </summary>
    private string[] chineseNum = new string[10];
    /// <summary>
    /// Loads the ten digit texts, indexed 0 to 9, that UpdateInfo uses for titles.
    /// </summary>
    private void Awake()
    {
        chineseNum[0] = DataTableManager.Instance.GetTxtDataByID(81405);
        chineseNum[1] = DataTableManager.Instance.GetTxtDataByID(81041);
        chineseNum[2] = DataTableManager.Instance.GetTxtDataByID(81042);
        chineseNum[3] = DataTableManager.Instance.GetTxtDataByID(81043);
        chineseNum[4] = DataTableManager.Instance.GetTxtDataByID(81044);
        chineseNum[5] = DataTableManager.Instance.GetTxtDataByID(81045);
        chineseNum[6] = DataTableManager.Instance.GetTxtDataByID(81046);
        chineseNum[7] = DataTableManager.Instance.GetTxtDataByID(81047);
        chineseNum[8] = DataTableManager.Instance.GetTxtDataByID(81048);
        chineseNum[9] = DataTableManager.Instance.GetTxtDataByID(81049);
       
    }
    #endregion

    #region Method - Public
    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="exp"></param>
    /// <param name="money"></param>
    /// <param name="items"></param>
    /// <param name="drops"></param>
    public void UpdateInfo(int index, int exp, int money, List<ItemSaveInfo> items, List<TempItems.TempItem> drops)
    {
        // Below 10, the digit text fills a table format string. From 10 on, the title is assembled
        // from the tens digit and the ones digit, so 12 reads entries 1 and 2. index must stay
        // below 100, or index/10 falls outside the ten-entry array.
        if (index < 10)
        {
            title.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81408),chineseNum[index]);
        }
        else
        {
            title.text = "第" + chineseNum[(index / 10)] + "十" + chineseNum[(index % 10)] + "场";
         }
        // Kept for PlayMyTweenPosition, which places the row by it.
        myIndex = index;
        addExp.text = exp.ToString();
        addMoney.text = money.ToString();

        // Drops that CreateItem cannot build are logged and left out; itemInfo is not cleared
        // here, so each call appends to it.
        foreach (TempItems.TempItem item in drops)
        {
            BaseItem cItem = Player.Instance.CreateItem(item.id);
            if (cItem != null)
            {
                cItem.itemSaveInfo.curNum = item.num;
                itemInfo.Add(cItem.itemSaveInfo);
            }
            else
            {
                Debug.LogWarning("Craet award item error." + item.id.ToString());
            }
        }

        itemStorage.QuickPassRefresh(itemInfo);
    }

    /// <summary>
    /// PlayMyTweenPosition.
    /// </summary>
    public void PlayMyTweenPosition()
    {
        // Row n ends at y = -280*(n-1) and starts 280 below that; for n = 3 it slides from -840 to
        // -560.
        float endY = -280 * (myIndex - 1);
        myTweenP.from = new Vector3(0f, endY - 280, 0f);
        myTweenP.to = new Vector3(0f, endY, 0f);

        // Rewinding first lets the tween replay from its start each time it is triggered.
        myTweenP.ResetToBeginning();
        myTweenP.PlayForward();
    }

    /// <summary>
    /// PlayMyTweenScale.
    /// </summary>
    public void PlayMyTweenScale()
    {
        myTweenS.ResetToBeginning();
        myTweenS.PlayForward();
    }
    #endregion
}
