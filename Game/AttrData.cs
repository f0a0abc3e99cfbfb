/*
 * Carries one attribute value, its added amount and its effect type, and tells whether that type
 * is shown as a percentage. The static IsPercent answers the same question for a raw integer type
 * id.
 */
using UnityEngine;

public class AttrData
{
    /// <summary>
    /// Both amounts start at zero, and this class never combines them; how value and valueAdd are
    /// used is up to callers.
    /// </summary>
    public float value = 0;
    public float valueAdd = 0;
    public ENUM_EFFECTTYPE type = ENUM_EFFECTTYPE.EFFECTTYPE_INVALID;

    /**
	 * 当前百分之类的属性
	 */
    public bool IsPercent()
    {
        // A type left at the default EFFECTTYPE_INVALID is not in this list, so it counts as
        // non-percent.
        if (type == ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKVALUE_A_22 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_MONSTER_ADD_M_760 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_MONSTER_SUB_M_761 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_ONBEHIT_ADD_M_762 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_ONBEHIT_SUB_M_763 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_OF_STATA_ADD_M_765 ||
            type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_OF_STATA_SUB_M_767 ||
			type == ENUM_EFFECTTYPE.EFFECTTYPE_DEF_PAM_M_769 ||
			type == ENUM_EFFECTTYPE.EFFECTTYPE_ADD_ATK_M_770 ||
			type == ENUM_EFFECTTYPE.EFFECTTYPE_ADD_PDEF_M_771)
        {
            return true;
        }
        return false;
    }

    
	/**
	 * 当前百分之类的属性
	 */
	public static bool IsPercent(int type)
    {
        // The 22 numbers here repeat the numeric suffixes of the 22 enum members tested in the
        // instance method, so a new percent type has to be added to both lists.
        if (type == 1 ||
            type == 3 ||
            type == 5 ||
            type == 7 ||
            type == 16 ||
            type == 18 ||
            type == 20 ||
            type == 22 ||
            type == 30 ||
            type == 752 ||
            type == 753 ||
            type == 754 ||
            type == 755 ||
            type == 760 ||
            type == 761 ||
            type == 762 ||
            type == 763 ||
            type == 765 ||
            type == 767 ||
			type == 769 ||
			type == 770 ||
			type == 771)
        {
            return true;
        }
        return false;
    }
	
}
