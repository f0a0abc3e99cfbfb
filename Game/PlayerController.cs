/*
 * Drives the battle hero each frame. Input events from InputController (tap, long press, release,
 * swipe) and calls such as ChangeDir, UseCardSkill and DeathNow set flags and a move direction.
 * Update turns those into motion, animator parameters and automatic combo attacks. Update always
 * rebuilds AttackList first. Only when CanAct allows does it go on to apply charge progress,
 * steering or the current attack's move curve, and fire an auto attack once attackInterval has
 * passed. No damage is computed here: each attack sends HitEnemy with a skill ID to the other
 * components on this GameObject. Die latches death once and raises OnPlayerDead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//战斗中主角的操作: 移动、普攻连击、蓄力重击、冲刺、卡牌技能、锁定目标和死亡
//普攻/重击的伤害由动作事件 PlayerAnimatorEvent.HitEnemy(技能ID) 释放子弹, 技能ID按武器: 普攻 武器*5+连击段+1, 冲刺 16+武器*2, 重击 17+武器*2
public class PlayerController : ControllerBase {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only by the same instance, so it points at the most
    /// recently awakened controller.
    /// </summary>
    public static PlayerController instance;

    /// <summary>
    /// World units per second while steering; also written to the animator's speed parameter while
    /// moving.
    /// </summary>
    public float moveSpeed = 6f;
    public float attackOffsetDis = 0.5f;       //攻击点在角色身后的距离
    public float attackInterval = 0.4f;        //连击间隔
    public float heavyPowerTime = 1f;          //重击蓄满的时间

    /// <summary>
    /// Any value other than None makes CanAct false, which stops input handling and auto attacks
    /// once the battle has a result.
    /// </summary>
    [HideInInspector]
    public SceneResult BattleSceneResult = SceneResult.None;
    [HideInInspector]
    public bool Paused = false;
    /// <summary>
    /// Blocks steering and move-curve motion in Update, and blocks swipes, but taps and automatic
    /// attacks still run.
    /// </summary>
    [HideInInspector]
    public bool Locked = false;
    [HideInInspector]
    public bool GuideMode = false;
    /// <summary>
    /// True for the whole card skill timer in CardSkill; it blocks steering, auto attacks, taps,
    /// charging and swipes.
    /// </summary>
    [HideInInspector]
    public bool IsCardSkill = false;
    [HideInInspector]
    public bool IsHeavyAttack = false;
    /// <summary>
    /// Charge progress from 0 to 1, recomputed by Update only while IsHeavyAttack is set; a heavy
    /// hit on release needs it to reach 1.
    /// </summary>
    [HideInInspector]
    public float HeavyPowerSlider = 0f;
    [HideInInspector]
    public GameObject CurrentTarget;
    /// <summary>
    /// Cleared and rebuilt on every Update, including frames where the hero cannot act.
    /// </summary>
    [HideInInspector]
    public List<GameObject> AttackList = new List<GameObject>();   //攻击范围内的敌人
    [HideInInspector]
    public PlayerState MyState;

    public Action<int> OnKillEnemy;    //参数: 敌人表ID
    public Action OnPlayerDead;

    /// <summary>
    /// Shared empty list returned by EnemyList when no SceneObjectManager exists, so callers can
    /// iterate without a null check.
    /// </summary>
    private static readonly List<GameObject> noEnemy = new List<GameObject>();
    private Transform myTransform;
    private Animator myAnimator;
    private CharacterController myController;
    /// <summary>
    /// Range in world units compared against GetDistance; SetAttackDistance replaces it at runtime.
    /// </summary>
    private float attackDistance = 2f;
    /// <summary>
    /// Number of combo steps; attackID cycles through 0 to attackIDMax-1.
    /// </summary>
    private int attackIDMax = 3;
    private int attackID = 0;
    /// <summary>
    /// Starts far in the past so the first automatic attack is not held back by attackInterval.
    /// </summary>
    private float lastAttackTime = -10f;
    private float heavyBeginTime;
    /// <summary>
    /// Consumed and reset every frame by Update, so a caller must call ChangeDir on each frame it
    /// wants the hero to keep moving.
    /// </summary>
    private Vector3 moveDir = Vector3.zero;
    private bool isDead = false;
    private AnimationCurve[] attackMoveCurves;
    private AnimationCurve spurtMoveCurve;
    private AnimationCurve heavyMoveCurve;
    private AnimationCurve nowMoveCurve;      //当前动作的位移速度曲线
    /// <summary>
    /// Time.time when nowMoveCurve was started; the curve is evaluated at the time elapsed since
    /// then.
    /// </summary>
    private float moveBeginTime;

    public Transform getTransform
    {
        get { return myTransform; }
    }

    public float AttackDistance
    {
        get { return attackDistance; }
    }

    public List<GameObject> EnemyList
    {
        get { return SceneObjectManager.Instance != null ? SceneObjectManager.Instance.enemyList : noEnemy; }
    }

    void Awake()
    {
        instance = this;
        myTransform = transform;
        myAnimator = GetComponent<Animator>();
        myController = GetComponent<CharacterController>();
        MyState = GetComponent<PlayerState>();
    }

    void OnEnable()
    {
        // The input events are static, so the handlers are removed again in OnDisable; otherwise a
        // disabled or destroyed controller would still receive input.
        InputController.OnSingleTap += OnSingleTap;
        InputController.OnLongTap += OnLongTap;
        InputController.OnUpTap += OnUpTap;
        InputController.OnSwipe += OnSwipe;
    }

    void OnDisable()
    {
        InputController.OnSingleTap -= OnSingleTap;
        InputController.OnLongTap -= OnLongTap;
        InputController.OnUpTap -= OnUpTap;
        InputController.OnSwipe -= OnSwipe;
    }

    void OnDestroy()
    {
        // Clears the static reference only if it still points here, so a newer controller's
        // reference is not wiped.
        if (instance == this)
        {
            instance = null;
        }
    }

    public override bool Death()
    {
        // True once Die has run, or as soon as the shared Player reports death, even before Update
        // has called Die.
        return isDead || (Player.Instance != null && Player.Instance.Death);
    }

    bool CanAct()
    {
        return !Paused && !Death() && BattleSceneResult == SceneResult.None;
    }

    void Update()
    {
        // Catches a death that happened elsewhere, through Player.Instance.Death, and runs Die;
        // the isDead flag keeps this from repeating.
        if (!isDead && Player.Instance != null && Player.Instance.Death)
        {
            Die();
            return;
        }
        // Runs before the CanAct check, so range data and the current target stay current while
        // paused or after the battle has ended.
        UpdateAttackList();
        if (!CanAct())
        {
            return;
        }
        if (IsHeavyAttack)
        {
            // Example: with heavyPowerTime 1 and 0.4 s since the long press, the value is 0.4; the
            // clamp holds it at 1 once the charge is full.
            HeavyPowerSlider = Mathf.Clamp01((Time.time - heavyBeginTime) / heavyPowerTime);
        }
        // Steering takes priority over the attack move curve. During a card skill only the curve,
        // if one is set, can move the hero.
        if (!Locked && !IsCardSkill && moveDir != Vector3.zero)
        {
            Vector3 motion = moveDir * moveSpeed * Time.deltaTime;
            if (myController != null)
            {
                // CharacterController.Move applies collisions; the fallback moves the transform
                // directly with no collision.
                myController.Move(motion);
            }
            else
            {
                myTransform.position = myTransform.position + motion;
            }
            // Turns the hero to face the direction of travel.
            myTransform.LookAt(myTransform.position + moveDir, Vector3.up);
        }
        else if (!Locked && nowMoveCurve != null)
        {
            //攻击动作带的位移
            Vector3 step = myTransform.forward * nowMoveCurve.Evaluate(Time.time - moveBeginTime) * Time.deltaTime;
            // Example: a curve value of 3 at 60 fps moves the hero 0.05 units forward that frame.
            // The curve stays active until the next StartMoveCurve call replaces it.
            myTransform.position = myTransform.position + step;
        }
        if (myAnimator != null)
        {
            // Read before moveDir is cleared below, so the parameter reflects this frame's
            // steering.
            myAnimator.SetFloat("speed", moveDir == Vector3.zero ? 0f : moveSpeed);
        }
        //移动方向每帧由操作(自动战斗)重新给出
        moveDir = Vector3.zero;
        //在攻击范围内自动连击
        if (AttackList.Count > 0 && !IsCardSkill && !IsHeavyAttack && Time.time - lastAttackTime >= attackInterval)
        {
            Attack();
        }
    }

    float GetDistance(GameObject go)
    {
        // The reference point sits attackOffsetDis behind the hero, and the target's
        // CharacterController radius is subtracted. Example: hero at the origin facing +z, offset
        // 0.5, enemy at z=2 with radius 0.5: 2.5 - 0.5 = 2, which is within the default range of
        // 2.
        Vector3 attackPos = myTransform.position - myTransform.forward.normalized * attackOffsetDis;
        float dis = (attackPos - go.transform.position).magnitude;
        CharacterController cc = go.GetComponent<CharacterController>();
        return cc != null ? dis - cc.radius : dis;
    }

    void UpdateAttackList()
    {
        AttackList.Clear();
        // Copies the manager's list so that adding the enemy car does not alter it.
        List<GameObject> enemys = new List<GameObject>(EnemyList);
        if (SceneObjectManager.Instance != null && SceneObjectManager.Instance.enemyCar != null)
        {
            enemys.Add(SceneObjectManager.Instance.enemyCar);
        }
        foreach (GameObject enemy in enemys)
        {
            if (enemy == null || !enemy.activeInHierarchy)
            {
                continue;
            }
            SGPerson person = enemy.GetComponent<SGPerson>();
            // Objects without an SGPerson count as alive. Dead persons, and null or inactive
            // objects (skipped above), are left out.
            if ((person == null || !person.Death) && GetDistance(enemy) <= attackDistance)
            {
                AttackList.Add(enemy);
            }
        }
        // Drops a target that has left range or died, so the next Attack does not turn toward it.
        if (CurrentTarget != null && !AttackList.Contains(CurrentTarget))
        {
            CurrentTarget = null;
        }
    }

    //取攻击范围内最近的敌人作为当前目标
    public void FindTarget()
    {
        float minDis = float.MaxValue;
        foreach (GameObject enemy in AttackList)
        {
            float dis = GetDistance(enemy);
            // Strict less-than keeps the first of two equally distant enemies. With an empty
            // AttackList, CurrentTarget is left unchanged.
            if (dis < minDis)
            {
                minDis = dis;
                CurrentTarget = enemy;
            }
        }
    }

    public void ChangeDir(Vector3 dir)
    {
        // Flattens the input to the ground plane before normalizing. A zero or purely vertical
        // input yields Vector3.zero, which means no movement.
        dir.y = 0f;
        moveDir = dir.normalized;
    }

    public void StopMove(bool stop)
    {
        // Passing false leaves the current direction untouched.
        if (stop)
        {
            moveDir = Vector3.zero;
        }
    }

    public void UnLockPlayer()
    {
        Locked = false;
    }

    int WeaponIndex()
    {
        // Negative weapon types are clamped to 0 before they enter the skill ID arithmetic.
        return Mathf.Max(0, (int)Player.Instance.PLAYERLOCALINFO.WeaponType);
    }

    void Attack()
    {
        // Each attack first picks the nearest enemy in range, then turns toward it on the
        // horizontal plane only.
        FindTarget();
        if (CurrentTarget != null)
        {
            Vector3 pos = CurrentTarget.transform.position;
            pos.y = myTransform.position.y;
            myTransform.LookAt(pos, Vector3.up);
        }
        lastAttackTime = Time.time;
        // With attackIDMax 3, the sequence after a reset is 1, 2, 0, 1 and so on. A max of 0 or
        // less is treated as 1, which keeps attackID at 0.
        attackID = (attackID + 1) % Mathf.Max(1, attackIDMax);
        // A combo step with no matching curve sets null, which stops move-curve motion.
        StartMoveCurve(attackMoveCurves != null && attackID < attackMoveCurves.Length ? attackMoveCurves[attackID] : null);
        if (myAnimator != null)
        {
            myAnimator.SetInteger("attackID", attackID);
            myAnimator.SetTrigger("attack");
        }
        // SendMessage reaches every component on this GameObject that has a HitEnemy method.
        // Example: weapon 1 sends 7, 8 and 6 for combo steps 1, 2 and 0.
        gameObject.SendMessage("HitEnemy", WeaponIndex() * 5 + attackID + 1);
    }

    void OnSingleTap()
    {
        if (CanAct() && !IsCardSkill)
        {
            // A tap attacks at once without checking attackInterval. It still stamps
            // lastAttackTime, which delays the next automatic attack.
            moveDir = Vector3.zero;
            Attack();
        }
    }

    //长按蓄力重击
    void OnLongTap()
    {
        if (CanAct() && !IsCardSkill && !IsHeavyAttack)
        {
            // While charging, automatic attacks stop and Update advances HeavyPowerSlider.
            IsHeavyAttack = true;
            heavyBeginTime = Time.time;
            HeavyPowerSlider = 0f;
        }
    }

    void OnUpTap()
    {
        if (!IsHeavyAttack)
        {
            return;
        }
        IsHeavyAttack = false;
        // A release before the charge is full, or while the hero cannot act, only cancels the
        // charge. Example: with heavyPowerTime 1, releasing after 1.2 s with weapon 2 sends skill
        // 21.
        if (CanAct() && HeavyPowerSlider >= 1f)
        {
            lastAttackTime = Time.time;
            StartMoveCurve(heavyMoveCurve);
            gameObject.SendMessage("HitEnemy", 17 + WeaponIndex() * 2);
        }
        HeavyPowerSlider = 0f;
    }

    //滑动冲刺
    void OnSwipe()
    {
        if (!CanAct() || Locked || IsCardSkill || InputController.Instance == null)
        {
            return;
        }
        Vector3 swipe = InputController.Instance.SwipeDir;
        // The swipe's 2D y component maps to world z.
        ChangeDir(new Vector3(swipe.x, 0f, swipe.y));
        myTransform.LookAt(myTransform.position + moveDir, Vector3.up);
        // Clears steering so that the dash distance comes only from spurtMoveCurve.
        moveDir = Vector3.zero;
        StartMoveCurve(spurtMoveCurve);
        lastAttackTime = Time.time;
        gameObject.SendMessage("HitEnemy", 16 + WeaponIndex() * 2);
    }

    void StartMoveCurve(AnimationCurve curve)
    {
        nowMoveCurve = curve;
        moveBeginTime = Time.time;
    }

    public void SetAttackDistance(float dis)
    {
        attackDistance = dis;
    }

    public float GetAttackDistance()
    {
        return attackDistance;
    }

    public void SetAttackIDMax(int max)
    {
        attackIDMax = max;
        // Restarts the combo from its first step.
        attackID = 0;
    }

    public void SetAttackMoveSpeed(AnimationCurve[] attackMove, AnimationCurve spurtMove, AnimationCurve heavyMove)
    {
        attackMoveCurves = attackMove;
        spurtMoveCurve = spurtMove;
        heavyMoveCurve = heavyMove;
    }

    public void SetBirthAni(int id)
    {
        if (myAnimator != null)
        {
            myAnimator.SetInteger("birthID", id);
        }
    }

    //释放卡牌技能(BattleCardSkill.UseCardSkill)
    public bool UseCardSkill(int skillID, int skillLevel, int godWeaponAdv)
    {
        // Returns false with no side effects when the hero cannot act, a card skill is already
        // running, or either table row is missing.
        if (!CanAct() || IsCardSkill)
        {
            return false;
        }
        SkillData data = DataTableManager.Instance.GetSkillDataByID(skillID);
        SkillUnitData unitData = DataTableManager.Instance.GetSkillUnitDataBySkillIDAndLevel(skillID, skillLevel);
        if (data == null || unitData == null)
        {
            return false;
        }
        // Kept in the NowSkillInfo field inherited from ControllerBase.
        NowSkillInfo = new SkillInfo(data, unitData, godWeaponAdv);
        NowSkillInfo.UseCardSkill(myAnimator, MyState);
        // CardSkillTime is in milliseconds; for example, 1500 locks the hero for 1.5 s.
        StartCoroutine(CardSkill(NowSkillInfo.CardSkillTime / 1000f));
        return true;
    }

    IEnumerator CardSkill(float time)
    {
        IsCardSkill = true;
        // Stops steering at once, instead of waiting for the end-of-frame reset in Update.
        moveDir = Vector3.zero;
        gameObject.SendMessage("UseCardSkillEvent");
        yield return new WaitForSeconds(time);
        IsCardSkill = false;
        if (MyState != null)
        {
            // The weapon is restored only after the timer has run out.
            MyState.ResetWeapon();
        }
    }

    public void AfterKillEnemy(GameObject enemy)
    {
        // Removes the enemy immediately so that nothing targets it before the next Update rebuilds
        // the list.
        AttackList.Remove(enemy);
        if (CurrentTarget == enemy)
        {
            CurrentTarget = null;
        }
        Monster monster = enemy.GetComponent<Monster>();
        // OnKillEnemy fires only for objects that have a Monster component.
        if (OnKillEnemy != null && monster != null)
        {
            OnKillEnemy(monster.PERSONDATA.excelid);
        }
    }

    //立即死亡(超时、放弃战斗)
    public void DeathNow()
    {
        if (Player.Instance != null)
        {
            // Zeroes the shared player's HP before running Die.
            Player.Instance.HP = 0;
        }
        Die();
    }

    void Die()
    {
        // Die runs its effects at most once per controller.
        if (isDead)
        {
            return;
        }
        isDead = true;
        moveDir = Vector3.zero;
        IsHeavyAttack = false;
        if (myAnimator != null)
        {
            myAnimator.SetTrigger("death");
        }
        if (OnPlayerDead != null)
        {
            OnPlayerDead();
        }
    }
}
