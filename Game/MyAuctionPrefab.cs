/*
 * Shows one of the player's own auction listings. UpdateInfo fills the icon, count and price from
 * the listing and converts its selltime from Unix seconds to local time; Update counts down 23
 * hours from that time and, once it has passed, hides the cell and asks AuctionPanel to reposition
 * its grid. OffItem checks bag space and opens a confirmation whose OK sends an off-shelve message
 * for this listing.
 */
using UnityEngine;
using System.Text;
using System;

public class MyAuctionPrefab : MonoBehaviour {

    public UISprite itemIcon;
    public UISprite itemIconBK;
    public UISprite itemIconBg;
    public UISprite salebg;
    public UISprite scrapflag;
    public UILabel itemName;
    public UILabel itemPrice;
    public UILabel leftTime;
    public UILabel itemnum;
    public UILabel txtLabel1;

    private UIDragScrollView myDrag;
    private ShealveItemInfo myInfo;
    private DateTime sellTime;
    private TimeSpan leftTimeSpan;
    /// <summary>
    /// A listing is shown for 23 hours after its sell time.
    /// </summary>
    TimeSpan sellSaveTime = new TimeSpan(23, 0, 0);
    /// <summary>
    /// Reused every frame; cleared before each format.
    /// </summary>
    StringBuilder strBuilder = new StringBuilder();


    void Awake()
    {
        myDrag = GetComponent<UIDragScrollView>();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80664);//"下架"
    }

    public void UpdateInfo(ShealveItemInfo info, UIScrollView scrollView)
    {
        if (info != null && DataTableManager.Instance != null)
        {
            myInfo = info;
            gameObject.SetActive(true);

            ItemData tempDate = DataTableManager.Instance.GetItemDataByID(myInfo.excelid);
            if (tempDate != null)
            {
                if (info.num > 1)
                {
                    itemnum.gameObject.SetActive(true);
                    itemnum.text = info.num.ToString();
                }
                else
                {
                    itemnum.gameObject.SetActive(false);
                }
                staticFun.UpdateItemIconInfo(itemName, itemIconBK, itemIcon, itemIconBg,tempDate);
                if (salebg != null)
                {
                    if (tempDate != null && ((int)tempDate.itemType >= (int)ITEMTYPE.DEAL_CARDBAG) && ((int)tempDate.itemType <= (int)ITEMTYPE.DEAL_WOMANDEBRIS))
                    {
                        salebg.enabled = true;
                        staticFun.UpdateItemSaleBg(salebg, tempDate.star);
                    }
                    else
                    {
                        salebg.enabled = false;
                    }
                }
                if (tempDate != null && tempDate.itemType == ITEMTYPE.DEAL_CARDSCRAP)
                {
                    scrapflag.enabled = true;
                    staticFun.UpdateItemScrapIcon(scrapflag, tempDate.star);
                }
                else
                {
                    scrapflag.enabled = false;
                }
            }

            itemPrice.text = myInfo.sellmoney.ToString();

            DateTime begin = new DateTime(1970, 1, 1);
            // selltime counts seconds after the Unix epoch: 90 becomes 900,000,000 ticks past the
            // epoch, read as UTC and then converted to local time.
            sellTime = new DateTime(myInfo.selltime * TimeSpan.TicksPerSecond + begin.Ticks, DateTimeKind.Utc).ToLocalTime();

            // Lets dragging this cell scroll the list it belongs to.
            myDrag.scrollView = scrollView;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Shows hours when at least one hour is left, else minutes, else seconds; 2 h 30 m left
        // shows 2 through text 81388, and 45 s shows 45 through text 81390.
        if (DateTime.Now < sellTime + sellSaveTime)
        {
            strBuilder.Length = 0;
            leftTimeSpan = sellTime + sellSaveTime - DateTime.Now;
            if (leftTimeSpan.Hours > 0)
            {
                strBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81388), leftTimeSpan.Hours);
                leftTime.text = strBuilder.ToString();
            }
            else if (leftTimeSpan.Minutes > 0)
            {
                strBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81389), leftTimeSpan.Minutes);
                leftTime.text = strBuilder.ToString();
            }
            else
            {
                strBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81390), leftTimeSpan.Seconds);
                leftTime.text = strBuilder.ToString();
            }
        }
        else
        {
            // Expired listings hide themselves, and the grid is repositioned to close the gap.
            gameObject.SetActive(false);
            if (AuctionPanel.instance != null)
            {
                AuctionPanel.instance.RepositionMyAuctionGrid();
            }
        }
    }


    public void OffItem()
    {
        // Taking an item off the auction returns it to the bag, so a full bag stops before the
        // confirmation.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        if (AuctionConfirmPanel.instance != null)
        {
            // The OK handler is replaced by this cell's ConfirmOff, so the confirmation acts on
            // the most recently clicked listing.
            AuctionConfirmPanel.instance.OnClickOkEvent = ConfirmOff;
            AuctionConfirmPanel.instance.ShowConfirmOff(myInfo);
        }
    }

    public void ConfirmOff()
    {
        Messages.OffShelveItemMsg temp = new Messages.OffShelveItemMsg();
        // The message identifies the listing only by itemmongoid.
        temp.itemmongoid = myInfo.itemmongoid;

        NetworkManager.Instance.offShelveItem.SendMessage(temp);
    }

    public void ShowItemTips()
    {
        // An excelid of -1 shows no tips.
        if (myInfo.excelid != -1)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myInfo.excelid, false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void HidePanel()
    {
        TipsPanel.Instance.Hide();
    }
}
