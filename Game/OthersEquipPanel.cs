/*
 * Shows another player's name, level, battle score and equipment, all taken from PPTL.oepPlayer.
 * Hide calls PPTL's release step for that data.
 */
using UnityEngine;

/// <summary>
/// 查看其他玩家的阵容: 名字、等级、战力和身上的装备(ShowPanel.ShowOthersEquipPanel 放进 PPTL.oepPlayer)。
/// </summary>
public class OthersEquipPanel : PanelCommon
{
	public static OthersEquipPanel instance;

	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel battleScoreLabel;
	public ShowItemInfo[] equips;

	[HideInInspector]
	public Player otherPlayer;

	void Awake()
	{
		instance = this;
		base.Hide(); // PPTL 里已是这次打开的参数, 不清
	}

	public override void Show()
	{
		otherPlayer = Player.Instance.PPTL.oepPlayer;
		// With no player stored, the panel stays hidden.
		if (otherPlayer == null)
		{
			return;
		}
		nameLabel.text = otherPlayer.Name;
		levelLabel.text = otherPlayer.LEVEL.ToString();
		battleScoreLabel.text = otherPlayer.BATTLESCROE.ToString();
		for (int i = 0; i < equips.Length; i++)
		{
			// Slots past the end of EquipItems, or holding null, are hidden, so a shorter item
			// array just leaves trailing slots off.
			BaseItem item = i < otherPlayer.EquipItems.Length ? otherPlayer.EquipItems[i] : null;
			equips[i].gameObject.SetActive(item != null);
			if (item != null)
			{
				equips[i].Init(item);
			}
		}
		base.Show();
	}

	public override void Hide()
	{
		Player.Instance.PPTL.ShowReleaseOEP();
		base.Hide();
	}
}
