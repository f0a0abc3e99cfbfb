/*
 * Shows PPTL.cspsynopsis in a scrolling label and pauses the main menu effect while the panel is
 * open on the Main panel type.
 */
using UnityEngine;

public class CardSynopsisPanel : PanelCommon {
	public static CardSynopsisPanel instance;
	public UIScrollView textView;
	public UILabel textLabel;
	void Awake()
	{
		instance = this;
		Hide();
	}
	public override void Show()
	{
		if(MainMenuPanel.Instance.panelType == MainPanelType.Main)
		{
			MainMenuPanel.Instance.HideMainEffect();
		}
		textLabel.text = Player.Instance.PPTL.cspsynopsis;
		// The scroll position is reset to the start on every Show.
		textView.SetDragAmount(0,0,false);
		base.Show();
	}
	public override void Hide()
	{
        // Hide checks that MainMenuPanel exists because Awake calls Hide, which can happen before
        // the menu exists. The effect comes back only if the panel type is still Main.
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == MainPanelType.Main)
		{
			MainMenuPanel.Instance.ShowMainEffect();
		}
		base.Hide();
	}
}
