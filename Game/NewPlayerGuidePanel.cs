/*
 * Shows one of three guide overlays during battle, chosen by the player's current guide step, and
 * hides the panel when it is clicked.
 */
using UnityEngine;

/// <summary>
/// 战斗里的新手操作提示: 按当前引导步骤显示对应的提示(开场战斗的操作、卡牌技能、换武器), 点击后关闭。
/// </summary>
public class NewPlayerGuidePanel : PanelCommon
{
	public static NewPlayerGuidePanel Instance;

	public GameObject battleGuide;
	public GameObject cardSkillGuide;
	public GameObject changeWeaponGuide;

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public override void Show()
	{
		GuideStep step = Player.Instance.NewPlayerGuide;
		cardSkillGuide.SetActive(step == GuideStep.Step_CardSkill);
		changeWeaponGuide.SetActive(step == GuideStep.Step_ChangeWeapon);
		// Any step other than the card-skill and weapon-change steps falls back to the battle
		// guide, so exactly one of the three objects ends up active.
		battleGuide.SetActive(step != GuideStep.Step_CardSkill && step != GuideStep.Step_ChangeWeapon);
		base.Show();
	}

	public void Click()
	{
		Hide();
	}
}
