using UnityEngine;

/// <summary>
/// Shows the rule text of a window (Show(text id)) or any title and text (ShowArmyMotionInfo).
/// </summary>
public class RuleTextPanel : PanelCommon
{
	public static RuleTextPanel Instance;

	public UILabel titleLabel;
	public UILabel textLabel;
	string ruleTitle;

	void Awake()
	{
		Instance = this;
		ruleTitle = titleLabel.text;
		Hide();
	}

	public void Show(int txtID)
	{
		ShowArmyMotionInfo(ruleTitle, DataTableManager.Instance.GetTxtDataByID(txtID));
	}

	public void ShowArmyMotionInfo(string title, string text)
	{
		titleLabel.text = title;
		textLabel.text = text;
		Show();
	}
}
