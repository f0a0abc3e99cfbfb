/*
 * Lists purchasable currency packages and the player's VIP progress in a singleton panel. Show
 * reads the package category from the player's MBPType, then ReadSellDate collects matching rows
 * from the pay table and UpdatePrefabList draws them. Cell objects are created lazily, reused
 * across refreshes, and hidden when not needed. Start registers OnSilverExchangeReply as the
 * silver-exchange callback; that reply updates gold, silver and VIP state, then redraws the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoneyBuyGoldPanel : PanelCommon
{
	public UILabel wordLabel;
	public UILabel nowLevel;
	public UILabel needMoney;
	public GameObject title;
	public UISlider expSlider;
	public UILabel expNum;
	public GameObject moneyPrefab;
	
	public UIGrid infoGrid;
	public UIScrollView infoView;
	public UILabel txtLabel2;

	private static MoneyBuyGoldPanel instance;
	public static MoneyBuyGoldPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	/// <summary>
	/// payInfoList[i] is drawn by exchangeCellList[i], the script found inside prefabList[i]; the
	/// two cell lists grow together.
	/// </summary>
	private List<PayData> payInfoList = new List<PayData>();
	private List<GameObject> prefabList = new List<GameObject>();
	private List<MoneyExchangePrefab> exchangeCellList = new List<MoneyExchangePrefab>();
	
	private int panelType;
	
	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		// Assigning replaces any handler already set; MoneyExchangePanel.Start assigns the same
		// slot, so the later Start decides which panel receives replies.
		NetworkManager.Instance.silverExchange.OnTRCallBack = OnSilverExchangeReply;
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80536);
	}
	
	public override void Show()
	{
		// panelType has to be set before ReadSellDate, because that method filters rows by it.
		panelType = Player.Instance.PPTL.MBPType;
		base.Show();
		ReadSellDate();
		UpdatePrefabList();
		BoonActivePanel.Instance.SetSelectPanelState();
		// The heading text id depends on panelType: 335 for type 2, 337 for type 3, and 334
		// otherwise.
		int txtid = 334;
		if(panelType==2)
			txtid = 335;
		else if(panelType ==3)
			txtid = 337;
		string word = DataTableManager.Instance.GetTxtDataByID(txtid);
		wordLabel.text = word.ToString();
	}
	
	public void ReadSellDate()
	{
		payInfoList.Clear();
		int index = 1;
		PayData payTableData = null;
		// Ids are read upward from 1, and the first missing id ends the scan, so rows after a gap
		// in ids are never read.
		payTableData = DataTableManager.Instance.GetPayDataByID(index);
		
		while(payTableData != null)
		{		
			if(panelType == 1)
			{
				// Type 1 pages take type 1 rows except those whose productIdentifier is the string
				// "1".
				if(payTableData.type == 1 && payTableData.productIdentifier != "1")
				{
					payInfoList.Add(payTableData);
				}
			}
			else if(panelType == 2)
			{
				// Type 2 pages take every type 4 row, but type 5 rows only while the list holds
				// fewer than 12 entries, type 4 rows included.
				if(payTableData.type == 4 || (payTableData.type == 5 && payInfoList.Count < 12))
				{
					payInfoList.Add(payTableData);
				}
			}
			else
			{
				if(payTableData.type == 3)
				{
					payInfoList.Add(payTableData);
				}
			}
			index++;
			payTableData = DataTableManager.Instance.GetPayDataByID(index);
		}
	}
	
	public void UpdatePrefabList()
	{	
	
		nowLevel.text = "VIP " + Player.Instance.VipLevel;
		//不满VIP15级时的充值界面
		if(Player.Instance.VipLevel < 15)
		{
			title.SetActive(true);
			needMoney.gameObject.SetActive(true);
			
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel((int)Player.Instance.VipLevel+1);
			if(vipAward != null)
			{
				// A zero requirement skips the slider update and leaves its previous value; for
				// example, exp 300 toward 1000 sets it to 0.3 and shows 700 still needed.
				if(vipAward.needExp > 0)
					expSlider.value = (float)Player.Instance.VipExp/(float)vipAward.needExp;
				float needExp = (float)(vipAward.needExp - Player.Instance.VipExp);
				needMoney.text = DataTableManager.Instance.GetTxtDataByID(80537) + needExp + DataTableManager.Instance.GetTxtDataByID(80538) + (Player.Instance.VipLevel+1);
				expNum.text = Player.Instance.VipExp + "/" + vipAward.needExp;
			}
		}
		//VIP15级后的充值界面
		else
		{
			title.SetActive(true);
			needMoney.gameObject.SetActive(false);
			expSlider.value = 1;
			// Level 15 and above shows a full bar, with the current level's requirement on both
			// sides of the slash.
			VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			expNum.text = vipAward.needExp + "/" + vipAward.needExp;
		}
		
		for(int i=0;i<payInfoList.Count;i++)
		{
			// Cells are instantiated only when the list outgrows the pool, so a later, shorter
			// list reuses existing cells.
			if(i >= prefabList.Count)
			{
				GameObject itemPrefab = Object.Instantiate(moneyPrefab) as GameObject;
				
				if( itemPrefab != null)
				{
					MoneyExchangePrefab moneyExchangeScript = itemPrefab.transform.FindChild("MoneyExchange").GetComponent<MoneyExchangePrefab>();
					
					infoGrid.AddChild(itemPrefab.transform);
					itemPrefab.transform.localScale = Vector3.one;
					prefabList.Add(itemPrefab);
					exchangeCellList.Add(moneyExchangeScript);
				}
			}
			exchangeCellList[i].UpdateInfo(payInfoList[i]);
			prefabList[i].SetActive(true);
		}
		
		// Cells beyond the current list stay pooled but hidden.
		for(int i=payInfoList.Count;i<prefabList.Count;i++)
		{
			prefabList[i].SetActive(false);
		}
		
		infoGrid.Reposition();
		infoView.ResetPosition();
	}
	
	//兑换银两回复
	public void OnSilverExchangeReply(Messages.Paysilvernote2goldmsgReply reply)
	{
		if(reply.result ==  "ok")
		{
			// The gain is measured before SetGold overwrites the old amount, so the award panel
			// shows the difference.
			int diffMoney = reply.gold - Player.Instance.GOLD;
			
			Player.Instance.SetGold(reply.gold);
			Player.Instance.SetSilver(reply.silvernote);
			
			//显示物品获得框
			GetAwardPanel.Instance.SetItemToPanel(30040, diffMoney);//添加金钱到面板
			GetAwardPanel.Instance.ShowAwardPanel();//显示面板
            GetAwardPanel.Instance.titleItem.SetActive(false);

			// The old level is read before SetVIPLevel, so the level-up notice appears only when
			// the reply raises it.
			int oldVipLevel = Player.Instance.VipLevel;
			
			if(oldVipLevel < reply.vipLevel)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80187), 0);
			}
			
			Player.Instance.SetVIPLevel(reply.vipLevel);
			Player.Instance.SetVipExp(reply.vipexp);
			
			TopPanel.Instance.UpdateButtonState();
			
			if(VIPPanel.instance != null)
			{
				VIPPanel.instance.UpdatePlayerInfo();
				VIPPanel.instance.UpdateVipInfo();
			}
		}
		// Runs whatever the result is, so the panel redraws even when the exchange did not
		// succeed.
		UpdatePrefabList();
	}

	public void ReponsePayInfo(string value) //充值完成回复
	{
		UpdatePrefabList();
	}
	
	//更新首充礼包集合
	private void UpdateFirstPayList(int id)
	{
		// A flag is added only for ids listed in the config and not already held, so repeated
		// calls add no duplicates.
		if(GameConfigManager.gameConfig.firstpayawardids.Contains(id) &&
			!Player.Instance.ContainsFirstPayFlag(id))
		{
			Player.Instance.AddFirstPayFlag(id);
		}
	}
	
	public void OpenVipPanel()
	{
		Hide();
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowVIP();
		}
	}
}
