/*
 * Shows a time-limited discount sale. On Show it reads the player's current discount data, formats
 * the stop date, and fills a grid with one DiscountShopPrefab row per sale group, reusing and
 * hiding rows across refreshes. When a row's buy button is pressed, the row stores its group here
 * through SetDiscountSaleGroup before the purchase is sent. The network callback registered in
 * Awake then grants the returned money, items and gold, lists them in the award panel, and bumps
 * the saved purchase count for the stored group. It finishes by re-running RefreshInfo so counts
 * and affordability are redrawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DiscountShopPanel : PanelCommon
{
	public UILabel limitTime;
	public UILabel explainLabel;
	public UIScrollView itemScrollView;
	public UIGrid itemGrid;

	public GameObject discountPrefab;

    public UILabel txtLabel1;

	/// <summary>
	/// Group of the purchase in flight; the reply handler reads its id, so SetDiscountSaleGroup
	/// must run before the buy message is sent.
	/// </summary>
	private DiscountSaleGroup discountSaleGroup;

	/// <summary>
	/// Rows only ever grow; rows past the current group count are hidden, not destroyed, and are
	/// reused on the next refresh.
	/// </summary>
	private List<DiscountShopPrefab> prefabList = new List<DiscountShopPrefab>();

	public DiscountSale NowDiscountSaleData{ get; set; }

	public static DiscountShopPanel instance;
	/// <summary>
	/// Sets the static instance that rows use to register their group, and hooks the buy reply to
	/// this panel before hiding.
	/// </summary>
	void Awake ()
	{
		instance = this;
		NetworkManager.Instance.discountBuyItem.OnTRCallBack = BuyDiscountItemCallBack;
		Hide();
	}
	
	// Use this for initialization
	void Start ()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID (80416)+":";
	}

	public override void Show()
	{
		NowDiscountSaleData = Player.Instance.PPTL.discountdata;
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.DiscountShopPanel;
		}

		RefreshInfo();
		base.Show();

		if (NowDiscountSaleData != null) {
			// Records the stop date of the sale just viewed in the player's local info.
			Player.Instance.PLAYERLOCALINFO.lastDiscountShopTime = NowDiscountSaleData.stopdate;
		}

		// Layout runs after RefreshInfo has activated or hidden rows, so the grid packs only
		// visible rows and the scroll view starts from its reset position.
		itemGrid.Reposition();
		itemScrollView.ResetPosition();
		BoonActivePanel.Instance.SetSelectPanelState();
	}

	//根据现有数据，刷新活动UI显示
	public void RefreshInfo()
	{
		if(NowDiscountSaleData != null)
		{
			explainLabel.text = NowDiscountSaleData.text;
			//显示日期规则：yyyy年mm月dd日hh点前有效
			int year = NowDiscountSaleData.stopdate / 1000000;
			int month = NowDiscountSaleData.stopdate % 1000000 / 10000;
			int day = NowDiscountSaleData.stopdate % 10000 / 100;
			int hour = NowDiscountSaleData.stopdate % 100;
			//特殊情况：hour为0时，day减1，hour为24；
			if(hour == 0)
			{
				// Subtracting 24 hours from midnight of that day lets DateTime handle the first of
				// a month or year, which a plain day minus one would not.
				DateTime newDate = new DateTime(year, month, day);
				TimeSpan value = new TimeSpan(24, 0, 0);
				DateTime aheadDate = newDate - value;
				year = aheadDate.Year;
				month = aheadDate.Month;
				day = aheadDate.Day;
				hour = 24;
			}
			limitTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81498),year,month,day,hour);
			
			// Group i always goes to row i, so row order follows grouplist order.
			for(int i = 0; i < NowDiscountSaleData.grouplist.Count; i++)
			{
				AddGrid(i, NowDiscountSaleData.grouplist[i]);

			}
			for(int i = NowDiscountSaleData.grouplist.Count; i < prefabList.Count; i++)
			{
				prefabList[i].HidePrefab();
			}
			
		}
		//不管有没有特惠组数据，刷新购买次数数据。
		for(int i = 0; i < prefabList.Count; i++)
		{
			prefabList[i].UpdateInfo();
		}
	}

	/// <summary>
	/// Instantiates prefab copies under the grid until a row exists at index, then reactivates that
	/// row and binds its group and the shared scroll view. The row's content is drawn later by
	/// UpdateInfo in RefreshInfo.
	/// </summary>
	void AddGrid(int index, DiscountSaleGroup saleGroup)
	{
		while(index >= prefabList.Count)
		{
			GameObject go = (GameObject)Instantiate(discountPrefab);
			if(go != null)
			{
				DiscountShopPrefab shopPrefab = go.GetComponent<DiscountShopPrefab>();
				if(shopPrefab != null)
				{
					itemGrid.AddChild(go.transform);
					go.transform.localScale = Vector3.one;
					prefabList.Add(shopPrefab);

				}
			}
		}
		prefabList[index].gameObject.SetActive(true);
		prefabList[index].SetInfo(saleGroup, itemScrollView);
	}

	/// <summary>
	/// Only "ok", "maxnum" and "insuffcientgold" are handled; any other result does nothing.
	/// </summary>
	void BuyDiscountItemCallBack(Messages.BuyIteminDiscountSaltMsgReply reply)
	{     
        if (reply.result == "ok")
		{
			//收到回复---数据处理，获得物品展示——购买物品不用放邮件
            //显示获得的物品
		    TempOpenEmailGetItem temp = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem> (reply.getitems);
		    for (int i = 0; i < temp.getitems.Length; i++) {
		        if (temp.getitems [i] != null) {
		            if (temp.getitems [i].type == "money") {
		                // The money value is the new total, not the gain, so the award shown is
		                // the difference from the old total; for example, 500 after 300 shows 200.
		                // Gold below uses the same rule.
		                int value = int.Parse (temp.getitems [i].value);
		                int formerValue = Player.Instance.MONEY;
		                Player.Instance.SetMoney(value);
		                GetAwardPanel.Instance.SetItemToPanel (-1, value - formerValue, false, false, false, false, false);
		            } else if (temp.getitems [i].type == "item") {
		                Messages.TempItemInfos tempItems = new Messages.TempItemInfos ();
		                tempItems = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos> (temp.getitems [i].value);
		                foreach (ItemSaveInfo it in tempItems.items) {
		                    // Item counts are read before and after AddItem, so the award panel
		                    // shows the amount actually added to the bag.
		                    int formerItemNum = Player.Instance.GetItemNumByExcelID (it.id);
		                    Player.Instance.AddItem (it);
		                    int itemNum = Player.Instance.GetItemNumByExcelID (it.id);

                            int itemId = it.id;
                            GetAwardPanel.Instance.SetItemToPanel(itemId, itemNum - formerItemNum, false, false, false, false, false);
		                }
		            } else if (temp.getitems [i].type == "gold") {
						int value = int.Parse (temp.getitems [i].value);
						int formerValue = Player.Instance.GOLD;
		                Player.Instance.SetGold (value);
		                GetAwardPanel.Instance.SetItemToPanel (-2, value - formerValue, false, false, false, false, false);
		            }
		        }                        
            }
		    GetAwardPanel.Instance.ShowAwardPanel ();
			// Gold is set again from reply.gold after the item loop, so the final balance is the
			// reply's value.
			Player.Instance.SetGold(reply.gold);

			//次数修改
			List<DiscountSaleFlag> list = Player.Instance.PLAYERSAVEINFO.discountSaleFlagList;
			DiscountSaleFlag saleFlag = null;
			if(list != null)
			{
				// Bumps the count for this group, or creates a flag starting at 1. If the saved
				// list is null, nothing is recorded.
				saleFlag = list.Find(x=>x.index == discountSaleGroup.id);
				if(saleFlag == null)
				{
					saleFlag = new DiscountSaleFlag();
					saleFlag.index = discountSaleGroup.id;
					saleFlag.count = 1;
					list.Add(saleFlag);
				}
				else
				{
					saleFlag.count ++;
				}
			}
			//刷新显示信息
			RefreshInfo();
		}
		else if(reply.result == "maxnum")
		{
			//提示----次数超限
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81130), 0);
		}
		else if(reply.result == "insuffcientgold")
		{
			//提示----补充金币
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940),0);
		}
		
	}

	//临时保存用于购买的DisSaleGroup数据
	public void SetDiscountSaleGroup(DiscountSaleGroup group)
	{
		// Called by a row just before buying so the reply can tell which group's count to raise.
		discountSaleGroup = group;
	}
}
