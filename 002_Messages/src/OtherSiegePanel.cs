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

	void Start()
	{
		NetworkManager.Instance.buyHelpTimesMsg.OnTRCallBack = OnBuyHelpTimesReply;
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.OterhSiege;
		}
		PlayerPanelTempInfo pptl = Player.Instance.PPTL;
		base.Show();
		for (int i = 0; i < cities.Length; i++)
		{
			cities[i].InitOwn(i, null, false, pptl.friendLevel, pptl.friendProgress);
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
		cities[index].PlayHelpEffect();
	}

	void OnBuyHelpTimesReply(BuyHelpFriendTimesReply reply)
	{
		if (reply.result == "ok")
		{
			long times = Player.Instance.GetdailyLimitTimes("dailyBuyHelpFriendTimes");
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
		attackEffect.SetActive(state && IsShow());
	}

	public override void Hide()
	{
		Player.Instance.PPTL.ShowReleaseOSP();
		base.Hide();
	}
}
