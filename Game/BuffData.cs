/*
 * Table row for a buff, holding its name, icon, buff type and layer values.
 */
using UnityEngine;

public class BuffData : BaseData
{
    public string name;
    public int icon;
    public int bufftype;
    public int layer;
}
