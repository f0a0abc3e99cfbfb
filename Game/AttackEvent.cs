/*
 * Turns an animation hit frame into a bullet: Awake takes the EnemyAIBase from this object or, if
 * there is none, from its parent, and HitEnemy spawns that AI's BirthDamageSkillInfo through
 * BulletBase.CreateBullet with the AI's object as owner.
 */
using UnityEngine;

/// <summary>
/// 动作帧上挂的攻击事件,提到最顶层去计算。
/// </summary>
public class AttackEvent : MonoBehaviour
{
    EnemyAIBase enemyAI;

    void Awake()
    {
        if (this.gameObject.GetComponent<EnemyAIBase>() != null)
        { enemyAI = this.gameObject.GetComponent<EnemyAIBase>(); }
        else
        {
            enemyAI = this.transform.parent.gameObject.GetComponent<EnemyAIBase>();
        }
    }

    void HitEnemy()
    {
        NewBuildBullet(enemyAI.BirthDamageSkillInfo);
    }

    void BuildBullet(SkillInfo info)
    {
        BulletBase.CreateBullet(info, enemyAI.gameObject);
    }

    void NewBuildBullet(SkillInfo info)
    {
        // A null skill is logged and no bullet is created.
        if (info == null)
        {
            Debug.LogError("此技能空");
            return;
        }

        BulletBase.CreateBullet(info, enemyAI.gameObject);
    }

    void BuildBulletEmitter(SkillInfo info)
    {
    }

}
