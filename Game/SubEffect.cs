/// <summary>
/// Stores one float per ENUM_EFFECTTYPE in an array sized by EFFECTTYPE_NUM. Reads and writes with
/// an out-of-range type are ignored, and such a read returns 0. ClearEffect zeroes every slot, and
/// IsCardEffect tests the inclusive CARD_MIN to CARD_MAX range.
/// </summary>
public class SubEffect
{
    private float[] EffectArray = new float[(int)ENUM_EFFECTTYPE.EFFECTTYPE_NUM];

    public SubEffect()
    {
    }

    /**
     * 获取属性类型为eType的属性数值
     */
    public float GetEffectValue(ENUM_EFFECTTYPE eType)
    {
        if ((int)eType >= 0 && (int)eType < (int)ENUM_EFFECTTYPE.EFFECTTYPE_NUM)
        {
            return EffectArray[(int)eType];
        }
        return 0;
    }

    /**
     * 设置属性类型为eType的属性数值
     */
    public void SetEffectValue(ENUM_EFFECTTYPE eType, float value)
    {
        if ((int)eType >= 0 && (int)eType < (int)ENUM_EFFECTTYPE.EFFECTTYPE_NUM)
        {
            EffectArray[(int)eType] = value;
        }
    }

    /**
     * 清除当前效果
     */
    public void ClearEffect()
    {
        for (int i = 0; i < (int)ENUM_EFFECTTYPE.EFFECTTYPE_NUM; i++)
        {
            EffectArray[i] = 0;
        }
    }

    public static bool IsCardEffect(ENUM_EFFECTTYPE type)
    {
        if (type >= ENUM_EFFECTTYPE.EFFECTTYPE_CARD_MIN && type <= ENUM_EFFECTTYPE.EFFECTTYPE_CARD_MAX)
        {
            return true;
        }

        return false;
    }
}
