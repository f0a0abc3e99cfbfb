/*
 * Draws one discount-shop row and starts its purchase. SetInfo binds a sale group and the shared
 * scroll view. UpdateInfo draws the discount as digit sprites, colours the cost by affordability,
 * fills up to showItems.Length reward icons and shows remaining purchases from the saved flags.
 * buyConsume checks bag space, the count cached by the last UpdateInfo, and gold. It then
 * registers the group with the panel and either sends the purchase through Buy or opens a
 * confirmation panel for multi-item groups.
 */
using UnityEngine;
using System;

public class DiscountShopPrefab : MonoBehaviour
{
	public UIDragScrollView dragScrollView;
	public UITable discountTable;
	public UISprite discountUnit;
	public GameObject discountDot;
	public UISprite discountDecimal;
	public UILabel goldCost;
	public ShowItemInfo[] showItems;
	public UILabel limitNum;
    public UILabel txtLabel1;

	private DiscountSaleGroup mySaleGroup;

	/// <summary>
	/// Refreshed only by UpdateInfo; buyConsume checks the limit against this cached value.
	/// </summary>
	private int usedCount;
	//字符算法
	private string[] numSprite = new string[]{"UI_Main_BanJiaXianGou_1",
											"UI_Main_BanJiaXianGou_2",
											"UI_Main_BanJiaXianGou_3",
											"UI_Main_BanJiaXianGou_4",
											"UI_Main_BanJiaXianGou_5",
											"UI_Main_BanJiaXianGou_6",
											"UI_Main_BanJiaXianGou_7",
											"UI_Main_BanJiaXianGou_8",
											"UI_Main_BanJiaXianGou_9"};

	// Use this for initialization
	void Start()
	{
	    txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80478);

    }

	public void SetInfo(DiscountSaleGroup saleGroup, UIScrollView scrollView)
	{
		mySaleGroup = saleGroup;
		dragScrollView.scrollView = scrollView;
	}

	public void UpdateInfo()
	{
		if(mySaleGroup == null)
		{
			return;
		}

		//更新每个数据
		//折扣更新
		int unit = (int)(mySaleGroup.discount * 10) % 10;
		if(unit > 0)
		{
			discountUnit.spriteName = numSprite[unit - 1];
		}
		else
		{
			Debug.LogError("折扣数有误! discount:" + mySaleGroup.discount + " tempUnit" + unit);
		}

		// The hundredths digit is rounded before taking % 10, because 0.85 * 100 can land just
		// under 85 and truncate to 4. For 0.85 this gives 5, showing the dot and a 5; for 0.8 it
		// gives 0, and the dot and decimal are hidden.
		int decimalDigit = (int)System.Math.Round(mySaleGroup.discount * 100) % 10;
		if(decimalDigit > 0)
		{
			discountDot.SetActive(true);
			discountDecimal.gameObject.SetActive(true);
			discountDecimal.spriteName = numSprite[decimalDigit - 1];
		}
		else
		{
			discountDot.SetActive(false);
			discountDecimal.gameObject.SetActive(false);
		}
		discountTable.Reposition();	//宽度会影响位置，更新完折扣数据之后，重新排列table


		//钻石更新
		goldCost.text = mySaleGroup.costgold.ToString ();

		// White when the player can afford the cost, red otherwise.
		if (Player.Instance.GOLD >= mySaleGroup.costgold) {
			goldCost.color = new Color (1, 1, 1);
		} else {
			goldCost.color = new Color (1, 0, 0);
		}
		
		//显示物品数据
		for(int i = 0; i < showItems.Length; i++)
		{
			if(i < mySaleGroup.itemlist.Count)
			{
				// Item code 1 means money and 2 means gold; any other code is passed on as an item
				// id.
				switch(mySaleGroup.itemlist[i].item)
				{
				case 1:
					showItems[i].Init(CommonItemID.money, mySaleGroup.itemlist[i].num);
					break;
				case 2:
					showItems[i].Init (CommonItemID.gold,  mySaleGroup.itemlist[i].num);
					break;
				default:
					showItems[i].Init (mySaleGroup.itemlist[i].item,  mySaleGroup.itemlist[i].num);
					break;
				}
				showItems[i].gameObject.SetActive(true);
			}
			else
			{
				showItems[i].gameObject.SetActive(false);
			}
		}
		//显示可购买次数
		//特惠组物品数量
		usedCount = 0;
		// Takes the count from the first saved flag whose index matches this group id; with no
		// match, usedCount stays 0.
		if(Player.Instance.PLAYERSAVEINFO.discountSaleFlagList != null)
		{
			foreach(DiscountSaleFlag tempFlag in Player.Instance.PLAYERSAVEINFO.discountSaleFlagList)
			{
				if(tempFlag.index == mySaleGroup.id)
				{
					usedCount = tempFlag.count;
					break;
				}
			}
		}
		// Shows remaining and total purchases; for example, 3 allowed with 1 used formats 2 and 3.
		limitNum.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81339), mySaleGroup.exchangecount - usedCount, mySaleGroup.exchangecount);
	}

	public void HidePrefab()
	{
		gameObject.SetActive(false);
	}

	//点击购买
	public void buyConsume()
    {
		//第一步 判断背包空位是否足够
		if (Player.Instance.BagFull ()) {
			ShowPanel.Inst.ShowBagFullPanel ();
			return;
		}

		//第二步 判断可购买次数
		if(usedCount >= mySaleGroup.exchangecount)
		{
			//购买次数超过上限不能购买
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81130),0);
			return;
		}

		//第三步 判断金币数量是否允许
		if(Player.Instance.GOLD < mySaleGroup.costgold)
        {
            //弹出购买钻石窗口
            if (ShowPanel.Inst) {
                ShowPanel.Inst.ShowGoToPayPanel ();
            }           
            return;
		}
		// Must come before Buy, because the panel's reply handler uses this group to update the
		// purchase count.
		DiscountShopPanel.instance.SetDiscountSaleGroup(mySaleGroup);
		if (mySaleGroup.itemlist.Count == 1) //单物品的直接购买
		{
			Buy(); //直接购买
		}
		else
		{
			ShowPanel.Inst.ShowTreasureShopBuyPanel(mySaleGroup);	//显示对话框	
		}
        //购买完之后马上刷新数据处理 因为折扣要在下一天刷新
        Player.Instance.RequestDiscountSaltInfo();
        Player.Instance.IsCanBuyDiscountShop();
    }

	//注:服务器端接收到消息时，已经扣除金币--接收信息包括花费，所以这里不作特殊考虑
	public void Buy()
	{
		Messages.BuyIteminDiscountSaltMsg requestMsg = new Messages.BuyIteminDiscountSaltMsg();
		requestMsg.groupid = mySaleGroup.id;
		// Always requests item index 0 of the group.
		requestMsg.itemindex = 0;
		NetworkManager.Instance.discountBuyItem.SendMessage(requestMsg);
	}
}
