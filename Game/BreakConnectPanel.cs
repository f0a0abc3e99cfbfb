/*
 * Shows the disconnect notice: each Show sets the message from the text table, or from the
 * player's panelText when that is set, and the panel can send the player to the activity screen.
 */
using UnityEngine;

/// <summary>
/// 断网界面
/// </summary>
public class BreakConnectPanel : PanelCommon {
    private static BreakConnectPanel instance;
    public UILabel label;
    public UILabel txtLabel1; 

    public static BreakConnectPanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80809);
    }

    public override void Show()
    {
        label.text = DataTableManager.Instance.GetTxtDataByID(80808);
        // Non-null server text replaces the default message.
        if (Player.Instance.PPTL.panelText != null)
        {
            label.text = Player.Instance.PPTL.panelText;
        }

        base.Show();
    }

    public void GoToActivityPanel()
    {
        MainMenuPanel.Instance.ShowActivity();
        Hide();
    }
    
    public override void Hide()
    {
        base.Hide();
    }

    public void HidePanel()
    {
        Hide();
    }
  
}
