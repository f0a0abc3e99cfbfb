/*
 * Show reopens the tab saved in curType. ShowPanelByType records this panel in MainMenuPanel,
 * stores the tab and shows this panel. If HolidayWelfarePanel does not exist yet, it is opened
 * through ShowPanel and curType falls back to welfare. Otherwise the existing panel is shown and
 * switched to its task or discount view. The method then refreshes the tab red dots from the three
 * Player checks. Hide also hides the welfare and exchange panels when they exist.
 */
using UnityEngine;

/// <summary>
/// 假期活动面板: 福利、任务、折扣三个页签, 内容都由 HolidayWelfarePanel 显示; 页签上有选中标记和红点。
/// </summary>
public class HolidayActivePanel : PanelCommon
{
    public static HolidayActivePanel Instance;
    public GameObject[] selectFlags;   // 按 HOLIDAYACTIVETYPE 福利、任务、折扣
    public GameObject[] redDots;
    /// <summary>
    /// Kept across Hide, so Show returns to the last tab opened.
    /// </summary>
    private HOLIDAYACTIVETYPE curType = HOLIDAYACTIVETYPE.HolidayWelfare;

    void Awake()
    {
        Instance = this;
        Hide();
    }

    public override void Show()
    {
        ShowPanelByType(curType);
    }

    public void ShowPanelByType(HOLIDAYACTIVETYPE type)
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.HolidayActivePanel;
        }
        curType = type;
        base.Show();
        if (HolidayWelfarePanel.instance == null)
        {
            // The requested tab is dropped here, so a first open always lands on welfare.
            curType = HOLIDAYACTIVETYPE.HolidayWelfare;
            ShowPanel.Inst.OpenPanel(() => HolidayWelfarePanel.instance);
        }
        else
        {
            HolidayWelfarePanel.instance.Show();
            // Welfare needs no extra call because Show alone brings up that view.
            if (type == HOLIDAYACTIVETYPE.HolidayTask)
            {
                HolidayWelfarePanel.instance.ShowTaskPanel();
            }
            else if (type == HOLIDAYACTIVETYPE.HolidayDisCount)
            {
                HolidayWelfarePanel.instance.ShowDisCountPanel();
            }
        }
        UpdateChildPanelState(HOLIDAYACTIVETYPE.HolidayBegin, HOLIDAYACTIVETYPE.HolidayEnd);
    }

    // 页签按钮
    public void ShowWelfare()
    {
        ShowPanelByType(HOLIDAYACTIVETYPE.HolidayWelfare);
    }

    public void ShowTask()
    {
        ShowPanelByType(HOLIDAYACTIVETYPE.HolidayTask);
    }

    public void ShowDisCount()
    {
        ShowPanelByType(HOLIDAYACTIVETYPE.HolidayDisCount);
    }

    public HOLIDAYACTIVETYPE GetHolidayActivetype()
    {
        return curType;
    }

    public void SetSelectPanelState()
    {
        for (int i = 0; i < selectFlags.Length; i++)
        {
            // Flag i lights only when curType's value is i + 1, and all other flags are turned
            // off.
            selectFlags[i].SetActive(i == (int)curType - 1);
        }
    }

    // 页签红点
    public void UpdateChildPanelState(HOLIDAYACTIVETYPE type1, HOLIDAYACTIVETYPE type2)
    {
        // Walks the enum values strictly between the two bounds and stops if redDots runs out.
        // Value i drives dot i - 1, so with bounds 0 and 4 the values 1, 2 and 3 set dots 0, 1 and
        // 2.
        for (int i = (int)type1 + 1; i < (int)type2 && i - 1 < redDots.Length; i++)
        {
            bool state = false;
            // Values other than the three tabs leave their dot off.
            switch ((HOLIDAYACTIVETYPE)i)
            {
            case HOLIDAYACTIVETYPE.HolidayWelfare:
                state = Player.Instance.CanGetHolidayWelfare();
                break;
            case HOLIDAYACTIVETYPE.HolidayTask:
                state = Player.Instance.CanGetHolidayTaskAward();
                break;
            case HOLIDAYACTIVETYPE.HolidayDisCount:
                state = Player.Instance.CanGetHolidayDiscount();
                break;
            }
            redDots[i - 1].SetActive(state);
        }
    }

    public override void Hide()
    {
        // Unity's bool test is also false for a destroyed panel.
        if (HolidayWelfarePanel.instance)
        {
            HolidayWelfarePanel.instance.Hide();
        }
        if (HolidayExchangePanel.instance)
        {
            HolidayExchangePanel.instance.Hide();
        }
        base.Hide();
    }
}
