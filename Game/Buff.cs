/*
 * Tracks one timed buff on an SGPerson. FirstAddEffect starts the clock, spawns the effect prefab
 * under the target and, for buffactiontype 1, applies up to six attribute changes. Logic is polled
 * and calls Remove once bufftime seconds have passed, which reverts those changes. FirstAddEffect
 * must run before Logic, since startTime is only set there.
 */
using UnityEngine;

//持续一段时间的 Buff：buffactiontype 1 在持续期间改变目标属性
public class Buff
{
    public int BuffID;
    public DamageData damagedata;
    public BuffData buffData;
    public long damageState;
    public BUFFUSEDTYPE damageUsedType;
    public BUFFSOURCETYPE sourceType;
    public int sourceId;
    public bool Doing;
    public GameObject beAttack;
    public GameObject buffEffectObj;

    SGPerson target;
    SkillEffect effect;
    float startTime;
    bool effectAdded;

    public Buff(GameObject attacker, GameObject bullet, SGPerson source, SGPerson target, DamageData damagedata, BuffData buffData, BeAttack_Type beAttackType, SkillEffect effect)
    {
        this.target = target;
        this.damagedata = damagedata;
        this.buffData = buffData;
        this.effect = effect;
        BuffID = damagedata.buffid;
    }

    //加入目标后调用：开始计时、挂特效、加属性
    public void FirstAddEffect()
    {
        Doing = true;
        startTime = Time.time;
        if (effect != null && effect.effectPrefab != null && target != null)
        {
            buffEffectObj = (GameObject)Object.Instantiate(effect.effectPrefab);
            buffEffectObj.transform.parent = target.transform;
            buffEffectObj.transform.localPosition = effect.offset;
            buffEffectObj.transform.localEulerAngles = effect.rotation;
            buffEffectObj.transform.localScale = effect.scale;
        }
        if (damagedata.buffactiontype == 1)
        {
            ChangeEffect(true);
        }
    }

    //撤销属性改变
    public void BuffSubEffect()
    {
        ChangeEffect(false);
    }

    //每次 BuffLogic 调用，到时间后结束
    public void Logic()
    {
        // Doing is false after Remove, so later polls do nothing. For example, with bufftime 5 and
        // startTime 10, the buff ends on the first poll at Time.time 15 or later.
        if (Doing && Time.time - startTime >= damagedata.bufftime)
        {
            Remove();
        }
    }

    public void Remove()
    {
        if (Doing && damagedata.buffactiontype == 1)
        {
            BuffSubEffect();
        }
        Doing = false;
    }

    void ChangeEffect(bool add)
    {
        // effectAdded makes the apply and the revert each happen once. A second add, or a subtract
        // before any add, returns here, so attributes are never doubled or over-removed.
        if (target == null || effectAdded == add)
        {
            return;
        }
        effectAdded = add;
        int[] types = { damagedata.baseAttr0, damagedata.baseAttr1, damagedata.baseAttr2, damagedata.baseAttr3, damagedata.baseAttr4, damagedata.baseAttr5 };
        long[] values = { damagedata.baseAttrMaxVal0, damagedata.baseAttrMaxVal1, damagedata.baseAttrMaxVal2, damagedata.baseAttrMaxVal3, damagedata.baseAttrMaxVal4, damagedata.baseAttrMaxVal5 };
        for (int i = 0; i < types.Length; i++)
        {
            // A negative type marks an unused slot among the six type/value pairs.
            if (types[i] < 0)
            {
                continue;
            }
            if (add)
            {
                target.PersonAddEffect((ENUM_EFFECTTYPE)types[i], values[i]);
            }
            else
            {
                target.PersonSubEffect((ENUM_EFFECTTYPE)types[i], values[i]);
            }
        }
    }
}
