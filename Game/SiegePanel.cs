/*
 * Shares state with SiegeManager and Player. Attack and robbery write opponent data into
 * SiegeManager, adjust local counters the way the server will and switch to LOGICMODE.Siege.
 * Purchase replies reset the token or plunder counts and redraw. selectIndex carries the chosen
 * city from one button to the next, and buyCost carries a price from a StartBuy call to its reply.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// 攻城/掠夺界面(PPTL.spRobberyShow 选择): 四座城池按攻城进度显示(SiegeCityInfo), 攻打城池或掠夺别人的城池时
/// 交给 SiegeManager 并进入攻城场景; 选将上阵、占领收益; 令牌、掠夺次数、援助次数的购买及其回复。
/// </summary>
public class SiegePanel : PanelCommon
{
	public static SiegePanel Instance;

	public GameObject siegeRoot;
	public GameObject robberyRoot;
	public SiegeCityInfo[] cities;
	public SiegeCityInfo[] robberyCities;
	public UILabel tokenNum;
	public UILabel plunderNum;
	public GameObject attackEffect;
	public CityInfoPanel cityInfoPanel;
	public InitOccupyInfo occupyInfo;
	public GameObject selectCardRoot;
	public UIScrollView cardView;
	public UIGrid cardGrid;
	public SelectCardPrefab cardPrefab;

	List<SelectCardPrefab> cardList = new List<SelectCardPrefab>();
	int selectIndex;
	int buyCost;

	void Awake()
	{
		Instance = this;
		// Hidden as soon as it wakes, so the window stays closed until Show is called.
		Hide();
	}

	void Start()
	{
		// Plain assignment replaces any earlier handler on these network entries with this panel's
		// reply methods.
		NetworkManager.Instance.buyTokenNum.OnTRCallBack = OnBuyTokenReply;
		NetworkManager.Instance.buyPlunderNum.OnTRCallBack = OnBuyPlunderNumReply;
		MessageDispatcher.instance.RegisterHandler<RequestFriendCityNumInfoReply>(OnFriendCityNumInfoReply);
	}

	public override void Show()
	{
		bool robbery = Player.Instance.PPTL.spRobberyShow;
		if (MainMenuPanel.Instance != null)
		{
			// panelType is set before base.Show, and each opening hides the info, occupy and
			// card-select sub-panels so the view starts from the city map.
			MainMenuPanel.Instance.panelType = robbery ? PANELTYPE.ROBBERY : PANELTYPE.SIEGE;
		}
		base.Show();
		siegeRoot.SetActive(!robbery);
		robberyRoot.SetActive(robbery);
		cityInfoPanel.gameObject.SetActive(false);
		occupyInfo.gameObject.SetActive(false);
		selectCardRoot.SetActive(false);
		if (robbery)
		{
			ShowSiegeRobberyInfo();
		}
		else
		{
			JustRefreshSiegeInfo();
		}
		SetAttackEffect(true);
	}

	#region 攻城
	public void JustRefreshSiegeInfo()
	{
		// 攻下城池时服务器扣掉一个令牌, 这里同样
		if (SiegeManager.instance != null && SiegeManager.instance.attackedProgress >= 0 && Player.Instance.CitySiegeProgerss > SiegeManager.instance.attackedProgress)
		{
			Player.Instance.SetCitySiegeToken(Player.Instance.CitySiegeToken - 1);
			SiegeManager.instance.attackedProgress = -1;
		}
		for (int i = 0; i < cities.Length; i++)
		{
			cities[i].InitOwn(i, null, true, Player.Instance.LEVEL, Player.Instance.CitySiegeProgerss);
		}
		// Shown as current over maximum, for example "3/5".
		tokenNum.text = Player.Instance.CitySiegeToken + "/" + GameConfigManager.gameConfig.citysiegetokenmaxnum;
	}

	// 城池被攻克(服务器推送)
	public void FinishOneCity(CitySiegeInfo city)
	{
		// Pushed cities whose type lies outside the cities array are ignored.
		if (city.citytype >= 0 && city.citytype < cities.Length)
		{
			cities[city.citytype].InitOwn(city.citytype, city, true, Player.Instance.LEVEL, Player.Instance.CitySiegeProgerss);
		}
	}

	public void ShowCityAttackInfo(int index)
	{
		selectIndex = index;
		// The lookup table has four entries, so index must be 0 to 3; any other value throws.
		cityInfoPanel.cityName.text = DataTableManager.Instance.GetTxtDataByID(new int[] { 72017, 72016, 72034, 72035 }[index]);
		cityInfoPanel.gameObject.SetActive(true);
	}

	// 攻打选中的城池, 需要令牌
	public void AttackCity()
	{
		// With no token left, the purchase dialog opens instead of the attack.
		if (Player.Instance.CitySiegeToken <= 0)
		{
			StartBuyToken();
			return;
		}
		SiegeManager.instance.siegeType = SiegeType.fight;
		SiegeManager.instance.FightCityID = selectIndex;
		// Progress is recorded before the scene changes so that JustRefreshSiegeInfo can later
		// charge the token.
		SiegeManager.instance.attackedProgress = Player.Instance.CitySiegeProgerss;
		LogicManage.Instance.ChangeLogic(LOGICMODE.Siege);
	}

	public void ShowSelectCard(int index)
	{
		selectIndex = index;
		List<Card> cards = new List<Card>();
		foreach (Card card in Player.Instance.CardBagItems)
		{
			cards.Add(card);
		}
		// Card slots are reused. With 5 cards and 7 slots, slots 5 and 6 are hidden; with 9 cards,
		// two new slots are created.
		for (int i = 0; i < cards.Count; i++)
		{
			if (cardList.Count <= i)
			{
				GameObject go = NGUITools.AddChild(cardGrid.gameObject, cardPrefab.gameObject);
				cardList.Add(go.GetComponent<SelectCardPrefab>());
			}
			cardList[i].gameObject.SetActive(true);
			cardList[i].UpdateInfo(cards[i], cardView, false);
		}
		for (int i = cards.Count; i < cardList.Count; i++)
		{
			cardList[i].gameObject.SetActive(false);
		}
		cardGrid.Reposition();
		selectCardRoot.SetActive(true);
	}

	// 选将上阵: 显示占领收益
	public void SelectCard(Card card)
	{
		selectCardRoot.SetActive(false);
		occupyInfo.gameObject.SetActive(true);
		occupyInfo.Init(selectIndex, card);
	}

	// 使用令牌道具后回到选将
	public void OpenOccupy()
	{
		JustRefreshSiegeInfo();
		ShowSelectCard(selectIndex);
	}

	public void ShowAward(int index)
	{
		selectIndex = index;
		occupyInfo.gameObject.SetActive(true);
	}

	public void ShowAndGetAward(int index)
	{
		ShowAward(index);
		// Unlike ShowAward, this also clears the new-occupied-city flag in the save data.
		Player.Instance.PLAYERSAVEINFO.haveNewOccupycity = false;
	}

	public void StartBuyToken()
	{
		long times = Player.Instance.GetdailyLimitTimes("buyToken");
		// left is the VIP daily limit minus today's purchases. buyCost is kept for
		// OnBuyTokenReply, and the dialog offers the maximum token count.
		long left = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel).dailyTokenLimit - times;
		buyCost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.token, times);
		ShowPanel.Inst.ShowExchangeMakeSurePanel(3, 0, buyCost, GameConfigManager.gameConfig.citysiegetokenmaxnum, left);
	}

	void OnBuyTokenReply(BuyTokenReply reply)
	{
		// buyCost is shared by the token and plunder purchases, so this deducts the value set by
		// the most recent StartBuy call.
		if (reply.result == "ok")
		{
			Player.Instance.SetGold(Player.Instance.GOLD - buyCost);
			Player.Instance.SetdailyLimitTimes("buyToken", Player.Instance.GetdailyLimitTimes("buyToken") + 1, -1);
			// A purchase refills tokens to the maximum rather than adding one.
			Player.Instance.SetCitySiegeToken(GameConfigManager.gameConfig.citysiegetokenmaxnum);
			JustRefreshSiegeInfo();
		}
		else
		{
			NoticePanel.Instance.ShowNotice(reply.result);
		}
	}
	#endregion

	#region 掠夺
	public void JustRefreshRobberyInfo()
	{
		plunderNum.text = Player.Instance.CitySiegePlunder + "/" + GameConfigManager.gameConfig.citysiegeplundermaxnum;
	}

	public void ShowSiegeRobberyInfo()
	{
		Player.Instance.PLAYERSAVEINFO.haveNewRobberyInfo = false;
		List<CastellanRobberyInfo> infos = Player.Instance.PLAYERSAVEINFO.castellanRobberyInfoList;
		for (int i = 0; i < robberyCities.Length; i++)
		{
			// 服务器在存档里给出可掠夺的城池, 其余显示为未占领
			robberyCities[i].InitRobbery(i < infos.Count ? infos[i] : null, i);
		}
		JustRefreshRobberyInfo();
	}

	public void OpenBattle(string roleMongoID, int infoid, int index)
	{
		if (Player.Instance.CitySiegePlunder <= 0)
		{
			StartBuyPlunderNum();
			return;
		}
		// 守城者按其战斗力出战(PlayerPK.InitRobot); 服务器在结算时扣掉一次掠夺并换下一座城池, 这里同样
		CastellanRobberyInfo info = Player.Instance.PLAYERSAVEINFO.castellanRobberyInfoList[infoid];
		SiegeManager.instance.siegeType = SiegeType.robbery;
		SiegeManager.instance.FightCityID = index;
		SiegeManager.instance.isRobot = true;
		SiegeManager.instance.RobotBattlePoint = info.rolebattlepoint;
		SiegeManager.instance.beattackPlayer = new PlayerSaveInfo();
		SiegeManager.instance.beattackPlayer.mongodbID = roleMongoID;
		SiegeManager.instance.beattackPlayer.name = info.rolename;
		Player.Instance.PLAYERSAVEINFO.castellanRobberyInfoList.RemoveAt(infoid);
		Player.Instance.SetSiegePlunderNum(Player.Instance.CitySiegePlunder - 1);
		LogicManage.Instance.ChangeLogic(LOGICMODE.Siege);
	}

	// 掠夺界面返回攻城界面
	public void ReturnBobbery()
	{
		// Stores false as the robbery flag, then Show redraws the siege view.
		Player.Instance.PPTL.ShowInitSP(false);
		Show();
	}

	public void StartBuyPlunderNum()
	{
		long times = Player.Instance.GetdailyLimitTimes("buyPlunder");
		buyCost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.city, times);
		// Unlike tokens, the remaining plunder purchases come from the game config limit minus
		// today's count, and each purchase grants one.
		ShowPanel.Inst.ShowExchangeMakeSurePanel(7, 0, buyCost, 1, GameConfigManager.gameConfig.citysiegeplunderbuymax - times);
	}

	void OnBuyPlunderNumReply(BuyPlunderNumReply reply)
	{
		if (reply.result == "ok")
		{
			Player.Instance.SetGold(Player.Instance.GOLD - buyCost);
			Player.Instance.SetdailyLimitTimes("buyPlunder", Player.Instance.GetdailyLimitTimes("buyPlunder") + 1, -1);
			// Adds one plunder instead of refilling.
			Player.Instance.SetSiegePlunderNum(Player.Instance.CitySiegePlunder + 1);
			JustRefreshRobberyInfo();
		}
		else
		{
			NoticePanel.Instance.ShowNotice(reply.result);
		}
	}
	#endregion

	#region 援助好友
	// 好友的城池列表
	public void ShowFriendCity()
	{
		MessageDispatcher.instance.SendMessage(new RequestFriendCityNumInfo());
	}

	void OnFriendCityNumInfoReply(RequestFriendCityNumInfoReply reply)
	{
		if (reply.result == "ok")
		{
			// The friend list is stored in PPTL before the window opens.
			Player.Instance.PPTL.friendCityNumInfoList = reply.infolist;
			ShowPanel.Inst.OpenPanel(() => CitySiegeFriendInfoPanel.Instance);
		}
		else
		{
			NoticePanel.Instance.ShowNotice(reply.result);
		}
	}

	public void StartBuyHelpTimes()
	{
		long times = Player.Instance.GetdailyLimitTimes("dailyBuyHelpFriendTimes");
		long left = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel).dailyMaxBuyHelpFriend - times;
		// The cost goes straight to the dialog and is not kept in buyCost.
		ShowPanel.Inst.ShowExchangeMakeSurePanel(15, 0, Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.buycityhelp, times), 1, left);
	}
	#endregion

	#region 功勋兑换
	public void ShowExchange()
	{
		ShowPanel.Inst.OpenPanel(() => SiegeExchangePanel.Instance);
	}
	#endregion

	#region 特效
	public void SetAttackEffect(bool state)
	{
		// The effect is turned on only while the panel is visible.
		attackEffect.SetActive(state && IsShow());
	}

	public void CloseFightEffect()
	{
		foreach (SiegeCityInfo city in cities)
		{
			city.CloseFightEffect();
		}
	}

	public void GoOnFightEffect()
	{
		foreach (SiegeCityInfo city in cities)
		{
			city.GoOnFightEffect();
		}
	}
	#endregion
}
