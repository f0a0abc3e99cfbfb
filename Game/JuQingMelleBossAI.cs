/*
 * Drives a melee boss enemy as a state machine over logicType (Idle, Move, Attack, Death), with
 * every step run from Update each frame rather than on a timer. Update first lets birth animation
 * states run with curve-driven forward movement. It then dispatches to SearchTarget, MoveToTarget
 * or AttackTarget, and afterwards reads the animator's hit-reaction and skill states to set the
 * beAttack and attacking flags and the animator speed. A chosen skill waits in usingSkillInfo
 * until its animator state is entered, then moves to lastSkillInfo, which AttackMove uses to pick
 * a movement curve. OnBeHit applies damage and, on death, switches to Death, raises OnBossDeath
 * and starts the deathTime clock that sinks and then destroys the object.
 */
using UnityEngine;

public class JuQingMelleBossAI : EnemyAIBase, IDestroy 
{
    /// <summary>
    /// Raised from OnBeHit when a hit kills the boss, after it is removed from SceneObjectManager
    /// and before the death trigger is set; SetDeathTrigger does not raise it.
    /// </summary>
    public System.Action OnBossDeath;

    /// <summary>
    /// When true, Update still runs birth movement but skips the state machine and all later checks
    /// for that frame.
    /// </summary>
    public bool Paused { get; set; }

    public bool IsDeath  
    { 
        get 
        {
            return myState.Death;
        } 
    }

    // Use this for initialization
    public override void Init()
    {
        base.Init();

        // A boss already in Death stays there, so re-initialising never revives it; any other
        // state is reset to Idle.
        if (logicType != AILogicType.Death)
            logicType = AILogicType.Idle;
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // The current state hash of layer 0 gates everything below: birth states, hit-reaction
        // states and skill states are all recognised through it.
        int animHashID = myAnimator.GetCurrentAnimatorStateInfo(0).nameHash;

        if (animHashID == myAniHashID.emptyState || animHashID == myAniHashID.birthState1)
        {
            //出生过程的移动控制
            if (birthMove && birthMoveID >= 0 && birthMoveID < birthMoveSpeed.Length)
            {
                // Speed comes from the curve for birthMoveID, sampled at seconds since birthTime
                // and scaled by deltaTime; e.g. a curve value of 4 at 0.5 s moves about 0.067
                // units forward in a 60 fps frame.
                myCController.Move(myTransform.forward * birthMoveSpeed[birthMoveID].Evaluate(Time.time - birthTime) * Time.deltaTime);
            }

            // Return during birth even when there is no movement, so no AI logic or hit detection
            // runs until the birth animation ends.
            return;
        }

        if (Paused)
            return;

        switch (logicType)
        {
            case AILogicType.Idle:
                SearchTarget();
                break;
            case AILogicType.Move:
                MoveToTarget();
                break;
            case AILogicType.Attack:
                AttackTarget();
                break;
            case AILogicType.Death:
                // Both limits count from deathTime: once sinkTime has passed SinkBody is called
                // each frame, and after disappearTime the object is destroyed.
                if (Time.time > deathTime + sinkTime)
                    SinkBody();
                if (Time.time > deathTime + disappearTime)
                    Destroy(gameObject);
                break;
        }//end switch (logicType)

        //死亡状态不做类似受击等其他检测
        if (logicType == AILogicType.Death || Death())
            return;

        //受击计时开始
        if (animHashID == myAniHashID.beAttackState ||
            animHashID == myAniHashID.noMoveState ||
            animHashID == myAniHashID.toAirState ||
            animHashID == myAniHashID.toGroundState ||
            animHashID == myAniHashID.getUpState ||
            animHashID == myAniHashID.hitToGroundState ||
            animHashID == myAniHashID.hitGetUpState ||
            animHashID == myAniHashID.beHitDownState ||
            animHashID == myAniHashID.shakeHeadState ||
            animHashID == myAniHashID.rollInAirState)
        {
            // beAttack stays true for as long as layer 0 is in any of these hit-reaction states.
            if (!beAttack)
                beAttack = true;
        }
        else
        {
            //受击计时结束
            if (beAttack)
            {
                // On leaving a hit reaction, drop the stale path and resume the agent;
                // MoveToTarget then supplies a fresh destination.
                beAttack = false;
                myNavAgent.ResetPath();
                myNavAgent.Resume();
            }
        }

        //找到了釆用的技能，播放技能动作
        if (usingSkillInfo != null && !attacking)
        {
            // A skill counts as started only once the animator has actually entered its state, not
            // when its trigger was set; until then usingSkillInfo stays pending.
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName(usingSkillInfo.AnimatorState))
            {
                //技能攻击情况下的移动状态
                attackTime = Time.time;
                attacking = true;

                // Face the nearest point of the target's bounds, flattened to this object's height
                // so the boss turns only around the vertical axis.
                Vector3 verDestination = targetCollider.ClosestPointOnBounds(myTransform.position);
                verDestination.y = myTransform.position.y;
                myTransform.LookAt(verDestination, Vector3.up);

                // Clear the trigger so it cannot start the same skill again after the state ends.
                myAnimator.ResetTrigger(Animator.StringToHash(usingSkillInfo.AnimatorTrigger));
                birthDamageSkillInfo = usingSkillInfo;
                // lastSkillInfo is kept for the end-of-skill check below and for AttackMove, which
                // looks up its index in skillInfos.
                lastSkillInfo = usingSkillInfo;
                usingSkillInfo = null;
            }
        }

        //技能播放中
        if (attacking)
        {
            // The attack ends as soon as layer 0 leaves the skill's state.
            if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName(lastSkillInfo.AnimatorState))
            {
                attacking = false;
                usingSkillInfo = null;
            }
        }

        //根据状态调整动画参数
        if (NavAgentFinish())
        {
            myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
        }
        else if (logicType != AILogicType.Move || beAttack || attacking ||
            (currentTarget != null && GetDistance() < stopDistance))
        {
            // Outside Move, while hit or attacking, or inside stopDistance, halt the agent; the
            // speed float is written only when it differs.
            myNavAgent.Stop();

            if (myAnimator.GetFloat(myAniHashID.speedFloat) != 0)
                myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
        }
        else if (GetDistance() > startMoveDistance)
        {
            // Only beyond startMoveDistance is the run speed applied; between stopDistance and
            // startMoveDistance the previous value is left unchanged.
            if (myAnimator.GetFloat(myAniHashID.speedFloat) != navAgentSpeed)
                myAnimator.SetFloat(myAniHashID.speedFloat, navAgentSpeed);
        }

        //被击退的移动控制
        if (beAttack && beAttackMove && beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length)
        {
            // Knockback samples the curve for beAttackMoveID at seconds since beAttackTime, along
            // beAttackMoveDir.
            myCController.Move(beAttackMoveDir * beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - beAttackTime) * Time.deltaTime);
        }

        //攻击带移动
        if (isAttackMove)
        {
            // An index outside attackMoveSpeed, such as -1 from AttackMove when lastSkillInfo is
            // not in skillInfos, cancels the attack movement.
            if (attackMoveID >= attackMoveSpeed.Length || attackMoveID < 0)
            {
                attackMoveID = -1;
                isAttackMove = false;
            }
            else
            {
                myCController.Move(myTransform.forward * attackMoveSpeed[attackMoveID].Evaluate(Time.time - attackTime) * Time.deltaTime);
            }
        }
    }

    protected override void SearchTarget()
    {
        // Nothing happens without a living player.
        if (playerController == null || playerController.Death())
            return;

        if (currentTarget == null)
            SelectPlayer();

        // usingSkillInfo is read right after ChooseSkillNew returns true, and the skill must also
        // pass CanUseSkill against the target before the switch to Attack.
        if (ChooseSkillNew(true) &&
            usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
        {
            logicType = AILogicType.Attack;
            return;
        }

        // Chase only when farther than startMoveDistance; closer than that the boss stays Idle and
        // tries again next frame.
        if (currentTarget != null && GetDistance() > startMoveDistance)
        {
            logicType = AILogicType.Move;
            return;
        }

        return;
    }

    protected override void MoveToTarget()
    {
        if (currentTarget == null)
        {
            logicType = AILogicType.Idle;
            return;
        }

        // A skill already picked takes priority; TestAttackTarget is tried only when there is none
        // or it cannot be used yet.
        if (usingSkillInfo != null &&
            usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
        {
            logicType = AILogicType.Attack;
            return;
        }

        if (currentTarget != null)
        {
            if (TestAttackTarget(true) &&
                usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
            {
                logicType = AILogicType.Attack;
                return;
            }
        }

        // Stop inside stopDistance, path to the nearest point on the target's bounds beyond
        // startMoveDistance, and keep the current path in between.
        if (currentTarget == null || GetDistance() < stopDistance)
        {
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
        }
        else if (GetDistance() > startMoveDistance)
        {
            myNavAgent.speed = navAgentSpeed;
            myNavAgent.destination = targetCollider.ClosestPointOnBounds(myTransform.position);
        }

        return;
    }

    private void AttackTarget()
    {
        if (currentTarget == null)
        {
            logicType = AILogicType.Idle;
            return;
        }

        //目标死了移动去找新的
        if (currentTarget != null && usingSkillInfo == null && !TestAttackTarget(false))
        {
            // With no skill available, switch to Move only when out of startMoveDistance;
            // otherwise stay in Attack and test again next frame.
            if (currentTarget != null && GetDistance() > startMoveDistance)
                logicType = AILogicType.Move;
            return;
        }

        if (usingSkillInfo != null)
        {
            logicType = AILogicType.Attack;

            // The skill trigger is sent again each frame while the skill is pending and no attack
            // is playing; Update clears usingSkillInfo once the state starts.
            if (!attacking)
            {
                usingSkillInfo.UseMonsterSkill(myAnimator);
                myNavAgent.Stop();
            }
            return;
        }
    }

    //被击中
    public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
    {
        if(!this.enabled)
        {
            return;
        }
        // Negative damage goes to OnBeStrengthen and skips all hit handling.
        if (damage < 0)
        {
            OnBeStrengthen(attack, damage, damageState, beAttackType);
            return;
        }

        // God mode and an already dead boss ignore hits, so the death branch below runs at most
        // once per death.
        if (myState.GODMODE)
            return;

        if (myState.Death)
            return;

        if (beAttackEffectScript)
            beAttackEffectScript.RePlay(myTransform.position + Vector3.up, Quaternion.identity);

        // Death is read again after GetDamage, so this hit decides whether the death branch runs.
        myState.GetDamage(damage, damageState);

        for (int i = 0; i < beAttackFlashs.Count; i++)
            beAttackFlashs[i].BeginFlash(beAttackFlashSpeed);

        if (myState.Death)
        {
            if (slowMotion)
            {
                CameraController mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
                if (mainCamera)
                    mainCamera.LookClose(0.2f, 0.2f);
            }

            if (killAllEnemy && SceneObjectManager.Instance != null)
            {
                SceneObjectManager.Instance.KillAllEnemy();
            }

            logicType = AILogicType.Death;

            // Stop colliding with playerOne so the body does not block it; this is only done while
            // both objects are active.
            if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
                Physics.IgnoreCollision(playerOne.collider, collider);

            // Disable the agent so the body no longer paths; from here Update drives sinking and
            // removal from deathTime.
            myNavAgent.enabled = false;
            myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

            if (SceneObjectManager.Instance != null)
                SceneObjectManager.Instance.RemoveEnemy(gameObject);

            deathTime = Time.time;

            //BOSS死亡
            if (OnBossDeath != null)
            {
                OnBossDeath();
            }

            myAnimator.SetTrigger(myAniHashID.deathTrigger);
        }//end if (itmState.Death)
        else
        {
            beAttackTime = Time.time;

            // Hit reactions play only when no skill is pending or playing, so hits do not
            // interrupt attacks; the damage still applies.
            if (usingSkillInfo == null && !attacking)
            {
                myNavAgent.Stop();
                myAnimator.SetFloat(myAniHashID.speedFloat, 0f);

                if (beAttackType != BeAttack_Type.Type_None)
                {
                    // The integer value of the hit type selects the reaction animation through
                    // beAttackIDInt.
                    myAnimator.SetInteger(myAniHashID.beAttackIDInt, (int)beAttackType);
                    myAnimator.SetTrigger(myAniHashID.beAttackTrigger);
                }
            }
        }//end else

        // Base handling runs for every hit that gets this far, fatal or not.
        base.OnBeHit(attack, bullet, damage, damageState, beAttackType);
    }

    //设置死亡触发
    public void SetDeathTrigger()
    {
        // Forces the death animation and sets deathTime without damage, a logicType change or
        // OnBossDeath; Update acts on deathTime only once logicType is Death.
        if (SceneObjectManager.Instance != null)
            SceneObjectManager.Instance.RemoveEnemy(gameObject);
        
        deathTime = Time.time;
        if (myAnimator != null)
        {
            myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);
            myAnimator.SetTrigger(myAniHashID.deathTrigger);
        }
    }

    public override bool Death()
    {
        return myState.Death;
    }

    public override void AttackMove()
    {
        // The position of the last skill in skillInfos selects the matching curve in
        // attackMoveSpeed; FindIndex gives -1 when it is absent, and Update then cancels the
        // movement.
        attackMoveID = skillInfos.FindIndex(x => x == lastSkillInfo);
        isAttackMove = true;
    }

    public override void StopAttackMove()
    {
        attackMoveID = -1;
        isAttackMove = false;
    }

    public void StartBirth()
    {
        SetBirthAni(false);
    }

    public void SetCurrentTarget(PlayerController player)
    {
        // A dead boss ignores new targets, and a null player leaves the current target and state
        // unchanged.
        if (logicType == AILogicType.Death)
            return;

        if (player != null)
        {
            currentTarget = player.gameObject;
            targetCollider = player.gameObject.collider;
            targetTrans = player.gameObject.transform;
            
            // Go straight to Attack; AttackTarget falls back to Move when no skill is ready and
            // the target is out of startMoveDistance.
            logicType = AILogicType.Attack;
        }
    }

    public void OnDestroy()
    {
        // Release the asset bundle named by AssetBundleName when this object is destroyed.
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName, LoadResType.Type_DynamicObj);
    }
}
