/*
 * Drives an equipment upgrade panel. Show takes the item from Player.Instance.PPTL.eipItem, and
 * Refresh fills its name, icon, base attributes, next-level preview and upgrade cost. The
 * Intensify and SequenceIntensify button handlers check the level cap and the player's money
 * before sending a single or repeated upgrade request. Replies arrive through callbacks registered
 * in Start. On success a handler takes the item off if it sits in one of six equip slots, applies
 * the new base level and money, puts it back, plays the result animation through ShowResult and
 * refreshes. ShowResult disables both buttons, and HideTextPosition enables them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipIntensifyPanel : PanelCommon
{
    /// <summary>
    /// 装备信息面板控件UI对象（静态变量）
    /// </summary>
    public static EquipIntensifyPanel Instance;

    /// <summary>
    /// Item being upgraded, set in Show; Refresh and both request methods return early when it is
    /// null.
    /// </summary>
    public Item ShowItem
    {
        get;
        set;
    }

    public UILabel equipName;
    public UISprite equipIcon;
    public UISprite equipIconBK;   //装备等级框
    public UISprite equipIconBg;

    public Transform basePanel;
    public UILabel baseLevel;
    public UILabel upBaseLevel;
    public UILabel quality;          //个数品质
    /// <summary>
    /// The three attribute label lists are indexed in parallel with ShowItem.baseAttr, and Refresh
    /// reads entries 0 to 2 of each, so each list needs at least three elements.
    /// </summary>
    public List<UILabel> baseAttrLable;
    public List<UILabel> baseAttrVLable;
    public List<UILabel> upBaseAttrALable;

    public Transform bnNode;
    public UILabel consumeMoney;
    public UILabel synopsisText;
    /// <summary>
    /// Local position applied to the panel every time Show runs.
    /// </summary>
    public Vector3 showPos;
    public UILabel qualityTxt;

    public GameObject intensifyGuide;

    /// <summary>
    /// Result animation widgets: ShowResult activates them and replays them from the start, and
    /// HideInfoScale and HideTextPosition deactivate them again.
    /// </summary>
    public TweenScale infoScale;
    public TweenPosition textPosition;
    public TweenScale textScale;
    public GameObject textQiangHuaTimes;
    public GameObject textBaoJiTimes;
    public GameObject textQiangHuaResult;
    public UISprite qiangHuaTimes;
    public UISprite baoJiTimes;
    public UISprite addLevelS;
    public UISprite addLevelG;

    public UIButton button;
    public UIButton buttonT;
    public SGUIPlaySound Result;


    public UILabel txtLabel1;//属性（下面有个=）
    public UILabel txtLabel2;// 此物品已强化至：
    public UILabel txtLabel3;// 0/0
    public UILabel txtLabel4;// 强化消耗：
    public UILabel txtLabel5;// ECU

    public UILabel txtLabel6;//装备来源

    public UILabel txtLabel7;//强化
    /// <summary>
    /// The index equals the digit drawn, so each sprite can show only 0 to 9; ShowResult splits
    /// two-digit level gains into tens and units.
    /// </summary>
    private string[] numberSprite = new string[] { "Main_Intensify_0", "Main_Intensify_1", "Main_Intensify_2", "Main_Intensify_3", "Main_Intensify_4", "Main_Intensify_5", "Main_Intensify_6", "Main_Intensify_7", "Main_Intensify_8", "Main_Intensify_9" };
    public UILabel txtLabel8;//强化连续一次

	/// <summary>
	/// Fills the static captions from the text table once, then hides the panel so it stays
	/// invisible until Show is called.
	/// </summary>
	void Awake()
    {
        // Keeps the first instance; a duplicate removes itself and skips the caption setup.
        if (Instance != null) {
            DestroyObject(this.gameObject);
            return;
        }

        Instance = this;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(70357);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80829) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80576);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80630) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80379);

        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81695);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80633);

        Hide();
	}
	
	// Use this for initialization
	void Start () {
        // Registers the reply handlers on the network objects, so upgrade results reach this panel
        // only once Start has run.
        NetworkManager.Instance.equipIntensifyNetWork.OnTRCallBack = OnEquipIntensifyMsgReply;
        NetworkManager.Instance.equipSequenceIntensifyNetWork.OnTRCallBack = OnSequenceIntensifyMsgReply;
	}
	

	/// <summary>
	/// 刷新界面数据
	/// </summary>
	public void Refresh()
	{
        if (ShowItem == null)
        {
            return;
        }

        // The shared helper fills the name, frame, icon and background; the quality labels then
        // copy the name's colour so they match the item's grade.
        staticFun.UpdateItemIconInfo(equipName, equipIconBK, equipIcon, equipIconBg, ShowItem);

        quality.color = equipName.color;
        qualityTxt.color = equipName.color;

        quality.text = ShowItem.QUALITY.ToString();
        // An invalid first base attribute means the item has no base attributes to show, so the
        // panel is collapsed instead of filling the rows.
        if (ShowItem.baseAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            // Checking the current scale avoids rewriting the transform when the panel is already
            // in the wanted state.
            if (basePanel.localScale.y > 0)
            {
                CloseWidget(basePanel);
            }
        }
        else
        {
            if (basePanel.localScale.y < 1)
            {
                OpenWidget(basePanel);
            }
            // Shows the current base level against a cap of twice the player level, the same limit
            // that Intensify and SequenceIntensify enforce.
            baseLevel.text = ShowItem.BASELEVEL + "/" + Player.Instance.LEVEL * 2;
            upBaseLevel.text = "→" + (ShowItem.BASELEVEL + 1).ToString();
            for (int i = 0; i < 3; ++i)
            {
                // Invalid slots hide their three labels. Valid ones re-enable them on every pass,
                // so a row hidden for a previous item comes back.
                if (ShowItem.baseAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    if (baseAttrLable[i].gameObject.activeSelf)
                    {
                        baseAttrLable[i].gameObject.SetActive(false);
                        baseAttrVLable[i].gameObject.SetActive(false);
                        upBaseAttrALable[i].gameObject.SetActive(false);
                    }
                    continue;
                }

                baseAttrLable[i].gameObject.SetActive(true);
                baseAttrVLable[i].gameObject.SetActive(true);
                upBaseAttrALable[i].gameObject.SetActive(true);

                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)ShowItem.baseAttr[i].type);
                baseAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                // The value at a given level is value + BASELEVEL * valueAdd, and the preview adds
                // one more valueAdd. For example, value 1000, valueAdd 100 and level 2 give 1200
                // and then 1300, shown as 12% and 13% for a percentage attribute.
                float baseValue = (float)(ShowItem.baseAttr[i].value + ShowItem.BASELEVEL * ShowItem.baseAttr[i].valueAdd);
                float upValue = (float)(ShowItem.baseAttr[i].value + ShowItem.BASELEVEL * ShowItem.baseAttr[i].valueAdd + ShowItem.baseAttr[i].valueAdd);
                if (ShowItem.baseAttr[i].IsPercent())
                {
                    baseAttrVLable[i].text = string.Format("{0}%", (baseValue / 100).ToString("f0"));
                    upBaseAttrALable[i].text = string.Format("→{0}%", (upValue / 100).ToString("f0"));
                }
                else
                {
                    baseAttrVLable[i].text = baseValue.ToString();
                    upBaseAttrALable[i].text = string.Format("→{0}", upValue.ToString("f0"));
                }
            }
        }

        int starFloor = ShowItem.STAR - 1;
        starFloor = starFloor >= 0 ? starFloor : 0;

        // Uses the shared formula so the label matches what Intensify charges for the same level
        // and star.
        int costCC = GetIntensifyNeedMoney(ShowItem);
        consumeMoney.text = costCC.ToString();

        // 装备来源
        if (synopsisText != null)
        {
            // DES is a text-table ID; the label is optional and is skipped when not assigned.
            synopsisText.text = DataTableManager.Instance.GetTxtDataByID(ShowItem.DES);
        }
	}

    /// <summary>
    /// Returns 0 for anything that is not an Item. Otherwise cost = (C1 * C2^(L/2) / (1 + sqrt C2)
    /// + L * (C3/4 + 0.5) + L² * C4/8) * star factor, where L is the current base level, and the
    /// result is truncated to int. With C1 100, C2 4, C3 2, C4 8, L 2 and factor 1.5, the terms
    /// give 133.33 + 2 + 4 = 139.33, and times 1.5 that is 209.
    /// </summary>
    public static int GetIntensifyNeedMoney(BaseItem item)
    {
        if (!(item is Item)) return 0;

        Item subItem = item as Item;
        float m_C1 = GameConfigManager.gameConfig.item_AddMoneyC1;
        float m_C2 = GameConfigManager.gameConfig.item_AddMoneyC2;
        float m_C3 = GameConfigManager.gameConfig.item_AddMoneyC3;
        float m_C4 = GameConfigManager.gameConfig.item_AddMoneyC4;
        float baseLevel = subItem.BASELEVEL;
        float cost = (float)(m_C1 * Mathf.Pow(m_C2, baseLevel / 2) / (1 + Mathf.Pow(m_C2, 0.5f)) + 
                        baseLevel * (m_C3 / 4 + 0.5f) + 
                        baseLevel * baseLevel * m_C4 / 8) * GetItemStarQuotiety(subItem.STAR);

        return (int)cost;
    }

    /// <summary>
    /// Maps item stars 2 to 8 onto config factors itemStarC1 to itemStarC7; every other star,
    /// including 1, 0 or anything above 8, falls through to itemStarC7.
    /// </summary>
    private static float GetItemStarQuotiety(int star)
    {
        switch (star)
        {
            case 2:
                return GameConfigManager.gameConfig.itemStarC1;
            case 3:
                return GameConfigManager.gameConfig.itemStarC2;
            case 4:
                return GameConfigManager.gameConfig.itemStarC3;
            case 5:
                return GameConfigManager.gameConfig.itemStarC4;
            case 6:
                return GameConfigManager.gameConfig.itemStarC5;
            case 7:
                return GameConfigManager.gameConfig.itemStarC6;
            case 8:
                return GameConfigManager.gameConfig.itemStarC7;
            default:
                return GameConfigManager.gameConfig.itemStarC7;
        }
    }

	/// <summary>
	/// Hides a widget by flattening its Y scale to 0 while keeping X and Z; OpenWidget restores Y
	/// to 1. Refresh tests the Y scale to tell the two states apart.
	/// </summary>
	private void CloseWidget (Transform widget)
	{
		Vector3 v3 = widget.localScale;
		v3.y = 0;
		widget.localScale = v3;
	}
	
	private void OpenWidget (Transform widget)
	{
		Vector3 v3 = widget.localScale;
		v3.y = 1;
		widget.localScale = v3;
	}
	
	/// <summary>
	/// Handler for the single upgrade button. The guide step is finished first; then the item,
	/// level-cap and money checks can each stop the request before anything is sent.
	/// </summary>
	public void Intensify()
	{
        // During the upgrade tutorial step, pressing the button closes the guide, advances the
        // step to Step_IntensifyEnd and reports it to the server, even if a later check rejects
        // the upgrade.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Intensify && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.Hide();

            Player.Instance.NewPlayerGuide = GuideStep.Step_IntensifyEnd;
            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
        }

        if (ShowItem == null)
        {
            Debug.LogError("装备信息面板丢失调用的装备，无法强化！");
            return;
        }

		//begin强化加二
		if (ShowItem.BASELEVEL >= Player.Instance.LEVEL*2)
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80399));
			return;
		}
        // Same formula as GetIntensifyNeedMoney, recomputed here and written to the cost label
        // before the money check.
        float m_C1 = GameConfigManager.gameConfig.item_AddMoneyC1;
        float m_C2 = GameConfigManager.gameConfig.item_AddMoneyC2;
        float m_C3 = GameConfigManager.gameConfig.item_AddMoneyC3;
        float m_C4 = GameConfigManager.gameConfig.item_AddMoneyC4;
        float baseLevel = ShowItem.BASELEVEL;
        int needECU = (int)((m_C1 * Mathf.Pow(m_C2, baseLevel / 2) / (1 + Mathf.Pow(m_C2, 0.5f)) + 
                        baseLevel * (m_C3 / 4 + 0.5f) + 
                        baseLevel * baseLevel * m_C4 / 8) * GetItemStarQuotiety(ShowItem.STAR));
        consumeMoney.text = needECU.ToString();
        //end

		if (Player.Instance.MONEY < needECU)
		{
            ShowPanel.Inst.ShowGetCardWayPanel((int)ENUM_PLAYER_RESOURCE.E_PR_MONEY);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80400));//金币不足
            
			return;
		}
        // For items with a panel position, the player's current attributes and upgrade level are
        // stored in PPTL before the request, so they still hold the pre-upgrade state when the
        // reply arrives.
        if (ShowItem.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
            Player.Instance.IntensifLv(out Player.Instance.PPTL.intensifyLv);
        }

        // The server identifies the item by its mongodbID within the equipItems bag.
        Messages.EpuipIntensifyMsg msg = new Messages.EpuipIntensifyMsg();
        msg.mongodbID = ShowItem.itemSaveInfo.mongodbID;
        msg.bagname = "equipItems";
        MessageDispatcher.instance.SendMessage<Messages.EpuipIntensifyMsg>(msg);
	}

    /// <summary>
    /// Only an ok result is handled; any other result leaves the item, money and panel unchanged.
    /// </summary>
    void OnEquipIntensifyMsgReply(Messages.EpuipIntensifyMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // A reply battle score of zero or less keeps the current value.
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }
            // 移除强化前的装备信息
            bool isEquip = false;
            int equipIndex = -1;
            // Searches the six equip slots by reference. An equipped item is taken off before its
            // level changes and put back in the same slot afterwards, so the player's totals are
            // recomputed around the new level.
            for (int i = 0; i < 6; ++i)
            {
                if (Player.Instance.EquipItems[i] == ShowItem)
                {
                    isEquip = true;
                    equipIndex = i;
                    Player.Instance.TackOffItem(ShowItem);
                    break;
                }
            }

            // Must be computed before BASELEVEL is overwritten; going from level 4 to level 6
            // gives 2.
            int addNum = reply.baseLevelNum - ShowItem.BASELEVEL;

            ShowItem.BASELEVEL = reply.baseLevelNum;
            // Player.MONEY still holds the old balance here because SetMoney runs later, so the
            // difference is the amount charged: 5000 before and 4200 in the reply adds 800.
            ShowItem.IntensifyCost += (Player.Instance.MONEY - reply.money);
            // A single upgrade that gained more than one level is shown with one lucky hit;
            // otherwise it shows none.
            if (addNum > 1)
            {
                ShowResult(1, 1, addNum, false);
            }
            else
            {
                ShowResult(1, 0, addNum, false);
            }

            // 重新穿戴强化后的装备
            Player.Instance.SetMoney(reply.money);
            if (isEquip)
            {
                Player.Instance.PutOnItem(ShowItem, equipIndex);
            }

            if (Player.Instance)
                Player.Instance.RefreshBattleScore();
            Refresh();
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(1, ShowItem);
            }
        }
    }

	/// <summary>
	/// Handler for the repeated upgrade button. It runs the same guide, cap and money checks as
	/// Intensify against the cost of one upgrade at the current level, but it does not update the
	/// cost label. It sends EquipSequenceIntensifyMsg, whose reply supplies the counts that
	/// ShowResult displays.
	/// </summary>
	public void SequenceIntensify()
	{
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Intensify && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.Hide();

            Player.Instance.NewPlayerGuide = GuideStep.Step_IntensifyEnd;

            Messages.NewPlayerGuideMsg guideMsg = new Messages.NewPlayerGuideMsg();
            guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;

            NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
        }

        if (ShowItem == null)
        {
            Debug.LogError("装备信息面板丢失调用的装备，无法强化！");
            return;
        }

        //begin强化加二
        if (ShowItem.BASELEVEL >= Player.Instance.LEVEL * 2)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80399));
            return;
        }
        float m_C1 = GameConfigManager.gameConfig.item_AddMoneyC1;
        float m_C2 = GameConfigManager.gameConfig.item_AddMoneyC2;
        float m_C3 = GameConfigManager.gameConfig.item_AddMoneyC3;
        float m_C4 = GameConfigManager.gameConfig.item_AddMoneyC4;
        float baseLevel = ShowItem.BASELEVEL;
        int needECU = (int)((m_C1 * Mathf.Pow(m_C2, baseLevel / 2) / (1 + Mathf.Pow(m_C2, 0.5f)) +
                        baseLevel * (m_C3 / 4 + 0.5f) +
                        baseLevel * baseLevel * m_C4 / 8) * GetItemStarQuotiety(ShowItem.STAR));
        //end

        if (Player.Instance.MONEY < needECU)
        {
            ShowPanel.Inst.ShowGetCardWayPanel((int)ENUM_PLAYER_RESOURCE.E_PR_MONEY);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80400));//金币不足

            return;
        }
        if (ShowItem.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
            Player.Instance.IntensifLv(out Player.Instance.PPTL.intensifyLv);
        }

        Messages.EquipSequenceIntensifyMsg msg = new Messages.EquipSequenceIntensifyMsg();
        msg.mongodbID = ShowItem.itemSaveInfo.mongodbID;
        msg.bagname = "equipItems";
        MessageDispatcher.instance.SendMessage<Messages.EquipSequenceIntensifyMsg>(msg);
	}

    /// <summary>
    /// Same flow as OnEquipIntensifyMsgReply, except the upgrade and lucky counts come from
    /// reply.num and reply.crit and the result uses the series layout.
    /// </summary>
    void OnSequenceIntensifyMsgReply(Messages.EquipSequenceIntensifyMsgReply reply)
    {
        if (reply.result == "ok")
        {
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }
            // 移除强化前的装备信息
            bool isEquip = false;
            int equipIndex = -1;
            for (int i = 0; i < 6; ++i)
            {
                if (Player.Instance.EquipItems[i] == ShowItem)
                {
                    isEquip = true;
                    equipIndex = i;
                    Player.Instance.TackOffItem(ShowItem);
                    break; 
                }
            }

            int addNum = reply.baseLevelNum - ShowItem.BASELEVEL;

            ShowItem.BASELEVEL = reply.baseLevelNum;
            ShowItem.IntensifyCost += (Player.Instance.MONEY - reply.money);
            ShowResult(reply.num, reply.crit, addNum, true);

            // 重新穿戴强化后的装备
            Player.Instance.SetMoney(reply.money);
            if (isEquip)
            {
                Player.Instance.PutOnItem(ShowItem, equipIndex);
            }

            if (Player.Instance)
                Player.Instance.RefreshBattleScore();
            Refresh();
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(1, ShowItem);
            }
        }
    }


    /// <summary>
    /// Refresh runs before base.Show so the panel appears with current data. The buttons are
    /// re-enabled and the result widgets hidden so that an earlier upgrade's result does not stay
    /// on screen.
    /// </summary>
    public override void Show()
    {
        ShowItem = Player.Instance.PPTL.eipItem;
        Refresh();
        base.Show();
        SetIntensifyButtonActive();
        base.transform.localPosition = new Vector3(showPos.x, showPos.y, showPos.z);
        infoScale.gameObject.SetActive(false);
        textPosition.gameObject.SetActive(false);
        
        // In the upgrade tutorial step, points the guide at intensifyGuide with a caption from the
        // text table.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Intensify && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(intensifyGuide, new Vector3(0,10,0), DataTableManager.Instance.GetTxtDataByID(1529), new Vector3(0, 170, 0), 120, new Vector3());
        }
    }

    /// <summary>
    /// Both buttons stay disabled from here until HideTextPosition calls SetIntensifyButtonActive.
    /// intenstfyTimes and luckyTimes index numberSprite directly, so they must be 0 to 9, and
    /// addNum must be 0 to 99.
    /// </summary>
    public void ShowResult(int intenstfyTimes, int luckyTimes, int addNum, bool isSeries)
    {
        button.enabled = false;
        button.SetState(UIButtonColor.State.Disabled, true);
        buttonT.enabled = false;
        buttonT.SetState(UIButtonColor.State.Disabled, true);

        qiangHuaTimes.spriteName = numberSprite[intenstfyTimes];
        qiangHuaTimes.MakePixelPerfect();      

        baoJiTimes.spriteName = numberSprite[luckyTimes];
        baoJiTimes.MakePixelPerfect();

        // Gains below ten use one digit and hide addLevelG. Larger gains put the tens in addLevelS
        // and the units in addLevelG, so 12 shows 1 and 2.
        if (addNum < 10)
        {
            addLevelS.spriteName = numberSprite[addNum];
            addLevelS.MakePixelPerfect();
            addLevelG.gameObject.SetActive(false);
        }
        else
        {
            addLevelG.gameObject.SetActive(true);
            addLevelS.spriteName = numberSprite[addNum/10];
            addLevelS.MakePixelPerfect();
            addLevelG.spriteName = numberSprite[addNum%10];
            addLevelG.MakePixelPerfect();
        }

        // The series layout shows the upgrade count and sets the lucky and result texts at
        // different heights; the single layout hides the count and places those texts side by side
        // on one line.
        if (isSeries)
        {
            textQiangHuaTimes.SetActive(true);
            textBaoJiTimes.transform.localPosition = new Vector3(73, 19, 0);
            textQiangHuaResult.transform.localPosition = new Vector3(-107, -19, 0);
        }
        else
        {
            textQiangHuaTimes.SetActive(false);
            textBaoJiTimes.transform.localPosition = new Vector3(-77, 0, 0);
            textQiangHuaResult.transform.localPosition = new Vector3(43, 0, 0);
        }

        // Each tween is reset before playing so that repeated upgrades replay from the first
        // frame.
        textPosition.gameObject.SetActive(true);
        textPosition.ResetToBeginning();
        textScale.ResetToBeginning();
        textPosition.PlayForward();
        textScale.PlayForward();

        textBaoJiTimes.SetActive(true);
        infoScale.gameObject.SetActive(true);
        infoScale.ResetToBeginning();
        infoScale.PlayForward();

        Result.OnShow();
    }
    
    /// <summary>
    /// Hides the result text and re-enables the upgrade buttons that ShowResult disabled.
    /// </summary>
    public void HideTextPosition()
    {
        textPosition.gameObject.SetActive(false);

        SetIntensifyButtonActive();
    }

    public void HideInfoScale()
    {
        infoScale.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets both buttons to enabled and Normal; ShowResult does the reverse.
    /// </summary>
    public void SetIntensifyButtonActive()
    {
        button.enabled = true;
        button.SetState(UIButtonColor.State.Normal, true);
        buttonT.enabled = true;
        buttonT.SetState(UIButtonColor.State.Normal, true);
    }
}
