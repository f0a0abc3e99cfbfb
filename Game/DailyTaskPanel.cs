/*
 * Shows the four daily challenge entries and controls entry into each. The DailyType values 1 to 4
 * serve as the scene data ids, the ids passed to the player's day and state checks, and the
 * DailySceneType set on LogicManage. Each display array is read at index i for id i + 1, so array
 * order must match this enum. Show refreshes the tips, challenged marks, level texts and new flags
 * before the panel appears. Each entry button runs the same three checks and only then opens the
 * selection panel.
 */
using UnityEngine;

public enum DailyType
{
    LingShiTower = 1,
    LingJiTower = 2,
    HistoryTower= 3,
    GuildTower = 4
}
public class DailyTaskPanel : PanelCommon {
        



    public GameObject GoldBN;
    public GameObject ExpBookBN;
    public GameObject CoinBN;
    public GameObject StoneBN;
    public UILabel[] LevelDesLabel;
    public UILabel[] DesLabel;
    public GameObject[] newFlag;
    public GameObject[] HaveChallenge;
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public UILabel txtLabel5;

    private static DailyTaskPanel instance;

    public static DailyTaskPanel Instance
    {
        get { return instance; }
    }


    

    /// <summary>
    /// The instance is registered and the panel is hidden at load, so it stays hidden until Show is
    /// called.
    /// </summary>
    private void Awake()
    {        
        instance = this;
        Hide();
    }
    private void Start()
    {

		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80782);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80783);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80782);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80783);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80493);
    }
    
    /// <summary>
    /// Widgets are refreshed before base.Show so the panel appears with current data. MainMenuPanel
    /// is then told that this panel is the current one.
    /// </summary>
    public override void Show()
    {
        UpdateTipsLabel();
        UpdateHaveChallenge();
        UpdataLevelDesLabel();
        UpdateNewFlag();
        base.Show();
        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.DailyTaskPanel;
        
    }

    /// <summary>
    /// Entry for id 1. It stops at the first failing check: the entry is not open today, the
    /// player's level is below normalNL (the notice gives the needed level), or GetDailyTaskState
    /// returns true. With no scene data, the level check is skipped.
    /// </summary>
    public void Money()
    {

        if (!Player.Instance.DailyHitDayByID((int)DailyType.LingShiTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(80130),0);
            return;
        }
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID((int)DailyType.LingShiTower);
        if (data != null)
        {
            if (Player.Instance.LEVEL < data.normalNL)
            {
                string title = DataTableManager.Instance.GetTxtDataByID(80731);
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(string.Format(title, data.normalNL), 0);
                }
                return;
            }	
        }
        if (Player.Instance.GetDailyTaskState((int)DailyType.LingShiTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(81121),0);
            return;
        }

        // The chosen type is left on LogicManage for the selection panel opened next.
        LogicManage.Instance.DailySceneType = 1;
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowSelectDailyTaskPanel();
        }
    }
    /// <summary>
    /// Same checks as Money, for id 2.
    /// </summary>
    public void ExpBook()
    {

        if (!Player.Instance.DailyHitDayByID((int)DailyType.LingJiTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(80130),0);
            return;
        }
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID((int)DailyType.LingJiTower);
        if (data != null)
        {
            if (Player.Instance.LEVEL < data.normalNL)
            {
                string title = DataTableManager.Instance.GetTxtDataByID(80731);
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(string.Format(title, data.normalNL), 0);
                }
                return;
            }	
        }
        if (Player.Instance.GetDailyTaskState((int)DailyType.LingJiTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(81121),0);
            return;
        }

        LogicManage.Instance.DailySceneType = 2;
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowSelectDailyTaskPanel();
        }
    }

    /// <summary>
    /// Same checks as Money, for id 3.
    /// </summary>
    public void LuckydrawPoint()
    {

        if (!Player.Instance.DailyHitDayByID((int)DailyType.HistoryTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(80130),0);
            return;
        }
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID((int)DailyType.HistoryTower);
        if (data != null)
        {
            if (Player.Instance.LEVEL < data.normalNL)
            {
                string title = DataTableManager.Instance.GetTxtDataByID(80731);
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(string.Format(title, data.normalNL), 0);
                }
                return;
            }	
        }
        if (Player.Instance.GetDailyTaskState((int)DailyType.HistoryTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(81121),0);
            return;
        }

        LogicManage.Instance.DailySceneType = 3;
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowSelectDailyTaskPanel();
        }
    }
    /// <summary>
    /// Same checks as Money, for id 4.
    /// </summary>
    public void Stone()
    {

        if (!Player.Instance.DailyHitDayByID((int)DailyType.GuildTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(80130),0);
            return;
        }
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID((int)DailyType.GuildTower);
        if (data != null)
        {
            if (Player.Instance.LEVEL < data.normalNL)
            {
                string title = DataTableManager.Instance.GetTxtDataByID(80731);
                if (NoticePanel.Instance)
                {
                    NoticePanel.Instance.ShowNotice(string.Format(title, data.normalNL), 0);
                }
                return;
            }	
        }
        if (Player.Instance.GetDailyTaskState((int)DailyType.GuildTower) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice( DataTableManager.Instance.GetTxtDataByID(81121),0);
            return;
        }
        LogicManage.Instance.DailySceneType = 4;
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowSelectDailyTaskPanel();
        }
    }


    /// <summary>
    /// A new flag shows only when the entry is open today, GetDailyTaskState is false, and the
    /// level reaches normalNL; for example, level 30 against a normalNL of 35 hides it. Entries
    /// with no scene data keep their flag as it was.
    /// </summary>
    public void UpdateNewFlag()
    {
        for (int i = 0; i < newFlag.Length; i++)
        {
            DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(i + 1);
            if (data != null)
            {
                if (Player.Instance.DailyHitDayByID(i + 1) && !Player.Instance.GetDailyTaskState(i + 1))
                {
                    newFlag[i].SetActive(Player.Instance.LEVEL >= data.normalNL);
                }
                else
                {
                    newFlag[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The tip label is visible on days the entry is closed and hidden on days it is open.
    /// </summary>
    public void UpdateTipsLabel()
    {
        for (int i = 0; i < DesLabel.Length; i++)
        {
            if (Player.Instance.DailyHitDayByID(i + 1))
            {
                DesLabel[i].gameObject.SetActive(false);
            }
            else
            {
                DesLabel[i].gameObject.SetActive(true);
            }

        }
    }
    /// <summary>
    /// The challenged mark follows whether the player's daily limit data holds a "dailyScene" entry
    /// for id i + 1.
    /// </summary>
    public void UpdateHaveChallenge()
    {
        for (int i = 0; i < HaveChallenge.Length; i++)
        {
            if (Player.Instance.FindDailyLimitContent("dailyScene",i+1))
            {
                HaveChallenge[i].SetActive(true);
            }
            else
            {
                HaveChallenge[i].SetActive(false);
            }

        }
    }
    /// <summary>
    /// The level text hides once the level reaches normalNL, and it shows the requirement only on
    /// open days. On a closed day with too low a level, the label keeps its previous state.
    /// </summary>
    public void UpdataLevelDesLabel()
    {
        for (int i = 0; i < LevelDesLabel.Length; i++)
        {
            DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(i + 1);
            if (data != null)
            {

				if (Player.Instance.LEVEL >= data.normalNL)
				{
					LevelDesLabel[i].gameObject.SetActive(false);
				}
				else if (Player.Instance.DailyHitDayByID(i + 1))
                {

					string title = DataTableManager.Instance.GetTxtDataByID(80731);
					LevelDesLabel[i].text = string.Format(title, data.normalNL);
					LevelDesLabel[i].gameObject.SetActive(true);
                }

            }
        }


    }


	/// <summary>
	/// Opens rule text 122 when the rule panel exists.
	/// </summary>
	public void ShowRule()
	{
		if(RuleTextPanel.Instance != null)
		{
			RuleTextPanel.Instance.Show(122);
		}
	}

}
