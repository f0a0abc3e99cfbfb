/*
 * One line in the attribute popup. It draws either an attribute change or an activation notice
 * into three labels, using NGUI color tags. Each Init method fills ultype, ulProperty and level
 * from DataTableManager texts and then calls TsReset. TsReset rewinds the scale tween and raises a
 * flag, and the next Update plays the tween forward. As a result, every fill makes the line pop in
 * again one frame after its text is set.
 */
using UnityEngine;

public class AttrLabelPrefab : MonoBehaviour {
	
	public UILabel ulProperty;
	public UILabel ultype;
	public UILabel level;
	public TweenScale ts;
	/// <summary>
	/// Raised by TsReset and cleared by Update after a single PlayForward, so each fill plays the
	/// tween once.
	/// </summary>
	bool resetScale = false;

    void Update()
    {
        if (resetScale)
        {
            ts.PlayForward();
            resetScale = false;
        }
    }

	public void Init(AttrData aData)
	{
		// Looks up the tooltip row by the effect type's integer value. If no row exists, the
		// labels keep their old text and no animation plays.
		EffectTootipsData eData = DataTableManager.Instance.GetEffectTootipsDataByID((int)aData.type);
        if (eData != null)
        {
            // These four effect types are printed as percentages with one decimal place; every
            // other type is printed with plain ToString. For example, a value of -2.5 here gives a
            // "-" in ulProperty and "2.5%" in level.
            if (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16 ||
                aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18 ||
                aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20 ||
                aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30)
            {
                // The sign goes into ulProperty and only the magnitude goes into level. Negative
                // and non-negative values each get their own color tag, and a value of zero takes
                // the positive branch.
                if (aData.value < 0)
                {
                    ultype.text = "[F20014]" + DataTableManager.Instance.GetTxtDataByID(eData.prefixid);
                    ulProperty.text = "[F20014]  -  ";
                    level.text = "[F20014]" + string.Format("{0:N1}", -aData.value);
                    level.text += "%";
                }
                else
                {
                    ultype.text = "[B5FF1D]" + DataTableManager.Instance.GetTxtDataByID(eData.prefixid);
                    ulProperty.text = "[B5FF1D]  +  ";
                    level.text = "[B5FF1D]" + string.Format("{0:N1}", aData.value);
                    level.text += "%";
                }
            }
            else
            {
                if (aData.value < 0)
                {
                    ultype.text = "[F20014]" + DataTableManager.Instance.GetTxtDataByID(eData.prefixid);
                    ulProperty.text = "[F20014]  -  ";
                    level.text = "[F20014]" + (-aData.value).ToString();
                }
                else
                {
                    ultype.text = "[B5FF1D]" + DataTableManager.Instance.GetTxtDataByID(eData.prefixid);
                    ulProperty.text = "[B5FF1D]  +  ";
                    level.text = "[B5FF1D]" + aData.value.ToString();
                }
            }
            TsReset();
        }
	}

    public void InitItem(int star) //激活3星装备
    {
        // The star is clamped: anything below 3 becomes 3, and anything above minEquipStar becomes
        // minEquipStar. For example, 1 becomes 3.
        if (star < 3)
        {
            star = 3;
        }

        if (star > GameConfigManager.gameConfig.minEquipStar)
        {
            star = GameConfigManager.gameConfig.minEquipStar;
        }

        EquipAppendData ead = DataTableManager.Instance.GetEquipAppendDataByID(star);
        ultype.text = "[FF6400]" + DataTableManager.Instance.GetTxtDataByID(80623) + "：";
        level.text = "            [FF6400]" + DataTableManager.Instance.GetTxtDataByID(80894);
        // The text is chosen from the looked-up row's id through GetStringByStar, not from star
        // directly.
        ulProperty.text = "          [FF6400]" + GetStringByStar(ead.id);
        TsReset();
    }

    public void InitItem1(int intensifyLevel) //锻造激活
    {
        // Three ranges. From 10 up to (but not including) minIntensifyLv, the level is rounded
        // down to a multiple of ten, so 27 looks up row 20. Below 10, the labels are blanked. At
        // or above the cap, the cap's own row is used. If a lookup returns null, the old text
        // stays but the line still animates.
        if (intensifyLevel >= 10 && intensifyLevel < GameConfigManager.gameConfig.minIntensifyLv)
        {
            int appendLevel = intensifyLevel / 10 * 10;
            IntensifyAppendData iad = DataTableManager.Instance.GetIntensifyAppendDataByID(appendLevel);
            if (iad != null)
            {
                ulProperty.text = "          [FF6400]【" + iad.id.ToString() + "】";
                ultype.text = "[FF6400]" + DataTableManager.Instance.GetTxtDataByID(80625) + "：";

                level.text = "            [FF6400]" + DataTableManager.Instance.GetTxtDataByID(80894);
            }
        }
        else if (intensifyLevel < 10)
        {
            ulProperty.text = " ";
            ultype.text = string.Empty;
            level.text = string.Empty;
        }
        else if (intensifyLevel >= GameConfigManager.gameConfig.minIntensifyLv)
        {
            IntensifyAppendData iad = DataTableManager.Instance.GetIntensifyAppendDataByID(GameConfigManager.gameConfig.minIntensifyLv);
            if (iad != null)
            {
                ulProperty.text = "          [FF6400]【" + iad.id.ToString() + "】";
                ultype.text = "[FF6400]" + DataTableManager.Instance.GetTxtDataByID(80625) + "：";
                level.text = "            [FF6400]" + DataTableManager.Instance.GetTxtDataByID(80894);
            }

        }
        TsReset();
    }
    public void InitItem2(int refineLevel)  //精炼激活
    {

        // Scans ids 2 through minRefineLv and keeps the highest existing id that is not above
        // refineLevel. For example, refineLevel 5 with rows 2, 4 and 6 picks row 4.
        if (refineLevel >= 2 && refineLevel < GameConfigManager.gameConfig.minRefineLv)
        {
            RefineAppendData rad = null;
            for (int i = 2; i <= GameConfigManager.gameConfig.minRefineLv; i++)
            {
                RefineAppendData rad1 = DataTableManager.Instance.GetRefineAppendDataByID(i);
                if (refineLevel >= i && rad1 != null)
                {
                    rad = rad1;

                }
            }
            if (rad != null)
            {
                ulProperty.text = "          [FF6400]【" + rad.id.ToString() + "】";
                ultype.text = "[FF6400]" + DataTableManager.Instance.GetTxtDataByID(80626) + "：";
                level.text = "            [FF6400]" + DataTableManager.Instance.GetTxtDataByID(80894);
            }
        }
        else if (refineLevel < 2)
        {
            // Below 2, nothing is active. ulProperty gets a single space while the other two
            // labels are emptied.
            ulProperty.text = " ";
            ultype.text = string.Empty;
            level.text = string.Empty;
        }
        else if (refineLevel >= GameConfigManager.gameConfig.minRefineLv)
        {
            ulProperty.text = "          [FF6400]【235】";
            ultype.text = "[FF6400]" + DataTableManager.Instance.GetTxtDataByID(80626) + "：";
            level.text = "            [FF6400]" + DataTableManager.Instance.GetTxtDataByID(80894);
        }
        TsReset();
    }

    public void InitItem3(BaseItem item)//基础突破
    {
        // InitItem3 through InitItem6 share one layout: a level number in brackets taken from
        // item.itemSaveInfo, a caption text, and a fixed trailing text. The item must be non-null.
        ulProperty.text = "          [EAFF13]【" + item.itemSaveInfo.baseLevel.ToString() + "】";
        ultype.text = "[EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80630) + "：";
        level.text = "          [EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80895);
        TsReset();
    }


    public void InitItem4(BaseItem item)//进阶突破
    {
        ulProperty.text = "          [EAFF13]【" + item.itemSaveInfo.advLevel.ToString() + "】";
        ultype.text = "[EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80834) + "：";
        level.text = "           [EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80895);
        TsReset();
    }

    public void InitItem5(BaseItem item)//魂卡进阶
    {
        ulProperty.text = "        [EAFF13]【" + item.itemSaveInfo.cardAdvLevel.ToString() + "】";
        ultype.text = "[EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80896) + "：";
        level.text = "          [EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80898);
        TsReset();
    }
    public void InitItem6(BaseItem item)//魂卡技能
    {
        ulProperty.text = "        [EAFF13]【" + item.itemSaveInfo.cardSkillLevel.ToString() + "】";
        ultype.text = "[EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80897) + "：";
        level.text = "          [EAFF13]" + DataTableManager.Instance.GetTxtDataByID(80895);
        TsReset();
    }
    /// <summary>
    /// type picks the format text: 0, 1 and 2 each use a different one, and 0 and 2 share a color
    /// tag. The suit's name text fills the format argument. Any other type does nothing. A missing
    /// suit logs an error and skips TsReset, so that line does not animate.
    /// </summary>
    public void InitCard(int patrId,int type)//激建羁绊
    {
        if (type == 0)
        {
            SuitData sd  = DataTableManager.Instance.GetSuitDataByID(patrId);
            if (sd != null)
            {
                ulProperty.text = "[00FF00]" + string.Format(DataTableManager.Instance.GetTxtDataByID(80899), DataTableManager.Instance.GetTxtDataByID(sd.name));
                
                ultype.text = string.Empty;
                level.text = string.Empty;
                TsReset();
            }
            else
            {
                Debug.LogError("羁绊信息为空 id:" + patrId);
            }
        }
        else if (type == 1)
        {
            SuitData sd = DataTableManager.Instance.GetSuitDataByID(patrId);
            if (sd != null)
            {
                ulProperty.text = "[FF0000]" + string.Format(DataTableManager.Instance.GetTxtDataByID(80900), DataTableManager.Instance.GetTxtDataByID(sd.name));
                
                ultype.text = string.Empty;
                level.text = string.Empty;
                TsReset();
            }
            else
            {
                Debug.LogError("羁绊信息为空 id:" + patrId);
            }
        }
        else if (type == 2)
        {
            SuitData sd = DataTableManager.Instance.GetSuitDataByID(patrId);
            if (sd != null)
            {
                ulProperty.text = "[00FF00]" + string.Format(DataTableManager.Instance.GetTxtDataByID(80901),DataTableManager.Instance.GetTxtDataByID(sd.name));
                
                ultype.text = string.Empty;
                level.text = string.Empty;
                TsReset();
            }
            else
            {
                Debug.LogError("羁绊信息为空 id" + patrId);
            }
        }
    }

    string GetStringByStar(int star)
    {
        // Stars 3 through 8 map to consecutive text ids, and any other value falls through to the
        // default text.
        switch (star)
        { 
            case 3:return DataTableManager.Instance.GetTxtDataByID(80902);
            case 4: return DataTableManager.Instance.GetTxtDataByID(80903);
            case 5: return DataTableManager.Instance.GetTxtDataByID(80904);
            case 6: return DataTableManager.Instance.GetTxtDataByID(80905);
            case 7: return DataTableManager.Instance.GetTxtDataByID(80906);
            case 8: return DataTableManager.Instance.GetTxtDataByID(80907);
            default: return DataTableManager.Instance.GetTxtDataByID(80908);
        }
    }

    /// <summary>
    /// Pairs the rewind with the flag that Update consumes, so the forward play always starts from
    /// the reset scale.
    /// </summary>
    void TsReset()
    {
        ts.ResetToBeginning();
        resetScale = true;
    }
}
