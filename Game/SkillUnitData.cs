/*
 * Plain numeric record for one skill unit: cost, timing, bullet and damage pairs 0 to 4, plus
 * fields whose initializers give non-zero defaults, such as cooldown 1 and distance 2.
 */
using UnityEngine;
using JsonFx.Json;

public class SkillUnitData : BaseData
{
    public int studyMoney;
    public int consume;
    public int begintime;
    public int cardskillspeed;
    public int cardskilltime;
    public int bulletid;
    public int bulletid0;
    public int damage0;
    public int bulletid1;
    public int damage1;
    public int bulletid2;
    public int damage2;
    public int bulletid3;
    public int damage3;
    public int bulletid4;
    public int damage4;

    public int studyLevel = 1;
    public int cooldown = 1;
    public float attackdistance = 2;
    public int cardskillaniid = -1;
    public int cardskillweapontype = -1;
}
