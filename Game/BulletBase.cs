/*
 * Spawns a skill bullet at the attacker and resolves it at once. CreateBullet picks a prefab,
 * attaches a BulletBase and calls OnStart, which gathers opposing-side targets, keeps those within
 * attack range, hits them through Hit, and destroys the object after lifeTime. The attacker's tag
 * decides the side. Enemies with EnemyAIBase take damage through their own OnBeHit; other targets
 * have HP reduced directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//技能子弹: 在攻击者位置生成, 对攻击距离内的敌对目标造成伤害(伤害表 SkillUnitData.damage0), 一段时间后消失
public class BulletBase : MonoBehaviour {

    public float lifeTime = 1f;

    private GameObject attack;
    private SkillInfo skillInfo;

    public static void CreateBullet(SkillData data, SkillUnitData unitData, GameObject attack)
    {
        CreateBullet(new SkillInfo(data, unitData), attack);
    }

    public static void CreateBullet(SkillInfo info, GameObject attack)
    {
        if (info == null || attack == null)
        {
            return;
        }
        GameObject go = null;
        // Prefab priority is the SkillInfo's bullet object, then a Resources load under
        // Prefabs/Bullet by BulletName. With neither, an empty GameObject is created so the damage
        // pass still runs.
        GameObject prefab = info.bullet != null ? info.bullet : (info.BulletName != null ? Resources.Load("Prefabs/Bullet/" + info.BulletName) as GameObject : null);
        go = prefab != null ? Instantiate(prefab, attack.transform.position, attack.transform.rotation) as GameObject : new GameObject("Bullet");
        go.transform.position = attack.transform.position;
        go.transform.rotation = attack.transform.rotation;
        // A prefab may already carry BulletBase on a child; one is added to the root only when
        // none is found.
        BulletBase bullet = go.GetComponentInChildren<BulletBase>();
        if (bullet == null)
        {
            bullet = go.AddComponent<BulletBase>();
        }
        bullet.attack = attack;
        bullet.skillInfo = info;
        bullet.OnStart();
    }

    //开始生效; 没有攻击者时(预加载)只隐藏
    public void OnStart()
    {
        if (attack == null || skillInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }
        SkillUnitData unitData = DataTableManager.Instance.GetSkillUnitDataByID(skillInfo.SkillUnitID);
        DamageData damageData = unitData != null ? DataTableManager.Instance.GetDamageDataByID(unitData.damage0) : null;
        // Range never falls below 1 unit, even if attackDisMax is 0 or negative.
        float distance = Mathf.Max(skillInfo.attackDisMax, 1f);
        // Distinct drops duplicate entries, so no object listed twice is hit twice by one bullet.
        foreach (GameObject target in GetTargets().Distinct())
        {
            // Tag lookups and the car slots can yield null; those and inactive objects are
            // skipped.
            if (target == null || !target.activeInHierarchy)
            {
                continue;
            }
            float dis = (target.transform.position - attack.transform.position).magnitude;
            CharacterController cc = target.GetComponent<CharacterController>();
            if (cc != null)
            {
                // Subtracting the controller radius measures to the target's edge. A centre 3.5
                // away with radius 0.5 and range 3 counts as a hit.
                dis -= cc.radius;
            }
            if (dis <= distance)
            {
                Hit(target, damageData);
            }
        }
        Destroy(gameObject, lifeTime);
    }

    static bool IsPlayerSide(GameObject go)
    {
        return go.tag == ObjectTags.player || go.tag == ObjectTags.playerPKOne || go.tag == ObjectTags.friendAI;
    }

    List<GameObject> GetTargets()
    {
        List<GameObject> targets = new List<GameObject>();
        SceneObjectManager som = SceneObjectManager.Instance;
        // Player, PK player one and friendly AI attack enemies, the enemy car and PK player two.
        // Every other tag attacks the player, PK player one, friends and the guard car.
        if (IsPlayerSide(attack))
        {
            if (som != null)
            {
                targets.AddRange(som.enemyList);
                targets.Add(som.enemyCar);
            }
            targets.Add(GameObject.FindGameObjectWithTag(ObjectTags.playerPKTwo));
        }
        else
        {
            targets.Add(GameObject.FindGameObjectWithTag(ObjectTags.player));
            targets.Add(GameObject.FindGameObjectWithTag(ObjectTags.playerPKOne));
            if (som != null)
            {
                targets.AddRange(som.friendList);
                targets.Add(som.guardCar);
            }
        }
        targets.Remove(attack);
        return targets;
    }

    static SGPerson GetPerson(GameObject go)
    {
        if (go.tag == ObjectTags.player)
        {
            // For the player tag, the SGPerson comes from the Player singleton rather than from a
            // component.
            return Player.Instance;
        }
        return go.GetComponent<SGPerson>();
    }

    void Hit(GameObject target, DamageData damageData)
    {
        SGPerson attackPerson = GetPerson(attack);
        SGPerson targetPerson = GetPerson(target);
        if (attackPerson == null || targetPerson == null || targetPerson.Death || targetPerson.GODMODE)
        {
            return;
        }
        long skillDamage = damageData != null ? damageData.GetEffectValueByType(ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2, Random.Range(0f, 1f)) : 0;
        // Example: atk 100, skill value 20 and pdef 50 give 100 + 20 - 25 = 95. With pdef 300 the
        // result is negative and is raised to 1, so each hit does at least 1.
        long damage = attackPerson.PERSONDATA.atk + skillDamage - targetPerson.PERSONDATA.pdef / 2;
        if (damage < 1)
        {
            damage = 1;
        }

        EnemyAIBase enemyAI = target.GetComponent<EnemyAIBase>();
        if (enemyAI != null)
        {
            // Enemy AI applies the damage itself, so the HP, camera and passive-defence steps
            // below are skipped.
            enemyAI.OnBeHit(attack, gameObject, damage, 0, skillInfo.GetBeAttackType());
            return;
        }
        targetPerson.HP = targetPerson.HP - damage;
        if (target.tag == ObjectTags.player && PlayerState.Instance != null)
        {
            PlayerState.Instance.ShowGetDamage(damage, 0);
        }
        PlayerPKAI pkAI = target.GetComponent<PlayerPKAI>();
        if (pkAI != null && pkAI.OnCrossPKDamage != null)
        {
            pkAI.OnCrossPKDamage(damage);
        }
        if (pkAI != null && pkAI.isShakeCamera)
        {
            GameObject cam = GameObject.FindGameObjectWithTag(ObjectTags.maincamera);
            if (cam != null && cam.GetComponent<CameraController>() != null)
            {
                cam.GetComponent<CameraController>().LookPause(0.05f, 0.3f, false);
            }
        }
        targetPerson.UsePassivityDefenseSkill(attack);
    }
}
