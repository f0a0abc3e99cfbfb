/*
 * Fills one row of the daily gold-spending reward list. UpdateInfo takes a CostGoldAwardInfo and
 * picks one of three button states from the PPTL finish and claim checks. It also writes the
 * progress text and fills up to four reward slots. clickGetBN checks bag space and the same two
 * conditions before passing the claim to CostGoldDailyAwardPanel.instance. ShowJadePayPanel
 * switches MainMenuPanel's boon page to BOONACTIVETYPE.MoneyBuyGoldPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CostGoldDailyAwardCellPrefab : MonoBehaviour
{
    #region UI参数
    public UILabel describe;                                 //奖励描述
    public UILabel getBNLb;
    public UILabel scheduleLabel;                           //进度   
    public GameObject haveGetPic;                              //已领取特效
    public GameObject getBN;                                //领取按钮
    public GameObject goBN;
    public List<ShowItemInfo> awardList;                      //附属奖品显示
    #endregion
    /// <summary>
    /// Row stored by UpdateInfo. clickGetBN reads its id and index, so UpdateInfo has to run before
    /// the button is used.
    /// </summary>
    private CostGoldAwardInfo myAwardInfo;
    #region UI操作
    public void UpdateInfo(int dayIndex, CostGoldAwardInfo saleGroup)
    {
        myAwardInfo = saleGroup;
        getBNLb.text = DataTableManager.Instance.GetTxtDataByID(80418); 
        // Text 2006 is formatted with the row's costnum as its first argument.
        describe.text = String.Format(DataTableManager.Instance.GetTxtDataByID(2006),myAwardInfo.costnum);

        //显示配置奖励数据
        if (Player.Instance.PPTL.IsCGDAwardFinish(myAwardInfo.index))
        {
            // When the award is finished and claimed, only the claimed mark shows. When it is
            // finished but unclaimed, the claim button shows with full progress, costnum/costnum.
            if (Player.Instance.PPTL.IsCGDAwardGet(myAwardInfo.index))     
            {
                goBN.SetActive(false);
                haveGetPic.SetActive(true);
                getBN.SetActive(false);               
                scheduleLabel.gameObject.SetActive(false);              
            }
            else
            {
                goBN.SetActive(false);
                haveGetPic.SetActive(false);
                getBN.SetActive(true);
                scheduleLabel.gameObject.SetActive(true);
                scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + myAwardInfo.costnum.ToString() + "/" + myAwardInfo.costnum.ToString();
            }
        }
        else
        {
            // When the award is unfinished, the go button shows and progress comes from
            // costgolddailyawardfinishflag. For example, 200 toward a costnum of 500 reads
            // 200/500.
            goBN.SetActive(true);
            haveGetPic.SetActive(false);
            getBN.SetActive(false);
            scheduleLabel.gameObject.SetActive(true);
            int finishFlag = Player.Instance.PLAYERSAVEINFO.costgolddailyawardfinishflag;
            scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + finishFlag.ToString() + "/" + myAwardInfo.costnum.ToString();
        }

        // The four item and num column pairs are copied into arrays, so reward slot i of awardList
        // pairs with column i.
        int[] items = new int[4] 
        { 
            myAwardInfo.item0,         
            myAwardInfo.item1,
            myAwardInfo.item2,
            myAwardInfo.item3
        };
        int[] nums = new int[4] 
        { 
            myAwardInfo.num0,
            myAwardInfo.num1,
            myAwardInfo.num2,
            myAwardInfo.num3
        };
        for (int i = 0; i < awardList.Count; i++)
        {
            // A slot shows only if it has a column (i < 4) and its item value is not negative.
            // Slots beyond four are always hidden.
            if (i < items.Length && items[i] > -1)
            {
                // Codes 1 to 6 map to currency ids in CommonItemID. Any other non-negative value
                // is passed through as an item id.
                switch (items[i])
                {
                    case 1:
                        awardList[i].Init(CommonItemID.money,nums[i]);
                        break;
                    case 2:
                        awardList[i].Init(CommonItemID.gold,nums[i]);
                        break;
                    case 3:
                        awardList[i].Init(CommonItemID.jjcMoney,nums[i]);
                        break;
                    case 4:
                        awardList[i].Init(CommonItemID.bountyMoney,nums[i]);
                        break;
                    case 5:
                        awardList[i].Init(CommonItemID.lkkitousenPoint, nums[i]);
                        break;
                    case 6:
                        awardList[i].Init(CommonItemID.luckydrawPoint, nums[i]);
                        break;
                    default:
                        awardList[i].Init(items[i], nums[i]);
                        break;
                }
                awardList[i].gameObject.SetActive(true);
            }
            else
            {
                awardList[i].gameObject.SetActive(false);
            }
        }
    }

    public void clickGetBN()
    {
        // A full bag opens the bag-full panel and blocks the claim before any other check runs.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
        }
        else
        {
            // An unfinished award and an already-claimed award each show their own notice. Only a
            // finished, unclaimed award sends the request.
            if (!Player.Instance.PPTL.IsCGDAwardFinish(myAwardInfo.index))
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80531), 0); 
            }
            else if (Player.Instance.PPTL.IsCGDAwardGet(myAwardInfo.index))
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0); 
            }
            else
            {
                CostGoldDailyAwardPanel.instance.RequestGetCGDAward(myAwardInfo.id, myAwardInfo.index);
            }
        }
    }

    /// <summary>
    /// Does nothing when no MainMenuPanel exists.
    /// </summary>
    public void ShowJadePayPanel()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
        }
    }
    #endregion
}
