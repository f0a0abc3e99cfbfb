/*
 * Shows the upgrade popup for one destiny skill. Show reads the skill id and level held on
 * Player.Instance.PPTL. UpdatePanelInfo then draws the icon, the level step, the next level's
 * description and the owned versus required count of the configured upgrade stuff. StudyDSkill
 * checks the max level and the stuff count locally before sending a level up request tagged with
 * DestinyPanel's current tab. DestinyLevelUpReply, registered as the network callback in Start,
 * writes the new level into the player's saved destiny list, deducts the stuff and redraws both
 * this panel and DestinyPanel.
 */
using UnityEngine;

public class DestinyLvUpPanel : PanelCommon {

    static DestinyLvUpPanel instance = null;
    public static DestinyLvUpPanel Instance
    {
        get
        {
            return instance;
        }
    }

    public UISprite skillIcon;
    public UILabel skillName;
    public UILabel skillLevel;
    public UILabel skillDes;
    public UISprite stoneIcon;
    public UISprite stoneIconBk;
    public UISprite stoneIconBg;
    public UILabel stoneNum;
    public UILabel stoneName;
    public TweenPosition lvUpTP;
    public TweenAlpha lvUpTA;
    /// <summary>
    /// Skill shown in the popup; copied from PPTL on each Show and replaced by the server's level
    /// after a successful upgrade.
    /// </summary>
    int skillId;
    int skillLv;
    public UILabel txtLabel1;//技能：
    public UILabel txtLabel2;//升级

    void Awake()
    {
        instance = this;
        Hide();
    }

    // Use this for initialization
    void Start () {

        // Registers the reply handler; replies reach this panel only after Start has run.
        NetworkManager.Instance.destinyLvUpMsg.OnTRCallBack = DestinyLevelUpReply;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80635);
	

	}
    public override void Show()
    {
        skillId = Player.Instance.PPTL.destinySkillId;
        skillLv = Player.Instance.PPTL.destinySkillLv;
        
        UpdatePanelInfo();

        base.Show();

    }
	void UpdatePanelInfo () {

        DestinyData skillData = DataTableManager.Instance.GetDestinyDataByID(skillId);
        // The target level is the next level clamped to the skill's max. For example, level 3 of
        // max 5 gives 4, while level 5 of max 5 stays 5, so a maxed skill still finds a level row
        // for its description.
        int tempLv = 0;
        if (skillLv + 1 > skillData.levelMax)
        {
            tempLv = skillData.levelMax;
        }
        else
        {
            tempLv = skillLv + 1;
        }
        DestinyLevelData levelData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(skillId, tempLv);
        IconData iconData = DataTableManager.Instance.GetIconDataByID(skillData.destinyIcon);
        if (iconData != null)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, skillIcon, iconData.name, null));
        }
        skillName.text = DataTableManager.Instance.GetTxtDataByID(skillData.destinyName);
        // At the max level only current/max is shown; otherwise the arrow form current→next/max,
        // e.g. 3→4/5. The bracketed hex codes are label color tags.
        if (skillLv >= skillData.levelMax)
        {
            skillLevel.text = "[32BBFA]" + skillLv + "[00FF00]/" + skillData.levelMax;
        }
        else
        {
            skillLevel.text = "[32BBFA]" + skillLv + "→" + (skillLv + 1) + "[00FF00]/" + skillData.levelMax;
        }
        skillDes.text = DataTableManager.Instance.GetTxtDataByID(levelData.description).ToString();
        ItemData stoneData = DataTableManager.Instance.GetItemDataByID(GameConfigManager.gameConfig.destiny_stuff_id);
        if (stoneData != null)
        {
            staticFun.UpdateItemIconInfo(stoneName, stoneIconBk, stoneIcon, stoneIconBg, stoneData);
            int totalstoneNum = GetStuffNum(GameConfigManager.gameConfig.destiny_stuff_id);
            // The owned count gets a different color tag when it is below the next level's
            // requirement.
            if (levelData.stuffNum > totalstoneNum)
            {
                stoneNum.text = "[FF0000]" + totalstoneNum + "[00FF00]/" + levelData.stuffNum;
            }
            else
            {
                stoneNum.text = "[00FF00]" + totalstoneNum + "/" + levelData.stuffNum;
            }
        }
       
	}
    /// <summary>
    /// Repeats the target level clamp from UpdatePanelInfo, so the requirement checked here matches
    /// the one displayed.
    /// </summary>
    public void StudyDSkill()
    {
        int totalstoneNum = GetStuffNum(GameConfigManager.gameConfig.destiny_stuff_id);

        int tempLv = -1;
        DestinyData skill = DataTableManager.Instance.GetDestinyDataByID(skillId);
        if (skillLv + 1 > skill.levelMax)
        {
            tempLv = skill.levelMax;
        }
        else
        {
            tempLv = skillLv + 1;
        }
        DestinyLevelData levelData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(skillId, tempLv);
        // Checks run in order: max level first, then stuff count. Only when both pass is the
        // request sent.
        if (skill.levelMax <= skillLv)
        {
            //达到最大等级
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81122), 0);
            }
        }
        else if (totalstoneNum < levelData.stuffNum)
        {
            //玉符数量不足
            if (NoticePanel.Instance)
            {
                // When short on stuff, the panel hides and opens the acquire panel. All three
                // steps sit inside the NoticePanel check, so none of them happen without a notice
                // panel.
                ShowPanel.Inst.ShowGetCardWayPanel(100009);
                instance.Hide();
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81123), 0);
            }
            
        }
        else
        {
            Messages.DestinyLevelUpMsg msg = new Messages.DestinyLevelUpMsg();
            // Server destiny types are one based while DestinyPanel tabs are zero based, hence the
            // +1.
            msg.destinyType = DestinyPanel.Instance.paneltype + 1;
            msg.destinyId = skillId;
            NetworkManager.Instance.destinyLvUpMsg.SendMessage(msg);
        }

    }
    public void DestinyLevelUpReply(Messages.DestinyLevelUpMsgReply reply)
    {
        // On success the player's destiny attributes are cleared before the saved list changes and
        // refreshed after it, so the totals are rebuilt from the updated levels.
        if (reply.result == "ok")
        {
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }

            Player.Instance.ClearDestinyAttr();
            DestinyInfo info = new DestinyInfo();
            info.destinyId = reply.destinyId;
            info.destinyLevel = reply.destinyLevel;
            bool isNew = false;
            // Finds the saved entry for DestinyPanel's current tab. The reply carries no type, so
            // the tab must still be the one the request was sent from. isNew ends true when such
            // an entry already exists.
            DestinyTypeInfo typeinfo = null;
            foreach(DestinyTypeInfo ty in Player.Instance.PLAYERSAVEINFO.destinyList)
            {
                if(ty.destinyType - 1 == DestinyPanel.Instance.paneltype)
                {
                    isNew = true;
                    typeinfo = ty;
                    break;
                }
            }
            // No entry for the tab yet: one is created with the one based type and the upgraded
            // skill as its first info.
            if (isNew == false)
            {
                DestinyTypeInfo tempInfo = new DestinyTypeInfo();
                tempInfo.destinyType = DestinyPanel.Instance.paneltype + 1;
                Player.Instance.PLAYERSAVEINFO.destinyList.Add(tempInfo);
                tempInfo.destinyInfoList.Add(info);
            }
            else
            {
                // Existing entry: the matching skill's level is overwritten, or the skill is
                // appended when this was its first learned level.
                DestinyTypeInfo tempInfo = typeinfo;
                bool newDest = false;
                foreach(DestinyInfo d in tempInfo.destinyInfoList)
                {
                    if(d.destinyId == reply.destinyId)
                    {
                        newDest = true;
                        d.destinyLevel = reply.destinyLevel;
                        break;
                    }
                }
                if (newDest == false)
                {
                    tempInfo.destinyInfoList.Add(info);
                }
            }
            skillLv = reply.destinyLevel;
            // Tweens are reset before playing, so the level up effect replays from the start on
            // each success.
            lvUpTP.ResetToBeginning();
            lvUpTP.PlayForward();
            lvUpTA.ResetToBeginning();
            lvUpTA.PlayForward();
            Player.Instance.RefreshDestinyAttr();
            Player.Instance.RefreshBattleScore();
            // Stuff is deducted by the cost the server reports, not by the requirement shown
            // locally.
            Player.Instance.MinusItemNum(GameConfigManager.gameConfig.destiny_stuff_id, reply.costStuffNum);
            UpdatePanelInfo();
            DestinyPanel.Instance.UpdatePanelInfo();

        }
        else if(reply.result == "playerlevelerror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81124), 0);
            }
        }
        else if (reply.result == "destinyiderror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81125), 0);
            }
        }
        else if (reply.result == "destinytypeerror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81126), 0);
            }
        }
        else if (reply.result == "destinylevelerror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81127), 0);
            }
        }
        else if (reply.result == "needdestinyerror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81128), 0);
            }
        }
        else if (reply.result == "stufferror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80386), 0);
            }
        }
        else
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(reply.result.ToString(), 0);
            }
        }
    }
    public void ShowStuffTips()
    {
        // Shows tips for the configured upgrade stuff together with the player's current count of
        // it.
        int itemID = GameConfigManager.gameConfig.destiny_stuff_id;
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemID, false, 0, PanelCommon.GetStuffNum(itemID), 0);
        }

    }
    public void HideStuffTips()
    {
        TipsPanel.Instance.Hide();
    }
}
