/*
 * Confirmation popup for resetting destiny skills. Show fills in the gold cost from the game
 * config. ResetSkill checks locally that something is learned and that the player has enough gold,
 * then asks DestinyPanel to send the reset request and hides.
 */
using UnityEngine;

public class DestinyResetTipsPanel : PanelCommon {

    public UILabel ResetCost;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    static DestinyResetTipsPanel instance = null;
    public static DestinyResetTipsPanel Instance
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
    // Use this for initialization
    void Start () {


        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80636);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80637);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80366);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80365);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80638);
	} 

    public override void Show()
        
    {
        ResetCost.text = GameConfigManager.gameConfig.destiny_reset_cost.ToString();

        base.Show();

    }
    /// <summary>
    /// 重置.
    /// </summary>
    public void ResetSkill()
    {
        // Checks run in order and each failure returns early: nothing learned shows a notice, and
        // gold below the cost opens the pay panel. Gold equal to the cost passes.
        if (Player.Instance.PLAYERSAVEINFO.destinyList.Count <= 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81129), 0);
            }
            return;
        }
        if (Player.Instance.GOLD < GameConfigManager.gameConfig.destiny_reset_cost)
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowGoToPayPanel();
            }
            return;
        }
        
        if (DestinyPanel.Instance)
        {
            DestinyPanel.Instance.SendResetMsg();
        }
        // The popup hides once both checks pass, whether or not DestinyPanel exists;
        // DestinyPanel's reply handler applies the result.
        Hide();
    }
}
