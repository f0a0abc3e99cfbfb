/*
 * One row of the flash sale panel. SetInfo binds a sale group, and UpdateInfo draws its price,
 * contents and remaining purchase count. buyConsume checks bag space, the purchase limit and gold,
 * then either buys at once or opens a panel where the player picks an item. A group's used count
 * is read from the player's saved flag list by matching the group id; a group with no entry counts
 * as unused.
 */
using System.Collections.Generic;
using UnityEngine;
using Messages;

public class TreasureShopSubPanel : MonoBehaviour
{
    private FlashSaleGroup flashSaleGroup;

    private int selectIndex;

	public UILabel goldnum;

	public List<ShowItemInfo> commoditylist;

	public UILabel count;

	public UIDragScrollView dragScrollView;

    public UILabel txtLabel1;

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80478); 
    }

    public void HidePrefab()
	{
		gameObject.SetActive(false);
	}

	public void SetInfo(FlashSaleGroup saleGroup, UIScrollView scrollView)
	{
		flashSaleGroup = saleGroup;
		dragScrollView.scrollView = scrollView;
	}

	//刷新使用次数
	public void RefreshUsedCount()
	{
		List<FlashSaleFlag> flag = Player.Instance.PLAYERSAVEINFO.flashsaleflaglist;
		int num = 0;
		foreach (FlashSaleFlag fsf in flag)
		{
			if (fsf.index == flashSaleGroup.id)
			{
				num = fsf.count;
			}
		}
		count.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81339), flashSaleGroup.exchangecount - num, flashSaleGroup.exchangecount);
	}

	public void UpdateInfo()
	{
		goldnum.text = flashSaleGroup.consumegold.ToString();
		// The price is white when the player can afford it and red otherwise.
		if (Player.Instance.GOLD >= flashSaleGroup.consumegold)
		{
			goldnum.color = new Color(1.0f, 1.0f, 1.0f);
		}
		else
		{
			goldnum.color = new Color(1.0f, 0f, 0f);
		}
		for (int i = 0; i < commoditylist.Count; i++)
		{
            if (i < flashSaleGroup.itemlist.Count)
			{
				// Item code 1 displays as money and 2 as gold; any other code is used as an item
				// id.
				switch (flashSaleGroup.itemlist[i].item)
				{
					case 1:
						commoditylist[i].Init(CommonItemID.money, flashSaleGroup.itemlist[i].num);
						break;
					case 2:
						commoditylist[i].Init(CommonItemID.gold, flashSaleGroup.itemlist[i].num);
						break;
					default:
						commoditylist[i].Init(flashSaleGroup.itemlist[i].item, flashSaleGroup.itemlist[i].num);
						break;
				}
				commoditylist[i].gameObject.SetActive(true);
			}
			else
			{
				// Display slots beyond the group's item list are hidden.
				commoditylist[i].gameObject.SetActive(false);
			}
		}
		List<FlashSaleFlag> flag = Player.Instance.PLAYERSAVEINFO.flashsaleflaglist;
		int num = 0;
		if (flag != null)
		{
			foreach (FlashSaleFlag fsf in flag)
			{
				if (fsf.index == flashSaleGroup.id)
				{
					num = fsf.count;
				}
			}
		}
		// Shows remaining, then total: with exchangecount 5 and a stored count of 2, it shows 3 of
		// 5.
		count.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81339), flashSaleGroup.exchangecount - num, flashSaleGroup.exchangecount);
    }

	public void buyConsume()
	{
		if (Player.Instance.BagFull())
        {			
			ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
		List<FlashSaleFlag> flag = Player.Instance.PLAYERSAVEINFO.flashsaleflaglist;
		int num = 0;
		foreach (FlashSaleFlag fsf in flag)
		{
			if (fsf.index == flashSaleGroup.id)
			{
				num = fsf.count;
			}
		}
		if (flashSaleGroup.exchangecount <= num)
		{			
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81341), 0);
			return;
		}
		if(Player.Instance.GOLD < flashSaleGroup.consumegold)
		{
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowGoToPayPanel();
			}
			return;
		}
		// The group is stored on the main panel first, because the buy reply handler there uses it
		// to count this purchase.
		TreasureShopPanel.Instance.SetFlashSaleGroup(flashSaleGroup);
		// A single-item group is bought at once. With several items, the buy panel is opened in
		// mode 0 so the player can choose.
		if (flashSaleGroup.itemlist.Count == 1)
		{
			Buy();
		}
		else
		{
			ShowPanel.Inst.ShowTreasureShopBuyPanel(flashSaleGroup, 0);
		}
		Player.Instance.RequesetFlashSaltInfo();
		Player.Instance.IsCanBuyTreasureShop();
	}

	public void Buy()
	{
		BuyIteminFlashSaltMsg msg = new BuyIteminFlashSaltMsg();
		msg.groupid = flashSaleGroup.id;
		msg.itemindex = 0;
		// Requests item index 0, which matches the single-item case in buyConsume.
		NetworkManager.Instance.flashSaltBuyItem.SendMessage(msg);
    }
}
