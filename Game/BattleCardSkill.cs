/*
 * Drives one card's skill button in battle. Init reads the card's table row to set the skill ID,
 * skill level, number of energy slots and card-effect bonuses, and callers then feed energy
 * through OnAttackAnger, AddAnger and SubAnger. Energy is kept in engerPoint, where every 12
 * points fill one slider, and the skill can be cast once all skillPoint sliders are full. UseSkill
 * spends the full bar through the UseCardSkill callback and picks the super skill when a matching
 * card is equipped in panel positions 6 to 9. Seal blocks casting for a timed span, and SubEffect
 * values add start, periodic and on-hit energy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleCardSkill : MonoBehaviour
{
	// 龙器觉醒额外加成的技能等级
	[HideInInspector]
	public int godWeaponAdv = 0;

	public UISprite card;
	public UISprite cardSprite;
	public GameObject sealIcon;
	
	[HideInInspector]
	public int index = -1;
	[HideInInspector]
	public int skillID = -1;
	[HideInInspector]
	public int skillLevel = -1;
	
	/// <summary>
	/// Number of energy slots this card uses, taken from the card table in Init; it must not exceed
	/// the five entries of skillSlider.
	/// </summary>
	private int skillPoint = 5;
	/// <summary>
	/// Current energy. Every 12 points make one full slot, and AddAnger caps the total at
	/// skillPoint * 12.
	/// </summary>
	private int engerPoint = 0;
    /// <summary>
    /// Count of slots already shown as full, so a slot's fill effect plays only on the step that
    /// fills it.
    /// </summary>
    private int curSliderNum = 0;
    public GameObject[] skillSlider = new GameObject[5];
    public UISpriteAnimation[] sliderEffect = new UISpriteAnimation[5];
	
	private ItemSaveInfo cardInfo;
	public ItemSaveInfo CardInfo
	{
		get 
		{
			return cardInfo;
		}
	}
	private GodWeaponSaveInfo godWeaponSaveInfo;
	public GodWeaponSaveInfo godWeaponInfo
	{
		get
		{
			return godWeaponSaveInfo;
		}
	}

	public bool showskillhead = true;

    public UISprite powUTween;
    public UISprite powDTween;

    /// <summary>
    /// Card frame sprites indexed by star level minus one, so star must lie in 1 to 7; stars 1 and
    /// 2 share a frame.
    /// </summary>
    private string[] cardSpriteName = {"Battle_NewCard_Bai", "Battle_NewCard_Bai", "Battle_NewCard_LV", "Battle_NewCard_Lan", "Battle_NewCard_Zi", "Battle_NewCard_Cheng", "Battle_NewCard_Hong"};

    public bool pointDirection = true;

	/// <summary>
	/// When the card with this ID is equipped, UseSkill and ShowSkillHead use superSkillID instead
	/// of skillID.
	/// </summary>
	private int superSkillCardID = 0;
    private int superSkillID = 0;

	/// <summary>
	/// Returns false when an input is null, the card has no table row, or a reflected skill column
	/// is missing.
	/// </summary>
	public bool Init(PlayerSaveInfo playerSaveInfo, ItemSaveInfo info, bool canUse, bool direction = true)
	{
		if (playerSaveInfo == null || info == null){
		    return false;	
		}
        this.myPlayerSaveInfo = playerSaveInfo;
        canUseSkill = canUse;
        this.gameObject.SetActive(true);

        // With direction false, the first four slots of both arrays are reversed in place so
        // energy fills from the other end. Slot 4 keeps its place, and every such call swaps the
        // arrays again.
        if (direction == false)
        {
            GameObject gotemp = this.skillSlider[0];
            this.skillSlider[0] = this.skillSlider[3];
            this.skillSlider[3] = gotemp;

            gotemp = this.skillSlider[1];
            this.skillSlider[1] = this.skillSlider[2];
            this.skillSlider[2] = gotemp;

            UISpriteAnimation gotempamin = this.sliderEffect[0];
            this.sliderEffect[0] = this.sliderEffect[3];
            this.sliderEffect[3] = gotempamin;

            gotempamin = this.sliderEffect[1];
            this.sliderEffect[1] = this.sliderEffect[2];
            this.sliderEffect[2] = gotempamin;
        }

		if (effect != null) {
            effect.SetActive(false);
        }
		
		engerPoint = 0;

		CardData cardData = DataTableManager.Instance.GetCardDataByID(info.id);
		if (cardData != null){
			superSkillCardID = cardData.superskillcardid;
            superSkillID = cardData.superskillid;

			godweaponData gwd = DataTableManager.Instance.GetgodweaponDataByID(cardData.godweaponID);
			if(gwd != null)
			{
				int[] ids = new int[]{gwd.giftskillValue0, gwd.giftskillValue1, gwd.giftskillValue2, 
					gwd.giftskillValue3, gwd.giftskillValue4, gwd.giftskillValue5};
				// The first active bag entry for this card's weapon sets godWeaponAdv to the gift
				// value at its star level, so starLevel must lie in 0 to 5.
				for(int i= 0; i < playerSaveInfo.godweaponBag.Count; i++)
				{
					if(playerSaveInfo.godweaponBag[i].id == gwd.id && 
					   playerSaveInfo.godweaponBag[i].activeState == 1)
					{
						int index = playerSaveInfo.godweaponBag[i].starLevel;
						godWeaponAdv = ids[index];
						break;
					}
				}
			}

			cardInfo = info;
            // Skill and level columns are read by name through reflection, and their values go
            // through ToString before conversion, so any numeric column type works.
            System.Reflection.FieldInfo field = cardData.GetType().GetField("skill0");		
			if (field == null)
				return false;
						
			string valueStr = field.GetValue(cardData).ToString();
			skillID = Convert.ToInt32(valueStr);
			int curLevel = info.cardAdvLevel;
			skillLevel = 1;
            // Advance level N reads column skilllevel(N-1); for example, cardAdvLevel 3 reads
            // skilllevel2. Level 0 keeps skill level 1.
            if (curLevel > 0)
            {
				string skillStr = "skilllevel" + (curLevel - 1).ToString();
                field = cardData.GetType().GetField(skillStr);	
				if (field == null)
					return false;								
                valueStr = field.GetValue(cardData).ToString();
                skillLevel = Convert.ToInt32(valueStr);
				
				// Columns gift0 up to gift(N-1) are summed per effect type. The loop stops at the
				// first missing column and skips gifts that have no data or are not card effects,
				// and each value is rounded before it is added.
				cardEffect.ClearEffect();
                for (int j = 0; j < curLevel; j++)
                {
                    string giftStr = "gift" + j.ToString();
					field = cardData.GetType().GetField(giftStr);	
					if (field == null)
						break;								
					valueStr = field.GetValue(cardData).ToString();
                    int giftID = Convert.ToInt32(valueStr);

					AdvAttrData adData = DataTableManager.Instance.GetAdvAttrDataTable(giftID);	
					if (adData == null) continue;
                    if (!SubEffect.IsCardEffect((ENUM_EFFECTTYPE)adData.effect)) continue;

					float effectValue = cardEffect.GetEffectValue((ENUM_EFFECTTYPE)adData.effect) + Mathf.Round(adData.value);
					cardEffect.SetEffectValue((ENUM_EFFECTTYPE)adData.effect, effectValue);
                }
            }
			UISlider tempSlider = null;
            // Only the first skillPoint sliders are shown and emptied; the rest, up to five, are
            // hidden.
            skillPoint = cardData.skillpoint;
            for (int i = 0; i < skillPoint; i++)
            {
                skillSlider[i].SetActive(true);
                tempSlider = skillSlider[i].GetComponent<UISlider>();
                if (tempSlider)
                {
                    tempSlider.value = 0;
                }
            }
			curSliderNum = 0;
			
            for (int i = skillPoint; i < 5; i++)
                skillSlider[i].SetActive(false);
            IconData iconData = DataTableManager.Instance.GetIconDataByID(cardData.icon);	
            StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, card, iconData.name, false, false, false));
            cardSprite.spriteName = cardSpriteName[cardData.star - 1];

			// Start energy from effect 704 may already fill slots, so the fill loop and the
			// full-bar effect run once here; for example, 30 points fill two slots.
			CheckEffect704();

			for (int i = 0; i < ((engerPoint / 12)); i++)
            {
                tempSlider = skillSlider[i].GetComponent<UISlider>();
                tempSlider.value = 1f;
                if (this.curSliderNum <= i)
                {
                    if (this.sliderEffect[i])
                        sliderEffect[i].Play();
                    curSliderNum++;
                }
            }
            if ((engerPoint / 12) == skillPoint)
            {
                if (effect)
                    effect.SetActive(true);
            }

			if (isSeal)
                sealIcon.SetActive(true);
            else
                sealIcon.SetActive(false);

			// Started by name, so the periodic energy check runs one frame later.
			StartCoroutine("CheckEffect705");
			return true;
		}
        return false;
	}
	
	/// <summary>
	/// The check first runs one second in and then every half second, so the seal ends up to half a
	/// second after sTime has passed.
	/// </summary>
	public void Seal(float sTime)
    {
        sealTime = sTime;
        beginTime = Time.time;
        isSeal = true;
        sealIcon.SetActive(true);
        InvokeRepeating("SealTime", 1, 0.5f);
    }
    private void SealTime()
    {
        if (Time.time - beginTime > sealTime)
        {
            isSeal = false;
            sealIcon.SetActive(false);
            CancelInvoke("SealTime");
        }
    }
    public void CancelSeal()
    {
        sealTime = 0;
        isSeal = false;
        sealIcon.SetActive(false);
        CancelInvoke("SealTime");
    }
	
    bool canUseSkill = false;
    /// <summary>
    /// Player input path; calling UseSkill directly skips the canUseSkill gate.
    /// </summary>
    public void ClickUseSkill()
    {
        if (canUseSkill == false)
            return;
        UseSkill();
    }
    /// <summary>
    /// Casts only with a full bar, unless the GM no-cooldown flag is set, and never while sealed.
    /// Energy is spent only if the callback exists and returns true, so a rejected cast keeps the
    /// full bar.
    /// </summary>
    public void UseSkill()
    {
        if (engerPoint < skillPoint * 12 && !Player.Instance.gmSkillNoCD)
            return;
        if (isSeal)
            return;

        if (HaveMyFitCard())
        {
            if (UseCardSkill == null || !UseCardSkill(superSkillID, skillLevel, godWeaponAdv))
                return; 
        }
        else
        {
            if (UseCardSkill == null || !UseCardSkill(skillID, skillLevel, godWeaponAdv))
                return;
        }
        engerPoint = 0;

        UISlider tempSlider = null;
        for (int i = 0; i < skillPoint; i++)
        {
            tempSlider = skillSlider[i].GetComponent<UISlider>();
            tempSlider.value = 0f;
        }
        this.curSliderNum = 0;
        if (effect)
            effect.SetActive(false);

		if (showskillhead)
			ShowSkillHead();
		
		// 新手向导
		if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardSkill && GuidePanel.Instance != null)
        {
            // Casting during the card-skill guide step closes the guide, moves it to its end step
            // and sends the new step to the server.
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.Hide();
            Player.Instance.NewPlayerGuide = GuideStep.Step_CardSkillEnd;

            Messages.NewPlayerGuideMsg msg = new Messages.NewPlayerGuideMsg();
			msg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
        }
    }

	/// <summary>
	/// Otherwise shows the super or normal skill head panel for this card, reusing a live super
	/// panel instance when one exists.
	/// </summary>
	private void ShowSkillHead()
	{
		// 内部战斗关卡里不显示
        if (Application.loadedLevelName == "Scene_PK"
			|| Application.loadedLevelName == "Scene_FriendPK"
			|| Application.loadedLevelName == "Scene_3V3")
        {
            return;
        }
		// 掠夺关卡中不显示
		if (Application.loadedLevelName == "Scene_Siege")
		{
			if (SiegeManager.instance != null && SiegeManager.instance.siegeType == SiegeType.robbery)
			   return;
		}
		
		if (HaveMyFitCard())
		{
			if (SuperCardSkillHeadPanel.instance != null)
			{
				SuperCardSkillHeadPanel.instance.CardInfoSuper = cardInfo;
				SuperCardSkillHeadPanel.instance.Show();
			}
			else
	        	ShowPanel.Inst.ShowSuperCardSkillHeadPanel(cardInfo);
		}
		else
		{
			ShowPanel.Inst.ShowCardSkillHeadPanel(cardInfo);
		}
	}

    /// <summary>
    /// Resets energy and any seal, but leaves the slider values as they are.
    /// </summary>
    public void FailClear()
    {
        if (effect)
            effect.SetActive(false);
        engerPoint = 0;
        isSeal = false;
        sealIcon.SetActive(false);
        beginTime = 0;
        sealTime = 0;
        CancelInvoke("SealTime");
    }

    /// <summary>
    /// Energy from attacks passes through the card-effect modifiers first; direct AddAnger calls do
    /// not.
    /// </summary>
    public void OnAttackAnger(int point)
    {
        if (this.gameObject.activeSelf == false)
            return;
        int addPoint = ReviseAngerEffectAdd(point);
        AddAnger(addPoint);
    }
    /// <summary>
    /// Ignored once the bar is full. For example, with skillPoint 3, energy 20 plus 10 gives 30,
    /// which fills slots 0 and 1. If curSliderNum was 1, only slot 1 plays its effect and the up
    /// tween, and slot 2 is set empty.
    /// </summary>
    public void AddAnger(int point)
    {
        if (this.gameObject.activeSelf == false)
            return;
        int maxEnergeSinglePoint = 12;
		if (engerPoint < (skillPoint * maxEnergeSinglePoint))
		{
			engerPoint += point;
			if (engerPoint > (skillPoint * maxEnergeSinglePoint))
				engerPoint = (skillPoint * maxEnergeSinglePoint);

			UISlider tempSlider = null;
            bool powIncrease = false;
            for (int i = 0; i < ((engerPoint / maxEnergeSinglePoint)); i++)
            {
                tempSlider = skillSlider[i].GetComponent<UISlider>();
                tempSlider.value = 1f;
                if (curSliderNum <= i)
                {
                    if (sliderEffect[i])
                        sliderEffect[i].Play();
                    curSliderNum++;
                    powIncrease = true;
                }
            }


            if (powIncrease && powUTween)
            {
                TweenPosition tPos = powUTween.GetComponent<TweenPosition>();
                TweenAlpha tAlpha = powUTween.GetComponent<TweenAlpha>();
                if (tPos != null)
                {
                    tPos.ResetToBeginning();
                    tPos.PlayForward();
                }
                if (tAlpha != null)
                {
                    tAlpha.ResetToBeginning();
                    tAlpha.PlayForward();
                }

            }

            // When the bar becomes full, the ready effect shows, and during the card-skill guide
            // step the guide points at this button.
            if ((engerPoint / maxEnergeSinglePoint) == skillPoint)
            {
                if (effect)
                    effect.SetActive(true);

                // 新手向导
                if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardSkill && GuidePanel.Instance != null)
                {
                    GuidePanel.Instance.ResetGuideGO();
                    GuidePanel.Instance.SetGuideGO(this.gameObject, new Vector3(-0, 50, 0), DataTableManager.Instance.GetTxtDataByID(1553), new Vector3(-150, 50, 0));
                    GuidePanel.Instance.ShowGuide(true);
                }
            }

			// Slots from the full count upward are cleared, including a partly filled one, so
			// sliders show whole slots only.
			for (int i = engerPoint / maxEnergeSinglePoint; i < skillPoint; i++)
			{
				tempSlider = skillSlider[i].GetComponent<UISlider>();
				tempSlider.value = 0f;
			}
		}
    }

    /*专为boss需求增加的函数，actor减少怒气*/
    public void SubAnger(int point)
    {
        if (this.gameObject.activeSelf == false)
            return;
        int maxEnergeSinglePoint = 12;

        // The ready effect is hidden before subtracting, since a full bar can only drop here.
        if ((engerPoint / maxEnergeSinglePoint) == skillPoint)
        {
            if (effect && effect.activeSelf)
                effect.SetActive(false);
        }

        if(engerPoint >= 0)
        {
            UISlider tempSlider = null;
            bool powDecrease = false;
            // The slot effect plays and curSliderNum drops when the slot at index curSliderNum - 1
            // is no longer full after the loss. The test uses the energy before it is subtracted.
            for (int i = 0; i < ((engerPoint / maxEnergeSinglePoint)); i++)
            {
                tempSlider = skillSlider[i].GetComponent<UISlider>();
                tempSlider.value = 1f;
                if (curSliderNum == i + 1 && (engerPoint - point) / maxEnergeSinglePoint <= i)
                {
                    if (sliderEffect[i])
                        sliderEffect[i].Play();
                    curSliderNum--;
                    powDecrease = true;
                }
            }

            // Energy is clamped at zero, and slots from the new full count upward are cleared
            // below.
            engerPoint -= point;
            if (engerPoint < 0)
                engerPoint = 0;


            if (powDecrease && powDTween)
            {
                powDTween.alpha = 1f;
                TweenPosition tPos = powDTween.GetComponent<TweenPosition>();
                TweenAlpha tAlpha = powDTween.GetComponent<TweenAlpha>();
                if (tPos != null)
                {
                    tPos.ResetToBeginning();
                    tPos.PlayForward();
                }
                if (tAlpha != null)
                {
                    tAlpha.ResetToBeginning();
                    tAlpha.PlayForward();
                }
            }

			for (int i = engerPoint / maxEnergeSinglePoint; i < skillPoint; i++)
			{
				tempSlider = skillSlider[i].GetComponent<UISlider>();
				tempSlider.value = 0f;
			}
        }
    }

	// 对怒气值add影响的的卡牌特效
	private int ReviseAngerEffectAdd(int point)
	{
		// A flat bonus of at least 1 is added first, then effect 701 adds a share in units of
		// 1/10000, with the fraction truncated. For example, point 10 with bonus 2 and 701 at 5000
		// gives 12 + 6 = 18.
		float effectValue = cardEffect.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_CARD_BEGIN);
		if (effectValue >= 1)
		{
			point += (int)effectValue;
		}

		effectValue = cardEffect.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_CARD_ANGER_M_701);
		point += (int)(point * effectValue / 10000.0f);
		return point;
	}
    private void OnBeAttackAnger()
    {
    }

	// 系统加怒气卡牌特效
	private void CheckEffect704()
	{
		// Effect 704 sets the start energy rather than adding to it, and only when its value is at
		// least 1.
		float effectValue = cardEffect.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_CARD_ANGER_BEGIN_A_704);
		if (effectValue >= 1)
		{
			engerPoint = (int)effectValue;
		}
	}

	// 每5秒加怒气卡牌特效
	IEnumerator CheckEffect705()
	{
		// Yielding a bool waits one frame before effect 705 is read.
		yield return this.gameObject.activeSelf;
		float effectValue = cardEffect.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_CARD_ANGER_AUTO_A_705);
		if (effectValue >= 1)
		{
            // The first grant comes after five seconds and then every five seconds. InvokeEnger705
            // rereads the value each time, and AddAnger ignores it while the button is inactive or
            // the bar is full.
            InvokeRepeating("InvokeEnger705", 5, 5);
		}
	}

    private void InvokeEnger705()
    {
        float effectValue = cardEffect.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_CARD_ANGER_AUTO_A_705);
        if (effectValue >= 1)
        {
            AddAnger((int)effectValue);
        }
    }
	
    /// <summary>
    /// Checks only the energy; unlike UseSkill, it ignores the seal and the GM flag.
    /// </summary>
    public bool CanUse()
    {
        if (engerPoint < (skillPoint * 12))
            return false;
        else 
            return true;
    }

	public bool HaveMyFitCard()
	{
		// Equipment panel positions 6 to 9 are checked for the card whose ID is superSkillCardID.
		for (int i = 0; i < 4; ++i)
		{
			ItemSaveInfo equipInfo = GetEquipSaveInfoByPos(6 + i);
			if (equipInfo != null && equipInfo.id == superSkillCardID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Linear search that skips unplaced items with a negative panelPos and returns the first
	/// match, or null.
	/// </summary>
	public ItemSaveInfo GetEquipSaveInfoByPos(int pos)
    {
        ItemSaveInfo info=null;
        for (int i = 0; i < myPlayerSaveInfo.equipItems.Count; i++)
        {
            info = myPlayerSaveInfo.equipItems[i];
            if (info.panelPos < 0)
                continue;
            if (info.panelPos == pos)
            {
                return info;
            }
        }
        return null;
    }

    public GameObject effect;

    /// <summary>
    /// Cast callback given the skill ID, skill level and godWeaponAdv. It returns whether the skill
    /// was cast, and only then is energy spent.
    /// </summary>
    public Func<int,int,int, bool> UseCardSkill;

    private PlayerSaveInfo myPlayerSaveInfo;

	[HideInInspector]
    public bool isSeal = false;
    /// <summary>
    /// Time.time when the seal began, and its length in seconds, both read by SealTime.
    /// </summary>
    private float beginTime = 0;
    private float sealTime = 0;

    /// <summary>
    /// Holds per-effect-type totals built from the card's gifts in Init and read by the energy
    /// effects.
    /// </summary>
    private SubEffect cardEffect = new SubEffect();
}
