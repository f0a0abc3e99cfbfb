/*
 * Asks the player to go and pay: Show takes its message from Player.Instance.PPTL.panelText when
 * that is non-null, else from text entry 81315, and GoToPay opens MainMenuPanel's main pay panel
 * and hides this one.
 */
using UnityEngine;

public class GoToPayPanel : PanelCommon {

	private static GoToPayPanel instance;
	public UILabel label;
	public UILabel txtLabel2;

	public static GoToPayPanel Instance{
		get{return instance;}
	}
	
	void Awake(){
		instance = this;
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80422);
		Hide();
	}
	
	public override void Show(){
		label.text = DataTableManager.Instance.GetTxtDataByID(81315);
		if (Player.Instance.PPTL.panelText != null) {
			label.text = Player.Instance.PPTL.panelText;
		}
		base.Show ();
	}

	
	public void GoToPay() {
		MainMenuPanel.Instance.ShowMainPayPanel();
		Hide();
	}
	
	public override void Hide(){
		base.Hide();
	}
	
	public void HidePanel() {
		Hide();
	}
}
