/*
 * Shows one entry of the help guide's button list and switches the guide to it when clicked. Init
 * highlights the entry when its id equals HelpGuidePanel.Instance.nowType, with the marker on and
 * full background alpha, or dims the background to 0.6 otherwise, then fills the icon and title
 * from the help guide table. GoMyPanel makes this id the current type and asks HelpGuidePanel to
 * refresh its info list and redraw the buttons, so the highlight moves to this entry.
 */
using UnityEngine;
/// <summary>
/// 帮助指南狭窄的界面BN预制体
/// </summary>
public class HelpGuideBNPrefab : MonoBehaviour {
    public UISprite typeIcon;                                //类型图标
    public UILabel titleLabel;                               //标题
    public UISprite pitchOn;                                 //选中标记
    public UISprite spriteBK;                                //选中的背景
    /// <summary>
    /// Set by Init even when negative, so GoMyPanel then shows a notice instead of switching.
    /// </summary>
    private int guideid;                                     //数据表ID

    /// <summary>
    /// Indexed by typeicon minus 1, so typeicon values 1 to 16 fit; the order is not numeric, e.g.
    /// typeicon 5 gives Main_Guide_06.
    /// </summary>
    private string[] typeIcons = new string[]{ "Main_Guide_01"
                                                ,"Main_Guide_02"
                                                ,"Main_Guide_03"
                                                ,"Main_Guide_04"
                                                ,"Main_Guide_06"
                                                ,"Main_Guide_05"
                                                ,"Main_Guide_08"
                                                ,"Main_Guide_10"
                                                ,"Main_Guide_14"
                                                ,"Main_Guide_13"
                                                ,"Main_Guide_12"
                                                ,"Main_Guide_07"
                                                ,"Main_Guide_09"
                                                ,"Main_Guide_11"
                                                ,"Main_Guide_15"
                                                ,"Main_Guide_16"};
    /// <summary>
    /// 该物体活性后初始化界面。
    /// </summary>
    /// <param name="guideID"></param>
    public void Init(int guideID)
    {
        this.guideid = guideID;

        if (guideID < 0)
        {
            Debug.LogError("查找的ID有问题。");
            return;
        }
        //如果为当前类型打开状态，则特殊处理
        if (guideid == HelpGuidePanel.Instance.nowType)
        {
            pitchOn.gameObject.SetActive(true);
            spriteBK.alpha = 1;
        }
        else
        {
             pitchOn.gameObject.SetActive(false);
             spriteBK.alpha = 0.6f;
        }
        HelpGuideData data = DataTableManager.Instance.GetHelpGuideDataById(guideID);
        typeIcon.spriteName = typeIcons[data.typeicon - 1];

        titleLabel.text = DataTableManager.Instance.GetTxtDataByID(data.text);
    }
    //玩家界面跳转方法
    public void GoMyPanel()
    {
        if (guideid >= 0 && HelpGuidePanel.Instance)
        {
            // nowType is set after the info list update but before the button redraw, so the Init
            // calls made by that redraw highlight this entry.
            HelpGuidePanel.Instance.UpdateHelpGudeInfoListCell(guideid);
            HelpGuidePanel.Instance.nowType = guideid;
            //当前类型为活动状态设定的
            HelpGuidePanel.Instance.UpdateHelpGudeBNListCell();
        }
        else
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81331));
            return;
        }
    }
}
