/*
 * Displays one node of the destiny tree. DestinyPanel calls Init with a skill id, a learnable
 * flag, a level and an arrow flag. Init tints the icon, sets the level text and picks the upgrade
 * button sprite by comparing the owned upgrade stuff with the next level's cost. The stored id and
 * level are later passed on by StudySkill to open the upgrade popup and by ShowDestinyTips to show
 * the skill's tips.
 */
using UnityEngine;
using System.Text;

public class DestinyPrefab : MonoBehaviour {

    public UISprite icon;
    public UISprite iconBk;
    public UILabel skillLevel;
    public UISprite studyIcon;
    public GameObject arrowFlag;

    /// <summary>
    /// Id and level from the last Init. The level is -1 for a locked skill and 0 for a learnable
    /// but unlearned one.
    /// </summary>
    int myid = 0;
    int myLv = 0;



    /// <summary>
    /// 初始化.
    /// </summary>
    /// <param name="id">天命技能ID.</param>
    /// <param name="canGet">能否学习.</param>
    /// <param name="level">天命技能当前等级.</param>
    /// <param name="flag">是否显示箭头.</param>
    public void Init(int id,bool canGet,int level,bool flag)
    {
        myid = id;
        myLv = level;
        DestinyData data = DataTableManager.Instance.GetDestinyDataByID(myid);
        // An id with no destiny data leaves all visuals from the previous Init unchanged, though
        // the id and level are already updated.
        if (data != null)
        {
            arrowFlag.SetActive(flag);
            IconData iconData = DataTableManager.Instance.GetIconDataByID(data.destinyIcon);
            if (iconData != null)
            {
                StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas,icon,iconData.name,null));
            }
            if (canGet)
            {
                if (level < data.levelMax)
                {
                    // Level 0 means learnable but unlearned, so the icon is tinted black and no
                    // level text is shown.
                    if (level == 0)
                    {
                        icon.color = Color.black;
                        iconBk.color = Color.black;
                        skillLevel.gameObject.SetActive(false);
                    }
                    else
                    {
                        icon.color = Color.white;
                        iconBk.color = Color.white;
                        skillLevel.gameObject.SetActive(true);
                        StringBuilder tempb = new StringBuilder();
                        tempb.AppendFormat("{0}/{1}",level,data.levelMax);
                        skillLevel.text = tempb.ToString();
                        

                    }
                    studyIcon.gameObject.SetActive(true);
                    int totalstoneNum = PanelCommon.GetStuffNum(GameConfigManager.gameConfig.destiny_stuff_id);

                    DestinyLevelData levelData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(myid,level+1);
                    if (levelData != null)
                    {
                        // The button sprite shows whether the owned stuff covers the next level's
                        // cost. normalSprite is set too, so the button keeps that sprite after its
                        // hover and press states.
                        if (levelData.stuffNum <= totalstoneNum)
                        {
                            studyIcon.spriteName = "UI_Main_TianMing_+_Lv";
                            studyIcon.gameObject.GetComponent<UIButton>().normalSprite = "UI_Main_TianMing_+_Lv";
                        }
                        else
                        {
                            studyIcon.spriteName = "UI_Main_TianMing_+_Hong";
                            studyIcon.gameObject.GetComponent<UIButton>().normalSprite = "UI_Main_TianMing_+_Hong";
                        }
                    }
                    else
                    {
                        Debug.LogError("缺少天命技能信息！");
                    }

                }
                else
                {
                    icon.color = Color.white;
                    iconBk.color = Color.white;
                    studyIcon.gameObject.SetActive(false);
                    skillLevel.gameObject.SetActive(true);
                    StringBuilder tempb = new StringBuilder();
                    // At the max level both numbers come from the same argument, e.g. 5/5.
                    tempb.AppendFormat("{0}/{0}", data.levelMax);
                    skillLevel.text = tempb.ToString();
                }


            }
            else
            {
                // A locked skill is darkened, with neither level text nor upgrade button.
                icon.color = Color.black;
                iconBk.color = Color.black;
                studyIcon.gameObject.SetActive(false);
                skillLevel.gameObject.SetActive(false);
            }





        }


    }
    /// <summary>
    /// 学习天命技能.
    /// </summary>
    public void StudySkill()
    {
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowDestinyLvUpPanel(myid,myLv);
        }
        
       
        
    }
    public void ShowDestinyTips()
    {
        int level = myLv;
        // Unlearned levels 0 and -1 are raised to 1, so the tips describe the first level.
        if (level <= 0)
        {
            level = 1;
        }
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.ShowDestinyTips(myid, level);
        }


    }
    public void HideDestinyTips()
    {
        TipsPanel.Instance.Hide();
    }
}
