/*
 * Shows one bag item for auction listing: its icon, a stack count only above one, a sale
 * background for item types from DEAL_CARDBAG to DEAL_WOMANDEBRIS, and a scrap flag for
 * DEAL_CARDSCRAP. A null item hides the cell, and a click hands the stored item to
 * AuctionPanel.SelectItem.
 */
using UnityEngine;

public class MyAuctionBagPrefab : MonoBehaviour {

    public UISprite itemIcon;
    public UISprite itemIconBK;
    public UISprite itemIconBg;
    public UISprite salebg;
    public UISprite scrapflag;
    public UILabel num;

    private Item myItem;

    public void UpdateInfo(Item item, UIScrollView scrollView)
    {
        if (item != null)
        {
            myItem = item;
            gameObject.SetActive(true);
            staticFun.UpdateItemIconInfo(null,itemIconBK, itemIcon, itemIconBg,myItem);

            if (myItem.CURNUM > 1)
            {
                num.gameObject.SetActive(true);
                num.text = myItem.CURNUM.ToString();
            }
            else
            {
                num.gameObject.SetActive(false);
            }
            if (salebg != null)
            {
                // The range test depends on the ITEMTYPE enum values from DEAL_CARDBAG to
                // DEAL_WOMANDEBRIS being contiguous.
                if (item != null && ((int)item.TYPE >= (int)ITEMTYPE.DEAL_CARDBAG) && ((int)item.TYPE <= (int)ITEMTYPE.DEAL_WOMANDEBRIS))
                {
                    salebg.enabled = true;
                    staticFun.UpdateItemSaleBg(salebg, item.STAR);
                }
                else
                {
                    salebg.enabled = false;
                }
            }
            if (item != null && item.TYPE == ITEMTYPE.DEAL_CARDSCRAP)
            {
                scrapflag.enabled = true;
                staticFun.UpdateItemScrapIcon(scrapflag, item.STAR);
            }
            else
            {
                scrapflag.enabled = false;
            }
        }            
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        if (AuctionPanel.instance != null)
        {
            // Passes the last item given to UpdateInfo.
            AuctionPanel.instance.SelectItem(myItem);
        }
    }
}
