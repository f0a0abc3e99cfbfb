/*
 * One shop row. UpdateInfo fills the icon, name, count, description, cost and remaining daily
 * exchanges for an item or card, and marks the row with a hint when it relates to a hero the
 * player has equipped. Exchange checks bag space, daily limit and points before opening the
 * confirmation panel, and UpdateLeftNum refreshes the remainder after the server replies.
 * IsSameItem lets the panel find the row by exchange entry ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaExchangePrefab : MonoBehaviour
{
    public UISprite icon;
    public UISprite iconBK;
    public UISprite iconBg;
    public UISprite scrap;
    public UISprite salebg;
    public UILabel num;
    public UILabel itemName;
    public UILabel tip;
    public UILabel leftTime;
    public UILabel cost;
    /// <summary>
    /// Hint markers, of which at least four are expected; UpdateInfo turns them all off, then turns
    /// on at most one of the first three.
    /// </summary>
    public GameObject[] wandershopTips;

    private BaseItemDate myItem;
    private int costNum;
    private int itemIndex;
    /// <summary>
    /// An exchangeMax of zero or below means there is no daily limit; leftNum only matters when
    /// exchangeMax is positive.
    /// </summary>
    private int exchangeMax;
    private int leftNum;
    private int itemnum;
    private UIDragScrollView dragScrollView;

    #region unity

    void Awake()
    {
        dragScrollView = GetComponent<UIDragScrollView>();
    }

    #endregion

    #region function

    public void UpdateInfo(BaseItemDate item, int costI, int index, UIScrollView itemView, int itemNum, int maxNum)
    {
        myItem = item;
        costNum = costI;
        itemIndex = index;
        exchangeMax = maxNum;
        itemnum = itemNum;
        // The row passes drags to the shared scroll view, so the list can be scrolled by dragging
        // its rows.
        dragScrollView.scrollView = itemView;

        for (int i = 0; i < 4; i++)
        {
            wandershopTips[i].SetActive(false);
        }

        if (myItem == null)
        {
            return;
        }

        List<Card> summonHeroList = new List<Card>();
        // Slots 6 to 9 of EquipItems are read as Cards; each non-null one is flagged isEquip on
        // the player's own Card object and collected for the hints.
        for (int i = 6; i < 10; i++)
        {
            Card tempcard = Player.Instance.EquipItems[i] as Card;
            if (tempcard == null)
            {
                continue;
            }

            tempcard.isEquip = true;
            summonHeroList.Add(tempcard);
        }

        staticFun.UpdateItemIconInfo(itemName, iconBK, icon, iconBg, myItem);

        if (myItem.itemType == ITEMTYPE.CARDSCRAP
            || myItem.itemType == ITEMTYPE.EQUIPSCRAP)
        {
            scrap.enabled = true;
            staticFun.UpdateItemScrapIcon(scrap, myItem.star);
        }
        else
        {
            scrap.enabled = false;
        }

        if (myItem != null)
        {
            // Hints are tried in order, each only if the earlier ones stayed off: 0 when the item
            // is the scrap of an equipped hero, 1 when it is linked to one through
            // superskillcardid in either direction, and 2 when it is the scrap of one of that
            // hero's partner cards.
            if ((myItem.itemType == ITEMTYPE.CARDSCRAP)
               || myItem.itemType == ITEMTYPE.EQUIPSCRAP
               || myItem.itemType == ITEMTYPE.DEAL_CARDSCRAP)
            {
                for (int i = 0; i < summonHeroList.Count; i++)
                {
                    if (myItem.id == DataTableManager.Instance.FindCardScrapID(summonHeroList[i].ID))
                    {
                        wandershopTips[0].SetActive(true);
                        break;
                    }
                    else
                    {
                        wandershopTips[0].SetActive(false);
                    }
                }

                if (!wandershopTips[0].activeSelf)
                {
                    for (int i = 0; i < summonHeroList.Count; i++)
                    {
                        // The first test reads the item's icon as a card ID and compares that
                        // card's superskillcardid with the hero; the second compares the item with
                        // the scrap of the hero's superskillcardid.
                        if (DataTableManager.Instance.GetCardDataByID(myItem.icon) != null && summonHeroList[i].ID == DataTableManager.Instance.GetCardDataByID(myItem.icon).superskillcardid)
                        {
                            wandershopTips[1].SetActive(true);
                            break;
                        }
                        if (DataTableManager.Instance.GetCardDataByID(summonHeroList[i].ID) != null && myItem.id == DataTableManager.Instance.FindCardScrapID(DataTableManager.Instance.GetCardDataByID(summonHeroList[i].ID).superskillcardid))
                        {
                            wandershopTips[1].SetActive(true);
                            break;
                        }
                    }
                }

                if (!wandershopTips[0].activeSelf && !wandershopTips[1].activeSelf)
                {
                    bool has = false;
                    for (int i = 0; i < summonHeroList.Count; i++)
                    {
                        for (int j = 0; j < summonHeroList[i].patrner.Length; j++)
                        {
                            if (myItem.id == DataTableManager.Instance.FindCardScrapID(summonHeroList[i].patrner[j].cardid))
                            {
                                wandershopTips[2].SetActive(true);
                                has = true;
                                break;
                            }
                        }

                        if (has)
                        {
                            break;
                        }
                    }
                }
            }
        }

        if (salebg != null)
        {
            // Relies on enum order: every type from FOODSCRAP through GODMATERIAL gets a
            // star-based sale background.
            if (item != null && item.itemType >= ITEMTYPE.FOODSCRAP && item.itemType <= ITEMTYPE.GODMATERIAL)
            {
                salebg.enabled = true;
                staticFun.UpdateItemSaleBg(salebg, item.star);
            }
            else
            {
                salebg.enabled = false;
            }
        }

        // The count label appears only for bundles above one, e.g. "x5".
        if (1 >= itemNum)
        {
            num.gameObject.SetActive(false);
        }
        else
        {
            num.gameObject.SetActive(true);
            num.text = "x" + itemNum.ToString();
        }

        if (myItem is ItemData)
        {
            tip.text = DataTableManager.Instance.GetTxtDataByID(((ItemData)myItem).description);
        }
        else if (myItem is CardData)
        {
            tip.text = DataTableManager.Instance.GetTxtDataByID(((CardData)myItem).dpInTips);
        }

        // The remainder is the daily maximum minus what GetDailyLimitContent2 reports as already
        // exchanged for this entry; e.g. 5 minus 2 leaves 3.
        if (exchangeMax > 0)
        {
            //获取已兑换次数
            if (Player.Instance != null)
            {
                int hasExchangeNum = Player.Instance.GetDailyLimitContent2("jjcExchange", itemIndex);
                leftNum = exchangeMax - hasExchangeNum;
            }
            leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80880), leftNum);
        }
        else
        {
            leftTime.text = string.Empty;
        }

        cost.text = costNum.ToString();
    }

    /// <summary>
    /// nowNum is the total already exchanged, not the remainder.
    /// </summary>
    public void UpdateLeftNum(int nowNum)
    {
        if (exchangeMax > 0)
        {
            //获取已兑换次数
            if (Player.Instance != null)
            {
                leftNum = exchangeMax - nowNum;
            }
            leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80880), leftNum);
        }
        else
        {
            leftTime.text = string.Empty;
        }
    }

    public void Exchange()
    {
        if (Player.Instance.BagFull())
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowBagFullPanel();
            }
            return;
        }

        if (Player.Instance)
        {
            // Checks run in order: full bag, no exchanges left today, then too few points; the
            // confirmation opens only when all of them pass.
            if (exchangeMax > 0 && leftNum < 1)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886), 0);
                return;
            }

            if (Player.Instance.JjcPoint < costNum)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80879), 0);
            }
            else
            {
                // needNum is the most the player can buy: points divided by cost, capped by the
                // remainder when there is a limit. For example, 1000 points at a cost of 300 give
                // 3, cut to 2 if only 2 remain.
                int needNum = Player.Instance.JjcPoint / costNum;
                if (exchangeMax > 0 && leftNum < needNum)
                {
                    needNum = leftNum;
                }
                ShowPanel.Inst.ShowExchangeMakeSurePanel(9, myItem.id, costNum, itemnum, -1, DataTableManager.Instance.GetTxtDataByID(myItem.name), itemIndex, myItem.id, needNum);
            }
        }
    }

    public void ShowItemTips()
    { 
        if(myItem != null)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myItem.id, false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Compared with reply.itemindex so the panel can update the right row.
    /// </summary>
    public bool IsSameItem(int index)
    {
        return itemIndex == index;
    }

    public void HidePanel()
    {
        TipsPanel.Instance.Hide();
    }

    #endregion
}
