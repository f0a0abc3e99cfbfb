/*
 * Shows one help guide detail entry and opens the panel it refers to. Init loads the row, sets its
 * icon through IconManage, fills title and content from the text table and stores the row's panel
 * number; GoFinish opens that panel type from the main menu.
 */
using UnityEngine;
/// <summary>
/// 帮助指南右面板信息预制体
/// </summary>
public class HelpGuideInfoPrefab : MonoBehaviour {
    public UISprite typeIcon;                            //类型图标
    public UILabel titleLabel;                           //标题
    public UILabel guideContent;                           //引导文本
    public UILabel txtLabel1;

    private int curType;
	// Use this for initialization
	void Start () {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80469);
	}
	
    /// <summary>
    /// 该物体活性后初始化界面。
    /// </summary>
    /// <param name="guideID"></param>
    public void Init(int guideID)
    {
        if (guideID < 0)
        {
            Debug.LogError("查找的ID有问题。");
            return;
        }
        HelpGuideInfoData data = DataTableManager.Instance.GetHelpGuideInfoDataByID(guideID);

        IconData icondata = DataTableManager.Instance.GetIconDataByID(data.guideTitleIcon);
        // The icon coroutine runs on StaticInstance, so it keeps going even if this object is
        // deactivated.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icondata.atlas, typeIcon, icondata.name));
        titleLabel.text = DataTableManager.Instance.GetTxtDataByID(data.guideTitle);
        curType = data.panel;
        guideContent.text = DataTableManager.Instance.GetTxtDataByID(data.guideContent);

    }
    //玩家界面跳转方法
    public void GoFinish()
    {
        // The stored number is cast straight to PANELTYPE; it is 0 until Init has run.
        PANELTYPE pageType = (PANELTYPE)this.curType;
        MainMenuPanel.Instance.OpenPanel(pageType);
    }
}
