/*
 * Runs the common part of an enemy's behaviour. Awake caches this object's own components, and
 * Init then picks a target: the guard car if one exists, otherwise the living player or the
 * nearest friend. Init also resets timers and turns on navigation. Subclasses drive the AI through
 * the empty virtual hooks. The base class supplies line-of-sight tests, random skill choice gated
 * by a shared cooldown, distance helpers, and the flags for birth, slow, frost, knockback and
 * death that other code switches on and off. Awake must run before Init, because Init and later
 * calls use the cached nav agent, animator and state components.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyAIBase : MonoBehaviour {

    /// <summary>
    /// Shared by every enemy. It is the minimum number of seconds after attackTime before
    /// ChooseSkillNew may pick again.
    /// </summary>
    public static float publicCoolDown = 2.0f;
    public enum AILogicType
    {
          Idle = 0
        , Move = 1
        , Attack = 2
        , Death = 3
    }

    public AILogicType LogicType 
    {
        get { return logicType; }
    }
    public string        AssetBundleName { get; set; }
    public SkillInfo     UsingSkillInfo { get { return usingSkillInfo; } }
    public SkillInfo     BirthDamageSkillInfo { get { return birthDamageSkillInfo; } }
    public Collider      MyCollider { get { return myCollider; } }

    public float searchDistance;
    public float stopDistance;
    public float startMoveDistance;
    public float navAgentSpeed;
    public float beginRunDis = 4.0f;
    public float changeSpeedTimeMin;
    public float changeSpeedTimeMax;

    public float sinkTime;
    public float disappearTime;

    public float changeSkillTime;

    public AnimationCurve[] birthMoveSpeed;
    public AnimationCurve[] attackMoveSpeed;
    public AnimationCurve[] beAttackMoveSpeed;
    public float beAttackFlashSpeed;

    [HideInInspector]
    public GameObject beAttackEffectGO;
    [HideInInspector]
    public EnemyBeAttackEffect beAttackEffectScript;

    [HideInInspector]
    public ENUM_SCENE_DROP dropType;
    [HideInInspector]
    public bool slowMotion;
    [HideInInspector]
    public bool killAllEnemy;

    [HideInInspector]
    public bool paused;

    protected Transform myTransform;
    protected GameObject myBody;
    protected Collider myCollider;
    protected Animator myAnimator;
    protected EnemyAniHashID myAniHashID;
    protected NavMeshAgent myNavAgent;
    protected CharacterController myCController;
    protected Monster myMonster;
    protected EnemyState myState;
    
    protected GameObject playerOne;
    protected PlayerController playerController;
    protected Collider playerCollider;
    protected Transform playerTrans;
    
    protected GameObject guardCar;
    protected GuardCarAI guardCarAI;
    protected Collider guardCarCollider;
    protected Transform guardCarTrans;
    
    protected GameObject currentTarget;
    protected Collider targetCollider;
    protected Transform targetTrans;
    /// <summary>
    /// Death query bound to the current target's type (PlayerController, GuardCarAI or another
    /// EnemyAIBase), so callers can test the target without knowing what it is.
    /// </summary>
    protected Func<bool> targetDeath;

    protected float skillBeginTime;
    protected float changeSpeedTime;
    protected float currentSpeed;

    /// <summary>
    /// -1 marks "no attack", as Init sets it.
    /// </summary>
    protected int attackID;
    protected float attackTime;
    protected float publicCDTime;
    protected float beAttackTime;

    protected bool beAttack;
    protected bool attacking;

    protected bool beAttackMove;
    protected int beAttackMoveID;
    protected Vector3 beAttackMoveDir;
    
    protected List<BeAttackFlash> beAttackFlashs;

    protected bool isAttackMove;
    protected int attackMoveID;
    protected Vector3 attackMoveDir;

    protected float deathTime;
    protected bool deadMove;
    protected Vector3 deadMoveDir;

    protected bool birthMove;
    protected int birthMoveID;

    protected float birthTime;
    protected bool birthGoToDest;
    protected Transform birthDestPos;
    protected Vector3 birthDestPoint;
    protected float birthRandomDis;

    protected int chooseSkillID;
    protected float chooseSkillTime;

    protected bool birthUnActiveAI;

    protected SkillComponent skill;
    protected List<SkillInfo> skillInfos;
    protected SkillInfo usingSkillInfo;
    protected SkillInfo lastSkillInfo;            // 上一次攻击
    protected SkillInfo birthDamageSkillInfo;     // 出生时检测秒杀的技能
    /// <summary>
    /// Reusable buffer that ChooseSkillNew clears and refills, so no new list is built on each
    /// call.
    /// </summary>
    protected List<SkillInfo> canuseSkilkinfo = new List<SkillInfo>();  // 可使用技能的列表

    protected AILogicType logicType;
    public bool frost;
    public bool slow;
    public Action OnEnemyDead;

    /// <summary>
    /// The Animator is taken only from the child named myBody and stays null without it.
    /// SetBirthAni, Slow, Frost and ClearSlowFrost all use it.
    /// </summary>
    void Awake()
    {
        myTransform = base.transform;
        if (myTransform.FindChild("myBody"))
        {
            myBody = myTransform.FindChild("myBody").gameObject;
        }
        if (myBody)
        {
            myAnimator = myBody.GetComponent<Animator>();
        }
        myCollider = GetComponent<Collider>();
        myAniHashID = GetComponent<EnemyAniHashID>();
        myNavAgent = GetComponent<NavMeshAgent>();
        myCController = GetComponent<CharacterController>();
        myMonster = GetComponent<Monster>();
        skill = GetComponent<SkillComponent>();
        if (myMonster != null)
        {
            // Without a Monster, skillInfos stays null, yet ChooseSkillNew loops over it.
            skillInfos = myMonster.SkillInfos;
        }
        myState = GetComponent<EnemyState>();

        beAttackFlashs = new List<BeAttackFlash>();
        // GetComponentsInChildren also includes components on this object itself, not only on its
        // children.
        BeAttackFlash[] beAttackFlAll = GetComponentsInChildren<BeAttackFlash>();
        for (int i = 0; i < beAttackFlAll.Length; i++)
        {
            beAttackFlashs.Add(beAttackFlAll[i]);
        }

        // The shared hit effect is cloned one unit above the enemy and parented to it, so it
        // follows the enemy. With no scene manager or prefab, beAttackEffectGO stays unset.
        if (SceneInfoManage.Instance && SceneInfoManage.Instance.beAttackEffect)
            beAttackEffectGO = Instantiate(SceneInfoManage.Instance.beAttackEffect, myTransform.position + Vector3.up, Quaternion.identity) as GameObject;
        if (beAttackEffectGO)
        {
            beAttackEffectScript = beAttackEffectGO.GetComponent<EnemyBeAttackEffect>();
            beAttackEffectGO.transform.parent = gameObject.transform;
        }
    }

    /// <summary>
    /// Resets every timer and movement flag for a new spawn, so it can run again on an object
    /// reused through ObjectPool.
    /// </summary>
    public virtual void Init()
    {
        if (SceneObjectManager.Instance != null)
        {
            playerOne = SceneObjectManager.Instance.playerOne;
            guardCar = SceneObjectManager.Instance.guardCar;
        }

        if (playerOne)
        {
            playerController = playerOne.GetComponent<PlayerController>();
            playerCollider   = playerOne.GetComponent<Collider>();
            playerTrans      = playerOne.transform;
        }
        // The guard car takes priority. SelectPlayer runs only when there is no guard car.
        if (guardCar)
        {
            guardCarAI        = guardCar.GetComponent<GuardCarAI>();
            guardCarCollider  = guardCar.GetComponent<Collider>();
            guardCarTrans     = guardCar.transform;
            SelectGuardCar();
        }
        else
        {
            SelectPlayer();
        }

        // A speed-change deadline is drawn only when max exceeds min. For example, min 3 and max 5
        // at Time.time 10 gives a deadline between 13 and 15. Otherwise changeSpeedTime keeps its
        // old value.
        if (changeSpeedTimeMax > changeSpeedTimeMin)
        {
            changeSpeedTime = Time.time + UnityEngine.Random.Range(changeSpeedTimeMin, changeSpeedTimeMax);
        }
        
        currentSpeed = navAgentSpeed;

        attackID = -1;
        attackTime = Time.time;
        skillBeginTime = Time.time;
        publicCDTime = 0;
        beAttack = false;
        attacking = false;
        chooseSkillID = -1;
        // Starts chooseSkillTime + changeSkillTime at exactly zero.
        chooseSkillTime = -changeSkillTime;

        beAttackMove = false;
        beAttackMoveID = -1;
        beAttackMoveDir = Vector3.zero;

        isAttackMove = false;
        attackMoveID = -1;
        attackMoveDir = Vector3.zero;

        deathTime = 0;
        deadMove = false;
        deadMoveDir = Vector3.zero;

        birthMove = false;

        ActiveNavAgent();
    }

    public virtual bool Death()
    {
        return false;
    }

    public void ResetLogicType()
    {
        logicType = AILogicType.Idle;
    }

    /// <summary>
    /// Drops the cached guard-car references once the scene manager no longer has a guard car. The
    /// current target fields are left as they are.
    /// </summary>
    protected void UpdateEnemyList()
    {
        if (SceneObjectManager.Instance != null)
        {
            if (guardCar != null)
            {
                if (SceneObjectManager.Instance.guardCar == null)
                {
                    guardCar = null;
                    guardCarAI = null;
                    guardCarCollider = null;
                    guardCarTrans = null;
                }
            }
        }
    }

    /// <summary>
    /// Starts with the player if it is alive, then lets each closer friend replace it. For example,
    /// with the player 10 units away and friends at 8 and 6, the friend at 6 wins. Every friend
    /// must carry an EnemyAIBase for its Death query. Returns true if any target was set.
    /// </summary>
    protected bool SelectPlayer()
    {
        bool select = false;
        if (playerController != null && !playerController.Death())
        {
            currentTarget = playerOne;
            targetCollider = playerCollider;
            targetTrans = playerTrans;
            targetDeath = playerController.Death;
            select = true;
        }
        else
        {
            currentTarget = null;
            targetCollider = null;
            targetTrans = null;
            targetDeath = null;
        }

        if (SceneObjectManager.Instance != null)
        {
            if (SceneObjectManager.Instance.friendList.Count > 0)
            {
                GameObject temp;
                for (int i = 0; i < SceneObjectManager.Instance.friendList.Count; i++)
                {
                    temp = SceneObjectManager.Instance.friendList[i];
                    if (targetTrans == null || ((targetTrans.position - myTransform.position).magnitude > (temp.transform.position - myTransform.position).magnitude))
                    {
                        currentTarget = temp;
                        targetCollider = temp.GetComponent<Collider>();
                        targetTrans = temp.transform;
                        targetDeath = temp.GetComponent<EnemyAIBase>().Death;
                        select = true;
                    }
                }
            }
        }
        return select;
    }

    /// <summary>
    /// Needs guardCarAI, which Init fills in before calling this.
    /// </summary>
    protected void SelectGuardCar()
    {
        currentTarget = guardCar;
        targetCollider = guardCarCollider;
        targetTrans = guardCarTrans;
        targetDeath = guardCarAI.Death;
    }

    /// <summary>
    /// Measures to the nearest point of the target collider's bounding box, so a large target
    /// counts as near at its edge. The result is 0 from inside the box.
    /// </summary>
    protected virtual float GetDistance()
    {
        Vector3 temp = targetCollider.ClosestPointOnBounds(myTransform.position);
        return (myTransform.position - temp).magnitude;
    }

    /// <summary>
    /// Arrival means the path is fully computed and the remaining distance is within
    /// stoppingDistance.
    /// </summary>
    protected virtual bool NavAgentFinish()
    {
        return !myNavAgent.pathPending
            && myNavAgent.remainingDistance <= myNavAgent.stoppingDistance;
    }

    protected virtual void SearchTarget()
    {
    }

    protected virtual void MoveToTarget()
    {
    }

    //bool ignoreDis 无视距离
    protected virtual bool TestAttackTarget(bool ignoreDis)
    {
        // Casts from one unit along the enemy's up axis toward the target's pivot, up to the
        // distance between the pivots. Any hit tagged Building blocks the attack before a skill is
        // chosen.
        Vector3 dir = targetTrans.position - myTransform.position;
        RaycastHit[] hits = Physics.RaycastAll(myTransform.position + myTransform.up, dir.normalized, dir.magnitude);
        for (int i = hits.Length - 1; i >= 0; i--)
        {
            if (hits[i].collider.gameObject.tag == "Building")
            {
                return false;
            }
        }
        // 选择技能
        return ChooseSkillNew(ignoreDis);
    }

    /// <summary>
    /// Returns true only when a skill is newly chosen and stored in usingSkillInfo, and it stamps
    /// chooseSkillTime at that moment.
    /// </summary>
    protected virtual bool ChooseSkillNew(bool ignoreDis)
    {
        if (chooseSkillTime + changeSkillTime < Time.time && usingSkillInfo != null)
            return false;

        // For example, if the last attack was at 10 and publicCoolDown is 2, nothing is chosen
        // until Time.time passes 12.
        if (attackTime + publicCoolDown > Time.time)
            return false;

        canuseSkilkinfo.Clear();
        for (int i = 0; i < skillInfos.Count; i++)
        {
            SkillInfo info = skillInfos[i];
            // Each skill decides whether it can be used, from the target collider, this transform,
            // ignoreDis and skillBeginTime.
            if (info != null && info.CanUseSkill(this.targetCollider, this.myTransform, ignoreDis, this.skillBeginTime))
            {
                canuseSkilkinfo.Add(info);
            }
        }

        if (canuseSkilkinfo.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so a count of 3 yields an index from
            // 0 to 2.
            usingSkillInfo = canuseSkilkinfo[UnityEngine.Random.Range(0, canuseSkilkinfo.Count)];
            if (usingSkillInfo == null)
            {
                return false;
            }
            
            chooseSkillTime = Time.time;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Lowers the body by 1 unit per second regardless of frame rate. It has to be called every
    /// frame while sinking.
    /// </summary>
    protected void SinkBody()
    {
        Vector3 pos = myTransform.position;
        pos.y -= 1 * Time.deltaTime;
        myTransform.position = pos;
    }

    //出生
    public virtual void SetBirthAni(bool noAni, int ID = 0)
    {
        // When a birth animation is wanted, the animator first jumps to the Empty state, then gets
        // noAni and ID as parameters. birthTime is stamped even if these Animator calls throw.
        try
        {
            if (!noAni)
            {
                myAnimator.Play(myAniHashID.emptyState);
            }
            myAnimator.SetBool(myAniHashID.noBirthAniBool, noAni);
            myAnimator.SetInteger(myAniHashID.birthAniIDInt, ID);
            birthTime = Time.time;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            birthTime = Time.time;
        }
    }

    /// <summary>
    /// The random spread applies to x and z separately. For example, randomDis 2 moves the point up
    /// to ±2 on each axis, and values of 0.1 or less add none. The nav destination is set only
    /// while the agent is enabled.
    /// </summary>
    public virtual void SetBirthDestPos(bool goToDest, Transform trans, float randomDis)
    {
        birthGoToDest = goToDest;
        birthDestPos = trans;
        birthRandomDis = randomDis;
        if (birthDestPos)
            birthDestPoint = birthDestPos.position;
        if (birthDestPos && myNavAgent.enabled)
        {
            if (birthRandomDis > 0.1f)
            {
                birthDestPoint.x += UnityEngine.Random.Range(-birthRandomDis, birthRandomDis);
                birthDestPoint.z += UnityEngine.Random.Range(-birthRandomDis, birthRandomDis);
            }
            myNavAgent.destination = birthDestPoint;
        }
    }

    //出生动作执行中使不更新AI逻辑（除血量减为零）
    //自身激活不激活碰撞体
    public virtual void UnActiveNavAgent()
    {
        myNavAgent.enabled = false;
    }

    //出生动作执行中使不更新AI逻辑（除血量减为零）
    //自身激活不激活碰撞体 
    public virtual void BirthUnActiveAI()
    {
        // While walking to a birth destination on the nav agent, only birthUnActiveAI is flagged,
        // so the component keeps updating and movement continues. Otherwise the component is
        // disabled, which stops Unity from calling its update methods.
        if (birthDestPos && myNavAgent.enabled && birthGoToDest)
            birthUnActiveAI = true;
        else
            enabled = false;
    }

    //出生动作执行中使不更新AI逻辑（除血量减为零）
    //在自身激活碰撞体
    public virtual void ActiveAI()
    {
        // Ends the destination-walk mode too, but leaves birthUnActiveAI unchanged.
        enabled = true;
        if (birthGoToDest)
        {
            birthGoToDest = false;
        }
    }

    public void BirthMove(int id)
    {
        birthMoveID = id;
        birthMove = true;
    }

    public void StopBirthMove()
    {
        birthMove = false;
    }

    public virtual void GoToDestPos()
    {
        // Teleports instead of navigating. It draws a fresh random offset, so the spot can differ
        // from the one SetBirthDestPos chose. Needs birthDestPos to be set.
        birthDestPoint = birthDestPos.position;
        if (birthRandomDis > 0.1f)
        {
            birthDestPoint.x += UnityEngine.Random.Range(-birthRandomDis, birthRandomDis);
            birthDestPoint.z += UnityEngine.Random.Range(-birthRandomDis, birthRandomDis);
        }
        myTransform.position = birthDestPoint;
    }

    public virtual void ActiveNavAgent()
    {
        if (myNavAgent != null)
        {
            myNavAgent.enabled = true;
        }
    }

    public virtual void AttackMove()
    {
    }

    public virtual void StopAttackMove()
    {
    }

    public virtual void HitEnemy()
    {
    }

    //在动画中直接调用
    public virtual void KillSelf()
    {
    }

    public virtual void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
    {
        // Reports only kills. If the enemy is already dead when this runs, an attacker carrying a
        // PlayerController receives AfterKillEnemy.
        if (myState.Death)
        {
            // 击杀enemy
            if (attack.GetComponent<PlayerController>())
                attack.GetComponent<PlayerController>().AfterKillEnemy(this.gameObject);
        }
    }

    //安全点鼓励,加血
    public virtual void OnBeStrengthen(GameObject attack, long damage, long damageState, BeAttack_Type beAttackType)
    {
        // Only negative damage heals: damage -50 adds 50 HP, while zero or positive values are
        // ignored.
        if (damage >= 0)
        {
            return;
        }
        myState.AddHP(-damage, damageState);
    }

    public void Slow()
    {
        slow = true;
        // Each call multiplies currentSpeed again, so speed 5 becomes 1 and then 0.2.
        // ClearSlowFrost restores navAgentSpeed and an animator speed of 1.
        myAnimator.speed = 0.2f;
        currentSpeed *= 0.2f;
    }

    public void Frost()
    {
        frost = true;
        // Frost freezes only the animation and leaves currentSpeed unchanged.
        myAnimator.speed = 0;
    }
    
    public void ClearSlowFrost()
    {
        frost = false;
        slow = false;
        myAnimator.speed = 1;
        currentSpeed = navAgentSpeed;
    }

    //被攻击方受攻击方向移动
    public void BeAttackMove(int moveID)
    {
        beAttackMove = true;
        beAttackMoveID = moveID;
    }

    //停止被攻击方受攻击方向移动
    public void StopBeAttackMove()
    {
        beAttackMove = false;
        // -1 marks "no knockback move", matching Init.
        beAttackMoveID = -1;
    }

    public void RandomRotate()
    {
        myTransform.Rotate(0, UnityEngine.Random.Range(0f, 360f), 0);
    }

    public void DeadMove()
    {
        deadMove = true;
    }

    public void  StopDeadMove()
    {
        deadMove = false;
    }

    public void DeadDisappear()
    {
        // Returns the object to the pool, keyed by the monster's excelid as a string.
        ObjectPool.instance.DestoryObject(myMonster.PERSONDATA.excelid.ToString(), gameObject);
    }
}
