/*
 * Fills one row of the welfare or task list from a HolidayAwardDataEx: up to four reward slots, a
 * button set chosen by claim state and entry type, a remaining-claims label and a progress label
 * read from the player's saved holiday and behavior records. UpdateInfo must run before Get or
 * GoFinish, because both use the id, data and usedCount it stores. Get either sends a direct claim
 * through HolidayWelfarePanel.instance or, for selectable rewards, opens a purchase panel that
 * lists the choices.
 */
using UnityEngine;

public class HolidayWelfarePrefab : MonoBehaviour
{
    public ShowItemInfo[] itemList = null;
    public UILabel text = null;
    public UILabel taskNum = null;  //充值任务的进度
    public UILabel limit = null;
    public UILabel txtLabel;
    public UILabel txtLabe2;
    public UILabel txtLabe3;
    private HolidayAwardDataEx myData;
    private int myID;
    /// <summary>
    /// Set by UpdateInfo from the saved record and checked again by Get against obtainTime.
    /// </summary>
    private int usedCount;
    private int finishCount;
    private string[] behavior = { "singlepay","totalPay","jjc","pvp","jyFB","friendpk","plundercity","mainFB","chaotingBounty","lkkitousenreset","lkkitousen","login", "YunyouReset","rollmoneytree"};
    public GameObject getBN;
    public GameObject goBN;
    public GameObject payBN;
    public GameObject haveGetText;
    public GameObject unfinish;

    void Awake()
    {
        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(81639);
        txtLabe2.text = DataTableManager.Instance.GetTxtDataByID(80469);
        txtLabe3.text = DataTableManager.Instance.GetTxtDataByID(80422);
    }
    /// <summary>
    /// 更新福利界面的显示
    /// </summary>
    /// <param name="data"></param>
    public void UpdateInfo(HolidayAwardDataEx data)
    {
        myData = data;
        myID = data.id;
        text.text = DataTableManager.Instance.GetTxtDataByID(data.des);

        // All slots are hidden first so slots from a previous entry do not stay visible; an award
        // id of -1 leaves its slot hidden, and shown ids go through GetTrueItemID.
        for (int i = 0; i < itemList.Length; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        if (data.awardID1 != -1)
        {
            itemList[0].gameObject.SetActive(true);
            itemList[0].Init(FakeItem.GetTrueItemID(data.awardID1), data.awardNum1);
        }
        if (data.awardID2 != -1)
        {
            itemList[1].gameObject.SetActive(true);
            itemList[1].Init(FakeItem.GetTrueItemID(data.awardID2), data.awardNum2);
        }
        if (data.awardID3 != -1)
        {
            itemList[2].gameObject.SetActive(true);
            itemList[2].Init(FakeItem.GetTrueItemID(data.awardID3), data.awardNum3);
        }
        if (data.awardID4 != -1)
        {
            itemList[3].gameObject.SetActive(true);
            itemList[3].Init(FakeItem.GetTrueItemID(data.awardID4), data.awardNum4);
        }

        #region  按钮显示文字设置
        // Received:
        if (myData.state == 2)
        {
            goBN.SetActive(false);
            getBN.SetActive(false);
            payBN.SetActive(false);
            unfinish.SetActive(false);
            haveGetText.SetActive(true);
        }
        else if (myData.state == 1)
        {

            // In state 1, type 1 entries with AwardType 1 or 2 show the pay button and other award
            // types show the unfinish marker; type 2 entries show the go button.
            if (data.type == 1)
            {
                if (data.AwardType == 1 || data.AwardType == 2)//单笔充值和累积充值
                {
                    payBN.SetActive(true);
                    goBN.SetActive(false);
                    unfinish.SetActive(false);
                }
                else
                {
                    payBN.SetActive(false);
                    goBN.SetActive(false);
                    unfinish.SetActive(true);
                }
            }
            else if (data.type == 2)
            {
                goBN.SetActive(true);
                payBN.SetActive(false);
                unfinish.SetActive(false);
            }

            getBN.SetActive(false);
            haveGetText.SetActive(false);
        }
        else
        {
            // Any state other than 1 or 2 shows the claim button.
            getBN.SetActive(true);
            goBN.SetActive(false);
            unfinish.SetActive(false);
            payBN.SetActive(false);
            haveGetText.SetActive(false);
        }
        #endregion

        // Claims are counted from the saved type-1 record with this id; without a record the count
        // is zero.
        PlayerHolidayInfo info = Player.Instance.PLAYERSAVEINFO.holidayinfo.Find(x => x.type == 1 && x.id == myData.id);
        if (info != null && info.id == myData.id)
        {
            usedCount = info.getTimes;
        }
        else
        {
            usedCount = 0;
        }

        if (data.obtainTime != -1 && data.type!=2)
        {
            // Remaining claims are obtainTime minus usedCount, so 3 allowed with 1 used shows 2/3;
            // the label is hidden for -1 and for type 2 entries.
            limit.text = DataTableManager.Instance.GetTxtDataByID(80477) + "：" + (data.obtainTime - usedCount).ToString() + "/" + data.obtainTime.ToString();
            limit.gameObject.SetActive(true);
        }
        else
        {
            limit.gameObject.SetActive(false);
        }

        //所需达成次数显示判断
        string behaviorName = "holiday" + behavior[data.AwardType - 1] + Player.Instance.PPTL.actholidayid.ToString();
        // The progress key is "holiday" + behavior[AwardType - 1] + active holiday id, so
        // AwardType 1 reads behavior[0]; finishCount ends as the last value in the record's
        // content, or 0 when there is no record.
        PlayerDateBehavior pdb = Player.Instance.PLAYERSAVEINFO.datebehaviorList.Find(x => x.behaviorName == behaviorName);
        if (pdb != null)
        {
            foreach (int values in pdb.content)
            {
                finishCount = values;
            }
        }
        else
        {
            finishCount = 0;
        }

        if (data.necessaryNum != -1 && (data.type == 2 || data.AwardType == 2))//需要进度显示的才进行设置
        {
            // Progress is capped at the target, so 12 done with necessaryNum 10 shows (10/10).
            if (finishCount >= data.necessaryNum)
            {
                finishCount = data.necessaryNum;
            }
            taskNum.text = "(" + finishCount + "/" + data.necessaryNum + ")";
            taskNum.gameObject.SetActive(true);
        }
        else
        {
            taskNum.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 去完成
    /// </summary>
    public void GoFinish()
    {
        //切换界面
        HolidayAwardData hd = DataTableManager.Instance.GetHolidayAwardDataByID(myID);
        if (hd != null)
        {
            // The configured finishPanel number is cast to PANELTYPE and opened through the main
            // menu.
            PANELTYPE pt = (PANELTYPE)hd.finishPanel;
            MainMenuPanel.Instance.OpenPanel(pt);
        }
    }
    /// <summary>
    /// 领取
    /// </summary>
    public void Get()
    {
        // The claim stops when the bag is full or the claim limit is reached; each case shows its
        // own panel or notice.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        if (myData.obtainTime != -1 && usedCount >= myData.obtainTime)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81130),0);
            return;
        }
        // seleteMod 0 claims slot 0, which SendGetBehaviorAwardMsg turns into awardID1.
        if (myData.seleteMod == 0)
        {
            if(HolidayWelfarePanel.instance)
            {
                HolidayWelfarePanel.instance.SendGetBehaviorAwardMsg(myData.id,0);
            }
        }
        else
        {
            FlashSaleGroup freeGetGroup = new FlashSaleGroup();
            freeGetGroup.id = myData.id;
            int[] itemList = new int[] { myData.awardID1, myData.awardID2, myData.awardID3, myData.awardID4 };
            int[] numList = new int[] { myData.awardNum1, myData.awardNum2, myData.awardNum3, myData.awardNum4 };
            for (int i = 0; i < itemList.Length; i++)
            {
                // Only positive award ids become choices, so -1 slots are left out; the group is
                // then opened in the treasure shop buy panel with mode 4.
                if (itemList[i] > 0)
                {
                    SelectGetItem temp = new SelectGetItem();
                    temp.item = itemList[i];
                    temp.num = numList[i];
                    freeGetGroup.itemlist.Add(temp);
                }
            }

            ShowPanel.Inst.ShowTreasureShopBuyPanel(freeGetGroup, 4);
        }
    }
}
