/*
 * Draws one army shop entry: each UpdateInfo overload fills the same widgets from a discount,
 * point or forever shop row, then hands off to UpdateDisShop, UpdatePointShop or UpdataForeverShop
 * to choose between the exchange button, noHave and haveExchangeBN. The overload records the row
 * id, item id and shop type in fields that Exchange, ShowItemTips and IsSameItem read later, so an
 * entry must be filled before its button is used. Exchange re-checks limits and currency against
 * fresh table rows and player state. Point-shop items then open a confirmation panel, while
 * discount and forever items send a buy message straight away.
 */
using UnityEngine;
using Messages;

public class ArmyExchangePrefab : MonoBehaviour
{
	#region properties and variable

	public UISprite icon;
	public UISprite iconBK;
	public UISprite iconBg;
	public UISprite scrap;
	public UISprite saleBg;
	
	public UILabel num;
	public UILabel itemName;
	public UILabel leftTime;
	
	
	public UILabel armyLeft;
	public UILabel armyLevel;

	public UILabel goldPrice;
	public UILabel pointPrice;
	public UILabel nowPrice;
	public UILabel oldPrice;
	
	public GameObject noHave;
	public GameObject exchangeBN;
	public GameObject haveExchangeBN;
	
	public GameObject discountObj;
	public UITable discountTable;
	public UISprite discountUnit;
	public UISprite discountDecimal;
	public GameObject discountDot;

	/// <summary>
	/// Set by the last UpdateInfo call. myBuyNum and armyLeftNum are only filled for the discount
	/// shop, and Exchange reads them there instead of refetching.
	/// </summary>
	public int myId;
	public int myItemId;
	public int myBuyNum;
	public int armyLeftNum;

	/// <summary>
	/// Chooses which branch Exchange takes.
	/// </summary>
	public ARMYSHOPTYPE myType;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	
	
	/// <summary>
	/// Digit sprites for the discount badge: digit d uses numSprite[d-1], so only digits 1 to 9
	/// have a sprite.
	/// </summary>
	string[] numSprite = new string[]{	"UI_Main_BanJiaXianGou_1","UI_Main_BanJiaXianGou_2","UI_Main_BanJiaXianGou_3",
		"UI_Main_BanJiaXianGou_4","UI_Main_BanJiaXianGou_5","UI_Main_BanJiaXianGou_6",
		"UI_Main_BanJiaXianGou_7","UI_Main_BanJiaXianGou_8","UI_Main_BanJiaXianGou_9"};
	#endregion
	/// <summary>
	/// Both labels receive the same text entry.
	/// </summary>
	void Start(){
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80478);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80478);
	}

	/// <summary>
	/// 更新界面打折商店兑换Prefeb信息
	/// </summary>
	/// <param name="info">服务器传输过来的数据</param>
	/// <param name="myBNum">我已购买的次数</param>
	public void UpdateInfo(ArmyShopInfo info, int myBNum){
		// The server record gives the row id and how many the whole army has bought; the table row
		// gives item, prices, limits and discount; myBNum is the player's own purchase count.
		ArmyDiscountShopData tempData = DataTableManager.Instance.GetArmyDiscountShopDataByID(info.dataid);

		myType = ARMYSHOPTYPE.DiscountShop;
		myId = info.dataid;
		myItemId = tempData.itemId;
		// Table item ids 1 and 2 stand for common currencies; the mapped id is written into the
		// row object as well as myItemId, so the lookups below use it.
		if (tempData.itemId == 1)
		{
			tempData.itemId = CommonItemID.money;
			myItemId = CommonItemID.money;
		}
		else if (tempData.itemId == 2)
		{
			tempData.itemId = CommonItemID.luckydrawPoint;
			myItemId = CommonItemID.luckydrawPoint;
		}
		
		// Ids missing from the item table are tried in the card table; if neither has them, the
		// icon, count and sale widgets keep whatever they showed before.
		BaseItemDate itemData = DataTableManager.Instance.GetItemDataByID(tempData.itemId);
		if(itemData == null){
			itemData = DataTableManager.Instance.GetCardDataByID(tempData.itemId);
		}		
		if(itemData != null){
			staticFun.UpdateItemIconInfo(itemName,iconBK,icon, iconBg, itemData);
			
			// Only card or equipment scraps get the scrap badge, styled by star.
			if(itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP){
				scrap.enabled = true;			
				staticFun.UpdateItemScrapIcon(scrap , itemData.star);
                scrap.gameObject.SetActive(true);
			}else{
				scrap.enabled = false;
			}		
			// A count of 1 or less leaves the count label blank.
			if(tempData.itemNum <= 1){
				num.text = string.Empty;
			}else{
				num.text = tempData.itemNum.ToString();
			}

            if (saleBg != null)
            {
                // Item types inside the inclusive DEAL_BEGIN to DEAL_END range get a sale
                // background styled by star.
                if (itemData != null && (int)itemData.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)itemData.itemType <= (int)ITEMTYPE.DEAL_END)
                {
                    saleBg.enabled = true;
                    staticFun.UpdateItemSaleBg(saleBg, itemData.star);
                }
                else
                {
                    saleBg.enabled = false;
                }
            }
			
		}
		
		UpdateDisShop(tempData, myBNum, info.buynum);
		
		armyLevel.gameObject.SetActive(false);
		oldPrice.gameObject.SetActive(true);
		// oldPrice shows a text prefix plus price; nowPrice shows cost, which is the amount
		// Exchange checks against gold.
		oldPrice.text = DataTableManager.Instance.GetTxtDataByID(80254) +tempData.price.ToString();
		nowPrice.gameObject.SetActive(true);
		nowPrice.text = tempData.cost.ToString();
		
		pointPrice.gameObject.SetActive(false);
		goldPrice.gameObject.SetActive(false);
		discountObj.SetActive(true);

		//数字
		int unit = tempData.discount%10;
		if (unit > 0) {
			discountUnit.spriteName = numSprite[unit-1];
		}
		else {
			Debug.LogError("折扣数有误! discount:"+tempData.discount+" tempUnit"+unit);
		}
		//小数位，判断是否需要小数点
		int tempDecimal = (tempData.discount*10)%10;
		if (tempDecimal > 0) {
			discountDot.SetActive(true);
			discountDecimal.gameObject.SetActive(true);
			discountDecimal.spriteName = numSprite[tempDecimal-1];
		}
		else {
			discountDot.SetActive(false);
			discountDecimal.gameObject.SetActive(false);
		}
		// Re-lays out the badge after the dot and decimal are toggled, so the visible sprites sit
		// together.
		discountTable.Reposition();
	}
	
	/// <summary>
	/// 更新积分商店兑换Prefeb信息
	/// </summary>
	public void UpdateInfo(ArmyPointShopData pointData){
		myType = ARMYSHOPTYPE.PointShop;
		myId = pointData.id;
		myItemId = pointData.itemId;
		if (pointData.itemId == 1)
		{
			pointData.itemId = CommonItemID.money;
			myItemId = CommonItemID.money;
		}
		else if (pointData.itemId == 2)
		{
			pointData.itemId = CommonItemID.luckydrawPoint;
			myItemId = CommonItemID.luckydrawPoint;
		}


		
		BaseItemDate itemData = DataTableManager.Instance.GetItemDataByID(pointData.itemId);
		if(itemData == null){
			itemData = DataTableManager.Instance.GetCardDataByID(pointData.itemId);
		}
		
		if(itemData != null){
			staticFun.UpdateItemIconInfo(itemName,iconBK,icon, iconBg, itemData);
			
			if(itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP){
				scrap.enabled = true;
				staticFun.UpdateItemScrapIcon(scrap , itemData.star);
                scrap.gameObject.SetActive(true);
			}else{
				scrap.enabled = false;
			}
			if(pointData.itemNum <= 1){
				num.text = string.Empty;
			}else{
				num.text = pointData.itemNum.ToString();
			}

            if (saleBg != null)
            {
                if (itemData != null && (int)itemData.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)itemData.itemType <= (int)ITEMTYPE.DEAL_END)
                {
                    saleBg.enabled = true;
                    staticFun.UpdateItemSaleBg(saleBg, itemData.star);
                }
                else
                {
                    saleBg.enabled = false;
                }
            }
			
		}
		// Daily-limit counter stored under "buyArmyPointItem" and the row id; Exchange reads the
		// same key, so both agree on what is left.
		int nowNum = Player.Instance.GetDailyLimitContent2("buyArmyPointItem",pointData.id);	
		
		leftTime.gameObject.SetActive(true);
		UpdatePointShop(pointData, nowNum);
		
		// Each price label is shown only for a positive cost, so a row can cost points, gold, both
		// or neither.
		if(pointData.costPoint <= 0){
			pointPrice.gameObject.SetActive(false);
		}else{
			pointPrice.gameObject.SetActive(true);
			pointPrice.text = pointData.costPoint.ToString();
		}
		
		if(pointData.costGold <= 0){
			goldPrice.gameObject.SetActive(false);
		}else{
			goldPrice.gameObject.SetActive(true);
			goldPrice.text = pointData.costGold.ToString();
		}


		// Hides the widgets used only by the discount and forever layouts.
		oldPrice.gameObject.SetActive(false);
		nowPrice.gameObject.SetActive(false);
		armyLevel.gameObject.SetActive(false);
		armyLeft.gameObject.SetActive(false);
		discountObj.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 更新永久商店兑换Prefeb信息
	/// </summary>
	public void UpdateInfo(ArmyForeverShopData foreverData){
		myType = ARMYSHOPTYPE.ForeverShop;
		myId = foreverData.id;
		myItemId = foreverData.itemId;
		if (foreverData.itemId == 1)
		{
			foreverData.itemId = CommonItemID.money;
			myItemId = CommonItemID.money;
		}
		else if (foreverData.itemId == 2)
		{
			// Unlike the other two shops, id 2 here maps to gold, not luckydrawPoint.
			foreverData.itemId = CommonItemID.gold;
			myItemId = CommonItemID.gold;
		}
		
		BaseItemDate itemData = DataTableManager.Instance.GetItemDataByID(foreverData.itemId);
		if(itemData == null){
			itemData = DataTableManager.Instance.GetCardDataByID(foreverData.itemId);
		}
		
		if(itemData != null){
			staticFun.UpdateItemIconInfo(itemName,iconBK,icon, iconBg, itemData);
			
			if(itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP){
				scrap.enabled = true;
				staticFun.UpdateItemScrapIcon(scrap , itemData.star);
                scrap.gameObject.SetActive(true);
			}else{
				scrap.enabled = false;
			}
			if(foreverData.itemNum <= 1){
				num.text = string.Empty;
			}else{
				num.text = foreverData.itemNum.ToString();
			}

            if (saleBg != null)
            {
                if (itemData != null && (int)itemData.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)itemData.itemType <= (int)ITEMTYPE.DEAL_END)
                {
                    saleBg.enabled = true;
                    staticFun.UpdateItemSaleBg(saleBg, itemData.star);
                }
                else
                {
                    saleBg.enabled = false;
                }
            }
			
		}
		
		// Reads myId, which must already be set at the top of this method.
		UpdataForeverShop(foreverData);
		// The forever cost is shown in the points label, matching the army-point check in
		// Exchange.
		if(foreverData.cost <= 0){
			pointPrice.gameObject.SetActive(false);
		}else{
			pointPrice.gameObject.SetActive(true);
			pointPrice.text = foreverData.cost.ToString();
		}
		
		if(foreverData.costGold <= 0){
			goldPrice.gameObject.SetActive(false);
		}else{
			goldPrice.gameObject.SetActive(true);
			goldPrice.text = foreverData.costGold.ToString();
		}


		leftTime.gameObject.SetActive(false);
		armyLeft.gameObject.SetActive(false);
		oldPrice.gameObject.SetActive(false);
		nowPrice.gameObject.SetActive(false);
		discountObj.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Below needLevel the label shows the level requirement and haveExchangeBN replaces the
	/// exchange button. Otherwise a buyNum of 0 or less means no limit: the label is blank and the
	/// exchange button stays. Example: buyNum 5 with nowNum 3 shows 2 left; nowNum 5 leaves 0 and
	/// switches to noHave.
	/// </summary>
	public void UpdatePointShop(ArmyPointShopData pData, int nowNum){
		if(ArmyMainPanel.Instance.armyLevelNum >= pData.needLevel){
			int temNum = 0;
			
			if(pData.buyNum > 0){
				temNum = pData.buyNum - nowNum;
				
                leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80255), temNum);
				
			}else{
				leftTime.text = string.Empty;			
			}
			
			if(pData.buyNum > 0 && temNum <= 0){
				exchangeBN.gameObject.SetActive(false);
				noHave.SetActive(true);
				haveExchangeBN.gameObject.SetActive(false);
			}else{
				exchangeBN.gameObject.SetActive(true);
				noHave.SetActive(false);
				haveExchangeBN.gameObject.SetActive(false);
			}
		}else{
			leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80256), pData.needLevel);
			
			exchangeBN.SetActive(false);
			haveExchangeBN.SetActive(true);
			noHave.SetActive(false);
		}
	}
	
	/// <summary>
	/// An id listed in armyForeverItem is already owned. Find yields the matching id, or 0 when
	/// none matches, so equality with myId means owned and shows noHave; unowned rows show the
	/// exchange button. Below needLevel, armyLevel shows the requirement and haveExchangeBN is
	/// shown instead.
	/// </summary>
	public void UpdataForeverShop(ArmyForeverShopData fData){
		if(ArmyMainPanel.Instance.armyLevelNum >= fData.needLevel){
			var tempList = Player.Instance.PLAYERSAVEINFO.armyForeverItem;
            int tempIndex = tempList.Find(x => x == myId);

            if (tempIndex != myId)
            {
				armyLevel.gameObject.SetActive(true);
				armyLevel.text = DataTableManager.Instance.GetTxtDataByID(80257);
				
				exchangeBN.SetActive(true);
				haveExchangeBN.gameObject.SetActive(false);
				noHave.SetActive(false);					
			}else{
				armyLevel.gameObject.SetActive(false);
				exchangeBN.SetActive(false);
				haveExchangeBN.SetActive(false);
				noHave.SetActive(true);
			}
		}else{
			armyLevel.gameObject.SetActive(true);
			armyLevel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80256), fData.needLevel);
			
			exchangeBN.SetActive(false);
			haveExchangeBN.SetActive(true);
			noHave.SetActive(false);
		}
	}
	
	/// <summary>
	/// armyLeftNum is the army-wide stock left: armyNum 10 with leftNum 4 gives 6. The player's own
	/// remainder is buyNum - myBuyNum. Unlike the point shop, a buyNum of 0 or less marks the entry
	/// as unavailable.
	/// </summary>
	public void UpdateDisShop(ArmyDiscountShopData disData, int myNum, int leftNum){
		myBuyNum = myNum;
		armyLeftNum = disData.armyNum - leftNum;
		
		leftTime.gameObject.SetActive(true);
        leftTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80258), disData.buyNum - myBuyNum);

		armyLeft.gameObject.SetActive(true);
        armyLeft.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80259), armyLeftNum);
		
		if(disData.buyNum <= 0 || ( disData.buyNum - myBuyNum) <= 0 ){
			noHave.SetActive(true);
			exchangeBN.gameObject.SetActive(false);
			haveExchangeBN.gameObject.SetActive(false);
		}else{
			noHave.SetActive(false);
			exchangeBN.gameObject.SetActive(true);
			haveExchangeBN.gameObject.SetActive(false);
		}
	}

    public void Exchange()
    {
        // A full bag stops every shop type before any check or message.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        if (myType == ARMYSHOPTYPE.PointShop)//积分商店
        {
			var pointData = DataTableManager.Instance.GetArmyPointShopDataTableByID(myId);
			// Read fresh so purchases made since the entry was drawn count.
			var nowNum = Player.Instance.GetDailyLimitContent2("buyArmyPointItem",pointData.id);	

            if(pointData.buyNum > 0 && (pointData.buyNum-nowNum) < 1){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80208), 0);
				return ;
			}
			
			if(pointData.costPoint > Player.Instance.PLAYERSAVEINFO.armyPoint){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80260),0);
				return ;
			}
	
			if(pointData.costGold > Player.Instance.GOLD){
				if(ShowPanel.Inst){
					ShowPanel.Inst.ShowGoToPayPanel();
				}
				return ;
			}
			
			// temNum is the most the player may take, with 0 meaning no cap yet. It starts at the
			// remaining daily limit, then drops to what points and gold can each pay for. Example:
			// 5 left with 120 points at 50 each gives 120/50 = 2, so 2. With no limit and 300 gold
			// at 100 each, it becomes 3.
			int temNum = 0;
			if(pointData.buyNum > 0){
				temNum = pointData.buyNum - nowNum;
			}
			
			if(pointData.costPoint > 0){
				if(temNum == 0 || (Player.Instance.PLAYERSAVEINFO.armyPoint / pointData.costPoint) < temNum){
					temNum = Player.Instance.PLAYERSAVEINFO.armyPoint / pointData.costPoint;
				}				
			}		
	
			if(pointData.costGold > 0){
				if(temNum == 0 || (Player.Instance.GOLD / pointData.costGold) < temNum){
					temNum = Player.Instance.GOLD / pointData.costGold;
				}
			}
			
			BaseItemDate itemData = DataTableManager.Instance.GetItemDataByID(myItemId);
			if(itemData == null){
				itemData = DataTableManager.Instance.GetCardDataByID(myItemId);
			}

			if(itemData != null){
				// Passes the row id, items per purchase, item name and id, and temNum as the upper
				// quantity.
				ShowPanel.Inst.ShowExchangeMakeSurePanel(22,myId,0f, pointData.itemNum, -1L,
					DataTableManager.Instance.GetTxtDataByID(itemData.name),-1,itemData.id, temNum);
			}
			
		}else if(myType == ARMYSHOPTYPE.DiscountShop){//打折商店
			var disData = DataTableManager.Instance.GetArmyDiscountShopDataByID(myId);
			// Uses myBuyNum and armyLeftNum captured by the last UpdateInfo, not fresh values.
			if(disData.buyNum > 0 && (disData.buyNum-myBuyNum) < 1){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80208), 0);
				return ;
			}
			
			if(disData.armyNum > 0 && armyLeftNum < 1){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80261), 0);
				return ;
			}
			
			// Discount prices are paid in gold; a shortfall opens the pay panel instead of a
			// notice.
			if(disData.cost > Player.Instance.GOLD){
				if(ShowPanel.Inst){
					ShowPanel.Inst.ShowGoToPayPanel();
				}
				return ;
			}
			
			SendBuyArmyDiscountItemMsg();
		}else if(myType == ARMYSHOPTYPE.ForeverShop || myType == ARMYSHOPTYPE.ForeverFashionShop){
			var foreverData = DataTableManager.Instance.GetArmyForeverShopDataTableByID(myId);
			// cost is paid in army points and costGold in gold.
			if(foreverData.cost > Player.Instance.PLAYERSAVEINFO.armyPoint){
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80260),0);
				return ;
			}
			
			if(foreverData.costGold > Player.Instance.GOLD){
				if(ShowPanel.Inst){
					ShowPanel.Inst.ShowGoToPayPanel();
				}
				return ;
			}
			SendBuyArmyForeverItemMsg();
		}
    }
	
	public void ShowItemTips()
    {
		// Ids of 0 or less show no tip; 1 and 2 are mapped as in the point and discount rows.
		if (myItemId > 0)
        {
			if(myItemId == 1){
				myItemId = CommonItemID.money;
			}
			if (myItemId == 2){
				myItemId = CommonItemID.luckydrawPoint;
			}
            TipsPanel.Instance.ShowItemTipsAtCurPos(myItemId, false, 0,0, 0f);
        }
    }

	/// <summary>
	/// index is a shop row id, matched against myId from the last UpdateInfo.
	/// </summary>
	public bool IsSameItem(int index)
    {
        return (myId == index);
    }
	
	public void HidePanel()
    {
        TipsPanel.Instance.Hide();
    }
	
	/// <summary>
	/// Only the row id is sent; the request carries no price or count.
	/// </summary>
	public void SendBuyArmyDiscountItemMsg(){
		var sendData = new BuyArmyDiscountItemMsg();
		sendData.dataId = myId;
		NetworkManager.Instance.buyArmyDiscountItemMsg.SendMessage(sendData);
	}
	
	public void SendBuyArmyForeverItemMsg(){
		var sendData = new BuyArmyForeverItemMsg();
		sendData.dataId = myId;
		NetworkManager.Instance.buyArmyForeverItemMsg.SendMessage(sendData);
	}

}
