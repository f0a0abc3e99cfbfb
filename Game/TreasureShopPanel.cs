/*
 * Shows the current flash sale and handles its purchase replies. Show loads the sale data, and
 * RefreshInfo fills in the end time and a reused pool of TreasureShopSubPanel rows, one per sale
 * group. Before buying, a row passes its group in through SetFlashSaleGroup. BuyCommodityCallBack,
 * registered in Awake, then applies the reply's rewards, raises that group's purchase counter and
 * redraws the rows.
 */
using System;
using System.Collections.Generic;
using Messages;
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;


public class TreasureShopPanel : PanelCommon
{
	private static TreasureShopPanel instance;
	public UILabel explainLabel;

	public UILabel timeLabel;

	public UIScrollView scrollView;

	public UIGrid itemGrid;

	public GameObject subPanel;

    public UILabel txtLabel1;

    public UILabel txtLabel2;

    /// <summary>
    /// Group of the purchase in progress. BuyCommodityCallBack counts the purchase against it, so
    /// it must be set before the reply arrives.
    /// </summary>
    private FlashSaleGroup flashSaleGroup;

    // Use this for initialization

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80416) + ":";

        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80480);
    }

    private void Awake()
    {
        instance = this;

        NetworkManager.Instance.flashSaltBuyItem.OnTRCallBack = BuyCommodityCallBack;

        Hide();
    }

    public FlashSale NowFlashSaleData { get; set; }
	public static TreasureShopPanel Instance { get { return instance; } }

    private List<TreasureShopSubPanel> subPanelList = new List<TreasureShopSubPanel>();

	public override void Show()
	{
        NowFlashSaleData = Player.Instance.PPTL.flashdata;

		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.TreasureShopPanel;
		}		

		RefreshInfo();
		base.Show();

        if (NowFlashSaleData != null)
        {
            Player.Instance.PLAYERLOCALINFO.lastTreasureShopTime = NowFlashSaleData.stopdate;
        }

		scrollView.ResetPosition();
		BoonActivePanel.Instance.SetSelectPanelState();
	}

	public void SetFlashSaleGroup(FlashSaleGroup group)
	{
		flashSaleGroup = group;
	}

	public void RefreshInfo()
	{
        if (NowFlashSaleData != null)
        {
            explainLabel.text = NowFlashSaleData.text;
			// stopdate packs the end time as decimal digits yyyymmddhh, and each field is cut out
			// by division and remainder.
			int year = NowFlashSaleData.stopdate / 1000000;
			int month = (NowFlashSaleData.stopdate % 1000000) / 10000;
			int day = (NowFlashSaleData.stopdate % 10000) / 100;
			int hour = (NowFlashSaleData.stopdate % 100);
			// An hour of 0 is shown as hour 24 of the previous day. Subtracting a whole day
			// through DateTime handles month and year rollover.
			if (hour == 0)
			{
				DateTime date = new DateTime(year, month, day);
				TimeSpan timeSpan = new TimeSpan(24, 0, 0);
				DateTime newDate = date - timeSpan;
				year = newDate.Year;
				month = newDate.Month;
				day = newDate.Day;
				hour = 24;
			}
			timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81498), year, month, day, hour);

			for (int i = 0; i < NowFlashSaleData.grouplist.Count; i++)
			{
				AddGrid(i, NowFlashSaleData.grouplist[i]);
			}
			// Rows beyond the group count are hidden rather than destroyed, so later refreshes can
			// reuse them.
			for (int i = NowFlashSaleData.grouplist.Count; i < subPanelList.Count; i++)
			{
				subPanelList[i].HidePrefab();
			}
        }
        //  刷新显示使用次数
        for (int i = 0; i < subPanelList.Count; i++)
        {
            // Runs even when no sale data is loaded, updating whatever rows already exist.
            subPanelList[i].UpdateInfo();
        }		
    }

	private void AddGrid(int index, FlashSaleGroup saleGroup)
	{
		// Instantiates rows until the pool has an entry at index, parenting each new row to the
		// grid at unit scale.
		while (index >= subPanelList.Count)
		{
			GameObject cell = Instantiate(subPanel) as GameObject;
			if (cell != null)
			{
				TreasureShopSubPanel cellBase = cell.GetComponent<TreasureShopSubPanel>();
				if (cellBase != null)
				{
					itemGrid.AddChild(cell.transform);
					cell.transform.localScale = Vector3.one;
					subPanelList.Add(cellBase);
				}
			}
		}
		subPanelList[index].SetInfo(saleGroup, scrollView);
	}

    private void BuyCommodityCallBack(BuyIteminFlashSaltMsgReply reply)
    {		
		if(reply.result == "ok")
		{
			var getItemInfo = JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);
			for (int i = 0; i < getItemInfo.getitems.Length; i++)
			{
				if (getItemInfo.getitems[i] != null)
				{
					if (getItemInfo.getitems[i].type == "money")
					{
						// The value is the new money total, not an increment. The award panel
						// shows the difference, with -1 as the money id and -2 as the gold id
						// below.
						int money = int.Parse(getItemInfo.getitems[i].value);
						int curMoney = Player.Instance.MONEY;
						Player.Instance.SetMoney(money);
						GetAwardPanel.Instance.SetItemToPanel(-1, money - curMoney);
					}
					else if (getItemInfo.getitems[i].type == "item")
					{
                        Messages.TempItemInfos tempItemInfo = new Messages.TempItemInfos();
						tempItemInfo = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(getItemInfo.getitems[i].value);
						foreach (var tempItem in tempItemInfo.items)
						{
							// The count is read before and after AddItem, so the award shows how
							// many were actually added.
							int curNum = Player.Instance.GetItemNumByExcelID(tempItem.id);
							Player.Instance.AddItem(tempItem);
							int afterNum = Player.Instance.GetItemNumByExcelID(tempItem.id);
							int itemID = tempItem.id;
							GetAwardPanel.Instance.SetItemToPanel(itemID, afterNum - curNum);
						}
					}
					else if (getItemInfo.getitems[i].type == "gold")
					{
						int gold = int.Parse(getItemInfo.getitems[i].value);
						int curGold = Player.Instance.GOLD;
						Player.Instance.SetGold(gold);
						GetAwardPanel.Instance.SetItemToPanel(-2, gold - curGold);
					}
				}
			}
			GetAwardPanel.Instance.ShowAwardPanel();
			// Gold is set once more from the reply's own gold field after all rewards are applied.
			Player.Instance.SetGold(reply.gold);
			List<FlashSaleFlag> flashSaleFlagList = Player.Instance.PLAYERSAVEINFO.flashsaleflaglist;
			// The first purchase of a group creates its counter at 1. Rows read this list to show
			// how many purchases remain.
			var flag = flashSaleFlagList.Find(x => x.index == flashSaleGroup.id);
			if(flag == null)
			{
				var newFlag = new FlashSaleFlag();
				newFlag.index = flashSaleGroup.id;
				newFlag.count = 1;
				flashSaleFlagList.Add(newFlag);
			}
			else
			{
				flag.count += 1;
			}
            RefreshInfo();
        }
        else if (reply.result == "maxnum")
        {			
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81341), 0);
        }

    }
}
