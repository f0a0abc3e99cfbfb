/*
 * A singleton defeat screen. Show tells BattlePanel the stage failed before displaying and records
 * the real time it appeared. Each button switches the logic mode to Capital; some first set
 * OldPanelType so a particular panel type is recorded.
 */
using UnityEngine;

public class FailPanel : PanelCommon
{
    static FailPanel instance;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public GameObject goShiBai;

    float showTime;
    public static FailPanel Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        // Hidden at startup; the screen appears only through Show.
        instance = this;
        Hide();
    }
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80840);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80837);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80838);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80839);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80463);
    }
    public override void Show()
    {
        if (BattlePanel.Instance)
        {
            BattlePanel.Instance.FailPass();
        }

        base.Show();
        // realtimeSinceStartup is used because it keeps running even when the game's time scale is
        // changed.
        showTime = Time.realtimeSinceStartup;
    }

    public void ShowTitle()
    {
        goShiBai.SetActive(true);
    }
    public void GotoCaptial()
    {
        // Taps within one second of the screen appearing are ignored, so a tap meant for the
        // battle does not leave the screen at once.
        if (Time.realtimeSinceStartup - showTime < 1)
        {
            return;
        }
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }

    public void ShowPlayer()
    {
        // OldPanelType is set before ChangeLogic so it is already in place when the mode switches.
        LogicManage.Instance.OldPanelType = PANELTYPE.PLAYER;
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }
    public void ShowCardPanel()
    {
        LogicManage.Instance.OldPanelType = PANELTYPE.CARD;
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }
    public void LuckDrawPanel()
    {
        LogicManage.Instance.OldPanelType = PANELTYPE.LuckyDraw;
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }
}
