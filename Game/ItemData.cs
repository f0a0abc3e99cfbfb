/*
 * Row of the item table: display fields, stack size, value and sell price, suit ID, four base and
 * four advance attribute triples (type, value, add ratio), and a god attribute id. The constructor
 * fills -1 sentinels that Item checks; for example, godAttr -1 makes Item.Init skip the god
 * attribute. Copy and Clone duplicate a row.
 */
using UnityEngine;
///<summary>
//物品表数据结构
///</summary>
public class ItemData : BaseItemDate
{
    public int          description;     //物品描述
    public string       shape;
    /// <summary>
    /// 一个格子能放最大数量
    /// </summary>
    public int          num;
    public int          quality;
    /// <summary>
    /// 物品价值
    /// </summary>
    public int          value;
    /// <summary>
    /// 出售价格  -1 不可出售
    /// </summary>
    public int          sell;
    //套装ID
    public int          suitID;

    //等级属性1类型+ 属性1(+加成比) 
    public int baseAttr0;
    /// <summary>
    /// Item.Init reads each triple into one AttrData: the int becomes the ENUM_EFFECTTYPE, and the
    /// two floats become value and valueAdd.
    /// </summary>
    public float baseAttrVal0;
    public float baseAttrAdd0;
    //等级属性2类型+ 属性2(+加成比) 
    public int  baseAttr1;
    public float baseAttrVal1;
    public float baseAttrAdd1;
    //等级属性3类型+ 属性3(+加成比) 
    public int baseAttr2;
    public float baseAttrVal2;
    public float baseAttrAdd2;
    //等级属性4类型+ 属性4(+加成比)  不用
    public int baseAttr3;
    public float baseAttrVal3;
    public float baseAttrAdd3;

    //进阶属性1类型+ 属性1(+加成比) 
    public int advAttr0;
    public float advAttrVal0;
    public float advAttrAdd0;
    //进阶属性2类型+ 属性2(+加成比) 
    public int advAttr1;
    public float advAttrVal1;
    public float advAttrAdd1;
    //进阶属性3类型+ 属性3(+加成比) 
    public int advAttr2;
    public float advAttrVal2;
    public float advAttrAdd2;
    //进阶属性4类型+ 属性4(+加成比)  不用
    public int advAttr3;
    public float advAttrVal3;
    public float advAttrAdd3;

	public int godAttr; //神器属性id

    #region 构造函数

    public ItemData()
    {
        // Defaults describe an empty row: id 0, a stack of 1, and -1 for quality, star, value,
        // suit and every attribute column. A star of -1 fails both the god and the star-upgrade
        // checks in Item.Init.
        id = 0;
        itemType = ITEMTYPE.SPECIALITEMBEGIN;
        icon = 0;
        shape = "null";
        name = 0;
        description = 0;
        num = 1;
        quality = -1;
        star = -1;
        value = -1;
        suitID = -1;
        baseAttr0=-1;
        baseAttrVal0=-1;
        baseAttrAdd0 = -1;
        baseAttr1 = -1;
        baseAttrVal1=-1;
        baseAttrAdd1 =  -1;
        baseAttr2 = -1;
        baseAttrVal2 = -1;
        baseAttrAdd2 = -1;
        baseAttr3 = -1;
        baseAttrVal3 =-1;
        baseAttrAdd3 = -1;
        advAttr0=-1;
        advAttrVal0 = -1;
        advAttrAdd0 =  -1;
        advAttr1 =  -1;
        advAttrVal1 = -1;
        advAttrAdd1 = -1;
        advAttr2 =-1;
        advAttrVal2 =-1;
        advAttrAdd2 =-1;
        advAttr3=-1;
        advAttrVal3 = -1;
        advAttrAdd3 =  -1;
        godAttr = -1;
    }

    /// <summary>
    /// clone时用到
    /// </summary>
    public void Copy(ItemData data)
    {
        // Copies each field one by one, including the base-class id, itemType, icon, name and
        // star.
        id = data.id;
        itemType = data.itemType;
        icon = data.icon;
        shape = data.shape;
        name = data.name;
        description = data.description;
        num = data.num;
        quality = data.quality;
        star = data.star;
        value = data.value;
        sell = data.sell;
        suitID = data.suitID;
        baseAttr0 = data.baseAttr0;
        baseAttrVal0 = data.baseAttrVal0;
        baseAttrAdd0 = data.baseAttrAdd0;
        baseAttr1 = data.baseAttr1;
        baseAttrVal1 = data.baseAttrVal1;
        baseAttrAdd1 = data.baseAttrAdd1;
        baseAttr2 = data.baseAttr2;
        baseAttrVal2 = data.baseAttrVal2;
        baseAttrAdd2 = data.baseAttrAdd2;
        baseAttr3 = data.baseAttr3;
        baseAttrVal3 = data.baseAttrVal3;
        baseAttrAdd3 = data.baseAttrAdd3;
        advAttr0 = data.advAttr0;
        advAttrVal0 = data.advAttrVal0;
        advAttrAdd0 = data.advAttrAdd0;
        advAttr1 = data.advAttr1;
        advAttrVal1 = data.advAttrVal1;
        advAttrAdd1 = data.advAttrAdd1;
        advAttr2 = data.advAttr2;
        advAttrVal2 = data.advAttrVal2;
        advAttrAdd2 = data.advAttrAdd2;
        advAttr3 = data.advAttr3;
        advAttrVal3 = data.advAttrVal3;
        advAttrAdd3 = data.advAttrAdd3;
        godAttr = data.godAttr;
    }
    public object Clone()
    {
        // MemberwiseClone makes a shallow copy. The only reference field declared here is shape, a
        // string, which is immutable.
        return this.MemberwiseClone();
    }
    #endregion
}
