/*
 * Plain record for one skill: display text and icon ids, animator trigger and state names,
 * priority and type codes, and twenty subskill id slots that default to 0.
 */
using UnityEngine;
using JsonFx.Json;

public class SkillData : BaseData
{
    /// <summary>
    /// Setting id to -1 here means an instance whose id was never filled in holds -1 rather than
    /// the int default of 0.
    /// </summary>
    public SkillData()
    {
        this.id = -1;
    }

    public string name;
    public string description;
    public int textID = 0;
    public int icon = 0;

    public string animatortrigger;
    public string animatorstate;
    public int prioritylevel = 0;
    public int specialeeffectid = 0;
    public int skilltype = 0;
    public int beattacktype = 0;

    public int subskill0id = 0;
    public int subskill1id = 0;
    public int subskill2id = 0;
    public int subskill3id = 0;
    public int subskill4id = 0;
    public int subskill5id = 0;
    public int subskill6id = 0;
    public int subskill7id = 0;
    public int subskill8id = 0;
    public int subskill9id = 0;
    public int subskill10id = 0;
    public int subskill11id = 0;
    public int subskill12id = 0;
    public int subskill13id = 0;
    public int subskill14id = 0;
    public int subskill15id = 0;
    public int subskill16id = 0;
    public int subskill17id = 0;
    public int subskill18id = 0;
    public int subskill19id = 0;
}
