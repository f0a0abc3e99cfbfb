/*
 * Fills one auction listing row from a ShealveItemInfo and keeps its countdown and buy flow
 * running. UpdateInfo stores the listing in myInfo and fills the icon, name, count, seller and
 * price labels. It also converts the sale time and hides the buy button on the player's own
 * listings. Each frame, Update counts down to sale time plus 24 hours and hides the row when the
 * time runs out. BuyItem checks bag space, ownership and silver before handing ConfirmBuy to the
 * confirmation panel, which sends the purchase request. BuyItem, ConfirmBuy and ShowItemTips all
 * read myInfo, so UpdateInfo must run first.
 */
using UnityEngine;
using System;

public class AuctionPrefab : MonoBehaviour
{
    public UISprite itemIcon;            //物品图标
    public UISprite itemIconBK;
    public UISprite itemIconBg;
    public UISprite salebg;
    public UISprite scrapflag;
    public UILabel itemName;            //物品名称
    public UILabel personName;            //摆摊者名字
    public UILabel itemPrice;            //物品价格
    public UILabel leftTime;            //剩余时间
    public UILabel itemnum;

    public GameObject buyBN;

    public UILabel txtLabel1;

    private UIDragScrollView myDrag;
    private ShealveItemInfo myInfo;
    private DateTime sellTime;
    private TimeSpan leftTimeSpan;
    /// <summary>
    /// A listing stays visible for 24 hours after sellTime; Update compares the server time with
    /// sellTime plus this span.
    /// </summary>
    private TimeSpan sellSaveTime = new TimeSpan(24, 0, 0);
	/// <summary>
	/// Update reuses this builder for the countdown text every frame, setting Length to 0 before
	/// each format.
	/// </summary>
	private System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();//必要字符串

    void Awake()
    {
        myDrag = GetComponent<UIDragScrollView>();
    }
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80486);
    }
    /// <summary>
    /// A null info, or a missing DataTableManager, hides the row instead of filling it.
    /// </summary>
    public void UpdateInfo(ShealveItemInfo info, UIScrollView scrollView)
    {
        if (info != null && DataTableManager.Instance != null)
        {
            myInfo = info;

            gameObject.SetActive(true);

            ItemData data = DataTableManager.Instance.GetItemDataByID(myInfo.excelid);

            // When the item table has no entry for excelid, the count, icon, name and badges keep
            // whatever they showed before, and only seller, price, time and button are refreshed.
            if (data != null)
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
                staticFun.UpdateItemIconInfo(itemName, itemIconBK, itemIcon, itemIconBg, data);
                if (salebg != null)
                {
                    // Relies on the ITEMTYPE ordering: every type from MATERIAL_INVALID to
                    // MATERIAL_TOURNAMENT_GODNOTE inclusive gets a star-based sale background.
                    if (data != null && data.itemType >= ITEMTYPE.MATERIAL_INVALID && data.itemType <= ITEMTYPE.MATERIAL_TOURNAMENT_GODNOTE)
                    {
                        salebg.enabled = true;
                        staticFun.UpdateItemSaleBg(salebg, data.star);
                    }
                    else
                    {
                        salebg.enabled = false;
                    }
                }
                if (data != null && data.itemType == ITEMTYPE.DEAL_CARDSCRAP)
                {
                    scrapflag.enabled = true;
                    staticFun.UpdateItemScrapIcon(scrapflag, data.star);
                }
                else
                {
                    scrapflag.enabled = false;
                }
            }

            personName.text = myInfo.sellplayername;

            //显示货币数量

            float uPrice = (float)myInfo.sellmoney / myInfo.num;
            // Unit price is total over count, and the tenths digit picks the format. For example,
            // 25 for 2 gives 12.5 with tenths 5 and shows "12.5". 30 for 3 gives 10.0 and shows
            // "10". 10.04 also shows "10" because its tenths digit is 0.
            int tenths = (int)(uPrice * 10) % 10;
            // The bracketed colour tags give the unit price, the slash and the total different
            // colours, read as "unit/total".
            itemPrice.text = "[FE8433]" + (tenths > 0 ? uPrice.ToString("f1") : ((int)uPrice).ToString())
                + "[FFFFFF]/[00FF00]" + myInfo.sellmoney.ToString();


            DateTime epoch = new DateTime(1970, 1, 1);
            // selltime is whole seconds since the epoch built above; multiplying by TicksPerSecond
            // and adding the epoch ticks turns it into a DateTime.
            sellTime = new DateTime(myInfo.selltime * TimeSpan.TicksPerSecond + epoch.Ticks);


            // The buy button is hidden when the seller's id matches the player's; BuyItem repeats
            // this check.
            if (myInfo.sellplayermongoid.Equals(Player.Instance.MongodbID))
            {
                buyBN.SetActive(false);
            }
            else
            {
                buyBN.SetActive(true);
            }

            myDrag.scrollView = scrollView;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // sellTime keeps its default value until UpdateInfo sets it, and that default counts as
        // long expired. An active row that never got UpdateInfo therefore hides itself on its
        // first Update.
        if (ServersTimeManage.Instance.GetCurServersTime() < sellTime + sellSaveTime)
        {
            leftTimeSpan = sellTime + sellSaveTime - ServersTimeManage.Instance.GetCurServersTime();

            // Only the largest non-zero unit is shown. With 2 h 30 min left, text 81388 shows 2;
            // with 45 min 10 s, text 81389 shows 45; under a minute, text 81390 shows the seconds.
            // The span here is under 24 hours, so Hours is the whole-hour count.
            if (leftTimeSpan.Hours > 0)
            {
                strBuilder.Length = 0;
				strBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81388), leftTimeSpan.Hours);
				leftTime.text = strBuilder.ToString();
            }
            else if (leftTimeSpan.Minutes > 0)
            {
                strBuilder.Length = 0;
				strBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81389), leftTimeSpan.Minutes);
				leftTime.text = strBuilder.ToString();
            }
            else
            {
                strBuilder.Length = 0;
				strBuilder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81390), leftTimeSpan.Seconds);
				leftTime.text = strBuilder.ToString();
            }
        }
        else
        {
            // Once expired, the row hides itself and asks AuctionPanel to reposition its grid.
            gameObject.SetActive(false);
            //丫的超时了；
            if (AuctionPanel.instance != null)
            {
                AuctionPanel.instance.RepositionAuctionGrid();
            }
        }
    }

    void OnPress(bool isDown)
    {
        if (!isDown)  //弹起的时候刷新
        {
            if (AuctionPanel.instance != null)
            {
                AuctionPanel.instance.TestChangePage();
            }
        }
    }

    public void BuyItem()
    {
        // The checks run in order: bag space, own listing, then silver against the total
        // sellmoney. The first check that fails shows its message and stops.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        if (myInfo.sellplayermongoid.Equals(Player.Instance.MongodbID))
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80918), 0);
            }
            return;
        }

        if (Player.Instance.SILVER < myInfo.sellmoney)
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80919), 0);
            }
            return;
        }

        if (AuctionConfirmPanel.instance != null)
        {
            // The confirmation panel calls ConfirmBuy on OK, so this row's myInfo decides which
            // item is bought.
            AuctionConfirmPanel.instance.OnClickOkEvent = ConfirmBuy;
            AuctionConfirmPanel.instance.ShowConfirmBuy(myInfo);
        }
    }

    public void ConfirmBuy()
    {
        Messages.BuyItemMsg msg = new Messages.BuyItemMsg();
        msg.itemmongoid = myInfo.itemmongoid;
        // Only sends the request with the listing's itemmongoid; nothing here changes local state.
        NetworkManager.Instance.buyShelveItem.SendMessage(msg);
    }

    public void ShowItemTips()
    {
        // An excelid of -1 shows no tip; otherwise the tip gets the total and the unit price,
        // computed as in UpdateInfo.
        if (myInfo.excelid != -1)
        {
            float uPrice = (float)myInfo.sellmoney / myInfo.num;
            TipsPanel.Instance.ShowItemTipsAtCurPos(myInfo.excelid, true, myInfo.sellmoney, 0, uPrice);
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
