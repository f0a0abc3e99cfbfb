/*
 * One row of the looping sign-in list. UpdateInfo, called by LoopSignPanel, stores the day number
 * and its reward group, picks one of three states from the player's signed and claimed day counts,
 * and fills the reward icons. clickGetBN checks the same counts again. It then either asks
 * LoopSignPanel to claim or opens the treasure shop buy panel for groups with several items.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoopSignCellPrefab : MonoBehaviour
{
    public UILabel describe;                        //掉落奖励描述
    public List<ShowItemInfo> awardList;            //每天掉落道具         一组4个 
    public UILabel scheduleLabel;                   //领取进度（显示“领取：时间”  时间格式为1/25）

    //根据领取状态 显示不同按钮图片     （+完成方式和点击处理）   （(1.未完成 没有领取按钮 2.可领取状态 显示领取按钮 3.已领取状态 显示已领取图片))        

    public GameObject unFinishPic;
    public GameObject haveGetPic;
    public GameObject getBN;
    public UILabel labelText1;                         //按钮文字

    /// <summary>
    /// Set only by UpdateInfo; clickGetBN reads this and mySaleGroup, so a row must be filled
    /// before it is clicked.
    /// </summary>
    private int myDayIndex;
    private FlashSaleGroup mySaleGroup;

    void Start()
    {
        labelText1.text = DataTableManager.Instance.GetTxtDataByID(80418); 
    }

    public void UpdateInfo(int dayIndex, FlashSaleGroup saleGroup)
    {
        myDayIndex = dayIndex;
        mySaleGroup = saleGroup;

        describe.text = DataTableManager.Instance.GetTxtDataByID(80417) + myDayIndex.ToString() + DataTableManager.Instance.GetTxtDataByID(81141);
        // Fewer signed days than this day means unfinished; claimed days at or above it means
        // already claimed; anything else is claimable.
        if (Player.Instance.PLAYERSAVEINFO.loopsigndays >= myDayIndex)  //如果登录天数不小于领取奖励需要的天数 
        {
            if (Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays >= myDayIndex)  
            {
                unFinishPic.SetActive(false);
                haveGetPic.SetActive(true);
                getBN.SetActive(false);
                scheduleLabel.gameObject.SetActive(false);
            }
            else
            {
                unFinishPic.SetActive(false);
                haveGetPic.SetActive(false);
                getBN.SetActive(true);
                scheduleLabel.gameObject.SetActive(true);
                // Progress shows the day over itself, e.g. day 3 gives "3/3", since this branch is
                // reached only once the day is signed.
                scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + myDayIndex.ToString() + "/" + myDayIndex.ToString(); ;             //显示领取：时间
            }
        }
        else
        {
            unFinishPic.SetActive(true);
            haveGetPic.SetActive(false);
            getBN.SetActive(false);
            scheduleLabel.gameObject.SetActive(false);
        }
        for (int i = 0; i < awardList.Count; i++)
        {
            if (i<saleGroup.itemlist.Count)
            {
                // Codes 1 to 6 map to currency item IDs; any other value is passed through
                // directly as an item ID.
                switch (saleGroup.itemlist[i].item)
                {
                    case 1:     awardList[i].Init(CommonItemID.money, saleGroup.itemlist[i].num);
                        break;
                    case 2:     awardList[i].Init(CommonItemID.gold, saleGroup.itemlist[i].num);
                        break;
                    case 3:     awardList[i].Init(CommonItemID.jjcMoney, saleGroup.itemlist[i].num);
                        break;
                    case 4:     awardList[i].Init(CommonItemID.bountyMoney, saleGroup.itemlist[i].num);
                        break;
                    case 5:     awardList[i].Init(CommonItemID.lkkitousenPoint, saleGroup.itemlist[i].num);
                        break;
                    case 6:     awardList[i].Init(CommonItemID.luckydrawPoint, saleGroup.itemlist[i].num);
                        break;
                    default:    awardList[i].Init(saleGroup.itemlist[i].item, saleGroup.itemlist[i].num); 
                        break;
                }
                awardList[i].gameObject.SetActive(true);
            }
            else
            {
                // Icons past the group's item count are hidden; a group with more items than
                // awardList shows only the first awardList.Count of them.
                awardList[i].gameObject.SetActive(false);
            }

        }
    }

    public void clickGetBN()
    {
        if (Player.Instance.BagFull())        //背包已满
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        if (Player.Instance.PLAYERSAVEINFO.loopsigndays < myDayIndex) 
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80531));               //签到天数未达到
            return;
        }

        // Claims must go in order: with 2 days claimed, day 3 passes this check and day 4 gets
        // notice 81353.
        if ((Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays + 1) < myDayIndex)                 //需要先领取前面的天数奖励
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81353));
        }
        else if (Player.Instance.PLAYERSAVEINFO.loopsigngetawarddays >= myDayIndex)               //该天奖励已领取
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532));
        }
        else                                                                                       //给服务器发消息领奖
        {
            // A single-item group is claimed at once with item index 0; other groups open the buy
            // panel with the group and 1.
            if (mySaleGroup.itemlist.Count == 1)
            {
                LoopSignPanel.Instance.RequestGetLoopSignAward(mySaleGroup.id, 0);
            }
            else
            {
                ShowPanel.Inst.ShowTreasureShopBuyPanel(mySaleGroup, 1);
            }
        }
    }
}
