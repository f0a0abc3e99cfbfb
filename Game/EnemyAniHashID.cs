/*
 * Turns Animator state and parameter names into integer hashes once in Awake. EnemyAIBase and
 * other components then pass these ints to the Animator instead of hashing strings each time.
 * State names carry the "Base Layer." prefix, so their hashes are full-path hashes, usable with
 * Animator.Play and comparable with a state's fullPathHash. Parameter names are hashed bare, for
 * SetBool, SetInteger, SetFloat and SetTrigger. Any component reading these fields needs this
 * Awake to have run first.
 */
using UnityEngine;

public class EnemyAniHashID : MonoBehaviour {

    [HideInInspector]
    public int deathState;
    [HideInInspector]
    public int idleAndRunState;
    [HideInInspector]
    public int beAttackState;
    [HideInInspector]
    public int noMoveState;
    [HideInInspector]
    public int toAirState;
    [HideInInspector]
    public int toGroundState;
    [HideInInspector]
    public int getUpState;
    [HideInInspector]
    public int hitToGroundState;
    [HideInInspector]
    public int hitGetUpState;
    [HideInInspector]
    public int beHitDownState;
    [HideInInspector]
    public int shakeHeadState;
    [HideInInspector]
    public int rollInAirState;
    [HideInInspector]
    public int emptyState;
    [HideInInspector]
    public int birthState1;
    [HideInInspector]
    public int birthState2;
    [HideInInspector]
    public int birth3_JumpState;
    [HideInInspector]
    public int birth3_DownState;
    /// <summary>
    /// Unlike its neighbours, this field shows in the Inspector, but Awake overwrites any value set
    /// there.
    /// </summary>
    public int skill0State;
    [HideInInspector]
    public int skill1State;
    [HideInInspector]
    public int skill2State;

    [HideInInspector]
    public int speedFloat;

    [HideInInspector]
    public int deathTrigger;
    [HideInInspector]
    public int attackTrigger;
    [HideInInspector]
    public int beAttackTrigger;

    [HideInInspector]
    public int beAttackIDInt;
    [HideInInspector]
    public int birthAniIDInt;
    [HideInInspector]
    public int noBirthAniBool;
    [HideInInspector]
    public int attackIDInt;

    void Awake()
    {
        // Each string must match the state's path in the Animator Controller exactly. Renaming a
        // state there without changing its string here leaves a hash that matches no state.
        deathState = Animator.StringToHash("Base Layer.Death");
        idleAndRunState = Animator.StringToHash("Base Layer.IdleAndRun");
        beAttackState = Animator.StringToHash("Base Layer.BeAttack");
        
        noMoveState = Animator.StringToHash("Base Layer.NoMove");
        toAirState = Animator.StringToHash("Base Layer.ToAir");
        toGroundState = Animator.StringToHash("Base Layer.ToGround");
        getUpState = Animator.StringToHash("Base Layer.GetUp");
        hitToGroundState = Animator.StringToHash("Base Layer.HitToGround");
        hitGetUpState = Animator.StringToHash("Base Layer.HitGetUp");
        beHitDownState = Animator.StringToHash("Base Layer.BeHitDown");
        shakeHeadState = Animator.StringToHash("Base Layer.ShakeHead");
        rollInAirState = Animator.StringToHash("Base Layer.RollInAir");

        // SetBirthAni plays this state before starting a birth animation.
        emptyState = Animator.StringToHash("Base Layer.Empty");
        birthState1 = Animator.StringToHash("Base Layer.Birth1");
        birthState2 = Animator.StringToHash("Base Layer.Birth2");
        birth3_JumpState = Animator.StringToHash("Base Layer.Birth3_Jump");
        birth3_DownState = Animator.StringToHash("Base Layer.Birth3_Down");

        skill0State = Animator.StringToHash("Base Layer.Skill0");
        skill1State = Animator.StringToHash("Base Layer.Skill1");
        skill2State = Animator.StringToHash("Base Layer.Skill2");
        
        // Parameter hashes have no layer prefix, unlike the state paths above.
        speedFloat = Animator.StringToHash("speed");

        deathTrigger = Animator.StringToHash("death");
        attackTrigger = Animator.StringToHash("attack");
        beAttackTrigger = Animator.StringToHash("beAttack");

        beAttackIDInt = Animator.StringToHash("beAttackID");
        birthAniIDInt = Animator.StringToHash("birthAniID");
        noBirthAniBool = Animator.StringToHash("noBirthAni");
        attackIDInt = Animator.StringToHash("attackID");
    }

}
