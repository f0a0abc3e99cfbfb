/*
 * Table row for a bullet, holding its name and an integer type.
 */
using UnityEngine;

public class BulletData : BaseData
{
    public string bulletname;
    public int type;
}
