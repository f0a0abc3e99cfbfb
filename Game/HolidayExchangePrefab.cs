/*
 * UpdateInfo binds one exchange row: the cost item and amount, up to four rewards, and the uses
 * left from the player's type-2 holiday records. Exchange depends on UpdateInfo having set myData
 * and usedCount. It stops on a full bag or an exhausted limit. With selectMod 0 it asks
 * HolidayWelfarePanel to send the exchange. Otherwise it builds a FlashSaleGroup from the rewards
 * and opens the treasure-shop buy panel.
 */
using UnityEngine;

/// <summary>
/// 假日限时折扣/兑换的一项: 需要的货币、奖励、剩余兑换次数; 点击兑换交给 HolidayWelfarePanel 发送。
/// </summary>
public class HolidayExchangePrefab : MonoBehaviour
{
    public ShowItemInfo needItem;
    public UILabel needNum;
    public ShowItemInfo[] itemList = null;
    public UILabel limit = null;
    private HolidayExchangeAwardDataEx myData;
    private int usedCount;

    public void UpdateInfo(HolidayExchangeAwardDataEx data)
    {
        myData = data;
        // The count of -1 is passed to Init in place of a real amount.
        needItem.Init(FakeItem.GetTrueItemID(data.NeedawardID1), -1);
        needNum.text = "x" + data.NeedawardNum1;

        int[] ids = { data.awardID1, data.awardID2, data.awardID3, data.awardID4 };
        int[] nums = { data.awardNum1, data.awardNum2, data.awardNum3, data.awardNum4 };
        for (int i = 0; i < itemList.Length; i++)
        {
            // Slots past the fourth stay hidden, and an id of -1 marks an empty reward slot.
            itemList[i].gameObject.SetActive(i < ids.Length && ids[i] != -1);
            if (i < ids.Length && ids[i] != -1)
            {
                itemList[i].Init(FakeItem.GetTrueItemID(ids[i]), nums[i]);
            }
        }

        PlayerHolidayInfo info = Player.Instance.PLAYERSAVEINFO.holidayinfo.Find(x => x.type == 2 && x.id == data.id);
        // No matching record means no uses yet.
        usedCount = info != null ? info.getTimes : 0;
        // obtainTime -1 means no limit, and the label is hidden.
        if (data.obtainTime != -1)
        {
            // Shows uses left over the total, so obtainTime 5 with 2 used reads 3/5.
            limit.text = DataTableManager.Instance.GetTxtDataByID(80477) + "：" + (data.obtainTime - usedCount).ToString() + "/" + data.obtainTime.ToString();
            limit.gameObject.SetActive(true);
        }
        else
        {
            limit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 兑换
    /// </summary>
    public void Exchange()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        // With obtainTime 5 and 5 used, the notice shows and nothing is sent.
        if (myData.obtainTime != -1 && usedCount >= myData.obtainTime)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81130), 0);
            return;
        }
        // Mode 0 exchanges directly, and any other mode goes through the buy panel.
        if (myData.selectMod == 0)
        {
            if (HolidayWelfarePanel.instance)
            {
                HolidayWelfarePanel.instance.SendGetHolidayExchangeAwardMsg(myData.id, 0);
            }
        }
        else
        {
            FlashSaleGroup group = new FlashSaleGroup();
            group.id = myData.id;
            int[] ids = { myData.awardID1, myData.awardID2, myData.awardID3, myData.awardID4 };
            int[] nums = { myData.awardNum1, myData.awardNum2, myData.awardNum3, myData.awardNum4 };
            for (int i = 0; i < ids.Length; i++)
            {
                // Only positive reward ids go into the group.
                if (ids[i] > 0)
                {
                    SelectGetItem temp = new SelectGetItem();
                    temp.item = ids[i];
                    temp.num = nums[i];
                    group.itemlist.Add(temp);
                }
            }
            ShowPanel.Inst.ShowTreasureShopBuyPanel(group, 5);
        }
    }
}
