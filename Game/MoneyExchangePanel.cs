/*
 * Runs the main pay and exchange panel, switching between three page types that each show a
 * different set of pay-table rows and buttons. Show records which main-menu panel was open, hides
 * visual effects on other open panels, rebuilds the list, and only then shows itself; Hide turns
 * those effects back on. A fixed pool of 12 cells is created once and filled from payInfoList,
 * with itemNum as the count of rows. Replies to silver exchanges and payment completions update
 * the player's currencies and VIP data, then redraw the list.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class MoneyExchangePanel : PanelCommon
{
	/// <summary>
	/// Main-menu panel type to restore on close; Show never overwrites it with PayPanel itself.
	/// </summary>
	public PANELTYPE oldPanel;
	/// <summary>
	/// Selects the page: 1 shows the pay list with VIP progress, 2 the silver page with the
	/// exchange button, 3 the page with the back button.
	/// </summary>
	public int panelType;
	/// <summary>
	/// Number of rows ReadSellDate collected; UpdatePrefabList shows that many cells, up to the 12
	/// in the pool.
	/// </summary>
	public int itemNum;
	public GameObject moneyExchangePrefab;

	public UIScrollView infoView;
	public UIGrid infoGrid;
	
	public GameObject goBackBN;
	public GameObject exchangeBN;
	public GameObject lookBN;
	public GameObject title;
	public UILabel nowLevel;
	public UILabel nextLevel;
	public UILabel needMoney;
	public UILabel nowSilver;
	public UISlider expSlider;
	public GameObject label1;
	public GameObject label2;
	public GameObject jadepic;
	public UILabel expNum;


	private static MoneyExchangePanel instance;
	public static MoneyExchangePanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	private int oldpaneltype;
	private List<PayData> payInfoList = new List<PayData>();
	
	//Item对象集合

	private bool initPrefab = false;
	
	/// <summary>
	/// Fixed pool of 12 cells built by InitPrefab; slot n shows payInfoList[n].
	/// </summary>
	private GameObject[] prefabList = new GameObject[12];
	private MoneyExchangePrefab[] exchangeCellList = new MoneyExchangePrefab[12];

	void Awake()
	{
		instance = this;
		
		Hide();
	}
	
	// Use this for initialization
	void Start () 
	{
		NetworkManager.Instance.silverExchange.OnTRCallBack = OnSilverExchangeReply;
	}
	
	void InitPrefab()
	{
		// The flag makes the pool get built only once, however often the list is refreshed.
		if(!initPrefab)
		{
			for(int i=0;i<12;i++)
			{
				GameObject itemPrefab = Object.Instantiate(moneyExchangePrefab) as GameObject;
				if(itemPrefab != null)
				{
					MoneyExchangePrefab moneyExchangeScript = itemPrefab.transform.FindChild("MoneyExchange").GetComponent<MoneyExchangePrefab>();
					prefabList[i] = itemPrefab;
					exchangeCellList[i] = moneyExchangeScript;

					infoGrid.AddChild(itemPrefab.transform);
					itemPrefab.transform.localScale = Vector3.one;
					prefabList[i].SetActive(false);
				}
				else
				{
					// If instantiation fails, that slot stays null, and later refreshes index into
					// it.
					Debug.LogError("EmailCellPrefab初始化失败！");
				}
			}
			
			initPrefab = true;
		}
	}

	public override void Show()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.HideMainEffect();
			
			// Skipping the update when PayPanel is already current keeps the original panel when
			// Show runs while this panel is open.
			if(MainMenuPanel.Instance.panelType != PANELTYPE.PayPanel)
				oldPanel = MainMenuPanel.Instance.panelType;
			
			MainMenuPanel.Instance.panelType = PANELTYPE.PayPanel;
		}
		
		// Each block below hides effects on a panel that may be underneath this one; Hide reverses
		// every block in the same set.
		if(GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow()) //判断是否是在谷战界面按下这个界面的按钮
		{
			GrabGrainPanel.Instance.HideAllVoitureEffect(6);
		}
		
		//如果是百战界面下的充值，则进入充值界面时，需要隐藏该界面的连杀特效
		if(OneVSThousandPanel.Instance != null)
		{
			OneVSThousandPanel.Instance.SetL2PanelCityEffectState(false);
		}
		
		if(SiegePanel.Instance != null)
		{
			SiegePanel.Instance.SetAttackEffect(false);
		}
		
		if(EquipComposePanel.Instance != null)
		{
			EquipComposePanel.Instance.SetLuckEffectState(false);
		}
		
		if(ShakeMoneyPanel.Instance != null)
		{
			ShakeMoneyPanel.Instance.SetStarEffectState(false);
		}
		
		if(ArmyWarPanel.instance != null)
		{
			ArmyWarPanel.instance.SetAttackEffect(false);
		}
		
		if(ArmyMainPanel.Instance != null)
		{
			ArmyMainPanel.Instance.SetEffectState(false);
		}
		if(ArmyHeavenPanel.Instance != null)
		{
			ArmyHeavenPanel.Instance.SetEffectState(false);
		}
		
		if(ActivityPanel.Instance != null)
		{
			ActivityPanel.Instance.SetEffectState(false);
		}

		if(ScenePanel.Instance != null && ScenePanel.Instance.IsShow())
		{
			if(ScenePanel.Instance.frameEffect != null){
			ScenePanel.Instance.frameEffect.SetActive(false);
			}
		}

		if(CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow())
		{
			if(CampaignPanel.Instance.frameEffect != null){
			CampaignPanel.Instance.frameEffect.SetActive(false);
			}
		}
		

		
		// The list is rebuilt before base.Show, so the panel appears with current rows.
		ReadSellDate();
		UpdatePrefabList();
		
		base.Show();
		
	}
	
	public override void Hide()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowMainEffect();
		}
		
		if(GrabGrainPanel.Instance != null && GrabGrainPanel.Instance.IsShow()) //判断是否是在谷战界面按下这个界面的按钮
		{
			GrabGrainPanel.Instance.ShowAllVoitureEffect(6);
		}
		
		if(OneVSThousandPanel.Instance != null)
		{
			OneVSThousandPanel.Instance.SetL2PanelCityEffectState(true);
		}
		
		if(SiegePanel.Instance != null)
		{
			SiegePanel.Instance.SetAttackEffect(true);
		}
		
		if(EquipComposePanel.Instance != null)
		{
			EquipComposePanel.Instance.SetLuckEffectState(true);
		}
		
		if(ShakeMoneyPanel.Instance != null)
		{
			ShakeMoneyPanel.Instance.SetStarEffectState(true);
		}
		
		if(ArmyWarPanel.instance != null)
		{
			// Effects are restored through ShowAttackEffect here, not through
			// SetAttackEffect(true).
			ArmyWarPanel.instance.ShowAttackEffect();
		}
		
		if(ArmyMainPanel.Instance != null)
		{
			ArmyMainPanel.Instance.SetEffectState(true);
		}
		
		if(ArmyHeavenPanel.Instance != null)
		{
			ArmyHeavenPanel.Instance.SetEffectState(true);
		}
		
		if(ActivityPanel.Instance != null)
		{
			// Activity effects are recomputed here instead of being set straight to true.
			ActivityPanel.Instance.UpDateActivityEffect();
		}

		if(ScenePanel.Instance != null && ScenePanel.Instance.IsShow())
		{
			if(ScenePanel.Instance.frameEffect != null)
			ScenePanel.Instance.frameEffect.SetActive(true);
		}

		if(CampaignPanel.Instance != null && CampaignPanel.Instance.IsShow())
		{
			if(CampaignPanel.Instance.frameEffect != null)
			CampaignPanel.Instance.frameEffect.SetActive(true);
		}
		base.Hide();
	}
	
	public void ShowPanelbyType(int type)			//展现面板
	{
		panelType = type;
		Show();
	}
	
	public void HidePanelbyType(PANELTYPE type)
	{
		if(MainMenuPanel.Instance != null)		//调用主界面
		{
			// Restores the menu panel type recorded in Show before hiding.
			MainMenuPanel.Instance.panelType = oldPanel;
		}
		Hide();
	}

	public void ReadSellDate()
	{
		payInfoList.Clear();
		int index = 1;
		PayData payTableData = null;
		// itemNum is reset and then set to the list count after every row, so the below-12 checks
		// see the current size.
		itemNum = 0;
		payTableData = DataTableManager.Instance.GetPayDataByID(index);
		
		while(payTableData != null)
		{		
			if(panelType == 1)
			{
				// Type 1 pages take all type 1 and type 4 rows but type 5 rows only while fewer
				// than 12 are held, so the list can pass 12; only the first 12 are displayed.
				if(payTableData.type == 1 || payTableData.type == 4 || (payTableData.type == 5 && itemNum<12))
				{
					payInfoList.Add(payTableData);
				}
			}
			else if(panelType == payTableData.type && itemNum<12)
			{
				payInfoList.Add(payTableData);
			}
					
			itemNum = payInfoList.Count;
			index++;
			payTableData = DataTableManager.Instance.GetPayDataByID(index);
		}
	}
	
	
	
	private void UpdatePrefabList()
	{
		InitPrefab();
		// Pages 1 to 3 each set the buttons and title; any other value leaves them as they were.
		if(panelType == 1)
		{
			goBackBN.SetActive(false);
			exchangeBN.SetActive(false);
			lookBN.SetActive(true);
			title.SetActive(true);
			
			nowLevel.text = "VIP"+Player.Instance.VipLevel;
			//不满VIP15级时的充值界面
			if(Player.Instance.VipLevel < 15)
			{
				title.SetActive(true);
				label1.SetActive(true);
				label2.SetActive(true);
				jadepic.SetActive(true);
				needMoney.gameObject.SetActive(true);
				nextLevel.gameObject.SetActive(true);
				
				VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel((int)Player.Instance.VipLevel+1);
				if(vipAward != null)
				{
					// A zero requirement leaves the slider unchanged; exp 300 toward 1000 gives
					// 0.3 and shows 700 still needed.
					if(vipAward.needExp > 0)
					expSlider.value = (float)Player.Instance.VipExp/(float)vipAward.needExp;
					float needExp = (float)(vipAward.needExp - Player.Instance.VipExp);
					needMoney.text = needExp.ToString();
					nextLevel.text = "VIP" + (Player.Instance.VipLevel+1).ToString();
					expNum.text = Player.Instance.VipExp + "/" + vipAward.needExp;
				}
			}
			//VIP15级后的充值界面
			else
			{
				title.SetActive(true);
				label1.SetActive(false);
				label2.SetActive(false);
				jadepic.SetActive(false);
				needMoney.gameObject.SetActive(false);
				nextLevel.gameObject.SetActive(false);
				expSlider.value = 1;
				VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
				expNum.text = vipAward.needExp + "/" + vipAward.needExp;
			}
		}
		else if (panelType == 2)
		{
			goBackBN.SetActive(false);
			exchangeBN.SetActive(true);
			lookBN.SetActive(false);
			title.SetActive(false);
		}
		else if (panelType == 3)
		{
			goBackBN.SetActive(true);
			exchangeBN.SetActive(false);
			lookBN.SetActive(false);
			title.SetActive(false);
		}
		// Silver is refreshed on every page.
		nowSilver.text = Player.Instance.SILVER.ToString();
		
		for(int n=0;n<12;n++)
		{
			if(n<itemNum)
			{
				prefabList[n].SetActive(true);
				exchangeCellList[n].UpdateInfo(payInfoList[n]);
			}
			else
			{
				prefabList[n].SetActive(false);				
			}
		}
		
		infoGrid.Reposition();
		// Scrolls the list back to its start after repositioning.
		infoView.SetDragAmount(0,0,false);
	}
	
	//更新首充礼包集合
	private void UpdateFirstPayList(int id)
	{
		if(GameConfigManager.gameConfig.firstpayawardids.Contains(id) &&
			!Player.Instance.ContainsFirstPayFlag(id))
		{
			Player.Instance.AddFirstPayFlag(id);
		}
	}
	
	//兑换银两回复
	public void OnSilverExchangeReply(Messages.Paysilvernote2goldmsgReply reply)
	{
		if(reply.result ==  "ok")
		{
			// The gain is computed before SetGold overwrites the old value.
			int diffMoney = reply.gold - Player.Instance.GOLD;
			
			Player.Instance.SetGold(reply.gold);
			Player.Instance.SetSilver(reply.silvernote);
			
			//显示物品获得框
			GetAwardPanel.Instance.SetItemToPanel(30040, diffMoney);//添加金钱到面板
			GetAwardPanel.Instance.ShowAwardPanel();//显示面板
			GetAwardPanel.Instance.titleItem.SetActive(false);
			
			// Read before SetVIPLevel, so the notice appears only on a level increase.
			int oldVipLevel =Player.Instance.VipLevel;
			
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
		UpdatePrefabList();
	}
	
	public void OnPaySucessMsgReply(Messages.testPaySuccessReply reply)
	{
		UpdatePrefabList();
	}
	
	public void ReponsePayInfo(string value) //充值完成回复
	{
		// The payload is JSON, parsed into the server's payment message.
		Messages.PaySuccessMsg serverPayData = JsonReader.Deserialize<Messages.PaySuccessMsg>(value);
		UpdateFirstPayList(serverPayData.tableid);
		
		// Order type 2 replaces silver and shows the gain, computed before SetSilver overwrites
		// it.
		if(serverPayData.ordertype == 2)
		{
			int diffMoney = serverPayData.num - Player.Instance.SILVER;
			Player.Instance.SetSilver(serverPayData.num);
			
			//显示物品获得框
			GetAwardPanel.Instance.SetItemToPanel(30100, diffMoney);//添加金钱到面板
			GetAwardPanel.Instance.ShowAwardPanel();//显示面板
            GetAwardPanel.Instance.titleItem.SetActive(false);
		}
		
		// -1 means the field is absent, and the stored value is left unchanged; the same holds for
		// redPacketPoint.
		if(serverPayData.fristpaygift != -1)			//首充礼包srverid
		{
			Player.Instance.PLAYERSAVEINFO.firstpaygift = serverPayData.fristpaygift;
		}
		
		if(serverPayData.redPacketPoint != -1)
		{
			Player.Instance.PPTL.packetPoint =serverPayData.redPacketPoint;
		}
		
		UpdatePrefabList();
		TopPanel.Instance.UpdateButtonState();
		if(VIPPanel.instance != null)
		{
			VIPPanel.instance.UpdatePlayerInfo();
			VIPPanel.instance.UpdateVipInfo();		//更新VIP数据
		}
	}
	
	public void ShowMakesurePanel(int id,float cost,int get)
	{
		// Passes fixed values for every argument except id, cost and get.
		ShowPanel.Inst.ShowExchangeMakeSurePanel(0, id, cost, get, -1, "", -1, -1,1);
	}
	
	public void OpenVipPanel()
	{
		Hide();
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowVIP();
		}
	}
	
	public void GoBackSellPanel()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowAuction();
		}
	}
	
	/// <summary>
	/// Switches pages without calling Show, so oldPanel and the other panels' effects stay as they
	/// are.
	/// </summary>
	public void GoExchagePanel()
	{
		panelType = 3;
		ReadSellDate();
		UpdatePrefabList();
	}

	public void GoSilverPayPanel()
	{
		panelType = 2;
		ReadSellDate();
		UpdatePrefabList();
	}
}
