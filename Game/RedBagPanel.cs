/*
 * Awake stores the instance and hides the panel. Show works out the remaining normal and luxury
 * opens as each configured maximum minus the count PPTL says is already opened. It writes these
 * and the points to the labels, then shows the panel.
 */
using UnityEngine;

/// <summary>
/// 红包(跨服砸金蛋)界面: 显示积分和今天还能打开的祝福/豪华红包数量。
/// </summary>
public class RedBagPanel : PanelCommon
{
	public static RedBagPanel Instance;

	public UILabel pointLabel;
	public UILabel normalNumLabel;
	public UILabel luxuryNumLabel;

	[HideInInspector]
	public long leftNormalPacketNum;
	[HideInInspector]
	public long leftLuxuryPacketNum;

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public override void Show()
	{
		// The main menu's panel type is updated only when a main menu exists.
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.RedBagPanel;
		}
		PlayerPanelTempInfo pptl = Player.Instance.PPTL;
		// For example, a maximum of 10 with 3 already opened leaves 7. The result is not clamped,
		// so a count above the maximum shows as a negative number.
		leftNormalPacketNum = GameConfigManager.gameConfig.redpacket_num_max - pptl.haveOpenNormalPacketNum;
		leftLuxuryPacketNum = GameConfigManager.gameConfig.redpacket_luxurynum_max - pptl.haveOpenLuxuryPacketNum;
		pointLabel.text = pptl.packetPoint.ToString();
		normalNumLabel.text = leftNormalPacketNum.ToString();
		luxuryNumLabel.text = leftLuxuryPacketNum.ToString();
		base.Show();
	}
}
