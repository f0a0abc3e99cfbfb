/*
 * Runs a PK character automatically. Each Update, unless it is paused, dead or casting a card
 * skill, it either pins the character to lockTarget or turns toward currentTarget. It then walks
 * straight at the target until within attackDistance, and attacks every attackInterval. Between
 * attacks in range, the current attack's move curve pushes it forward. Attacks send HitEnemy skill
 * IDs built from the character's own saved weapon type. When the card-skill timer ends, the weapon
 * is restored through PlayerPKAIState.
 */
using UnityEngine;
using System;
using System.Collections;

//PK角色的自动战斗: 追向目标, 进入攻击距离后连击, 能释放卡牌技能; 锁定时停在锁定点不动
public class PlayerPKAI : ControllerBase {

    public float moveSpeed = 5f;
    public float attackInterval = 0.5f;

    [HideInInspector]
    public bool Paused = false;
    [HideInInspector]
    public bool Locked = false;
    [HideInInspector]
    public GameObject lockTarget;      //锁定时站的位置
    [HideInInspector]
    public bool isShakeCamera = true;  //被击中时震屏
    public Action<long> OnCrossPKDamage;   //受到伤害(跨服3V3统计)

    private PlayerPK myPerson;
    private Transform myTransform;
    private Animator myAnimator;
    private GameObject currentTarget;
    /// <summary>
    /// Measured on the horizontal plane from the character's centre, with no offset or radius
    /// correction.
    /// </summary>
    private float attackDistance = 2f;
    private int attackIDMax = 3;
    private int attackID = 0;
    private float lastAttackTime = -10f;
    private bool isCardSkill = false;
    private AnimationCurve[] attackMoveCurves;
    private AnimationCurve nowMoveCurve;
    private float moveBeginTime;

    void Awake()
    {
        myTransform = transform;
        myPerson = GetComponent<PlayerPK>();
        myAnimator = GetComponent<Animator>();
    }

    public override bool Death()
    {
        return myPerson != null && myPerson.Death;
    }

    void Update()
    {
        if (Paused || Death() || isCardSkill)
        {
            return;
        }
        if (Locked)
        {
            if (lockTarget != null)
            {
                // While locked, the character is snapped to the lock point every frame and does
                // nothing else.
                myTransform.position = lockTarget.transform.position;
            }
            return;
        }
        if (currentTarget == null || !currentTarget.activeInHierarchy)
        {
            return;
        }
        // A target tagged as the player is checked through Player.Instance. Any other target needs
        // its own SGPerson, and one without it counts as alive.
        SGPerson target = currentTarget.tag == ObjectTags.player ? Player.Instance : currentTarget.GetComponent<SGPerson>();
        if (target != null && target.Death)
        {
            return;
        }
        Vector3 pos = currentTarget.transform.position;
        pos.y = myTransform.position.y;
        myTransform.LookAt(pos, Vector3.up);
        // pos has the character's own height, so this is the horizontal distance.
        float dis = (pos - myTransform.position).magnitude;
        if (dis > attackDistance)
        {
            // Moves the transform directly, with no collision.
            myTransform.position = myTransform.position + (pos - myTransform.position).normalized * moveSpeed * Time.deltaTime;
        }
        else if (Time.time - lastAttackTime >= attackInterval)
        {
            Attack();
        }
        else if (nowMoveCurve != null)
        {
            // Runs only in range while waiting for the next attack. Example: a curve value of 2 at
            // 50 fps moves the character 0.04 units forward.
            myTransform.position = myTransform.position + myTransform.forward * nowMoveCurve.Evaluate(Time.time - moveBeginTime) * Time.deltaTime;
        }
        if (myAnimator != null)
        {
            // The walking animation plays only while chasing.
            myAnimator.SetFloat("speed", dis > attackDistance ? moveSpeed : 0f);
        }
    }

    void Attack()
    {
        lastAttackTime = Time.time;
        // With attackIDMax 3, the steps after a reset run 1, 2, 0. A max of 0 or less keeps
        // attackID at 0.
        attackID = (attackID + 1) % Mathf.Max(1, attackIDMax);
        nowMoveCurve = attackMoveCurves != null && attackID < attackMoveCurves.Length ? attackMoveCurves[attackID] : null;
        moveBeginTime = Time.time;
        if (myAnimator != null)
        {
            myAnimator.SetInteger("attackID", attackID);
            myAnimator.SetTrigger("attack");
        }
        int weapon = Mathf.Max(0, (int)myPerson.playerSaveInfo.weapontype);
        // Example: weapon type 2 sends 12, 13 and 11 for steps 1, 2 and 0.
        gameObject.SendMessage("HitEnemy", weapon * 5 + attackID + 1);
    }

    public void SetCurrentTarget(GameObject target, bool isLock = false)
    {
        currentTarget = target;
        // Passing isLock as false keeps an existing lock; only UnLockPlayer clears it.
        if (isLock)
        {
            Locked = true;
        }
    }

    public void UnLockPlayer()
    {
        Locked = false;
    }

    public void SetGod(bool god)
    {
        if (myPerson != null)
        {
            myPerson.GODMODE = god;
        }
    }

    public void ClearSlowFrost()
    {
        if (myAnimator != null)
        {
            // Restores normal animator playback speed.
            myAnimator.speed = 1f;
        }
    }

    public void ResetAni()
    {
        attackID = 0;
        nowMoveCurve = null;
        isCardSkill = false;
        if (myAnimator != null)
        {
            myAnimator.SetFloat("speed", 0f);
            myAnimator.SetInteger("attackID", 0);
        }
    }

    public void DeathNow()
    {
        if (myPerson != null)
        {
            // Death() reads PlayerPK.Death rather than a local flag.
            myPerson.HP = 0;
        }
        if (myAnimator != null)
        {
            myAnimator.SetTrigger("death");
        }
    }

    public void SetAttackDistance(float dis)
    {
        attackDistance = dis;
    }

    public void SetAttackIDMax(int max)
    {
        attackIDMax = max;
        // Restarts the combo from its first step.
        attackID = 0;
    }

    public void SetAttackMoveSpeed(AnimationCurve[] attackMove)
    {
        attackMoveCurves = attackMove;
    }

    //释放卡牌技能(BattleCardSkill.UseCardSkill)
    public bool UseCardSkill(int skillID, int skillLevel, int godWeaponAdv)
    {
        // Returns false when paused, dead or already casting, or when either table row is missing.
        if (Paused || Death() || isCardSkill)
        {
            return false;
        }
        SkillData data = DataTableManager.Instance.GetSkillDataByID(skillID);
        SkillUnitData unitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(skillID, skillLevel);
        if (data == null || unitData == null)
        {
            return false;
        }
        NowSkillInfo = new SkillInfo(data, unitData, godWeaponAdv);
        NowSkillInfo.UseCardSkill(myAnimator, GetComponent<PlayerPKAIState>());
        // CardSkillTime is in milliseconds.
        StartCoroutine(CardSkill(NowSkillInfo.CardSkillTime / 1000f));
        return true;
    }

    IEnumerator CardSkill(float time)
    {
        // While this is set, Update returns at once, so the character stands still for the whole
        // skill.
        isCardSkill = true;
        gameObject.SendMessage("UseCardSkillEvent");
        yield return new WaitForSeconds(time);
        isCardSkill = false;
        // The state component is fetched after the wait and may be absent.
        PlayerPKAIState state = GetComponent<PlayerPKAIState>();
        if (state != null)
        {
            state.ResetWeapon();
        }
    }
}
