/*
 * Show looks up the friend's plunder record by PPTL.friendID and initialises each city with it.
 * StartHelpFriend either starts buying help times or sends the help request and remembers the city
 * index. The help reply then configures SiegeManager for a robot battle against the plunderer and
 * switches to Siege mode. Buy replies deduct gold and raise the daily count, and Hide calls PPTL's
 * release step.
 */
using UnityEngine;
using Messages;

/// <summary>
/// 好友的城池(援助好友): 按好友的等级和攻城进度显示他的四座城池(PPTL.friendID 等由 ShowPanel.ShowOtherSiegePanel 放入),
/// 点击被占领的城池援助好友; 援助次数不足时购买, 购买的回复在这里处理。
/// </summary>
public class OtherSiegePanel : PanelCommon
{
	public static OtherSiegePanel Instance;

	public SiegeCityInfo[] cities;
	public UILabel friendBattleScore;
	public GameObject attackEffect;

	void Awake()
	{
		Instance = this;
		base.Hide(); // PPTL 里已是这次打开的参数, 不清
	}

	FriendCityNumInfo friend;
	int helpIndex;

	void Start()
	{
		// The callback is assigned rather than added, so this replaces any handler set earlier on
		// buyHelpTimesMsg.
		NetworkManager.Instance.buyHelpTimesMsg.OnTRCallBack = OnBuyHelpTimesReply;
		MessageDispatcher.instance.RegisterHandler<HelpFriendCityMsgReply>(OnHelpFriendCityReply);
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.OterhSiege;
		}
		PlayerPanelTempInfo pptl = Player.Instance.PPTL;
		base.Show();
		// 被掠夺的城池显示为占领中(plunderState 1), 点击援助
		friend = pptl.friendCityNumInfoList.Find(f => f.roleID == pptl.friendID);
		for (int i = 0; i < cities.Length; i++)
		{
			CastellanRobberyInfo plunder = Plunder(i);
			cities[i].InitOwn(i, plunder != null ? plunder.city : null, false, pptl.friendLevel, pptl.friendProgress);
		}
		friendBattleScore.text = pptl.friendBattleScore.ToString();
		SetAttackEffect(true);
	}

	public void StartHelpFriend(int index)
	{
		if (!Player.Instance.CanHelpFriendCity())
		{
			SiegePanel.Instance.StartBuyHelpTimes();
			return;
		}
		// The reply handler reads helpIndex back to find the city and the plunder record.
		helpIndex = index;
		HelpFriendCityMsg msg = new HelpFriendCityMsg();
		msg.friendRoleID = Player.Instance.PPTL.friendID;
		msg.cityType = index;
		MessageDispatcher.instance.SendMessage(msg);
	}

	CastellanRobberyInfo Plunder(int index)
	{
		return friend == null ? null : friend.plunderInfoList.Find(p => p.city.citytype == index);
	}

	// 援助战: 与占据好友城池的人交手(按其战斗力), 结果由 FinishPlunderCityMsg 结算
	void OnHelpFriendCityReply(HelpFriendCityMsgReply reply)
	{
		CastellanRobberyInfo plunder = Plunder(helpIndex);
		// An "ok" reply with no plunder record at helpIndex also ends here and shows the result
		// text.
		if (reply.result != "ok" || plunder == null)
		{
			NoticePanel.Instance.ShowNotice(reply.result);
			return;
		}
		Player.Instance.SetdailyLimitTimes("dailyHelpFriendTimes", Player.Instance.GetdailyLimitTimes("dailyHelpFriendTimes") + 1, -1);
		cities[helpIndex].PlayHelpEffect();
		SiegeManager.instance.siegeType = SiegeType.robbery;
		SiegeManager.instance.FightCityID = helpIndex;
		SiegeManager.instance.isRobot = true;
		SiegeManager.instance.RobotBattlePoint = plunder.rolebattlepoint;
		SiegeManager.instance.beattackPlayer = new PlayerSaveInfo();
		SiegeManager.instance.beattackPlayer.mongodbID = plunder.rolemongodbid;
		SiegeManager.instance.beattackPlayer.name = plunder.rolename;
		LogicManage.Instance.ChangeLogic(LOGICMODE.Siege);
	}

	void OnBuyHelpTimesReply(BuyHelpFriendTimesReply reply)
	{
		if (reply.result == "ok")
		{
			long times = Player.Instance.GetdailyLimitTimes("dailyBuyHelpFriendTimes");
			// The cost uses the purchase count before it is incremented, so the first purchase of
			// the day is priced with times 0.
			Player.Instance.SetGold(Player.Instance.GOLD - Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.buycityhelp, times));
			Player.Instance.SetdailyLimitTimes("dailyBuyHelpFriendTimes", times + 1, -1);
		}
		else
		{
			NoticePanel.Instance.ShowNotice(reply.result);
		}
	}

	public void SetAttackEffect(bool state)
	{
		// The effect shows only while this panel is active, so passing true on a hidden panel
		// leaves it off.
		attackEffect.SetActive(state && IsShow());
	}

	public override void Hide()
	{
		Player.Instance.PPTL.ShowReleaseOSP();
		base.Hide();
	}
}
