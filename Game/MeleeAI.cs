/*
 * Drives an ordinary melee enemy as a state machine over logicType, with decisions made by
 * LogicFrame every 0.3 seconds through InvokeRepeating and animation bookkeeping done in Update
 * every frame. Update handles birth movement, walking to a birth destination, the push after
 * death, hit-reaction and skill-state tracking, the animator speed, and curve-driven knockback and
 * attack movement. LogicFrame refreshes the enemy list and dispatches Idle, Move and Attack to
 * SearchTarget, MoveToTarget and AttackTarget. After death it returns the object to ObjectPool,
 * and while alive it re-picks the target between the guard car and the player unless frost is set.
 * OnBeHit and KillSelf both enter Death and set deadMoveDir for the push in Update.
 */
using UnityEngine;

public class MeleeAI : EnemyAIBase, IDestroy
{
    /// <summary>
    /// Upper bound of the random delay before the first LogicFrame, so enemies spawned together do
    /// not all decide on the same tick.
    /// </summary>
    float logicDelayTime = 1.0f;

    // Use this for initialization
    public override void Init()
    {
        base.Init();

        if (logicType != AILogicType.Death)
            logicType = AILogicType.Idle;
    }

    // Use this for initialization
    void Start()
    {
        Init();

        // The first tick comes after 0 to 1 s and the rest follow every 0.3 s; e.g. a delay of
        // 0.42 gives ticks at 0.42, 0.72 and 1.02 s.
        InvokeRepeating("LogicFrame", Random.Range(0, logicDelayTime), 0.3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Any exception is logged through Debug.LogException, and the rest of that frame's work is
        // skipped.
        try
        {
            if (myAnimator == null)
                return;

            int animHashID = myAnimator.GetCurrentAnimatorStateInfo(0).nameHash;

            //出生阶段
            if (animHashID == myAniHashID.emptyState || animHashID == myAniHashID.birthState1 ||
                animHashID == myAniHashID.birthState2 || animHashID == myAniHashID.birth3_JumpState ||
                animHashID == myAniHashID.birth3_DownState)
            {
                // Birth movement follows the curve for birthMoveID, sampled at seconds since
                // birthTime.
                if (birthMove)
                {
                    myCController.Move(myTransform.forward * birthMoveSpeed[birthMoveID].Evaluate(Time.time - birthTime) * Time.deltaTime);
                }
                return;
            }

            //出生走到了目标点就停下
            if (birthGoToDest)
            {
                Vector3 verPos = myTransform.position;
                verPos.y = 0;
                Vector3 verDest = birthDestPoint;
                verDest.y = 0;
                if (Vector3.Distance(verPos, verDest) < 1f)
                {
                    if(myNavAgent.enabled)
                        myNavAgent.Stop();
                    myAnimator.SetFloat(myAniHashID.speedFloat, 0);
                    birthGoToDest = false;

                    // birthUnActiveAI turns the whole component off on arrival, which also makes
                    // OnBeHit ignore hits until it is enabled again.
                    if (birthUnActiveAI)
                        this.enabled = false;
                }
                else
                {
                    myAnimator.SetFloat(myAniHashID.speedFloat, navAgentSpeed);
                }
                return;
            }

            //被击退的移动控制
            if (deadMove && beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length)
            {
                myCController.Move(deadMoveDir * beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - deathTime) * Time.deltaTime);
            }

            //死亡状态不做类似受击等其他检测
            if (logicType == AILogicType.Death || Death())
                return;

            //受击状态判断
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
                if (!beAttack)
                    beAttack = true;
            }
            else
            {
                //受击计时结束
                if (beAttack && (!Death()))
                {
                    beAttack = false;
                    beAttackMove = false;
                    myNavAgent.ResetPath();
                    myNavAgent.Resume();
                    MoveToTarget();
                }
            }

            //找到了釆用的技能，播放技能动作
            if (usingSkillInfo != null && !attacking)
            {
                // A skill counts as started only once the animator has entered its state; it is
                // then moved from usingSkillInfo to lastSkillInfo and its trigger is cleared.
                if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName(usingSkillInfo.AnimatorState))
                {
                    //技能攻击情况下的移动状态
                    attackTime = Time.time;
                    attacking = true;

                    Vector3 verDestination = targetCollider.ClosestPointOnBounds(myTransform.position);
                    verDestination.y = myTransform.position.y;
                    myTransform.LookAt(verDestination, Vector3.up);

                    myAnimator.ResetTrigger(Animator.StringToHash(usingSkillInfo.AnimatorTrigger));
                    birthDamageSkillInfo = usingSkillInfo;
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
            }//end if (attacking)

            //根据状态调整动画参数
            if (NavAgentFinish())
            {
                myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
            }
            else if (logicType != AILogicType.Move || beAttack || attacking ||
                (currentTarget != null && GetDistance() < stopDistance))
            {
                myNavAgent.Stop();
                myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
            }
            else
            {
                // Otherwise the animator follows currentSpeed, which MoveToTarget varies.
                myAnimator.SetFloat(myAniHashID.speedFloat, currentSpeed);
            }

            //被击退的移动控制
            if (beAttack && beAttackMove && beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length)
            {
                myCController.Move(beAttackMoveDir * beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - beAttackTime) * Time.deltaTime);
            }

            //攻击带移动
            if (isAttackMove)
            {
                // An index outside attackMoveSpeed, including -1 from AttackMove, cancels the
                // attack movement.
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
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    void LogicFrame()
    {
        // Until playerOne exists, each tick retries Init and runs no logic.
        if (playerOne == null)
        {
            Init();
            return;
        }

        // frost blocks every decision except the Death branch, so a dead enemy still sinks and
        // returns to the pool.
        if(frost && logicType != AILogicType.Death)
        {
            return;
        }

        UpdateEnemyList();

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
                ClearSlowFrost();
                if (Time.time > deathTime + sinkTime)
                    SinkBody();
                if (Time.time > deathTime + disappearTime)
                {
                    //不要删除了，压回对象池里面
                    myMonster.ClearBuff();
                    ObjectPool.instance.DestoryObject(myMonster.PERSONDATA.excelid.ToString(), gameObject);
                }
                break;
        }//end switch (logicType)

        //死亡状态不做类似受击等其他检测
        if (logicType == AILogicType.Death || Death())
            return;

        //防守车AI逻辑优先找防守车
        if (guardCarAI != null && guardCarAI.PlayerFarAway())
        {
            SelectGuardCar();
        }
        else
        {
            SelectPlayer();
        }
    }

    protected override void SearchTarget()
    {
        //战斗状态胜利中，不搜索战斗
        if (playerController != null && 
            playerController.BattleSceneResult == SceneResult.Fail)
            return;

        if (playerController == null || playerController.Death())
            return;

        if (currentTarget == null)
            SelectPlayer();

        // usingSkillInfo is read right after ChooseSkillNew returns true, and the skill must also
        // pass CanUseSkill before the switch to Attack.
        if (ChooseSkillNew(true) && 
            usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
        {
            logicType = AILogicType.Attack;
            return;
        }

        if (currentTarget != null && GetDistance() > startMoveDistance)
        {
            logicType = AILogicType.Move;
            return;
        }
    }

    protected override void MoveToTarget()
    {
        //战斗状态胜利中，不搜索战斗
        if (playerController != null &&
            playerController.BattleSceneResult == SceneResult.Fail)
        {
            logicType = AILogicType.Idle;
            return;
        }

        // A missing or dead target clears all four target fields together and falls back to Idle.
        if (currentTarget == null || (targetDeath != null && targetDeath()))
        {
            currentTarget = null;
            targetCollider = null;
            targetTrans = null;
            targetDeath = null;
            logicType = AILogicType.Idle;
            return;
        }

        // During a hit reaction the state is kept; Update restarts movement when the reaction
        // ends.
        if (beAttack)
            return;

        // Beyond searchDistance the chase is dropped back to Idle.
        if (currentTarget != null && GetDistance() > searchDistance)
        {
            logicType = AILogicType.Idle;
            return;
        }

        //使用技能的情况下
        if (usingSkillInfo != null &&
            usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
        {
            logicType = AILogicType.Attack;

            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
            return;
        }

        if (currentTarget != null)
        {
            if (TestAttackTarget(true) &&
                usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
            {
                logicType = AILogicType.Attack;

                myNavAgent.Stop();
                myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
                return;
            }
        }

        // slow cuts the chase speed to a fifth.
        float slowMulti = 1.0f;
        if(slow)
        {
            slowMulti = 0.2f;
        }

        //找到了攻击目地，会停止搜索，这个时候来变换速度
        if (beginRunDis < 0.1f && changeSpeedTimeMax>changeSpeedTimeMin && Time.time >= changeSpeedTime)
        {
            changeSpeedTime = Time.time + Random.Range(changeSpeedTimeMin, changeSpeedTimeMax);
            if (currentSpeed < navAgentSpeed)
            {
                currentSpeed = navAgentSpeed *slowMulti;
            }
            else
            {
                currentSpeed = navAgentSpeed*slowMulti / 2;
            }
        }

        if (currentTarget == null || GetDistance() < stopDistance)
        {
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
        }
        else
        {
            if (beginRunDis > 0.1f)
            {
                // Inside beginRunDis the speed eases from full to half over each 4 s cycle of
                // Time.time; e.g. at Time.time 9, (9 % 4) / 4 = 0.25 gives 0.875 of navAgentSpeed,
                // times slowMulti.
                if (GetDistance() < beginRunDis)
                {
                    currentSpeed = Mathf.Lerp(navAgentSpeed, navAgentSpeed / 2, (Time.time % 4.0f) / 4.0f) * slowMulti;
                }
                else
                {
                    currentSpeed = Mathf.Lerp(navAgentSpeed / 2, navAgentSpeed, (Time.time % 4.0f) / 4.0f);
                    currentSpeed = navAgentSpeed * slowMulti;
                }
            }

            // The agent always gets currentSpeed, whichever rule above set it.
            myNavAgent.speed = currentSpeed;
            // The destination is the nearest point on the target's bounds, refreshed every tick.
            myNavAgent.destination = targetCollider.ClosestPointOnBounds(myTransform.position);
        }

        return;
    }

    private void AttackTarget()
    {
        //战斗状态胜利中，不搜索战斗
        if (playerController != null &&
            playerController.BattleSceneResult == SceneResult.Fail)
        {
            logicType = AILogicType.Idle;
            return;
        }

        if (currentTarget == null || (targetDeath != null && targetDeath()))
        {
            currentTarget = null;
            targetCollider = null;
            targetTrans = null;
            targetDeath = null;
            logicType = AILogicType.Idle;
            return;
        }

        // A hit cancels a pending skill and its last trigger, and the enemy resumes chasing if it
        // is out of startMoveDistance.
        if (beAttack)
        {
            usingSkillInfo = null;
            if (lastSkillInfo != null)
            {
                myAnimator.ResetTrigger(lastSkillInfo.AnimatorTrigger);
            }
            if (currentTarget != null && GetDistance() > startMoveDistance)
                logicType = AILogicType.Move;
            return;
        }

        //目标死了移动去找新的
        if (currentTarget != null && usingSkillInfo == null && !TestAttackTarget(false))
        {
            if (currentTarget != null && GetDistance() > startMoveDistance)
                logicType = AILogicType.Move;
            return;
        }

        if (usingSkillInfo != null)
        {
            // The skill trigger is sent each tick while usingSkillInfo is pending; Update clears
            // it once the skill state starts.
            usingSkillInfo.UseMonsterSkill(myAnimator);
        }
    }

    /// <summary>
    /// Kills without damage: HP is set to 0 and the death steps of a fatal hit are repeated, but
    /// without drops, SceneObjectManager removal or the camera effect; the push points away from
    /// playerTrans.
    /// </summary>
    public override void KillSelf()
    {
        //逻辑设置死亡
        myState.monster.HP = 0;
        logicType = AILogicType.Death;
        StopBeAttackMove();

        //只有死亡的时候碰撞关闭
        if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
            Physics.IgnoreCollision(playerOne.collider, collider);

        myNavAgent.enabled = false;

        //如果之前被击中动作还没播放，那么就播放死亡动作
        myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

        deathTime = Time.time;
        myAnimator.SetTrigger(myAniHashID.deathTrigger);

        deadMoveDir = (myTransform.position - playerTrans.position).normalized;
    }

    //被击中
    public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
    {
        if (!this.enabled)
        {
            return;
        }
        if (damage < 0)
        {
            OnBeStrengthen(attack, damage, damageState, beAttackType);
            return;
        }

        if (myState.GODMODE)
            return;

        if (myState.Death)
            return;

        //中毒不播放受击特效
        if (!DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison) && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant) && beAttackEffectScript)
            beAttackEffectScript.RePlay(myTransform.position + Vector3.up, Quaternion.identity);

        // Poison and Cauterant hits skip the effect above and the hit animation below, but their
        // damage still applies here.
        myState.GetDamage(damage, damageState);

        // A hit taken while targeting the guard car switches the target back to the player.
        if (guardCar != null && currentTarget == guardCar)
            SelectPlayer();

        for (int i = 0; i < beAttackFlashs.Count; i++)
            beAttackFlashs[i].BeginFlash(beAttackFlashSpeed);

        if (myState.Death)//death
        {
            if (slowMotion)
            {
                CameraController mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
                if (mainCamera)
                    mainCamera.LookClose(0.8f, 0.2f);
            }

            if (killAllEnemy && SceneObjectManager.Instance != null)
            {
                SceneObjectManager.Instance.KillAllEnemy();
            }

            logicType = AILogicType.Death;
            StopBeAttackMove();

            // Item drops go to SceneInfoManage, and also to DailySceneManage in daily scene mode.
            if (SceneInfoManage.Instance)
                SceneInfoManage.Instance.DropItem(gameObject, myMonster.GetDataTable());

            if (LogicManage.Instance.m_eMode == LOGICMODE.DailyScene && DailySceneManage.instance)
                DailySceneManage.instance.DropItem(gameObject, myMonster.GetDataTable());

            if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
                Physics.IgnoreCollision(playerOne.collider, collider);

            myNavAgent.enabled = false;

            //如果之前被击中动作还没播放，那么就播放死亡动作
            myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

            if (SceneObjectManager.Instance != null)
                SceneObjectManager.Instance.RemoveEnemy(gameObject);

            deathTime = Time.time;
            myAnimator.SetTrigger(myAniHashID.deathTrigger);

            // The push points away from the bullet; bullet is dereferenced here and in the
            // knockback below, so a hit needs a bullet object.
            deadMoveDir = (myTransform.position - bullet.transform.position).normalized;

            //击杀增加气血球
            if (LogicManage.Instance != null && LogicManage.Instance.m_eMode != LOGICMODE.ArmyWarScene)
            {
                // Outside ArmyWarScene, any dropType other than Max always drops a ball; with Max
                // there is a 2 in 100 chance, since Range(0, 100) < 2 hits only 0 or 1, and Max is
                // passed as the type.
                if (dropType != AutoBallControl.eBallType.Max)
                {
                    if (SceneInfoManage.Instance)
                        SceneInfoManage.Instance.DropHpBall(gameObject, dropType);
                }
                else if (Random.Range(0, 100) < 2)
                {
                    if (SceneInfoManage.Instance)
                        SceneInfoManage.Instance.DropHpBall(gameObject, dropType);
                }
            }
        }//end if (itmState.Death)
        else
        {
            // A non-fatal hit always stops the agent and records the knockback time and direction,
            // even during a skill.
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0f);
            beAttackTime = Time.time;
            beAttackMoveDir = (myTransform.position - bullet.transform.position).normalized;

            if (beAttackType != BeAttack_Type.Type_None && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison) && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant))
            {
                myAnimator.SetInteger(myAniHashID.beAttackIDInt, (int)beAttackType);
                myAnimator.SetTrigger(myAniHashID.beAttackTrigger);
            }
        }//end else

        // Base handling runs for every hit that gets this far, fatal or not.
        base.OnBeHit(attack, bullet, damage, damageState, beAttackType);
    }

    public override bool Death()
    {
        return myState.Death;
    }

    public override void AttackMove()
    {
        // The position of the last skill in skillInfos selects the matching curve in
        // attackMoveSpeed, or -1 when it is absent.
        attackMoveID = skillInfos.FindIndex(x => x == lastSkillInfo);
        isAttackMove = true;
    }

    public override void StopAttackMove()
    {
        attackMoveID = -1;
        isAttackMove = false;
    }

    public void OnDestroy()
    {
        // Release the asset bundle named by AssetBundleName when this object is destroyed.
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName, LoadResType.Type_DynamicObj);
    }
}
