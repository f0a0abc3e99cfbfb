/*
 * Shows the fund's VIP requirement and cost from the game config, then tells BoonActivePanel to
 * refresh its selection state. Awake sets Instance and hides the panel at once.
 */
using UnityEngine;

/// <summary>
/// 开服基金(福利子界面): 显示购买基金需要的 VIP 等级和花费。
/// </summary>
public class BeginningFoudPanel : PanelCommon
{
	public static BeginningFoudPanel Instance;

	public UILabel needVipLabel;
	public UILabel costLabel;

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public override void Show()
	{
		needVipLabel.text = "VIP" + GameConfigManager.gameConfig.newserver_fund_need_viplevel;
		costLabel.text = GameConfigManager.gameConfig.newserver_fund_cost_num.ToString();
		base.Show();
		if (BoonActivePanel.Instance)
		{
			BoonActivePanel.Instance.SetSelectPanelState();
		}
	}
}
