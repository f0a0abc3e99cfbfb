/*
 * Shows the end-of-battle victory panel: it counts up the money, player experience and
 * equipped-card experience that were earned, reveals earned stars, and walks the player through
 * experience, award and attribute frames before returning to the capital. Show reads the reward
 * from the player, InitPanel rewinds the player and each card to their pre-reward level and
 * experience, and Update then animates them forward frame by frame. The field state drives the
 * sequence: tween callbacks (ShowExpEnd, ShowAwardEnd, ShowAttrEnd) move it forward, and Click
 * advances it and runs the matching frame change. The doExpEffect and doAttrEffect flags gate the
 * two per-frame count-up effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VictoryPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake, so Instance is null until this panel's object has awoken; it is not cleared
    /// anywhere here.
    /// </summary>
    static VictoryPanel instance;
    public static VictoryPanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Caches the sprite and scale tween of each of the three big stars and hides them, so
    /// InitPanel and StarEffectPlay can reveal them later. It also caches each achievement row's
    /// sprite and its child "Label", then hides the panel. Assumes goBigStar and goAchieve each
    /// hold at least three objects.
    /// </summary>
    void Awake()
    {
        instance = this;

        goZhanJiang.SetActive(false);
        
        for(int i = 0 ; i < 3 ; i ++)
        {
            usBigStar[i] = goBigStar[i].GetComponent<UISprite>();
            tsBigStar[i] = goBigStar[i].GetComponent<TweenScale>();
            goBigStar[i].SetActive(false);

            usAchieve[i] = goAchieve[i].GetComponent<UISprite>();
            ulAchieve[i] = goAchieve[i].transform.FindChild("Label").GetComponent<UILabel>();
        }

        itemStorage.haveClickevent = false;
        Hide();
    }

    /// <summary>
    /// Caches the slide and fade tweens of the three frames that OpenFrame and HideFrame drive, and
    /// fills the fixed captions from the text table. Captions that label a value get a trailing
    /// colon.
    /// </summary>
    void Start()
    {
        tpExp = goExp.GetComponent<TweenPosition>();
        taExp = goExp.GetComponent<TweenAlpha>();

        tpAward = goAward.GetComponent<TweenPosition>();
        taAward = goAward.GetComponent<TweenAlpha>();

        tpAttr = goAttr.GetComponent<TweenPosition>();
        taAttr = goAttr.GetComponent<TweenAlpha>();

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80727);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80841) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80841) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80841) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80841) + ":";
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80841) + ":";
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";

        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(81631);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(3) + ":";
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(4) + ":";
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(5) + ":";
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(2) + ":";

        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(80463);
    }

    /// <summary>
    /// Each frame, while doExpEffect is set, steps money, player experience and card experience
    /// toward their targets. While doAttrEffect is set, it steps the attribute bonus labels upward
    /// by one.
    /// </summary>
    void Update()
    {
        if(doExpEffect)
        {            
            // The effect stops only when all three counters have reached their targets; the steps
            // below still run on this frame.
            if(money == addMoney && exp == addExp && cardExp == addCardExp)
            {
                doExpEffect = false;
            }

            if(money < addMoney)
            {
                // Roughly half the total is added per second, so the count takes about two
                // seconds. Example: addMoney 300 at deltaTime 0.02 gives 6, then 6/2 = 3 per
                // frame. Integer truncation could make this 0, so it is raised to at least 1, and
                // the result is clamped so money never passes addMoney.
                int count = (int)((addMoney) * Time.deltaTime)/2;
                count = count<1?1:count;
                money += count;
                money = money > addMoney?addMoney:money;
                uiMoney.text = money.ToString();
            }

            // From level 100 up, the bar is shown full with fixed text instead of being animated.
            if(Player.Instance.LEVEL >= 100)
            {
                uiSliderExp.value = 1;
                uiLevel.text = "100";
                uiExp.text = "0";
            }
            else
            {
                if(exp < addExp)
                {
                    // Moves the displayed bar by the same step that exp takes below. When
                    // sliderExp reaches the current level's requirement, the bar wraps to 0 at the
                    // next level and any overshoot is dropped, so the bar replays level-ups from
                    // the rewound start computed in InitPanel.
                    float tmpVal = (addExp) * Time.deltaTime/2;
                    tmpVal = tmpVal<0.1f?0.1f:tmpVal;
                    sliderExp += tmpVal;
                    if(sliderExp >= DataTableManager.Instance.GetPlayerLevel(sliderLevel).exp)
                    {
                        sliderExp = 0;
                        sliderLevel ++;
                    }
                    uiSliderExp.value = sliderExp / DataTableManager.Instance.GetPlayerLevel(sliderLevel).exp;
                    uiLevel.text = sliderLevel.ToString();
                }

                if(exp < addExp)
                {
                    // Same step size as the bar, at least 0.1 per frame, clamped to addExp; the
                    // label shows it rounded to a whole number.
                    float tmpVal = (addExp) * Time.deltaTime/2;
                    tmpVal = tmpVal<0.1f?0.1f:tmpVal;
                    exp += tmpVal;
                    exp = exp < addExp?exp:addExp;
                    uiExp.text = exp.ToString("f0");
                }
            }


            // index counts only occupied card slots among equipment slots 6 to 9, in the same way
            // as InitPanel, so cardInfo[index] is the row that InitPanel filled for the same card.
            int index = 0;
            float tmpCardExp = (addCardExp) * Time.deltaTime /2;
            tmpCardExp = tmpCardExp<0.1f?0.1f:tmpCardExp;
            if(cardExp < addCardExp)
            {
                for(int j = 6 ; j < 10 ; j ++)
                {
                    BaseItem tmpBaseItem = Player.Instance.EquipItems[j];
                    if(tmpBaseItem != null)
                    {
                        if(cardInfo[index] != null)
                        {
                            CardData tmpCarddata = DataTableManager.Instance.GetCardDataByID(tmpBaseItem.ID);
                            // A card stops filling once it is at its table maximum level or at the
                            // player's level; then its bar value is reset to 0 instead.
                            if(cardSliderLevel[index] < tmpCarddata.levelMax && cardSliderLevel[index] < Player.Instance.LEVEL)
                            {
                                cardSliderExp[index] += tmpCardExp;
                                int levelExp = DataTableManager.Instance.GetCardLevel(cardSliderLevel[index]).exp;
                                // On a level-up the card bar wraps to 0, the level goes up, and
                                // that row's level-up position and alpha tweens are restarted from
                                // the start.
                                if(cardSliderExp[index] >= levelExp)
                                {
                                    cardSliderExp[index] = 0;
                                    cardSliderLevel[index] ++;

                                    

                                    levelUpP[index].ResetToBeginning();
                                    levelUpA[index].ResetToBeginning();
                                    levelUpP[index].PlayForward();
                                    levelUpA[index].PlayForward();
                                }

                                
                                cardInfo[index].GetComponentInChildren<UISlider>().value = cardSliderExp[index] / levelExp;
                                Transform lbl = cardInfo[index].transform.FindChild("ExpLabel");
                                if(lbl != null)
                                {
                                    GameObject child1 = lbl.gameObject;
                                    if(child1 != null)
                                    {
                                        // The experience label shows the shared cardExp total, so
                                        // every card row shows the same number.
                                        child1.GetComponent<UILabel>().text = cardExp.ToString("f0");
                                    }
                                }

                                lbl = cardInfo[index].transform.FindChild("LevelLabel");
                                if(lbl != null)
                                {
                                    GameObject child2 = lbl.gameObject;
                                    child2.GetComponent<UILabel>().text = cardSliderLevel[index].ToString("f0");
                                }
                            }
                            else
                                cardSliderExp[index] = 0;                          
                        }

                        index ++;
                    }
                }
            }

            // cardExp moves after the card loop, so the loop's cardExp < addCardExp check uses the
            // value from before this frame's step.
            if(cardExp < addCardExp)
            {                
                cardExp += tmpCardExp;
                cardExp = cardExp < addCardExp?cardExp:addCardExp;
            }
        }

        if(doAttrEffect)
        {
            // Ends the effect once tempAddAttr has reached all four deltas; the labels are still
            // written on this frame.
            if(tempAddAttr >= addAttr[0] && tempAddAttr >= addAttr[1] && tempAddAttr >= addAttr[2] && tempAddAttr >= addAttr[3])
            {
                doAttrEffect = false;
            }
            
            // Each label follows tempAddAttr until it passes that label's delta. Example: a delta
            // of 3 shows "+  0", "+  1", "+  2", "+  3" over four frames and then stays at 3.
            if(tempAddAttr <= addAttr[0])
            {
                addUIAttr[0].text = "+  " + tempAddAttr.ToString();
            }
            if(tempAddAttr <= addAttr[1])
            {
                addUIAttr[1].text = "+  " + tempAddAttr.ToString();
            }
            if(tempAddAttr <= addAttr[2])
            {
                addUIAttr[2].text = "+  " + tempAddAttr.ToString();
            }
            if(tempAddAttr <= addAttr[3])
            {
                addUIAttr[3].text = "+  " + tempAddAttr.ToString();
            }

            tempAddAttr ++;
        }
    }

    /// <summary>
    /// Entry point for showing the panel. It reads the battle's experience and money reward from
    /// the player, calls FailPass on the battle panel if there is one, and then rebuilds and starts
    /// the animation.
    /// </summary>
    public override void Show()
    {
        int exp = Player.Instance.PPTL.vpExp;
        int money = Player.Instance.PPTL.vpMoney;
        if(BattlePanel.Instance) BattlePanel.Instance.FailPass();

        // Click ignores input within one second of this time, so a click carried over from the
        // battle cannot skip the first frame.
        tickCount = Time.realtimeSinceStartup; 

        base.Show();
        InitPanel(LogicManage.Instance.SceneNum, exp, money);

        itemStorage.VictoryRefresh();
    }

    public void ShowTitle()
    {
        goZhanJiang.SetActive(true);
    }

    /// <summary>
    /// Slides a frame in from x = 2000 to the origin while fading it from 0 to 1. HideFrame runs
    /// the opposite motion.
    /// </summary>
    void OpenFrame(TweenPosition tp, TweenAlpha ta)
    {
        tp.from = new Vector3(2000, 0, 0);
        tp.to = new Vector3(0,0,0);
        tp.ResetToBeginning();
        tp.PlayForward();


        ta.from = 0;
        ta.to = 1;
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    void HideFrame(TweenPosition tp, TweenAlpha ta)
    {
        tp.from = new Vector3(0,0,0);
        tp.to = new Vector3(2000, 0, 0);
        tp.ResetToBeginning();
        tp.PlayForward();

        ta.from = 1;
        ta.to = 0;
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    void OpenExp()
    {
        OpenFrame(tpExp, taExp);
    }

    void HideExp()
    {
        HideFrame(tpExp, taExp);
    }

    void OpenAttr()
    {
        OpenFrame(tpAttr, taAttr);       
    }

    void HideAward()
    {
        HideFrame(tpAward, taAward);
    }

    void HideAttr()
    {
        HideFrame(tpAttr, taAttr);
    }

    void OpenAward()
    {
        OpenFrame(tpAward, taAward);
        
    }
    void ShowExp()
    {
        OpenExp();
    }
    
    /// <summary>
    /// Callback for the end of the experience stage. It moves state from 0 to 1 only, so it cannot
    /// pull a later state back.
    /// </summary>
    public void ShowExpEnd()
    {        
        if(state == 0)
        {
            state = 1;
        }
    }

    void ShowAward()
    {
        HideExp();
        OpenAward();
    }

    /// <summary>
    /// Callback for the end of the award stage. If the player is below the configured max level and
    /// the level differs from the level before the reward, state becomes 2 so the attribute frame
    /// comes next; otherwise state becomes 3, and the next step returns to the capital.
    /// </summary>
    public void ShowAwardEnd()
    {
        doExpEffect = false;
        if(Player.Instance.LEVEL < GameConfigManager.gameConfig.player_max_level)
        {
            if(oldLevel != Player.Instance.LEVEL)
            {
                state = 2;
            }
            else
                state = 3;
        }
        else
            state = 3;
    }

    void ShowAttr()
    {
        HideAward();
        OpenAttr();
    }

    

    /// <summary>
    /// Callback for the end of the attribute frame's entry. It starts the attribute count-up in
    /// Update and sets state to 3, so the following step leaves for the capital.
    /// </summary>
    public void ShowAttrEnd()
    {
        doAttrEffect = true;
        doExpEffect = false;
        state = 3;
    }

    public void GotoCaptial()
    {
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }

    

    /// <summary>
    /// Resets the widgets, rewinds the player and each card to their values before the reward, sets
    /// up the stars and level-up attributes, and then starts the experience effect.
    /// </summary>
    void InitPanel(int sceneNum, int inExp, int inMoney)
    {
        InitWight();
        
        // money is set to the target here but is zeroed again by TweenInfo at the end, so Update
        // counts up from 0.
        addMoney = money = inMoney;
        addExp = inExp;
        // The player's current level and experience minus addExp gives the starting bar position
        // and level. oldLevel keeps that level for the level-up check below and for ShowAwardEnd.
        sliderExp = GetOldExp(Player.Instance.LEVEL, Player.Instance.EXP, addExp, true);
        oldLevel = sliderLevel = GetOldLevel(Player.Instance.LEVEL, Player.Instance.EXP, addExp, true);
        uiSliderExp.value = sliderExp / DataTableManager.Instance.GetPlayerLevel(sliderLevel).exp;
        uiLevel.text = (oldLevel).ToString();

        int index = 0;
        // Cards receive the same experience amount as the player.
        addCardExp = inExp;
        cardExp = 0.0f;   
        for(int j = 6 ; j < 10 ; j ++)
        {
            BaseItem tmpBaseItem = Player.Instance.EquipItems[j];
            if(tmpBaseItem != null)
            {
                if(cardInfo[index] != null)
                {
                    cardInfo[index].SetActive(true);

                    int level = tmpBaseItem.itemSaveInfo.cardLevel;
                    int exp = tmpBaseItem.itemSaveInfo.cardExp;
                    cardSliderExp[index] = cardOldLevelExp[index] = GetOldExp(level, exp, addCardExp, false);
                    CardData tmpCarddata = DataTableManager.Instance.GetCardDataByID(tmpBaseItem.ID);
                    // A card at its table maximum level, or at or above the player's level, keeps
                    // its current level; otherwise its level is rewound. Its bar start always
                    // comes from GetOldExp.
                    if(level >= tmpCarddata.levelMax)
                        cardSliderLevel[index] = cardOldLevel[index] = level;
                    else if(level >= Player.Instance.LEVEL)
                        cardSliderLevel[index] = cardOldLevel[index] = level;
                    else
                        cardSliderLevel[index] = cardOldLevel[index] = GetOldLevel(level, exp, addCardExp, false);

                    Transform alpha = cardInfo[index].transform.FindChild("Icon");
                    UISprite frame = cardInfo[index].GetComponent<UISprite>();
                    if(alpha)
                    {
                        UISprite icon = alpha.gameObject.GetComponent<UISprite>();
                        icon.enabled = true;
                        CardData cardData = DataTableManager.Instance.GetCardDataByID(tmpBaseItem.itemSaveInfo.id);
                        staticFun.UpdateItemIconInfo(null,frame,icon,null,cardData);
                    }

                    Transform lbl = cardInfo[index].transform.FindChild("LevelLabel");
                    if(lbl != null)
                    {
                        GameObject child2 = lbl.gameObject;
                        child2.GetComponent<UILabel>().text = (cardOldLevel[index].ToString());
                    }
                }
                index ++;
            }
        }
        // Hides the rows that have no card. This assumes cardInfo has at least four entries.
        for(int j = index ; j < 4 ; j ++)
        {
            cardInfo[j].SetActive(false);
        }

        if(LogicManage.Instance.m_eMode == LOGICMODE.Battle)
        {
            starTips.SetActive(true);
            int StarEffectIndex = 0;
            SceneData sceneData = DataTableManager.Instance.GetSceneDataByID(sceneNum);
            // Earned stars get the filled sprite and start a delayed reveal. StarEffectIndex makes
            // the big stars fill from the first slot, whichever achievement stars were earned.
            for(int i = 0 ; i < 3 ; i ++)
            {
                if(SceneInfoManage.Instance.GetStarState(i))
                {
                    usAchieve[i].spriteName = "Battle_XingXing";

                    StartCoroutine(StarEffectPlay(i,StarEffectIndex));
                    StarEffectIndex ++;
                }
                else
                {
                    usAchieve[i].spriteName = "Battle_XingXingBeiJing";
                }
            }

            // Achievement texts come from the scene's three star text IDs, and a row keeps its old
            // text when the lookup returns null.
            string Textstr = DataTableManager.Instance.GetTxtDataByID(sceneData.star0);
            if(Textstr != null)
                ulAchieve[0].text = Textstr;
            Textstr = DataTableManager.Instance.GetTxtDataByID(sceneData.star1);
            if(Textstr != null)
                ulAchieve[1].text = Textstr;
            Textstr = DataTableManager.Instance.GetTxtDataByID(sceneData.star2);
            if(Textstr != null)
                ulAchieve[2].text = Textstr;
        }
        else
        {
            // Outside battle mode the achievement tips are hidden and all three big stars are
            // shown at once.
            starTips.SetActive(false);
            for(int i = 0 ; i < 3 ; i ++)
            {
                goBigStar[i].SetActive(true);
                tsBigStar[i].ResetToBeginning();
                tsBigStar[i].PlayForward();
            }
        }
        

        // Runs only when the reward crossed a level. It shows the old and new level and the old
        // atk, pdef, mdef and hp values from the level table, and stores each stat's gain in
        // addAttr. Update then counts those gains up once ShowAttrEnd sets doAttrEffect.
        if(oldLevel != Player.Instance.LEVEL)
        {                     
            tempAddAttr = 0;

            oldUILevel.text = oldLevel.ToString();
            addUILevel.text = "→  " + Player.Instance.LEVEL.ToString();
            
            PlayerLevel oldPlayerLevel = DataTableManager.Instance.GetPlayerLevel(oldLevel);
            PlayerLevel newPlayerLevel = DataTableManager.Instance.GetPlayerLevel(Player.Instance.LEVEL);

            oldUIAttr[0].text = oldPlayerLevel.atk.ToString();
            oldUIAttr[1].text = oldPlayerLevel.pdef.ToString();
            oldUIAttr[2].text = oldPlayerLevel.mdef.ToString();
            oldUIAttr[3].text = oldPlayerLevel.hp.ToString();
     
            addUIAttr[0].text = "0";
            addUIAttr[1].text = "0";
            addUIAttr[2].text = "0";
            addUIAttr[3].text = "0";

            addAttr[0] = newPlayerLevel.atk - oldPlayerLevel.atk;
            addAttr[1] = newPlayerLevel.pdef - oldPlayerLevel.pdef;
            addAttr[2] = newPlayerLevel.mdef - oldPlayerLevel.mdef;
            addAttr[3] = newPlayerLevel.hp - oldPlayerLevel.hp;
        }

        // TweenInfo must run after this flag is set, so that Update's counters start from zero.
        doExpEffect = true;

        TweenInfo();   
    }

    /// <summary>
    /// Waits 0.2 seconds times (star slot + 1), then reveals big star j. Example: earned stars 0
    /// and 2 reveal big star 0 at 0.2 s and big star 1 at 0.6 s.
    /// </summary>
    IEnumerator StarEffectPlay(int i, int j)
    {
        yield return new WaitForSeconds(0.2f * (i+1));
        goBigStar[j].SetActive(true);
        tsBigStar[j].ResetToBeginning();
        tsBigStar[j].PlayForward();
    }
	
	/// <summary>
	/// Finds the experience the holder had before gaining addExp by walking down the level table.
	/// Example: level 5 with 80 experience and a gain of 30 gives 50. With 20 experience, a gain of
	/// 50 and a level-4 requirement of 100, the remaining 30 is taken from level 4, giving 70.
	/// isPlayer selects the player or card level table.
	/// </summary>
	int GetOldExp(int level, int exp, int addExp, bool isPlayer)
	{
		if(addExp <= exp)
			return (exp - addExp);
		
		addExp -= exp;
		int tmpLevel = level - 1;
        // The level is never taken below 1. Once it reaches 1, the level-1 requirement is
        // subtracted again until the remaining gain fits.
        tmpLevel = tmpLevel <=0 ? 1:tmpLevel;
		int levelExp;
		if(isPlayer)
		{
			levelExp = DataTableManager.Instance.GetPlayerLevel(tmpLevel).exp;
		}
		else
		{
			levelExp = DataTableManager.Instance.GetCardLevel(tmpLevel).exp;
		}
		
		// The loop ends, with a result of 0, only if a requirement of 0 or less is read.
		while(levelExp > 0)
		{
			if(addExp <= levelExp)
				return (levelExp - addExp);
			
			addExp -= levelExp;
			tmpLevel -- ;
            tmpLevel = tmpLevel <=0 ? 1:tmpLevel;
			if(isPlayer)
			{
				levelExp = DataTableManager.Instance.GetPlayerLevel(tmpLevel).exp;
			}
			else
			{
				levelExp = DataTableManager.Instance.GetCardLevel(tmpLevel).exp;
			}
		}
		
		return (0);
	}
	
	/// <summary>
	/// Mirrors GetOldExp step for step but returns the level where the walk stopped. In the example
	/// above, 20 experience at level 5 with a gain of 50 gives level 4.
	/// </summary>
	int GetOldLevel(int level, int exp, int addExp, bool isPlayer)
	{
		if(addExp <= exp)
			return (level);
		
		addExp -= exp;
		int tmpLevel = level - 1;
        tmpLevel = tmpLevel <=0 ? 1:tmpLevel;
		int levelExp;
		if(isPlayer)
		{
			levelExp = DataTableManager.Instance.GetPlayerLevel(tmpLevel).exp;
		}
		else
		{
			levelExp = DataTableManager.Instance.GetCardLevel(tmpLevel).exp;
		}
		
		while(levelExp > 0)
		{
			if(addExp <= levelExp)
				return (tmpLevel);
			
			addExp -= levelExp;
			tmpLevel -- ;
            tmpLevel = tmpLevel <=0 ? 1:tmpLevel;
			if(isPlayer)
			{
				levelExp = DataTableManager.Instance.GetPlayerLevel(tmpLevel).exp;
			}
			else
			{
				levelExp = DataTableManager.Instance.GetCardLevel(tmpLevel).exp;
			}
		}
		
		return (0);
	}

    /// <summary>
    /// Clears the money, experience and level labels and resets every card row's slider, icon, and
    /// experience and level labels before InitPanel fills them.
    /// </summary>
    void InitWight()
    {
        uiMoney.text = string.Empty;
        uiExp.text = string.Empty;
        uiLevel.text = string.Empty;

        foreach(GameObject obj in cardInfo)
        {
            UISlider tmpSlider = obj.GetComponent<UISlider>();
            if(tmpSlider != null)
            {
                tmpSlider.value = 0;
            }

            Transform alpha = obj.transform.FindChild("Icon");
            if(alpha)
            {
                UISprite icon = alpha.gameObject.GetComponent<UISprite>();
                icon.enabled = false;
            }
            Transform lbl = obj.transform.FindChild("ExpLabel");
            if(lbl != null)
            {
                GameObject child1 = lbl.gameObject;
                child1.GetComponent<UILabel>().text = "0";
            }
            lbl = obj.transform.FindChild("LevelLabel");
            if(lbl != null)
            {
                GameObject child2 = lbl.gameObject;
                child2.GetComponent<UILabel>().text = "0";
            }
        }
    }


    int money = 0;
    int addMoney = 0;
    float exp = 0;
    int addExp = 0;
    float sliderExp = 0;
    int sliderLevel = 0;

    public TweenPosition[] levelUpP;
    public TweenAlpha[] levelUpA;

    /// <summary>
    /// Sequence step: 0 is the experience frame, 1 the award frame, 2 the attribute frame and 3
    /// leaving for the capital.
    /// </summary>
    int state;
    bool doExpEffect;
    bool doAttrEffect;

    public GameObject[] cardInfo;
    /// <summary>
    /// Per-row card values, indexed the same way as cardInfo; each array has four entries, for
    /// equipment slots 6 to 9.
    /// </summary>
    float[] cardSliderExp = new float[4];
    int[] cardSliderLevel = new int[4];
    int[] cardOldLevel = new int[4];
    int[] cardOldLevelExp = new int[4];
    float cardExp;
    int addCardExp;

    public GameObject starTips;
    public GameObject  [] goBigStar = new GameObject[3];
    UISprite [] usBigStar = new UISprite[3];
    TweenScale [] tsBigStar = new TweenScale[3];
    public GameObject[] goAchieve = new GameObject[3];
    UISprite [] usAchieve = new UISprite[3];
    UILabel [] ulAchieve = new UILabel[3];

	public GameObject goExp;
	TweenPosition tpExp;
	TweenAlpha taExp;
	public GameObject goAward;
	TweenPosition tpAward;
	TweenAlpha taAward;
	public GameObject goAttr;
	TweenPosition tpAttr;
	TweenAlpha taAttr;

    public GameObject goZhanJiang;

    public ItemStorage itemStorage;

    public UILabel uiMoney;
    public UILabel uiExp;
    public UILabel uiLevel;
    public UISlider uiSliderExp;

    public UILabel oldUILevel;
    public UILabel addUILevel;
    public UILabel[] oldUIAttr;
    public UILabel[] addUIAttr;

    /// <summary>
    /// Attribute count-up value that Update increases by one each frame, and the four stat gains it
    /// counts toward.
    /// </summary>
    int tempAddAttr;
    int[] addAttr = new int[4];

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;
    public UILabel txtLabel14;
    public UILabel txtLabel15;
    public UILabel txtLabel16;
    public UILabel txtLabel17;
    public UILabel txtLabel18;

    int oldLevel = 1;
    /// <summary>
    /// The last state a click was seen at. Click compares it with state to decide between repeating
    /// the current step and advancing.
    /// </summary>
    int tempState = -1;
    float tickCount;

    /// <summary>
    /// Zeroes the displayed counters so the experience effect in Update counts up from nothing.
    /// </summary>
    public void TweenInfo()
    {
        money = 0;
        exp = 0;
        cardExp = 0;
    }

    /// <summary>
    /// Ignores clicks less than one second apart. A click at a state not yet seen only records it
    /// and repeats that state's step; a second click at the same state advances it. Example: from
    /// state 1, one click shows the award again and the next one moves to state 2 and shows the
    /// attribute frame. At state 3 it always changes to the capital.
    /// </summary>
    public void Click()
    {
        

        float tmpCount = Time.realtimeSinceStartup;

        {
            if(tmpCount - tickCount < 1.0f) return;
        }       

        tickCount = tmpCount;

        if(tempState == state)
        {
            state ++;
        }
        else
            tempState = state;

        if(state == 1)
        {
            ShowAward();
        }

        if(state == 2)
        {
            ShowAttr();
        }

        if(state == 3)
        {
            GotoCaptial();
        }
    }

}
