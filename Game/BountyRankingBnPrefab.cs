/*
 * Drives one ranking-type button. UpdateInfo sets its icon, name and the panel types it stands
 * for, and clears its highlight and new flag. Setstate and SetFlagState toggle those two marks.
 * GoMyPanel asks the ranking panel to switch to the stored type.
 */
using UnityEngine;

public class BountyRankingBnPrefab : MonoBehaviour
{
	public UISprite			icon;
	public UISprite			icon2;
	public UISprite			pitchBK;
	public UILabel			nameLabel;
	public GameObject		newFlag;

	public RANKINGTYPE		panelType;
	public NEWRANKINGTYPE	newpanelType;

	private UIAtlas atlas1;
	private UIAtlas atlas2;

	void Awake()
	{
	}

	public void UpdateInfo(RANKINGTYPE type, string rankingName, string iconName, NEWRANKINGTYPE newtype = NEWRANKINGTYPE.NullPanel, string atlasName = "UI_Main3")
	{
		// Only the default atlas name uses icon; any other atlas name puts the sprite on icon2 and
		// hides icon.
		if(atlasName == "UI_Main3")
		{
			icon.gameObject.SetActive(true);
			icon2.gameObject.SetActive(false);

			icon.spriteName = iconName;
			icon.MakePixelPerfect();
		}
		else
		{ 
			icon.gameObject.SetActive(false);
			icon2.gameObject.SetActive(true);
			icon2.spriteName = iconName;
			icon2.MakePixelPerfect();
		}
		panelType = type;
		newpanelType = newtype;
		nameLabel.text = rankingName;
		pitchBK.gameObject.SetActive(false);
		// newFlag may be left unassigned, so it is null-checked here and in SetFlagState.
		if(newFlag)
		{
			newFlag.SetActive(false);
		}
	}

	public void Setstate(bool state)
	{
		pitchBK.gameObject.SetActive(state);
	}

	public void SetFlagState(bool state)
	{
		if(newFlag)
		{
			newFlag.SetActive(state);
		}
	}

	public void GoMyPanel()
	{
		// A button holding NullPanel does nothing when clicked.
		if(panelType != RANKINGTYPE.NullPanel)
		{
			BountyRankingPanel.Instance.ChangePanelType(panelType, false);
		}
	}
}
