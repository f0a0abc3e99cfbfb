// Stand-in for the script layer (LSManager, LSIOSObject) that ran the logic of two panels outside C#: the activity-point
// exchange (AnyExchangePanel, "LSAnyExchangePanel") and the VIP daily welfare (VipWelfarePanel, "LSVipWelfarePanel").
// No script engine is here: it keeps the panels it is given and whether each is shown, and does their work in C#, from
// their callers and tables: the exchange lists the rows of its kind (AnyExchangeData) and sends AnyExchangeMsg through
// ExchangeMakeSurePanel's styles 9-11; the welfare makes a VipWelfarePrefab row for each VIP level (VipWelfareData) and
// takes the welfare's reply (GetVIPWelfareMsg; the items come as the server's "additem" pushes).
using System.Collections.Generic;
using JsonFx.Json;
using Messages;
using UnityEngine;

public class LSManager : MonoBehaviour
{
}

public class LSIOSObject
{
	public static LSIOSObject Inst = new LSIOSObject();

	public Dictionary<string, GameObject[]> panels = new Dictionary<string, GameObject[]>();
	public Dictionary<string, bool> shown = new Dictionary<string, bool>();

	const string exchangeKey = "LSAnyExchangePanel/AEP", welfareKey = "LSVipWelfarePanel/VWP";
	// the item of each currency type as Player.GetMoneyNum numbers them (1 money, 2 gold, 3 arena coins, 4 bounty money ...)
	static readonly int[] moneyItems = { 0, CommonItemID.money, CommonItemID.gold, CommonItemID.jjcMoney, CommonItemID.bountyMoney,
		CommonItemID.lkkitousenPoint, CommonItemID.luckydrawPoint, CommonItemID.armyPoint, CommonItemID.silvernote,
		CommonItemID.kofPoint, CommonItemID.groupPruchaseCoupon, CommonItemID.viePoint };
	PANELTYPE exchangeOpener;
	readonly List<GameObject> welfareRows = new List<GameObject>();

	public void PanelAwake(string lsName, string objName, GameObject[] objs)
	{
		panels[lsName + "/" + objName] = objs;
	}

	public void PanelStart(string lsName, string objName)
	{
		if (lsName + "/" + objName == exchangeKey)
			NetworkManager.Instance.anyExchange.OnTRCallBack = OnAnyExchangeReply;
		else if (lsName + "/" + objName == welfareKey)
			NetworkManager.Instance.vipWelfare.OnTRCallBack = OnVipWelfareReply;
	}

	public void PanelShow(string lsName, string objName)
	{
		string key = lsName + "/" + objName;
		shown[key] = true;
		panels[key][0].SetActive(true);
		if (key == exchangeKey)
		{
			// the window stands for its opener in the menu: hidden, it gives the opener back (TopPanel.Return shows it again)
			if (MainMenuPanel.Instance.panelType != PANELTYPE.AnyExchangePanel)
				exchangeOpener = MainMenuPanel.Instance.panelType;
			MainMenuPanel.Instance.panelType = PANELTYPE.AnyExchangePanel;
			ShowExchangeRows(panels[key]);
		}
		else if (key == welfareKey)
			ShowWelfareRows(panels[key][1]);
	}

	public void PanelHide(string lsName, string objName)
	{
		string key = lsName + "/" + objName;
		shown[key] = false;
		if (panels.ContainsKey(key) && panels[key][0])
			panels[key][0].SetActive(false);
		if (key == exchangeKey && MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.AnyExchangePanel)
			MainMenuPanel.Instance.panelType = exchangeOpener;
	}

	// objs: the window, conchNum, anyExchangePrefab, infoView, itemGrid, conchIcon, tipsText, conch2Icon, conch2Num, conch2
	void ShowExchangeRows(GameObject[] objs)
	{
		AnyExchangeData[] table = JsonReader.Deserialize<AnyExchangeData[]>(VersionUpdater.Instance.FileMap.GetTable("AnyExchangeData")) ?? new AnyExchangeData[0];
		List<AnyExchangeData> rows = new List<AnyExchangeData>(System.Array.FindAll(table, r => r.type == (int)Player.Instance.PPTL.aepPanelType));
		for (int i = objs[4].transform.childCount - 1; i >= 0; i--)
			Object.Destroy(objs[4].transform.GetChild(i).gameObject);
		foreach (AnyExchangeData row in rows)
		{
			GameObject cell = NGUITools.AddChild(objs[4], objs[2]);
			cell.name = "exchange" + row.id;
			cell.SetActive(true);
			cell.transform.Find("item").GetComponent<ShowItemInfo>().Init(row.item, row.itemNum);
			ItemData item = DataTableManager.Instance.GetItemDataByID(row.item);
			cell.transform.Find("itemName").GetComponent<UILabel>().text = item != null ? DataTableManager.Instance.GetTxtDataByID(item.name) : "";
			cell.transform.Find("cost").GetComponent<UILabel>().text = row.conchNum.ToString();
			cell.transform.Find("cost2").GetComponent<UILabel>().text = row.conchType2 > 0 ? row.conchNum2.ToString() : "";
			cell.transform.Find("leftTimes").GetComponent<UILabel>().text = Player.Instance.LEVEL < row.needLevel
				? string.Format(DataTableManager.Instance.GetTxtDataByID(80111), row.needLevel)
				: row.exchangeTime > 0 ? string.Format(DataTableManager.Instance.GetTxtDataByID(80880), row.exchangeTime - Player.Instance.GetDailyLimitContent2("anyExchange", row.id)) : "";
			AnyExchangeData exchanged = row;
			UIEventListener.Get(cell.transform.Find("exchangeBN").gameObject).onClick = go => Exchange(exchanged);
		}
		objs[4].GetComponent<UIGrid>().Reposition();
		objs[1].GetComponent<UILabel>().text = rows.Count > 0 ? Player.Instance.GetMoneyNum(rows[0].conchType).ToString() : "0";
		AnyExchangeData second = rows.Find(r => r.conchType2 > 0);
		objs[9].SetActive(second != null);
		if (second != null)
			objs[8].GetComponent<UILabel>().text = Player.Instance.GetMoneyNum(second.conchType2).ToString();
		objs[6].SetActive(rows.Count == 0);
	}

	// a row's exchange: bag room, the row's level, the day's count, the points; then the count to take, in the confirm window
	void Exchange(AnyExchangeData row)
	{
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		int left = row.exchangeTime - Player.Instance.GetDailyLimitContent2("anyExchange", row.id);
		int most = Player.Instance.GetMoneyNum(row.conchType) / Mathf.Max(1, row.conchNum);
		if (row.conchType2 > 0)
			most = Mathf.Min(most, Player.Instance.GetMoneyNum(row.conchType2) / Mathf.Max(1, row.conchNum2));
		if (Player.Instance.LEVEL < row.needLevel)
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
		else if (row.exchangeTime > 0 && left < 1)
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886), 0);
		else if (most < 1)
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81101), 0);
		else
		{
			ItemData item = DataTableManager.Instance.GetItemDataByID(row.item);
			ShowPanel.Inst.ShowExchangeMakeSurePanel(9 + (int)Player.Instance.PPTL.aepPanelType, row.id, row.conchNum, row.itemNum, -1,
				item != null ? DataTableManager.Instance.GetTxtDataByID(item.name) : "", row.id, row.item, row.exchangeTime > 0 ? Mathf.Min(most, left) : most);
		}
	}

	void OnAnyExchangeReply(AnyExchangeMsgReply reply)
	{
		if (reply.result == "ok")
		{
			Player.Instance.AddMoneyNum(moneyItems[reply.conchType], reply.conchNum);
			if (reply.conchType2 > 0)
				Player.Instance.AddMoneyNum(moneyItems[reply.conchType2], reply.conchNum2);
			foreach (ItemSaveInfo info in JsonReader.Deserialize<TempItemInfos>(reply.items).items)
			{
				int before = Player.Instance.GetItemNumByExcelID(info.id);
				Player.Instance.AddItem(info);
				Player.Instance.PPTL.SetItemToList(info.id, Player.Instance.GetItemNumByExcelID(info.id) - before);
			}
			Player.Instance.UpdateDailyLimitContent2("anyExchange", reply.itemindex, reply.exchangetime);
			ShowPanel.Inst.ShowExchangeItemEffectPanel(Player.Instance.PPTL.ShowEndEIEP);
			if (shown.GetValueOrDefault(exchangeKey))
				ShowExchangeRows(panels[exchangeKey]);
		}
		else
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(reply.result == "nolevel" ? 80129 : reply.result == "notime" ? 80886 : reply.result == "nopoint" ? 81101 : 81174), 0);
	}

	// a row for each VIP level of the table, under the row template's parent (its grid)
	void ShowWelfareRows(GameObject template)
	{
		foreach (GameObject old in welfareRows)
			if (old)
				Object.Destroy(old);
		welfareRows.Clear();
		for (int level = 0; level <= 15; level++)
		{
			if (DataTableManager.Instance.GetVipWelfareDataByID(level) == null)
				continue;
			GameObject row = NGUITools.AddChild(template.transform.parent.gameObject, template);
			row.name = "vipWelfare" + level;
			row.SetActive(true);
			row.GetComponent<VipWelfarePrefab>().Init(level);
			welfareRows.Add(row);
		}
		UIGrid grid = template.transform.parent.GetComponent<UIGrid>();
		if (grid)
			grid.Reposition();
	}

	// the day's welfare of the role's VIP level taken: kept as the day's "vipWelfare" award (that level), its items shown
	void OnVipWelfareReply(GetVIPWelfareMsgReply reply)
	{
		if (reply.result == "ok")
		{
			Player.Instance.SetdailyLimitTimes("vipWelfare", Player.Instance.GetdailyLimitTimes("vipWelfare") + 1, Player.Instance.VipLevel);
			VipWelfareData data = DataTableManager.Instance.GetVipWelfareDataByID(Player.Instance.VipLevel);
			int[] types = { data.awardType0, data.awardType1, data.awardType2, data.awardType3, data.awardType4 };
			int[] items = { data.item0, data.item1, data.item2, data.item3, data.item4 };
			int[] nums = { data.num0, data.num1, data.num2, data.num3, data.num4 };
			for (int i = 0; i < 5; i++)
			{
				int fake = types[i] == -1 ? 0 : FakeItem.GetFackItemByAwarkType((ENUM_EXCEL_AWARD_TYPE)types[i]);
				if (types[i] != -1)
					Player.Instance.PPTL.SetItemToList(fake == 0 ? items[i] : FakeItem.GetTrueItemID(fake), nums[i]);
			}
			ShowPanel.Inst.ShowExchangeItemEffectPanel(Player.Instance.PPTL.ShowEndEIEP);
			foreach (GameObject row in welfareRows)
				if (row)
					row.GetComponent<VipWelfarePrefab>().UpdateInfo();
		}
		else
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(reply.result == "received" ? 80247 : 81351), 0);
	}
}
