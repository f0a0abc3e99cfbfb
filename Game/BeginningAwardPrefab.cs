/*
 * Shows one award group row inside the beginner reward panel. The panel calls ShowPrefab with the
 * reached day, the selected day and the day info; the row loads the group from the data table and
 * fills the item icons. UpdatePrefab then turns the group's condition into colored progress text
 * and chooses which of the get, claimed and missed markers to show. Most conditions compare values
 * stored in the day-0 info against the group's limit, while type 1 checks the selected day's own
 * online value. GetAward either sends a direct claim through the panel or opens a selection panel
 * with the group's items.
 */
using UnityEngine;

public class BeginningAwardPrefab : MonoBehaviour
{
    public UIDragScrollView dragScrollView;

    public UILabel groupTip;

    /// <summary>
    /// Item icon slots; a slot is hidden when the group has no item for it.
    /// </summary>
    public ShowItemInfo[] showItems;

    public GameObject getButton;
    public UILabel getLabel;
    public GameObject haveGet;
    public GameObject cantGet;

    /// <summary>
    /// Context stored by ShowPrefab and read again by UpdatePrefab and GetAward.
    /// </summary>
    private int nowDay = 0;
    private int selectDay = 0;

    private BeginningDaysInfo daysInfo;
    private BeginningDaysInfo day0Info;
    private BeginningAwardGroup awardGroup;

    void Awake()
    {
        // The get button caption is set once, since nothing else changes it.
        getLabel.text = DataTableManager.Instance.GetTxtDataByID(80418);
    }

    /// <summary>
    /// NGUI color tags: label text like [FF8200]5[-] shows 5 in that color, and [-] restores the
    /// previous color.
    /// </summary>
    private string textColor = "[BBEFFC]";
    private string unFinishColor = "[FF8200]";
    private string finishColor = "[00FF21]";

    public void HidePrefab()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// awardGroup is null when the data table has no group for groupID. The row is then made
    /// visible without refilling its items or condition text, and UpdatePrefab is skipped.
    /// </summary>
    public void ShowPrefab(int now, int select, BeginningDaysInfo info, int groupID)
    {
        nowDay = now;
        selectDay = select;
        daysInfo = info;
        day0Info = Player.Instance.GetBeginningDaysInfo(0);
        awardGroup = DataTableManager.Instance.GetBeginningAwardGroup(groupID);
        if (awardGroup != null)
        {
            for (int i = 0; i < showItems.Length; i++)
            {
                // A negative item id marks an empty slot.
                if (awardGroup.GetItemID(i) < 0)
                {
                    showItems[i].gameObject.SetActive(false);
                }
                else
                {
                    showItems[i].gameObject.SetActive(true);
                    // Ids 1 to 4 are mapped to the common item ids for money, gold and the two
                    // point types; any other id is passed through as an item id.
                    switch (awardGroup.GetItemID(i))
                    {
                        case 1:
                            showItems[i].Init(CommonItemID.money, awardGroup.GetItemNum(i));
                            break;
                        case 2:
                            showItems[i].Init(CommonItemID.gold, awardGroup.GetItemNum(i));
                            break;
                        case 3:
                            showItems[i].Init(CommonItemID.luckydrawPoint, awardGroup.GetItemNum(i));
                            break;
                        case 4:
                            showItems[i].Init(CommonItemID.lkkitousenPoint, awardGroup.GetItemNum(i));
                            break;
                        default:
                            showItems[i].Init(awardGroup.GetItemID(i), awardGroup.GetItemNum(i));
                            break;
                    }
                }
            }            
            UpdatePrefab();
        }                
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Every case follows one pattern: a base text, then a progress part whose current value is
    /// orange while short of the limit. Once the limit is reached the whole part is green and check
    /// is set. Unknown types leave the text empty and check at 0.
    /// </summary>
    public void UpdatePrefab()
    {
        int check = 0;  // 是否可领取
        string tips = string.Empty; // 达到条件上叠加字符串

        switch (awardGroup.awardType)
        {
            case 1:
                tips = textColor + DataTableManager.Instance.GetTxtDataByID(80941);                
                // Type 1 reads the selected day's info rather than day 0 and shows no progress
                // count.
                if (daysInfo.online > 0)
                {
                    check = 1;
                }
                break;
            case 2:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80942), awardGroup.awardLimit) + "（";                
                if (day0Info.chargeMoney < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.chargeMoney + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.chargeMoney + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }                
                break;
            case 3:
                // The scene limit is split into a chapter and an index within it. With limit 70
                // and chapterType 2, index is 70 - 64 = 6, shown under chapter 3.
                SceneData sceneData = DataTableManager.Instance.GetSceneDataByID(awardGroup.awardLimit);
                int index = awardGroup.awardLimit - 32 * sceneData.chapterType;
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80943), staticFun.PostNum(sceneData.chapterType + 1), staticFun.PostNum(index)) + "（";                
                if (day0Info.passScene < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.passScene + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.passScene + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }
                break;
            case 4:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80944), awardGroup.awardLimit) + "（";
                if (day0Info.playerLevel < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.playerLevel + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.playerLevel + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }                
                break;
            case 5:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80945), awardGroup.awardLimit) + "（";
                if (day0Info.equipLevel < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.equipLevel + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.equipLevel + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }
                break;
            case 6:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80946), awardGroup.awardLimit) + "（";
                if (day0Info.passLkk < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.passLkk + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.passLkk + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }
                break;
            case 7:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80947), awardGroup.awardLimit) + "（";
                if (day0Info.equipAdvLevel < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.equipAdvLevel + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.equipAdvLevel + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }
                break;
            case 8:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80948), awardGroup.awardLimit) + "（";
                if (day0Info.equipAdvMax < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.equipAdvMax + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.equipAdvMax + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }
                break;
            case 9:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80949), awardGroup.awardLimit) + "（";
                // The rank is met at or below the limit, so progress is shown as 0/1 or 1/1
                // instead of the rank value.
                if (day0Info.jjcRank > awardGroup.awardLimit)
                {
                    tips += unFinishColor + "0[-]" + finishColor + "/1[-]）";
                }
                else
                {
                    tips += finishColor + "1/1[-]）";
                    check = 1;
                }
                break;
            case 10:
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80950), awardGroup.awardLimit) + "（";
                if (day0Info.shopRefresh < awardGroup.awardLimit)
                {
                    tips += unFinishColor + day0Info.shopRefresh + "[-]" + finishColor + "/" + awardGroup.awardLimit + "[-]）";
                }
                else
                {
                    tips += finishColor + day0Info.shopRefresh + "/" + awardGroup.awardLimit + "[-]）";
                    check = 1;
                }
                break;
            case 11:
                // Campaign progress is shown with 19999 subtracted from both sides, so
                // passCampaign 20003 against limit 20005 reads 4/6.
                CampaignSceneData campaignSceneData = DataTableManager.Instance.GetCampaignSceneData(awardGroup.awardLimit);
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80951), DataTableManager.Instance.GetTxtDataByID(campaignSceneData.postName)) + "（";
                if (day0Info.passCampaign < awardGroup.awardLimit)
                {
                    tips += unFinishColor + (day0Info.passCampaign - 19999) + "[-]" + finishColor + "/" + (awardGroup.awardLimit - 19999) + "[-]）";
                }
                else
                {
                    tips += finishColor + (day0Info.passCampaign - 19999) + "/" + (awardGroup.awardLimit - 19999) + "[-]）";
                    check = 1;
                }                
                break;
            case 12:
                string needBP = string.Empty;
                // Values of 1,000,000 or more are shown in units of 10,000 with a suffix text,
                // using integer division: 2,350,000 becomes 235 plus the suffix.
                if (awardGroup.awardLimit >= 1000000)
                {
                    needBP = (awardGroup.awardLimit / 10000) + DataTableManager.Instance.GetTxtDataByID(80224);
                }
                else
                {
                    needBP = awardGroup.awardLimit.ToString();
                }
                string havePB = string.Empty;
                if (day0Info.playerBP >= 1000000)
                {
                    havePB = (day0Info.playerBP / 10000) + DataTableManager.Instance.GetTxtDataByID(80224);
                }
                else
                {
                    havePB = day0Info.playerBP.ToString();
                }
                tips = textColor + string.Format(DataTableManager.Instance.GetTxtDataByID(80952), needBP) + "（";
                if (day0Info.playerBP < awardGroup.awardLimit)
                {
                    tips += unFinishColor + havePB + "[-]" + finishColor + "/" + needBP + "[-]）";
                }
                else
                {
                    tips += finishColor + havePB + "/" + needBP + "[-]）";
                    check = 1;
                }
                break;
            default:
                break;
        }

        groupTip.text = tips;   //设置条件文字

        // Claimed takes priority over met, so a claimed group never shows the get button. When
        // unmet, the cant-get marker appears only for days before nowDay, and the current day
        // shows no marker.
        if (Player.Instance.HaveGetBeginningAward(awardGroup.id))
        {
            getButton.SetActive(false);
            haveGet.SetActive(true);
            cantGet.SetActive(false);
        }
        else if (check == 1)
        {
            getButton.SetActive(true);
            haveGet.SetActive(false);
            cantGet.SetActive(false);
        }
        else if (nowDay > selectDay)
        {
            getButton.SetActive(false);
            haveGet.SetActive(false);
            cantGet.SetActive(true);
        }
        else
        {
            getButton.SetActive(false);
            haveGet.SetActive(false);
            cantGet.SetActive(false);
        }
    }

    /// <summary>
    /// Called from the get button. A full bag blocks the claim and opens the bag-full panel
    /// instead.
    /// </summary>
    public void GetAward()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
        }
        else
        {
            // gettype 0 claims the group directly with option index 0 through the panel instance.
            if (awardGroup.gettype == 0)
            {
                if (BeginningAwardPanel.instance && awardGroup != null)
                {
                    BeginningAwardPanel.instance.GetAward(awardGroup.id,0);
                }
            }
            else
            {
                // Other types collect the group's four item and count pairs, keep only ids above
                // zero, and open the selection panel with them.
                FlashSaleGroup flashgroup = new FlashSaleGroup();
                flashgroup.id = awardGroup.id;
                int[] items = new int[4] { awardGroup.item0, awardGroup.item1, awardGroup.item2, awardGroup.item3 };
                int[] nums = new int[4] { awardGroup.num0, awardGroup.num1, awardGroup.num2, awardGroup.num3 };
                for (int i = 0; i < 4; i++)
                {
                    if (items[i] > 0)
                    {
                        SelectGetItem item = new SelectGetItem();
                        item.item = items[i];
                        item.num = nums[i];
                        flashgroup.itemlist.Add(item);
                    }
                }
                ShowPanel.Inst.ShowTreasureShopBuyPanel(flashgroup, 2);
            }
        }
    }
}
