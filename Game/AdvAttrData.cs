/// <summary>
/// 突破效果属性数据
/// 对应表adventure_attributedefine.bytes
/// </summary>
using UnityEngine;

public class AdvAttrData : BaseData {
    // 图标名称 
    public int icon;

    // 属性名称 
    public int name;

    // 属性类型 
    public int effect;

    // 属性数值 
    public float value;

    // 属性描述 
    public int describe;
}
