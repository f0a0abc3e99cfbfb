/*
 * Base component for every combatant: it holds live stats, HP, timed buffs and passive
 * counter-skills. Stats are kept twice: dataTable holds the unmodified table row and personData a
 * live clone. Adding or removing an effect changes a running total in SubEffect, then DoEffect
 * rebuilds the affected stat from the table value, so repeated effects never compound. Start ticks
 * the buff list every half second, AddBuff applies stacking rules, and CreateBuffAttrs sums buff
 * attributes for the buff panel. After a hit, the passive skill methods pick one skill by weighted
 * chance and fire it through BulletBase.CreateBullet, limited by a configured cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SGPerson : SGObject
{
    /// <summary>
    /// Live stats that effects rewrite; the PERSONDATA setter fills it with a clone, so the table
    /// row itself is never changed.
    /// </summary>
    protected PersonData personData = new PersonData();
    /// <summary>
    /// Running totals for each effect type on this person; DoEffect reads them whenever it rebuilds
    /// a stat.
    /// </summary>
    private SubEffect subEffect = new SubEffect();
    [HideInInspector]
    public bool bIsInit;
    [HideInInspector]
    public bool bIsLocalInfo;
    public int excelid;
    /// <summary>
    /// Base values for every DoEffect rebuild; it must be assigned before any effect is applied.
    /// </summary>
    protected PersonData dataTable;
    /// <summary>
    /// Backing value for HP; it is refilled to hpmax whenever PERSONDATA is assigned.
    /// </summary>
    protected long nHP;
    protected bool godMode;
    protected List<Buff> buffs = new List<Buff>();
    public List<Buff> Buffs
    {
        get { return buffs; }
    }
    public List<int> lkkBuffs = new List<int>();
    /// <summary>
    /// Time.time of the last passive attack cast; together with the configured spacing it gates the
    /// next roll (lastPassivityDTime does the same for defense).
    /// </summary>
    public float lastPassivityATime = 0;
    public float lastPassivityDTime = 0;
    /// <summary>
    /// Candidate skills and their weights for the passive rolls; an empty list disables that kind
    /// of cast.
    /// </summary>
    public List<PassivitySkillInfo> passivityAttackSkill = new List<PassivitySkillInfo>();
    public List<PassivitySkillInfo> passivityDefenseSkill = new List<PassivitySkillInfo>();
    private int attackSkillUseTimes = 0;
    private int defenseSkillUseTimes = 0;
    /// <summary>
    /// Scratch list of buff indices to drop; BuffLogic reuses it and clears it on every tick.
    /// </summary>
    private List<int> rmList = new List<int>();
    public virtual PersonData PERSONDATA
    {
        get { return personData; }
        // Keeps the given row as the base, stores a clone as live stats, marks the person
        // initialized and refills HP to the new maximum; a row with hpmax 5000 sets HP to 5000
        // even if the person was hurt.
        set
        {
            personData = value.Clone();
            dataTable = value;
            bIsInit = true;
            nHP = personData.hpmax;
        }
    }

    public SubEffect SUBEFFECT
    {
        get { return subEffect; }
        // Replacing the object drops all running totals, but stats keep their last rebuilt values
        // until DoEffect runs again.
        set { subEffect = value; }
    }
    //角色可以变化的属性，在这边做逻辑操作
    public long HP
    {
        // Clamps to 0..hpmax before storing. With hpmax 1000, setting 1200 stores 1000 and setting
        // -50 stores 0. OnHpChange fires on every set, even when the value does not change.
        set
        {
            nHP = value;
            if (nHP > personData.hpmax)
            {
                nHP = personData.hpmax;
            }
            if (nHP <= 0)
            {
                nHP = 0;
            }
            if (OnHpChange != null)
            {
                OnHpChange();
            }
        }
        get
        {
            return nHP;
        }
    }
    /// <summary>
    /// Calls BuffSubEffect on a still-running type 1 buff, destroys the beAttack object of a type 2
    /// buff and each buff's visual effect, then empties the list; null entries are skipped.
    /// </summary>
    public void ClearBuff()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i] != null)
            {
                if (buffs[i].damagedata.buffactiontype == 1)
                {
                    if (buffs[i].Doing)
                    {
                        buffs[i].BuffSubEffect();
                    }
                }
                if (buffs[i].damagedata.buffactiontype == 2 && buffs[i].beAttack)
                {
                    Destroy(buffs[i].beAttack);
                }
                if (ArtEffectManage.Instance && buffs[i].buffEffectObj)
                {
                    ArtEffectManage.Instance.DestroyBuffEffectObj(buffs[i].buffEffectObj);
                }
            }
        }
        buffs.Clear();
    }
    public long HPMax
    {
        // Only the maximum changes here; current HP is not clamped until the HP setter next runs.
        set
        {
            personData.hpmax = value;
        }
        get
        {
            return personData.hpmax;
        }
    }
    public int ATK
    {
        set
        {
            personData.atk = value;
        }
        get
        {
            return personData.atk;
        }
    }
    public int PDEF
    {
        set
        {
            personData.pdef = value;
        }
        get
        {
            return personData.pdef;
        }
    }
    public int MDEF
    {
        set
        {
            personData.mdef = value;
        }
        get
        {
            return personData.mdef;
        }
    }
    public int PATKSUB
    {
        set
        {
            personData.patksub = value;
        }
        get
        {
            return personData.patksub;
        }
    }
    public int MATKSUB
    {
        set
        {
            personData.matksub = value;
        }
        get
        {
            return personData.matksub;
        }
    }
    public int RATEHIT
    {
        set
        {
            personData.ratehit = value;
        }
        get
        {
            return personData.ratehit;
        }
    }
    public int RATEDOG
    {
        set
        {
            personData.ratedog = value;
        }
        get
        {
            return personData.ratedog;
        }
    }
    public int LUCKRATE_A
    {
        set
        {
            personData.luckrate_a = value;
        }
        get
        {
            return personData.luckrate_a;
        }
    }

    public int LUCKRATE_S
    {
        set
        {
            personData.luckrate_s = value;
        }
        get
        {
            return personData.luckrate_s;
        }
    }
    public int LUCKVALUE
    {
        set
        {
            personData.luckvalue = value;
        }
        get
        {
            return personData.luckvalue;
        }
    }
    public int REALATKADD
    {
        set
        {
            personData.realatkadd = value;
        }
        get
        {
            return personData.realatkadd;
        }
    }

    public bool STN
    {
        set
        {
            personData.stn = value;
        }
        get
        {
            return personData.stn;
        }
    }
    public int DEEPEN
    {
        set
        {
            personData.damageDeepen = value;
        }
        get
        {
            return personData.damageDeepen;
        }
    }

    public int REDUCTION
    {
        set
        {
            personData.damageReduction = value;
        }
        get
        {
            return personData.damageReduction;
        }
    }
    public bool GODMODE
    {
        set
        {
            godMode = value;
        }
        get
        {
            return godMode;
        }
    }

    public int DAMAGEToPEnhance
    {
        set
        {
            personData.damageToPEnhance = value;
        }
        get
        {
            return personData.damageToPEnhance;
        }
    }
    public int DAMAGEFromPReduce
    {
        set
        {
            personData.damagefromPReduce = value;
        }
        get
        {
            return personData.damagefromPReduce;
        }
    }
    /// <summary>
    /// True once HP reaches 0, which the HP setter's clamp makes the lowest possible value.
    /// </summary>
    public bool Death
    {
        get
        {
            return HP <= 0;
        }
    }
    [HideInInspector]
    public System.Action OnHpChange;
    public abstract string Name { get; set; }
    public abstract int LEVEL { get; set; }

    /// <summary>
    /// A person that was given data before Start skips the table load. The buff tick begins after 1
    /// second and repeats every 0.5 seconds, so Buff.Logic runs twice a second.
    /// </summary>
    void Start()
    {
        if (!bIsInit)
        {
            StartCoroutine("Init");
        }
        //变量刷新开启
        InvokeRepeating("BuffLogic", 1, 0.5f);
    }

    /// <summary>
    /// Waits on VersionUpdater.Instance.FileMap before reading tables, then loads the row for
    /// excelid. If that row is missing, it falls back to the row for 10000 and logs the object
    /// name.
    /// </summary>
    IEnumerator Init()
    {
        yield return VersionUpdater.Instance.FileMap;

        name = gameObject.name;
        {
            PersonData tempData = DataTableManager.Instance.GetPersonDataByExcelID(excelid);
            if (tempData != null)
            {
                PERSONDATA = tempData;
            }
            else
            {
                tempData = DataTableManager.Instance.GetPersonDataByExcelID(10000);
                PERSONDATA = tempData;
                Debug.Log("Miss monster info" + gameObject.name);
            }
            // Stores the chosen row as the base again, the same value the PERSONDATA setter
            // already assigned.
            dataTable = tempData;
        }

    }
    /// <summary>
    /// Adds to the running total for eType and, unless bIsDo is false, rebuilds the matching stat
    /// at once; INVALID is ignored. With bIsDo false the total changes but the stat does not until
    /// a later DoEffect.
    /// </summary>
    public void PersonAddEffect(ENUM_EFFECTTYPE eType, float value, bool bIsDo = true)
    {
        if (eType == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            return;
        }
        // The value is rounded to a whole number before it joins the total. The added 0.0005
        // pushes exact halves up, because Mathf.RoundToInt would otherwise round them to the even
        // number: 2.5 becomes 3 rather than 2.
        float finalValue = SUBEFFECT.GetEffectValue(eType) + Mathf.RoundToInt(value + 0.0005f);
        SUBEFFECT.SetEffectValue(eType, finalValue);
        if (bIsDo)
        {
            DoEffect(eType);
        }
    }

    /// <summary>
    /// Mirror of PersonAddEffect: the same rounding applies and the value comes off the same total,
    /// so removing exactly what was added brings the rebuilt stat back to its previous value.
    /// </summary>
    public void PersonSubEffect(ENUM_EFFECTTYPE eType, float value, bool bIsDo = true)
    {
        if (eType == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            return;
        }
        float finalValue = SUBEFFECT.GetEffectValue(eType) - Mathf.RoundToInt(value + 0.0005f);
        SUBEFFECT.SetEffectValue(eType, finalValue);
        if (bIsDo)
        {
            DoEffect(eType);
        }
    }

    /// <summary>
    /// Adds the flat total first, then scales by the multiplier total in units of 1/10000 and
    /// truncates. Example: base 100, flat 20 and multiplier 500 give 120 * 10500 / 10000 = 126.
    /// </summary>
    float CalcValue(long baseValue, ENUM_EFFECTTYPE eTypeAdd, ENUM_EFFECTTYPE eTypeMul)
    {
        float returnValue = baseValue + SUBEFFECT.GetEffectValue(eTypeAdd);
        returnValue = returnValue * (10000 + SUBEFFECT.GetEffectValue(eTypeMul)) / 10000;
        return (int)returnValue;
    }
    /// <summary>
    /// Rebuilds one stat from its table value and the current totals, so the result never depends
    /// on earlier rebuilds. A flat type and its multiplier share a case because either one changes
    /// the same stat; types with no case change nothing here.
    /// </summary>
    void DoEffect(ENUM_EFFECTTYPE eType)
    {
        switch (eType)
        {
            case ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN:
            case ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1:

                // EFFECTTYPE_BEGIN acts as the flat max-HP slot, with HPMax_M_1 as its multiplier;
                // current HP is left unchanged.
                PERSONDATA.hpmax = (long)CalcValue(dataTable.hpmax, ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN, ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2:
            case ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3:
                PERSONDATA.atk = (int)CalcValue(dataTable.atk, ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2, ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4:
            case ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5:
                PERSONDATA.pdef = (int)CalcValue(dataTable.pdef, ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4, ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6:
            case ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7:
                PERSONDATA.mdef = (int)CalcValue(dataTable.mdef, ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6, ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PATKADD_A_8:
                // Stats with only a flat slot add their total straight to the table value, with no
                // multiplier.
                PERSONDATA.patkadd = dataTable.patkadd + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_PATKADD_A_8);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MATKADD_A_10:
                PERSONDATA.matkadd = dataTable.matkadd + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_MATKADD_A_10);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PATKSUB_A_12:
                PERSONDATA.patksub = dataTable.patksub + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_PATKSUB_A_12);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MATKSUB_A_14:
                PERSONDATA.matksub = dataTable.matksub + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_MATKSUB_A_14);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16:
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_M_17:
                PERSONDATA.ratehit = (int)CalcValue(dataTable.ratehit, ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16, ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_M_17);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18:
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_M_19:
                PERSONDATA.ratedog = (int)CalcValue(dataTable.ratedog, ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18, ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_M_19);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20:
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_M_21:
                PERSONDATA.luckrate_a = (int)CalcValue(dataTable.luckrate_a, ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20, ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_M_21);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKVALUE_A_22:
                PERSONDATA.luckvalue = dataTable.luckvalue + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_LUCKVALUE_A_22);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_REALATKADD_A_24:
                PERSONDATA.realatkadd = dataTable.realatkadd + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_REALATKADD_A_24);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_REALATKSUB_A_26:
                PERSONDATA.realatksub = dataTable.realatksub + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_REALATKSUB_A_26);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30:
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_D_31:
                PERSONDATA.luckrate_s = (int)CalcValue(dataTable.luckrate_s, ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30, ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_D_31);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752:
                PERSONDATA.damageDeepen = dataTable.damageDeepen + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753:
                PERSONDATA.damageReduction = dataTable.damageReduction + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754:
                PERSONDATA.damageToPEnhance = dataTable.damageToPEnhance + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754);
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755:
                PERSONDATA.damagefromPReduce = dataTable.damagefromPReduce + (int)SUBEFFECT.GetEffectValue(ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755);
                break;
        }
    }

    /// <summary>
    /// Builds a nation effect type as the hundreds for the nation plus an attribute index; nation 2
    /// and index 7 give 307.
    /// </summary>
    ENUM_EFFECTTYPE GetTypeByNation(int nation, int index)
    {
        int n = (nation + 1) * 100 + index;
        return (ENUM_EFFECTTYPE)n;
    }
    //小势力生命和进攻的加成（减法）  
    void SubNationAttr(ENUM_EFFECTTYPE eType)
    {
        if ((int)eType % 100 == 6 || (int)eType % 100 == 7)//生命或进攻
        {
            if ((int)eType / 100 > 0 && (int)eType / 100 < 6)
            {
                for (int nation = 0; nation < 6; nation++)
                {
                    ENUM_EFFECTTYPE nType = GetTypeByNation(nation, 7);//进攻
                    int nValue = (int)SUBEFFECT.GetEffectValue(nType);
                    int nPerNum = GetPersonNationNum(nation);
                    int subValue = nValue * nPerNum;
                    PERSONDATA.atk = PERSONDATA.atk * (10000 - subValue) / 10000;
                }
                for (int nation = 0; nation < 6; nation++)
                {
                    ENUM_EFFECTTYPE nType = GetTypeByNation(nation, 6);//进攻（加法）
                    int nValue = (int)SUBEFFECT.GetEffectValue(nType);
                    int nPerNum = GetPersonNationNum(nation);
                    int subValue = nValue * nPerNum;
                    personData.atk -= subValue;
                }
            }
        }
        else if ((int)eType % 100 == 8)//小势力生命
        {
            if ((int)eType / 100 > 0 && (int)eType / 100 < 6)
            {
                for (int nation = 0; nation < 6; nation++)
                {
                    ENUM_EFFECTTYPE nType = GetTypeByNation(nation, 8);//生命
                    int nValue = (int)SUBEFFECT.GetEffectValue(nType);
                    int nPerNum = GetPersonNationNum(nation);
                    int subValue = nValue * nPerNum;
                    personData.hpmax = personData.hpmax * (10000 - subValue) / 10000;
                }
            }
        }
    }
    //小势力生命和进攻的加成（加法）
    void AddNationAttr(ENUM_EFFECTTYPE eType)
    {
        if (IsNationAttr(eType) == 0)//生命
        {
            for (int nation = 0; nation < 6; nation++)
            {
                ENUM_EFFECTTYPE nType = GetTypeByNation(nation, 8);//生命
                int nValue = (int)SUBEFFECT.GetEffectValue(nType);
                int nPerNum = GetPersonNationNum(nation);
                int addValue = nValue * nPerNum;
                PERSONDATA.hpmax = PERSONDATA.hpmax * (10000 + addValue) / 10000;
            }
        }
        else if (IsNationAttr(eType) == 1)//进攻
        {
            for (int nation = 0; nation < 6; nation++)
            {
                ENUM_EFFECTTYPE nType = GetTypeByNation(nation, 6);//进攻（加法）
                int nValue = (int)SUBEFFECT.GetEffectValue(nType);
                int nPerNum = GetPersonNationNum(nation);
                int addValue = nValue * nPerNum;
                PERSONDATA.atk += addValue;
            }
            for (int nation = 0; nation < 6; nation++)
            {
                ENUM_EFFECTTYPE nType = GetTypeByNation(nation, 7);//进攻（乘法）
                int nValue = (int)SUBEFFECT.GetEffectValue(nType);
                int nPerNum = GetPersonNationNum(nation);
                int addValue = nValue * nPerNum;
                PERSONDATA.atk = PERSONDATA.atk * (10000 + addValue) / 10000;
            }
        }
    }
    //0:生命 1：进攻 -1：其他
    int IsNationAttr(ENUM_EFFECTTYPE eType)
    {
        if ((int)eType == 0 || eType == ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1 || ((int)eType % 100 == 8 && (int)eType / 100 > 0 && (int)eType / 100 < 6))
        {
            return 0;
        }
        else if (eType == ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2 || eType == ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3 || (((int)eType % 100 == 6 || (int)eType % 100 == 7) && ((int)eType / 100 > 0 && (int)eType / 100 < 6)))
        {
            return 1;
        }
        return -1;
    }
    //获取参战单位参与的小势力人数
    int GetPersonNationNum(int nation)
    {
        int num = 0;
        if (PERSONDATA.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_PLAYER || PERSONDATA.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_FRIEND)
        {
            for (int i = 6; i < 10; i++)
            {
                Card card = (Card)Player.Instance.EquipItems[i];
                if (card != null && card.nation == nation)
                {
                    num++;
                }
            }
        }
        else if (PERSONDATA.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_PK)
        {
            PlayerPK player = gameObject.GetComponent<PlayerPK>();
            if (player)
            {
                for (int i = 6; i < 10; i++)
                {
                    Card card = (Card)(player.EquipItems[i]);
                    if (card != null && card.nation == nation)
                    {
                        num++;
                    }
                }
            }
        }
        else
        {
            Debug.LogError("SGPerson: Miss ObjectType:" + PERSONDATA.name);
        }
        return num;
    }
    #region Buff
    /// <summary>
    /// Adds a buff under per-ID stacking rules. If either side has layer 1, the new buff replaces
    /// the existing one only when its level is equal or higher; a lower-level one is dropped and
    /// the old one stays. Otherwise up to layer copies stack, and a full stack loses its oldest
    /// copy. Example: layer 3 with three copies present removes the first one in the list and
    /// appends the new one, so three remain.
    /// </summary>
    public void AddBuff(Buff buff)
    {
        if (buff == null)
        {
            return;
        }
        // Find returns the first match, so in the single-layer case only that copy is replaced.
        Buff buff1 = buffs.Find(x => x.BuffID == buff.BuffID);//找是否已存在同ID的Buff
        if (buff1 != null)
        {
            if (buff1.buffData.layer == 1 || buff.buffData.layer == 1)//如果是单层Buffs
            {
                if (buff1.damagedata.bufflevel <= buff.damagedata.bufflevel)//比较BUFF等级，更新BUFF等级，
                {
                    // The old buff's visual and its own Remove run before it leaves the list.
                    ArtEffectManage.Instance.DestroyBuffEffectObj(buff1.buffEffectObj);
                    buff1.Remove();
                    buffs.Remove(buff1);
                }
                else
                {
                    Debug.Log("old bufflv > new bufflv" + buff1.damagedata.bufflevel + buff.damagedata.bufflevel);
                    return;
                }

            }
            else //多层Buff
            {
                int buffnum = 0;
                for (int i = 0; i < buffs.Count; i++)
                {
                    if (buffs[i].BuffID == buff.BuffID)
                    {
                        buffnum++;
                    }
                }
                // The first matching entry in list order is the oldest, since new buffs are always
                // appended.
                if (buffnum >= buff.buffData.layer)
                {
                    //Remove第一个Buff
                    for (int i = 0; i < buffs.Count; i++)
                    {
                        if (buffs[i].BuffID == buff.BuffID)
                        {
                            ArtEffectManage.Instance.DestroyBuffEffectObj(buffs[i].buffEffectObj);
                            buffs[i].Remove();
                            buffs.Remove(buffs[i]);
                            break;

                        }
                    }
                }
            }
        }
        // Only player and friend units refresh the buff panel.
        buffs.Add(buff);
        if (personData.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_FRIEND || personData.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_PLAYER)
        {
            RefreshBuffPanel();
        }
    }
    /// <summary>
    /// Ticks every buff, then drops the ones no longer Doing. Indices are collected first and
    /// removed from the highest down, so each removal leaves the lower indices valid: with [A, B,
    /// C] where A and C have finished, C at index 2 goes first, then A at index 0.
    /// </summary>
    public void BuffLogic()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            buffs[i].Logic();
            // If the list became empty during Logic, the loop stops instead of indexing into it.
            if (buffs.Count > 0)
            {
                if (buffs[i].Doing == false)
                {
                    rmList.Add(i);
                }
            }
            else
            {
                break;
            }
        }
        int index = 0;
        for (int i = rmList.Count - 1; i >= 0; i--)
        {
            index = rmList[i];
            buffs.RemoveAt(index);
        }
        // The panel is rebuilt only when a buff actually left the list, and only for player and
        // friend units.
        if (rmList.Count > 0)
        {
            if (personData.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_FRIEND || personData.type == REAL_OBJECT_TYPE.REAL_OBJECT_TYPE_PLAYER)
            {
                RefreshBuffPanel();
            }
        }
        rmList.Clear();
    }

    //为了显示BUFF栏
    public void RefreshBuffPanel()
    {
        if (!PlayerBuffPanel.Instance)
        {
            return;
        }
        AttrData[] pbpLeftDatas = Player.Instance.PPTL.buffAtrr;
        int pbpLineType = Player.Instance.PPTL.pbpLineType;
        CreateBuffAttrs(out pbpLeftDatas);
        PlayerBuffPanel.Instance.ShowInit(pbpLeftDatas, pbpLineType);
    }


    /// <summary>
    /// Debug dump: logs each buff's first five attribute types with their max values, then every
    /// effect type from 0 to 774 that has a nonzero total.
    /// </summary>
    public void ListBuffs()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            Buff buff = buffs[i];
            ENUM_EFFECTTYPE type0 = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr0;
            long value0 = buff.damagedata.baseAttrMaxVal0;
            ENUM_EFFECTTYPE type1 = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr1;
            long value1 = buff.damagedata.baseAttrMaxVal1;
            ENUM_EFFECTTYPE type2 = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr2;
            long value2 = buff.damagedata.baseAttrMaxVal2;
            ENUM_EFFECTTYPE type3 = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr3;
            long value3 = buff.damagedata.baseAttrMaxVal3;
            ENUM_EFFECTTYPE type4 = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr4;
            long value4 = buff.damagedata.baseAttrMaxVal4;
            Debug.Log("BuffID:" + buff.damagedata.id + "Type0:" + type0 + "Value0" + value0 + "Type1:" + type1 + "Value0" + value1 + "Type2:" + type2 + "Value0" + value2 + "Type3:" + type3 + "Value0" + value3 + "Type4:" + type4 + "Value0" + value4);
        }
        for (int i = 0; i < 775; i++)
        {
            if (SUBEFFECT.GetEffectValue((ENUM_EFFECTTYPE)(i)) != 0)
            {
                Debug.Log("SubEffectID:" + (ENUM_EFFECTTYPE)i + " Value:" + SUBEFFECT.GetEffectValue((ENUM_EFFECTTYPE)i));

            }
        }
    }
    /// <summary>
    /// Effect types the buff panel reports, in display order; CheckBuffEffectType filters by this
    /// list and CreateBuffAttrs sorts by it.
    /// </summary>
    int[] baseTypes = new int[] 
    { 
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752,
        (int)ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753,
    };
    //获取各种属性的所有作用值
    public void CreateBuffAttrs(out AttrData[] buffDatas)//小于0的属性表示没有用到
    {
        List<AttrData> tempList = new List<AttrData>();
        if (buffs.Count <= 0)
        {
            buffDatas = new AttrData[1];
            buffDatas[0] = new AttrData();
            buffDatas[0].type = ENUM_EFFECTTYPE.EFFECTTYPE_INVALID;
            return;
        }
        for (int i = 0; i < buffs.Count; i++)
        {
            AddBuffEffect(buffs[i], ref tempList);
        }
        Dictionary<ENUM_EFFECTTYPE, AttrData> datas = new Dictionary<ENUM_EFFECTTYPE, AttrData>();
        for (int i = 0; i < tempList.Count; i++)
        {
            AttrData newData = tempList[i];
            if (newData == null)
            {
                continue;
            }
            AttrData oldData;
            if (datas.TryGetValue(newData.type, out oldData))
            {
                // The first entry for each type is a fresh AttrData, so these additions change
                // only the sum and never the item in tempList.
                oldData.value += newData.value;
            }
            else
            {
                oldData = new AttrData();
                oldData.type = newData.type;
                oldData.value = newData.value;
                datas[oldData.type] = oldData;
            }
        }
        if (datas.Count <= 0)
        {
            buffDatas = new AttrData[1];
            buffDatas[0] = new AttrData();
            buffDatas[0].type = ENUM_EFFECTTYPE.EFFECTTYPE_INVALID;
            return;
        }
        buffDatas = new AttrData[datas.Count];
        int typeIndex = 0;
        // Walks baseTypes once with a shared index, so each output slot takes the next type found
        // in the dictionary. Every key came through CheckBuffEffectType, so every slot gets
        // filled.
        for (int i = 0; i < buffDatas.Length; i++)
        {
            for (; typeIndex < baseTypes.Length; typeIndex++)
            {
                AttrData temp;
                if (datas.TryGetValue((ENUM_EFFECTTYPE)baseTypes[typeIndex], out temp))
                {
                    buffDatas[i] = temp;
                    typeIndex++;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds one AttrData for each of the buff's six attribute slots whose type passes
    /// CheckBuffEffectType, using that slot's max value.
    /// </summary>
    void AddBuffEffect(Buff buff, ref List<AttrData> tempList)
    {
        if (CheckBuffEffectType(buff.damagedata.baseAttr0))
        {
            AttrData temp = new AttrData();
            temp.type = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr0;
            temp.value = buff.damagedata.baseAttrMaxVal0;
            tempList.Add(temp);
        }
        if (CheckBuffEffectType(buff.damagedata.baseAttr1))
        {
            AttrData temp = new AttrData();
            temp.type = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr1;
            temp.value = buff.damagedata.baseAttrMaxVal1;
            tempList.Add(temp);
        }
        if (CheckBuffEffectType(buff.damagedata.baseAttr2))
        {
            AttrData temp = new AttrData();
            temp.type = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr2;
            temp.value = buff.damagedata.baseAttrMaxVal2;
            tempList.Add(temp);
        }
        if (CheckBuffEffectType(buff.damagedata.baseAttr3))
        {
            AttrData temp = new AttrData();
            temp.type = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr3;
            temp.value = buff.damagedata.baseAttrMaxVal3;
            tempList.Add(temp);
        }
        if (CheckBuffEffectType(buff.damagedata.baseAttr4))
        {
            AttrData temp = new AttrData();
            temp.type = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr4;
            temp.value = buff.damagedata.baseAttrMaxVal4;
            tempList.Add(temp);
        }
        if (CheckBuffEffectType(buff.damagedata.baseAttr5))
        {
            AttrData temp = new AttrData();
            temp.type = (ENUM_EFFECTTYPE)buff.damagedata.baseAttr5;
            temp.value = buff.damagedata.baseAttrMaxVal5;
            tempList.Add(temp);
        }
    }
    /// <summary>
    /// Linear search of baseTypes; negative values return false before the search.
    /// </summary>
    bool CheckBuffEffectType(int type)
    {
        if (type < 0)
        {
            return false;
        }
        for (int i = 0; i < baseTypes.Length; i++)
        {
            if (type == baseTypes[i])
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    //在被击中后施法
    public void UsePassivityAttackSkill(GameObject attack)
    {
        // Example: with a spacing of 2 seconds and the last cast at 10 seconds, calls are ignored
        // until Time.time reaches 12.
        if ((lastPassivityATime + GameConfigManager.gameConfig.passivityASkillSpaceTime) > Time.time)
        {
            return;
        }
        if (passivityAttackSkill.Count <= 0)
        {
            return;
        }
        if (attackSkillUseTimes > 3)
        {
            attackSkillUseTimes = 0;
        }
        if (attackSkillUseTimes > 0)
        {
            attackSkillUseTimes++;
            return;
        }
        attackSkillUseTimes++;
        int probabilityTotal = 0;
        for (int i = 0; i < passivityAttackSkill.Count; i++)
        {
            probabilityTotal += passivityAttackSkill[i].probability;
        }
        for (int i = 0; i < attackSkillUseTimes; i++)
        {
            // The roll range is the larger of 10000 and the weight total, so weights act as
            // chances out of 10000 and a roll past the summed weights casts nothing. Example: with
            // weights 2000 and 3000, a roll of 1500 picks the first, 4000 picks the second (span
            // 2000 to 4999), and 7000 picks neither.
            int rollRange = ((probabilityTotal) > (10000) ? (probabilityTotal) : (10000));    //设定为参与产生技能的概率总和的值
            int skillID = -1;
            int skillLevel = 0;
            int spanStart = 0; //这个技能在轮迭中的最后一次是的值
            // With int arguments Random.Range excludes the upper bound, so rolls run from 0 to
            // rollRange - 1.
            int random = UnityEngine.Random.Range(0, rollRange);
            for (int j = 0; j < passivityAttackSkill.Count; j++)
            {
                // Each skill owns the half-open span from the sum of the earlier weights up to
                // that sum plus its own weight.
                if (random >= spanStart && random < (spanStart + passivityAttackSkill[j].probability))
                {
                    skillID = passivityAttackSkill[j].id;
                    skillLevel = passivityAttackSkill[j].level;
                    break;
                }
                spanStart += passivityAttackSkill[j].probability;
            }
            if (skillID == -1)
            {
                continue;
            }
            // The skill row and its level row together build the SkillInfo that the bullet is
            // created from.
            SkillData skillData = DataTableManager.Instance.GetSkillDataByID(skillID);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(skillID, skillLevel);
            SkillInfo info = new SkillInfo(skillData, skillUnitData, 0);
            lastPassivityATime = Time.time;
            BulletBase.CreateBullet(info, attack);
            break;
        }
        attackSkillUseTimes = 0;
    }
    //在被击中后施法
    public void UsePassivityDefenseSkill(GameObject attack)
    {
        if ((lastPassivityDTime + GameConfigManager.gameConfig.passivityDSkillSpaceTime) > Time.time)
        {
            return;
        }
        if (passivityDefenseSkill.Count <= 0)
        {
            return;
        }
        if (defenseSkillUseTimes > 3)
        {
            defenseSkillUseTimes = 0;
        }
        if (defenseSkillUseTimes > 0)
        {
            defenseSkillUseTimes++;
            return;
        }
        defenseSkillUseTimes++;
        int probabilityTotal = 0;
        for (int i = 0; i < passivityDefenseSkill.Count; i++)
        {
            probabilityTotal += passivityDefenseSkill[i].probability;
        }
        for (int i = 0; i < defenseSkillUseTimes; i++)
        {
            // When the defense weights add up to more than 10000, the range grows to their total,
            // so with non-negative weights some skill is always picked.
            int rollRange = ((probabilityTotal) > (10000) ? (probabilityTotal) : (10000));    //设定为参与产生技能的概率总和的值
            int skillID = -1;
            int skillLevel = 0;
            int spanStart = 0; //这个技能在轮迭中的最后一次是的值
            int random = UnityEngine.Random.Range(0, rollRange);
            for (int j = 0; j < passivityDefenseSkill.Count; j++)
            {
                if (random >= spanStart && random < (spanStart + passivityDefenseSkill[j].probability))
                {
                    skillID = passivityDefenseSkill[j].id;
                    skillLevel = passivityDefenseSkill[j].level;
                    break;
                }
                spanStart += passivityDefenseSkill[j].probability;
            }
            if (skillID == -1)
            {
                continue;
            }
            SkillData skillData = DataTableManager.Instance.GetSkillDataByID(skillID);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(skillID, skillLevel);
            SkillInfo info = new SkillInfo(skillData, skillUnitData, 0);
            lastPassivityDTime = Time.time;
            BulletBase.CreateBullet(info, attack);
            break;
        }
        defenseSkillUseTimes = 0;
    }
}
