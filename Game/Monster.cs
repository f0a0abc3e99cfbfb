/*
 * A monster person that is set up through its PersonData setter. The setter keeps a clone as
 * working data, rebuilds the skill list from the clone's five skill slots, and keeps the passed-in
 * object as the table record. It also marks the person initialised and sets HP to the maximum.
 * Name returns the name1 override when there is one; otherwise it looks up the text ID in name.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 基本怪物信息
/// </summary>
public class Monster : SGPerson
{
    #region 技能信息

    private List<SkillInfo> skillInfos = new List<SkillInfo>();
    public List<SkillInfo> SkillInfos
    {
        get
        {
            return skillInfos;
        }
    }

    #endregion


    #region 基本信息

    public override string Name
    {
        get
        {
            // Any name1 other than the empty string is returned as is.
            if (PERSONDATA.name1 != string.Empty)
                return PERSONDATA.name1;
            return DataTableManager.Instance.GetTxtDataByID(PERSONDATA.name);
        }

        set
        {
            PERSONDATA.name1 = value;
        }
    }

    public override int LEVEL
    {
        get
        {
            return PERSONDATA.level;
        }
        set
        {
            PERSONDATA.level = value;
        }
    }

    public override PersonData PERSONDATA
    {
        get
        {
            return personData;
        }
        set
        {
            // This assignment must come before InitSkillInfo, which reads personData.
            personData = value.Clone();

            // Clearing first stops repeated assignments from stacking skills left over from
            // earlier data.
            skillInfos.Clear();
            InitSkillInfo();

            dataTable = value;
            bIsInit = true;
            nHP = personData.hpmax;
        }
    }
    #endregion

    /// <summary>
    /// Each slot whose ID is above zero adds one SkillInfo, built from its skill row and from the
    /// unit row for that slot's level. The list keeps slot order and holds zero to five entries;
    /// for example, skill0=0 and skill1=12 gives one entry from slot 1. The list is not cleared
    /// here, so a direct call appends to it.
    /// </summary>
    public void InitSkillInfo()
    {
        if (personData.skill0 > 0)
        {
            SkillData skilltable = DataTableManager.Instance.GetSkillDataByID(personData.skill0);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(personData.skill0, personData.skilllevel0);
            SkillInfo skillInfo = new SkillInfo(skilltable, skillUnitData, 0);
            skillInfos.Add(skillInfo);
        }
        if (personData.skill1 > 0)
        {
            SkillData skilltable = DataTableManager.Instance.GetSkillDataByID(personData.skill1);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(personData.skill1, personData.skilllevel1);
            SkillInfo skillInfo = new SkillInfo(skilltable, skillUnitData, 0);
            skillInfos.Add(skillInfo);
        }
        if (personData.skill2 > 0)
        {
            SkillData skilltable = DataTableManager.Instance.GetSkillDataByID(personData.skill2);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(personData.skill2, personData.skilllevel2);
            SkillInfo skillInfo = new SkillInfo(skilltable, skillUnitData, 0);
            skillInfos.Add(skillInfo);
        }
        if (personData.skill3 > 0)
        {
            SkillData skilltable = DataTableManager.Instance.GetSkillDataByID(personData.skill3);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(personData.skill3, personData.skilllevel3);
            SkillInfo skillInfo = new SkillInfo(skilltable, skillUnitData, 0);
            skillInfos.Add(skillInfo);
        }
        if (personData.skill4 > 0)
        {
            SkillData skilltable = DataTableManager.Instance.GetSkillDataByID(personData.skill4);
            SkillUnitData skillUnitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(personData.skill4, personData.skilllevel4);
            SkillInfo skillInfo = new SkillInfo(skilltable, skillUnitData, 0);
            skillInfos.Add(skillInfo);
        }
    }

    /// <summary>
    /// Returns the object that was passed to the PERSONDATA setter, not the working clone.
    /// </summary>
    public PersonData GetDataTable()
    {
        return dataTable;
    }
}
