/*
 * Fills one wander shop goods cell and handles a buy click on it. UpdateInfo looks the goods id up
 * in the shop table and reads it from the card table or the item table. It then fills the icon,
 * count, currency icon and bought state, and lights at most one of four tip markers. The tip comes
 * from comparing the goods with the cards in player equip slots 6 to 9, their superskillcardid
 * links and their partners. BuyGoods checks bag space and the balance for the goods' moneytype,
 * then opens a confirm panel or sends the request through WanderShopPanel. PlayEffect uses the
 * star saved by UpdateInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class WanderShopCellPrefab : MonoBehaviour 
{
    public UISprite itemBacks;
    public UISprite itemIcons;
    public UISprite itemBg;
    public UISprite scrap;
    public UISprite salebg;
    public UILabel itemNum;
    public UILabel itemName;
    public GameObject coinGold;
    public GameObject coinCoin;
    public GameObject coinMoney;
    public UILabel costNum;
    public GameObject buyBN;
    public GameObject haveBuyBN;
    public GameObject[] Effect;
    public GameObject[] wandershopTips;
    public UILabel txtLabel1;


    /// <summary>
    /// Frame sprite per star, indexed by star minus 1, with stars of 0 or below clamped to index 0.
    /// For example, star 3 gives index 2; the eight entries cover stars 1 to 8.
    /// </summary>
    static string[] scrapName = { "Scrap_Bai", "Scrap_Bai", "Scrap_Lv", "Scrap_Lan", "Scrap_Zi", "Scrap_Cheng", "Scrap_Fen", "Scrap_Jin" };
    private int myID;
    private WanderShop goodsInfo;
    /// <summary>
    /// UpdateInfo sets at most one of myItem and myCard for PlayEffect to read; both keep their
    /// earlier values when the goods id is not found.
    /// </summary>
    private BaseData myItem;
    private BaseData myCard;

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80486);
    }

    /// <summary>
    /// Requires at least four entries in wandershopTips. All four are cleared first, and the
    /// branches below light at most one of them.
    /// </summary>
    public void UpdateInfo(int id,int haveBuy)//根据商品id来自动生成商品列表
    {
        for (int i = 0; i < 4; i++)
        {
            wandershopTips[i].SetActive(false);
        }
        List<Card> hasCardList = new List<Card>();
        // Collects the Card objects in equip slots 6, 7, 8 and 9, skipping empty slots or slots
        // holding something else, and marks each one as equipped.
        for (int i = 6; i < 10; ++i)
        {
            Card card = Player.Instance.EquipItems[i] as Card;
            if (card == null)
            {
                continue;
            }
            card.isEquip = true;
            hasCardList.Add(card);
        }
        
        myID = id;
        goodsInfo = DataTableManager.Instance.GetWanderShopDataByID(myID);
        // An unknown goods id leaves the cell unchanged apart from the cleared tips.
        if (goodsInfo == null)
            return;
        scrap.gameObject.SetActive(false);
        salebg.enabled = false;
        ItemData itemData = null;
        CardData cardData = null;

        // An item id whose ten-thousands part is 2 is read from the card table. For example, 20015
        // / 10000 = 2 by integer division. Every other id is read from the item table.
        if (goodsInfo.itemid / 10000 == 2)
        {
            cardData = DataTableManager.Instance.GetCardDataByID(goodsInfo.itemid);
            myCard = cardData;
            myItem = null;
        }
        else
        {
            itemData = DataTableManager.Instance.GetItemDataByID(goodsInfo.itemid);
            myItem = itemData;
            myCard = null;
        }

        if (null != itemData)
        {
            // For scrap item types, tip 0 is lit when this item id equals the scrap id that
            // FindCardScrapID returns for an equipped card.
            if (itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP || itemData.itemType == ITEMTYPE.DEAL_CARDSCRAP)
            {
                scrap.spriteName = scrapName[itemData.star <= 0 ? 0 : (itemData.star - 1)];
                scrap.gameObject.SetActive(true);

                for (int i = 0; i < hasCardList.Count; i++)
                {
                    if(itemData.id==DataTableManager.Instance.FindCardScrapID(hasCardList[i].ID))
                    {
                        wandershopTips[0].SetActive(true);
                        break;
                    }
                    else
                    {
                        wandershopTips[0].SetActive(false);
                    }
                }

                // Tip 1 is lit in two cases. One: the card found by this item's icon field has an
                // equipped card as its superskillcardid. Two: an equipped card's superskillcardid
                // maps to this scrap.
                if(!wandershopTips[0].activeSelf)
                {
                    for (int i = 0; i < hasCardList.Count; i++)
                    {
                        CardData curCardData = DataTableManager.Instance.GetCardDataByID(itemData.icon);
                        if (curCardData != null && hasCardList[i].ID == curCardData.superskillcardid)
                        {
                            wandershopTips[1].SetActive(true);
                            break;
                        }
                        else
                        {
                            CardData temCardData = DataTableManager.Instance.GetCardDataByID(hasCardList[i].ID);
                            if (temCardData != null && itemData.id == DataTableManager.Instance.FindCardScrapID(temCardData.superskillcardid))
                            {
                                wandershopTips[1].SetActive(true);
                                break;
                            }
                        }
                    }
                }
                
                // Tip 2 is lit when the scrap belongs to any partner of an equipped card; isShow
                // breaks out of both loops on the first match.
                if (!wandershopTips[0].activeSelf && !wandershopTips[1].activeSelf)
                {
                    bool isShow = false;
                    for (int i = 0; i < hasCardList.Count; i++)
                    {
                        for (int j = 0; j < hasCardList[i].patrner.Length; j++)
                        {
                            if (itemData.id == DataTableManager.Instance.FindCardScrapID(hasCardList[i].patrner[j].cardid))
                            {
                                wandershopTips[2].SetActive(true);
                                isShow = true;
                                break;
                            }
                        }
                        if (isShow)
                            break;
                    }
                }
            }
            else
            {
                // Non-scrap items get tip 3 only when priced in moneytype 1. No earlier tip can be
                // lit for them, so the other checks always pass.
                if (goodsInfo.moneytype == 1 && !wandershopTips[0].activeSelf && !wandershopTips[1].activeSelf && !wandershopTips[2].activeSelf)
                {
                    wandershopTips[3].SetActive(true);
                }
            }
            if (null != salebg)
            {
                // Item types from SBOX through RBOX in the enum get a sale background styled by
                // star.
                if (null != itemData && itemData.itemType >= ITEMTYPE.SBOX && itemData.itemType <= ITEMTYPE.RBOX)
                {
                    salebg.enabled = true;
                    staticFun.UpdateItemSaleBg(salebg, itemData.star);
                }
                else
                {
                    salebg.enabled = false;
                }
            }
            staticFun.UpdateItemIconInfo(itemName, itemBacks, itemIcons, itemBg, itemData);
            
        }
        else if (null != cardData)
        {
            // For cards the scrap frame is named but kept hidden. bHasCard means this card is
            // equipped. bWillEvoute means an equipped card is this card's superskillcardid, or has
            // this card as its own. bFitPoint means this card is a partner of an equipped card. A
            // card always gets one tip, in priority order has, evolve, partner, otherwise tip 3.
            scrap.spriteName = scrapName[cardData.star <= 0 ? 0 : (cardData.star - 1)];
            scrap.gameObject.SetActive(false);
            bool bHasCard = false;
            bool bWillEvoute = false;
            bool bFitPoint = false;
            for (int i = 0; i < hasCardList.Count; i++)
            {
                if (hasCardList[i].ID == cardData.id)
                {
                    bHasCard = true;
                }
                else
                {
                    if (cardData.superskillcardid == hasCardList[i].ID)
                    {
                        bWillEvoute = true;
                    }

                    CardData ccData = DataTableManager.Instance.GetCardDataByID(hasCardList[i].ID);
                    if (ccData.superskillcardid == cardData.id)
                    {
                        bWillEvoute = true;
                    }

                    for (int j = 0; j < hasCardList[i].patrner.Length; j++)
                    {
                        if (cardData.id == hasCardList[i].patrner[j].cardid)
                        {
                            bFitPoint = true;
                        }
                    }

                }
            }
            if (bHasCard)
            {
                wandershopTips[0].SetActive(true);
            }
            else if (bWillEvoute)
            {
                wandershopTips[1].SetActive(true);
            }
            else if (bFitPoint)
            {
                wandershopTips[2].SetActive(true);
            }
            else
            {
                wandershopTips[3].SetActive(true);
            }
            staticFun.UpdateItemIconInfo(itemName, itemBacks, itemIcons, itemBg, cardData);
        }
        // The count label shows only when more than one unit is sold; for example, itemnum 3 shows
        // x3.
        if (goodsInfo.itemnum > 1)
        {
            itemNum.gameObject.SetActive(true);
            itemNum.text = "x" + goodsInfo.itemnum.ToString();
        }
        else
        {
            itemNum.gameObject.SetActive(false);
        }

        // moneytype 0 shows the gold icon, 1 the coin icon, and any other value the money icon.
        if (goodsInfo.moneytype == 0)
        {
            coinGold.SetActive(true);
            coinCoin.SetActive(false);
            coinMoney.SetActive(false);
        }
        else if (goodsInfo.moneytype == 1)
        {
            coinGold.SetActive(false);
            coinCoin.SetActive(true);
            coinMoney.SetActive(false);
        }
        else
        {
            coinGold.SetActive(false);
            coinCoin.SetActive(false);
            coinMoney.SetActive(true);
        }

        costNum.text = goodsInfo.money.ToString();
        // haveBuy 1 swaps the buy button for the bought marker; any other value shows the buy
        // button.
        if (haveBuy == 1)
        {
            buyBN.SetActive(false);
            haveBuyBN.SetActive(true);    
        }
        else
        {
            buyBN.SetActive(true);
            haveBuyBN.SetActive(false);  
        }

        PlayEffect();
        
    }

    /// <summary>
    /// Needs UpdateInfo to have set goodsInfo; an item id of -1 shows no tips.
    /// </summary>
    public void ShowItemTips()
    {
        if (goodsInfo.itemid != (-1))
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(goodsInfo.itemid, false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void HideTipsPanel()
    {
        TipsPanel.Instance.Hide();
    }

    /// <summary>
    /// A full bag stops the purchase before any balance check. itemData is looked up only for the
    /// confirm panel's name; when it is null, the cell's name label text is used.
    /// </summary>
    public void BuyGoods()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        ItemData itemData = DataTableManager.Instance.GetItemDataByID(goodsInfo.itemid);
        // Gold purchases go through a confirm panel with the goods id, price and count instead of
        // sending directly. Too little gold opens the pay panel instead.
        if (goodsInfo.moneytype == 0)//金币
        {
            if (Player.Instance.GOLD < goodsInfo.money)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                return;
            }

            ShowPanel.Inst.ShowExchangeMakeSurePanel(8, goodsInfo.id, goodsInfo.money, goodsInfo.itemnum, -1, itemData != null ? DataTableManager.Instance.GetTxtDataByID(itemData.name) : itemName.text, -1, -1, 1);
            HideAll();
        }
        else if (goodsInfo.moneytype == 1)//幸运币
        {
            // Lucky point and money purchases hide the effects and send the buy request at once. A
            // moneytype outside 0 to 2 does nothing.
            if (Player.Instance.LuckyDrawPoint < goodsInfo.money)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81356), 0);
                return;
            }
            HideAll();
            WanderShopPanel.Instance.SendBugMsg(goodsInfo.id);
        }
        else if (goodsInfo.moneytype == 2)//钻石
        {
            if (Player.Instance.MONEY < goodsInfo.money)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944), 0);
                return;
            }
            HideAll();
            WanderShopPanel.Instance.SendBugMsg(goodsInfo.id);
        }
        
    }

    public void HideAll()//先隐藏特效
    {
        foreach (GameObject g in Effect)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Star 5 or above lights Effect[star - 2] when that index is inside the array; for example,
    /// star 6 lights index 4. Lower stars show no effect.
    /// </summary>
    public void PlayEffect()
    {
        HideAll();
        if (null == myItem && null == myCard)
        {
            return;
        }
        int wStar = 0;
        if (null == myItem)
        {
            wStar = ((CardData)myCard).star;

        }
        else
        {
            wStar = ((ItemData)myItem).star;
        }
        if (wStar >= 5 && (wStar - 2) < Effect.Length)
        {
            Effect[wStar - 2].SetActive(true);
        }
    }
}
