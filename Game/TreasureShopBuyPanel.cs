/*
 * Shows the picking window for a sale group and sends the chosen item. Show takes its group from
 * Player.Instance.PPTL, preferring the flash-sale group over the discount group, and fills up to
 * four item slots with toggles. Click0 to Click3 record the chosen slot. Buy then sends a request:
 * for flash sales it is routed by myType to a panel's own award request or to a flash-sale
 * purchase message; for discounts it sends a discount purchase message.
 */
using UnityEngine;
using Messages;

public class TreasureShopBuyPanel : PanelCommon
{
    /// <summary>
    /// The first instance stays; any later one destroys its own GameObject in Awake.
    /// </summary>
    public static TreasureShopBuyPanel instance;
    FlashSaleGroup flashSaleGroup = null;
	DiscountSaleGroup discountSaleGroup = null;
    public ShowItemInfo[] showItems;
    public UIToggle[] toggles;
    private int selectIndex = 0;
	/// <summary>
	/// Route code copied from PPTL.mybpType; Buy reads it only for flash-sale groups.
	/// </summary>
	private int myType;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            // The panel starts hidden until Show is called.
            Hide();
        }
    }

    public override void Show()
    {
		// The flash-sale group is checked first, so when both groups are set the discount group is
		// ignored. When both are null, neither field is reset, and the groups from the previous
		// Show remain.
		if( Player.Instance.PPTL.tsbpGroup!=null ){
			flashSaleGroup=Player.Instance.PPTL.tsbpGroup;
			myType = Player.Instance.PPTL.mybpType;
			discountSaleGroup = null;
			RefreshFlashSaleInfo();
		}else if( Player.Instance.PPTL.dsbpGroup!=null ){
			flashSaleGroup = null;
			discountSaleGroup = Player.Instance.PPTL.dsbpGroup;
			RefreshDiscountInfo();
		}
        base.Show();
		// After showing, the holiday panel, if present, refreshes its type and selection state.
		if(HolidayActivePanel.Instance){
			HolidayActivePanel.Instance.GetHolidayActivetype();
		    HolidayActivePanel.Instance.SetSelectPanelState();
		}

    }

    public void RefreshFlashSaleInfo()
    {
        // Resetting to -1 makes Buy refuse until a slot is clicked.
        selectIndex = -1;
        for (int i = 0; i < showItems.Length; i++)
        {
            // Slots past the end of the item list are hidden. For example, 3 items in 4 slots
            // hides slot 3 and its toggle.
            if (i < flashSaleGroup.itemlist.Count)
            {
                switch (flashSaleGroup.itemlist[i].item)
                {
                    // Item code 1 maps to CommonItemID.money and code 2 to CommonItemID.gold.
                    // Other codes are shown as item IDs with their nation and name.
                    case 1:
                        showItems[i].Init(CommonItemID.money, flashSaleGroup.itemlist[i].num);
                        
                        break;
                    case 2:
                        showItems[i].Init(CommonItemID.gold, flashSaleGroup.itemlist[i].num);
                        break;
                    default:
                        showItems[i].showNation = true;
                        showItems[i].showName = true;
                        showItems[i].Init(flashSaleGroup.itemlist[i].item, flashSaleGroup.itemlist[i].num);
                       
                        break;
                }
                showItems[i].gameObject.SetActive(true);
                toggles[i].gameObject.SetActive(true);
                toggles[i].Set(false);
            }
            else
            {
                showItems[i].gameObject.SetActive(false);
                toggles[i].gameObject.SetActive(false);
                
            }
        }
    }
	
	public void RefreshDiscountInfo(){
		// Same slot filling as the flash-sale version, but it leaves showNation and showName as
		// they are on each slot.
		selectIndex = -1;
		for (int i = 0; i < showItems.Length; i++)
		{
			if (i < discountSaleGroup.itemlist.Count)
			{
				switch (discountSaleGroup.itemlist[i].item)
				{
				case 1:
					showItems[i].Init(CommonItemID.money, discountSaleGroup.itemlist[i].num);
					break;
				case 2:
					showItems[i].Init(CommonItemID.gold, discountSaleGroup.itemlist[i].num);
					break;
				default:
					showItems[i].Init(discountSaleGroup.itemlist[i].item, discountSaleGroup.itemlist[i].num);
					break;
				}
				showItems[i].gameObject.SetActive(true);
				toggles[i].gameObject.SetActive(true);
				toggles[i].Set(false);
			}
			else
			{
				showItems[i].gameObject.SetActive(false);
				toggles[i].gameObject.SetActive(false);
				
			}
		}
	}

    public void Click0()
    {
        selectIndex = 0;
        toggles[selectIndex].value = true;
    }

    public void Click1()
    {
        selectIndex = 1;
        toggles[selectIndex].value = true;
    }

    public void Click2()
    {
        selectIndex = 2;
        toggles[selectIndex].value = true;    
    }

    public void Click3()
    {
        selectIndex = 3;
        toggles[selectIndex].value = true;
    }

    public void Buy()
    {
            
       
        // Accepts only 0 through 3, the four Click handlers.
        if (selectIndex < 0 || selectIndex > 3)
        {
            NoticePanel.Instance.ShowNotice("请选择兑换物品");
            return;
        }
        if (flashSaleGroup != null)
        {
			if(myType == 1){
				LoopSignPanel.Instance.RequestGetLoopSignAward(flashSaleGroup.id, selectIndex);
			}else if (myType == 2){
                if (BeginningAwardPanel.instance)
                    BeginningAwardPanel.instance.GetAward(flashSaleGroup.id, selectIndex);
            }else if (myType == 3){
                // This route passes only the slot index, without the group ID.
                if (UnparalleledLvbuPanel.Instance)
                    UnparalleledLvbuPanel.Instance.SendGetVip3GiftMsg(selectIndex);
            }else if (myType == 4){
                if (HolidayWelfarePanel.instance)
                    HolidayWelfarePanel.instance.SendGetBehaviorAwardMsg(flashSaleGroup.id,selectIndex);
            }
            else if (myType == 5)
            {
                if (HolidayWelfarePanel.instance)
                    HolidayWelfarePanel.instance.SendGetHolidayExchangeAwardMsg(flashSaleGroup.id, selectIndex);
            }        
            else
            {
                BuyIteminFlashSaltMsg msg = new BuyIteminFlashSaltMsg();
                msg.groupid = flashSaleGroup.id;
                msg.itemindex = selectIndex;
                NetworkManager.Instance.flashSaltBuyItem.SendMessage(msg);//发送购买消息
            }
            // The panel closes as soon as the request is handed off, before any reply.
            Hide();
        }
	
		else if(discountSaleGroup!=null){
			BuyIteminDiscountSaltMsg msg = new BuyIteminDiscountSaltMsg();
			msg.groupid = discountSaleGroup.id;
			msg.itemindex = selectIndex;
			NetworkManager.Instance.discountBuyItem.SendMessage(msg);//发送购买消息
			Hide();
		}
    }

    public override void Hide()
    {
        
        base.Hide();
    }
}
