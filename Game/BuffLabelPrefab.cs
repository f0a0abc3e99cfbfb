/*
 * Turns one attribute effect into a coloured label line: the effect's tooltip row gives the prefix
 * text, and the effect type decides whether the value is shown raw or divided by 100 with a
 * percent sign. NGUI colour tags mark negative values dark red with a minus sign and all others
 * green with a plus sign.
 */
using UnityEngine;

public class BuffLabelPrefab : MonoBehaviour {

    public UILabel buffText;
   
    /// <summary>
    /// If the effect type has no tooltip row, the label is left unchanged.
    /// </summary>
    public void Init(AttrData aData)
    {
        EffectTootipsData etd = DataTableManager.Instance.GetEffectTootipsDataByID((int)aData.type);
        if (etd!=null)
        {
            bool isAdd;
            // Only the four "_M_" types (1, 3, 5 and 7) return false; every other type, listed or
            // not, returns true.
            GetBuffInfo(aData.type, out isAdd);

            //有效果标记的属性，数据要除以100，显示成百分比
            if (isAdd)
            {
                //负数显示红色+ 百分号
                if ( (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16)
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18)
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20) 
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30)
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752)
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753)
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754)
                    || (aData.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755))
                {
                    // The negative value is negated, so the sign comes only from the "-" text; for
                    // example -300 shows "-  3%".
                    if (aData.value < 0)
                    { 
                        //暗红色
                        //负数显示红色- 百分号
                        buffText.text = "[DC4E4E]" + DataTableManager.Instance.GetTxtDataByID(etd.prefixid) + "  -  " + (-aData.value/100).ToString();
                        buffText.text += "%";
                    }
                    else if (aData.value >= 0)
                    {
                        //绿色
                        buffText.text = "[4DDF58]" + DataTableManager.Instance.GetTxtDataByID(etd.prefixid) + "  +  " + (aData.value/100).ToString();
                        buffText.text += "%";
                    }

                }
                else
                {
                    // Other true-branch types show the raw value; for example 40 shows "+  40".
                    if (aData.value < 0)
                    {
                        //负数显示红色-
                        buffText.text = "[DC4E4E]" + DataTableManager.Instance.GetTxtDataByID(etd.prefixid) + "  -  " + (-aData.value).ToString();
                    }
                    else if (aData.value >= 0)
                    {
                        buffText.text = "[4DDF58]" + DataTableManager.Instance.GetTxtDataByID(etd.prefixid) + "  +  " + aData.value.ToString();
                    }
                }
            }
            else
            {
                //负数显示红色- 百分号
                if (aData.value < 0)
                {
                    //暗红色
                    //负数显示红色- 百分号
                    buffText.text = "[DC4E4E]" + DataTableManager.Instance.GetTxtDataByID(etd.prefixid) + "  -  " + (-aData.value / 100).ToString();
                    buffText.text += "%";
                }
                else if (aData.value >= 0)
                {
                    //绿色
                    buffText.text = "[4DDF58]" + DataTableManager.Instance.GetTxtDataByID(etd.prefixid) + "  +  " + (aData.value/100).ToString();
                    buffText.text += "%";
                }                            
            }
        }
    }
    //获得buff的数据结合
    public void GetBuffInfo(ENUM_EFFECTTYPE type,out bool addEffect)
    {        
        switch (type)
        {
            case ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1:
                addEffect = false;//hp减少
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3:
                addEffect = false;//攻击力减少
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5:
                addEffect = false;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7:
                addEffect = false;//法术
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20:
                addEffect = true;
                break;     
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755:
                addEffect = true;
                break;
            default:
                addEffect = true;
                break;
        }
    }
	
}
