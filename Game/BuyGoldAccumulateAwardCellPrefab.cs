/*
 * Fills one row of the cumulative gold-purchase reward list and handles the row's buttons. The
 * list panel creates the row and calls UpdateInfo with one table row. UpdateInfo stores that row,
 * shows one of three controls (the claimed picture, the claim button or the go-to-pay button),
 * writes the progress text and fills the reward icons. Later, clickGetBN reads the stored row,
 * checks the player's state again and asks the panel singleton to send the claim request.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 累计购买元宝赠送 里的 每一行
/// </summary>
public class BuyGoldAccumulateAwardCellPrefab : MonoBehaviour
{
    public UILabel describe;                    //描述领取的方式
    public List<ShowItemInfo> awardList;        //物品信息，最多3个
    public UILabel scheduleLabel;               //进度

    public GameObject haveGetPic;               //已经获取到物品的图片 
    public GameObject getBN;                    //获取物品的按钮，此时点击该按钮获取物品
    public GameObject goBN;                     //跳转的按钮，此时点击该按钮直接跳转到充值界面

    public UILabel txtLabel1;
    public UILabel txtLabel2;

    /// <summary>
    /// Set by UpdateInfo and read by clickGetBN, so a row must be filled before its claim button is
    /// used.
    /// </summary>
    private BuyGoldAwardInfo myAwardInfo;
    
    /// <summary>
    /// Only sets the fixed caption texts from the text table; the row's data arrives later through
    /// UpdateInfo.
    /// </summary>
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80418); //"累计"
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80422); //"进度"

    }

    //更新面板信息
    public void UpdateInfo(int dayIndex, BuyGoldAwardInfo saleGroup)
    {
        myAwardInfo = saleGroup;
        // The format text gets the row's costnum as its only argument.
        describe.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81030), myAwardInfo.costnum);  //  "累计元宝赠送"
        //“元宝：{0}”

        if (Player.Instance.PPTL.IsBGAAwardFinish(myAwardInfo.index))
        {
            //领取物品按钮
            if (Player.Instance.PPTL.IsBGAAwardGet(myAwardInfo.index)) //"已领取
            {
                // Finished and already claimed: only the claimed picture stays, and the progress
                // label is hidden.
                goBN.SetActive(false);
                haveGetPic.SetActive(true);
                getBN.SetActive(false);
                scheduleLabel.gameObject.SetActive(false);
            }
            else //没领取 "领取"
            {
                // Finished but not yet claimed: shows the claim button, and progress reads as
                // full, costnum over costnum, e.g. 1000/1000.
                goBN.SetActive(false);
                haveGetPic.SetActive(false);
                getBN.SetActive(true);
                scheduleLabel.gameObject.SetActive(true);
                scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + myAwardInfo.costnum.ToString() + "/" + myAwardInfo.costnum.ToString();
            }
        }
        else
        {
            // Not finished yet: shows the button that opens the payment panel instead of the claim
            // button.
            goBN.SetActive(true);
            haveGetPic.SetActive(false);
            getBN.SetActive(false);
            scheduleLabel.gameObject.SetActive(true);
            // The progress numerator is the player's saved buygoldaccumulateawardfinishflag, so a
            // flag of 300 with costnum 1000 makes the label end in 300/1000.
            int accumulateBuyGold = Player.Instance.PLAYERSAVEINFO.buygoldaccumulateawardfinishflag;
            scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + accumulateBuyGold.ToString() + "/" + myAwardInfo.costnum.ToString();
        }


        // The row holds four reward pairs; entry i of one array goes with entry i of the other.
        int[] tempGetWay = { myAwardInfo.item0, myAwardInfo.item1, myAwardInfo.item2, myAwardInfo.item3 };
        int[] tempGetNumber = { myAwardInfo.num0, myAwardInfo.num1, myAwardInfo.num2, myAwardInfo.num3 };

        for (int i = 0; i < awardList.Count; ++i)
        {
            // A slot is shown only if a pair exists for it and its code is above -1. Slots past
            // the fourth, or with code -1, are hidden. For example, item0=2 and num0=50 shows gold
            // ×50 in slot 0.
            if (i < tempGetWay.Length && tempGetWay[i] > -1)
            {
                // Codes 1 to 6 become the matching CommonItemID currency; any other code, 0
                // included, is passed on as the item id itself.
                switch (tempGetWay[i])
                {
                    case 1:
                        awardList[i].Init(CommonItemID.money, tempGetNumber[i]);    //金币
                        break;
                    case 2:
                        awardList[i].Init(CommonItemID.gold, tempGetNumber[i]);     //元宝
                        break;
                    case 3:
                        awardList[i].Init(CommonItemID.jjcMoney, tempGetNumber[i]);     //斗技币
                        break;
                    case 4:
                        awardList[i].Init(CommonItemID.bountyMoney, tempGetNumber[i]);     //赏金币
                        break;
                    case 5:
                        awardList[i].Init(CommonItemID.lkkitousenPoint, tempGetNumber[i]);     //烈孔武雷积分
                        break;
                    case 6:
                        awardList[i].Init(CommonItemID.luckydrawPoint, tempGetNumber[i]);     //转盘币
                        break;
                    default:
                        awardList[i].Init(tempGetWay[i], tempGetNumber[i]);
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

    /// <summary>
    /// Bound to the claim button. A full bag stops the claim before any other check runs.
    /// </summary>
    public void clickGetBN()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
        }
        else
        {
            // The finish and claimed checks run again here, so a row drawn from older state shows
            // a notice instead of sending a request.
            if (!Player.Instance.PPTL.IsBGAAwardFinish(myAwardInfo.index)) //未通过
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80531), 0); //"累积购物赠送活动还没达到领取条件"
            }
            else if (Player.Instance.PPTL.IsBGAAwardGet(myAwardInfo.index)) //已领取
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0); //"这个物品已经领取过了"

            }
            else
            {
                // The request goes through the panel singleton. The row isn't changed here; the
                // panel redraws every row when the reply arrives.
                BuyGoldAccumulateAwardPanel.instance.RequestGetBGAAward(myAwardInfo.id, myAwardInfo.index);
            }
        }
    }

    //打开仙玉充值界面
    public void ShowJadePayPanel()
    {
        // Without the main menu the button does nothing.
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
        }

    }
}
