/*
 * Shows the advance-level-up panel. It compares the previous and current advance levels' hp, atk,
 * pdef and mdef from the level table, and shows the new level's advance attribute with its icon,
 * name and description. Start sets the static Instance and hides the panel; Show opens it and then
 * fills it.
 */
using UnityEngine;

public class PlayerShowAdvLevelUpPanel : PanelCommon
{

    public UILabel level;
    public UILabel levelNow;
    public UILabel[] oldAttr;
    public UILabel[] advAttr;
	public UILabel skillLabel1;
	public UILabel skillLabel2;
	public UISprite skillIcon;
    private int[] addNum = new int[7];

	void Start(){
		
			Instance = this;
			Hide();
	}

    public override void Show()
    {
        base.Show();
        Init();
    }

    public static PlayerShowAdvLevelUpPanel Instance;
    private void Init()
    {
		//老等的数据
        int oldLevel = Player.Instance.AdvLevel-1;
        // The previous level is AdvLevel minus one, so AdvLevel must already hold the new level
        // when Show runs.
        PlayerAdvLevel oldLevelData = new PlayerAdvLevel();
        PlayerAdvLevel newLevelData = new PlayerAdvLevel();
        oldLevelData = DataTableManager.Instance.GetPlayerAdvLevel(oldLevel);
        newLevelData = DataTableManager.Instance.GetPlayerAdvLevel(oldLevel + 1);

        level.text = oldLevel.ToString();
        levelNow.text = (oldLevel + 1).ToString();
        //生命，上线从%0到$1
        oldAttr[0].text = oldLevelData.hp.ToString();
        //攻击，从$0到$1
        oldAttr[1].text = oldLevelData.atk.ToString();
        //p防，从$0到$1
        oldAttr[2].text = oldLevelData.pdef.ToString();
        //m防,x从$0到$1
        oldAttr[3].text = oldLevelData.mdef.ToString();

        advAttr[0].text = newLevelData.hp.ToString();
        advAttr[1].text = newLevelData.atk.ToString();
        advAttr[2].text = newLevelData.pdef.ToString();
        advAttr[3].text = newLevelData.mdef.ToString();
        PlayerAdvLevel levelupData = DataTableManager.Instance.GetPlayerAdvLevel(oldLevel + 1);
        // addNum stores new minus old per stat; for example, hp 100 to 150 stores 50. Only the
        // first four of its seven entries are written here.
        addNum[0] = levelupData.hp - oldLevelData.hp;
        addNum[1] = levelupData.atk - oldLevelData.atk;
        addNum[2] = levelupData.pdef - oldLevelData.pdef;
        addNum[3] = levelupData.mdef - oldLevelData.mdef;
        // The new level's advAttr id selects the attribute row. That row's icon id goes to the
        // icon table, and its name and describe ids go to the text table.
        AdvAttrData advAttrData = DataTableManager.Instance.GetAdvAttrDataTable(levelupData.advAttr);
        //(查表显示图片和名字)

       IconData idata = DataTableManager.Instance.GetIconDataByID(advAttrData.icon);
       // The icon is set by a coroutine started on this panel, not synchronously like the labels.
       StartCoroutine(IconManage.instance.SetIcon(idata.atlas, skillIcon, idata.name, false, false, false));
        string attrName = DataTableManager.Instance.GetTxtDataByID(advAttrData.name);
        string attrDescribe = DataTableManager.Instance.GetTxtDataByID(advAttrData.describe);
		skillLabel1.text = "【"+ attrName +"】";
        skillLabel2.text = attrDescribe;
            
			

    }
}
