/*
 * Runs a melee enemy that chases a target set by SetCurrentTarget and attacks it with skills. Each
 * frame, Update first runs the state step: Move chases through the nav agent, Attack fires the
 * chosen skill, and Death sinks the body and returns it to the object pool. For the living, it
 * then reads the animator to set beAttack, notices when a chosen skill's animation starts and
 * ends, sets the speed parameter, and applies curve-driven hit knockback and attack lunges through
 * the CharacterController. The death slide is applied before the living-only part. Skill choice
 * rotates the list, so the skill just used is tried last next time.
 */
using UnityEngine;

public class JuQingMeleeAI : EnemyAIBase,IDestroy {

	// Use this for initialization
	void Start () {
        // Starts at full nav speed; MoveToTarget may later halve it.
        currentSpeed = navAgentSpeed;
	}
	
	// Update is called once per frame
	void Update () {

        // The player is looked up from the manager every frame until one is found.
        if (playerOne == null && SceneObjectManager.Instance != null)
        {
            playerOne = SceneObjectManager.Instance.playerOne;
        }
        // Read once, before the state step, so the hit-state test below uses the state as it was
        // at the start of this frame.
        int currentAniHash = myAnimator.GetCurrentAnimatorStateInfo(0).nameHash;

        switch (logicType)
        {
            // Update never leaves Idle by itself; SetCurrentTarget moves the enemy to Attack.
            case AILogicType.Idle:
                break;
            case AILogicType.Move:
                MoveToTarget();
                break;
            case AILogicType.Attack:
                AttackTarget();
                break;

            case AILogicType.Death:
                // After sinkTime the body sinks, and after disappearTime it goes back to the pool
                // under its excelid string.
                if (Time.time > deathTime + sinkTime)
                {
                    SinkBody();
                }

                if (Time.time > deathTime + disappearTime)
                {
                    ObjectPool.instance.DestoryObject(myMonster.excelid.ToString(), gameObject);
                }
                break;
        }

        // The death slide moves along deadMoveDir, away from the player, with the curve for
        // beAttackMoveID evaluated at the seconds since death; an out-of-range id skips it.
        if (deadMove)
        {
            if (beAttackMoveID >= 0 && beAttackMoveID < this.beAttackMoveSpeed.Length)
            {
                myCController.Move(deadMoveDir * this.beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - deathTime) * Time.deltaTime);
            }
        }

        if (logicType == AILogicType.Death || Death())
        {
            return;
        }

        // 判断是否处于受击状态
        if (currentAniHash == myAniHashID.beAttackState || currentAniHash == myAniHashID.noMoveState
                || currentAniHash == myAniHashID.toAirState || currentAniHash == myAniHashID.toGroundState
                || currentAniHash == myAniHashID.getUpState || currentAniHash == myAniHashID.hitToGroundState
                || currentAniHash == myAniHashID.hitGetUpState || currentAniHash == myAniHashID.beHitDownState
                || currentAniHash == myAniHashID.shakeHeadState || currentAniHash == myAniHashID.rollInAirState)
        {
            // beAttack is true while any hit-reaction state plays; when that ends, the path is
            // reset and the agent resumed so the chase restarts.
            if (beAttack == false)
            {
                beAttack = true;
            }
        }
        else
        {
            if (beAttack && Death() == false)
            {
                beAttack = false;
                myNavAgent.ResetPath();
                myNavAgent.Resume();
            }
        }

        // 判断技能是否激活
        if (usingSkillInfo != null && attacking == false)
        {
            // A chosen skill counts as started only once the animator is in its state. attackTime
            // is then stamped for the cooldown and lunge curve, the enemy faces the target on the
            // horizontal plane, and the trigger is reset so it cannot fire twice.
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName(usingSkillInfo.AnimatorState))
            {
                attackTime = Time.time;

                attacking = true;

                Vector3 tempPos;
                tempPos = targetCollider.ClosestPointOnBounds(myTransform.position);
                tempPos.y = myTransform.position.y;
                myTransform.LookAt(tempPos, Vector3.up);

                myAnimator.ResetTrigger(Animator.StringToHash(usingSkillInfo.AnimatorTrigger));

                birthDamageSkillInfo = usingSkillInfo;
                lastSkillInfo = usingSkillInfo;
                usingSkillInfo = null;
            }
        }

        // 判断技能是否结束
        if (attacking)
        {
            // The skill ends when the animator leaves lastSkillInfo's state.
            if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName(lastSkillInfo.AnimatorState) == false)
            {
                attacking = false;
                usingSkillInfo = null;
            }
        }

        // The speed parameter is 0 when the agent has finished or is stopped for an attack, a hit
        // or being close; otherwise it is currentSpeed.
        if (NavAgentFinish())
        {
            myAnimator.SetFloat(myAniHashID.speedFloat, 0);
        }
        else if (logicType != AILogicType.Move || beAttack || attacking || (currentTarget != null && GetDistance() < stopDistance))  // 攻击和受击状态时停止
        {
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0);
        }
        else
        {
            myAnimator.SetFloat(myAniHashID.speedFloat, currentSpeed);
        }

        if (beAttack)
        {
            if (beAttackMove)
            {
                if (beAttackMoveID >= 0 && beAttackMoveID < this.beAttackMoveSpeed.Length)
                {
                    // Knockback moves along beAttackMoveDir using the curve evaluated at the
                    // seconds since the hit.
                    myCController.Move(beAttackMoveDir * this.beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - beAttackTime) * Time.deltaTime);
                }
            }
        }

        if (isAttackMove)
        {
            // An invalid attackMoveID, such as the -1 that AttackMove can produce, cancels the
            // lunge.
            if (attackMoveID >= attackMoveSpeed.Length || attackMoveID < 0)
            {
                attackMoveID = -1;
                isAttackMove = false;
            }
            else
            {
                Vector3 tempPos;
                tempPos = targetTrans.position;
                tempPos.y = myTransform.position.y;
                myTransform.LookAt(tempPos, Vector3.up);
                // The lunge turns toward targetTrans each frame and moves forward at the curve
                // value for the seconds since attackTime.
                myCController.Move(myTransform.forward * attackMoveSpeed[attackMoveID].Evaluate(Time.time - attackTime) * Time.deltaTime);
            }
        }
    }

    protected override void MoveToTarget()
    {
        if (currentTarget == null)
        {
            logicType = AILogicType.Idle;
            return;
        }

        if (beAttack)
        {
            return;
        }

        // JuQingTestAttackTarget also stores the chosen skill in usingSkillInfo when it returns
        // true.
        if (currentTarget != null && JuQingTestAttackTarget())
        {
            logicType = AILogicType.Attack;
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0);
            return;
        }
        // 判断距离看是否需要继续移动
        if (currentTarget == null || GetDistance() < stopDistance)
        {
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0);
            return;
        }
        else
        {
            // A beginRunDis above 0.1 turns on a walk band; for example, navAgentSpeed 6,
            // beginRunDis 4 and distance 3 give a speed of 3.
            if (beginRunDis > 0.1f)
            {
                if (GetDistance() < beginRunDis)
                {
                    currentSpeed = navAgentSpeed / 2;
                }
                else
                {
                    currentSpeed = navAgentSpeed;
                }
            }
            myNavAgent.speed = currentSpeed;
            // Heads for the nearest point on the target's bounds rather than its pivot.
            myNavAgent.destination = targetCollider.ClosestPointOnBounds(myTransform.position); // 设置目的地
        }
    }

    void AttackTarget()
    {
        if (currentTarget == null)
        {
            logicType = AILogicType.Idle;
            return;
        }

        // While being hit, any pending skill is dropped and its trigger reset; the enemy leaves
        // Attack only if the target is beyond startMoveDistance.
        if (beAttack)
        {
            usingSkillInfo = null;
            if (lastSkillInfo != null)
            {
                myAnimator.ResetTrigger(lastSkillInfo.AnimatorTrigger);
            }
            if (currentTarget != null && GetDistance() > startMoveDistance)
            {
                logicType = AILogicType.Move;
            }
            return;
        }
        // 距离判断如果目标移动出攻击范围就继续移动
        // 判断是是为了选择技能，有一个小误差，往往当怪物靠近时会读不出使用技能的那一帧
        if (currentTarget != null && usingSkillInfo == null && !JuQingTestAttackTarget())
        {
            // Within startMoveDistance it stays in Attack and tries to pick a skill again next
            // frame.
            if (currentTarget != null && GetDistance() > startMoveDistance)
            {
                logicType = AILogicType.Move;
            }
            return;
        }

        if (usingSkillInfo != null)
        {
            // Called every frame until Update sees the skill's animator state and clears
            // usingSkillInfo.
            usingSkillInfo.UseMonsterSkill(myAnimator);
        }
    }

    bool JuQingTestAttackTarget()
    {
        Vector3 dir = targetTrans.position - myTransform.position;
        // The ray starts one unit along the enemy's up direction and spans the distance between
        // the two positions; any hit tagged Building blocks the attack.
        RaycastHit[] hits = Physics.RaycastAll(myTransform.position + myTransform.up, dir.normalized, dir.magnitude);
        for (int i = hits.Length - 1; i >= 0; i--)
        {
            if (hits[i].collider.gameObject.tag == "Building")
            {
                return false;
            }
        }

        return JuQingChooseSkillNew();
    }

    /// <summary>
    /// Returns true only when it newly picks a skill: false if one is pending, the cooldown is
    /// active or none fits.
    /// </summary>
    bool JuQingChooseSkillNew()
    {
        // 如果有技能使用中则不需要再判断
        if (usingSkillInfo != null)
        {
            return false;
        }
        // 公共技能冷却时间
        if (attackTime + EnemyAIBase.publicCoolDown > Time.time)
        {
            return false;
        }
        // 根据技能的适用条件找到符合使用的技能
        for (int i = 0; i < skillInfos.Count; i++)
        {
            if (skillInfos[i].CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
            {
                usingSkillInfo = skillInfos[i];
                birthDamageSkillInfo = skillInfos[i];
                break;
            }
        }

        if (usingSkillInfo == null)
        {
            return false;
        }
        // 将使用过的放到最后, 也就是说下次不会优先使用刚刚使用的技能，造成轮流使用的效果
        skillInfos.Remove(usingSkillInfo);
        // For example, [A, B, C] with A chosen becomes [B, C, A].
        skillInfos.Add(usingSkillInfo);
        return true;
    }
    //------------------------OTHER------------------------//

    // 死掉
    public override void KillSelf()
    {
        // A forced death: health is set to 0 directly, with no item drop, RemoveEnemy call or hit
        // processing.
        myState.monster.HP = 0;
        logicType = AILogicType.Death;

        StopBeAttackMove();

        if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
        {
            Physics.IgnoreCollision(playerOne.collider, collider);
        }
        myNavAgent.enabled = false;
        myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

        deathTime = Time.time;

        myAnimator.SetTrigger(myAniHashID.deathTrigger);

        if (playerTrans != null)
        {
            // If playerTrans is null, deadMoveDir keeps whatever value it had.
            deadMoveDir = (myTransform.position - playerTrans.position).normalized;
        }
    }

    public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
    {
        if (enabled == false)
        {
            return;
        }
        //----强化相关处理----
        if (damage < 0)
        {
            OnBeStrengthen(attack, damage, damageState, beAttackType);
            return;
        }
        if (myState.GODMODE)
        {
            return;
        }

        if (myState.Death)
        {
            return;
        }

        // The hit effect plays before damage is applied, including on the killing hit.
        if (beAttackEffectScript)
        {
            beAttackEffectScript.RePlay(myTransform.position + Vector3.up, Quaternion.identity);
        }

        myState.GetDamage(damage, damageState);

        for (int i = 0; i < beAttackFlashs.Count; i++)
        {
            beAttackFlashs[i].BeginFlash(beAttackFlashSpeed);
        }

        /*受击事件*/
        if (myState.Death)
        {
            if (slowMotion)
            {
                CameraController cameraCtrl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
                if (cameraCtrl)
                    cameraCtrl.LookClose(0.8f, 0.2f);
            }
            if (killAllEnemy)
            {
                if (SceneObjectManager.Instance != null)
                {
                    SceneObjectManager.Instance.KillAllEnemy();
                }
            }

            logicType = AILogicType.Death;

            StopBeAttackMove();
            if (SceneInfoManage.Instance)
                SceneInfoManage.Instance.DropItem(gameObject,myMonster.GetDataTable());

            if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
            {
                Physics.IgnoreCollision(playerOne.collider, collider);
            }

            myNavAgent.enabled = false;
            myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

            // 从战场中移除
            if (SceneObjectManager.Instance != null)
            {
                SceneObjectManager.Instance.RemoveEnemy(gameObject);
            }
            deathTime = Time.time;

            myAnimator.SetTrigger(myAniHashID.deathTrigger);

            if (playerTrans != null)
            {
                deadMoveDir = (myTransform.position - playerTrans.position).normalized;
            }
        }
        else
        {
            myNavAgent.Stop();
            myAnimator.SetFloat(myAniHashID.speedFloat, 0);

            // Stamped so the knockback curve in Update starts at this hit.
            beAttackTime = Time.time;

            if (beAttackType != BeAttack_Type.Type_None)
            {
                myAnimator.SetInteger(myAniHashID.beAttackIDInt, (int)beAttackType);
                myAnimator.SetTrigger(myAniHashID.beAttackTrigger);
            }
        }
        // The base handler runs after both the lethal and the non-lethal branch.
        base.OnBeHit(attack, bullet, damage, damageState, beAttackType);
    }

    public override bool Death()
    {
        return myState.Death;
    }

    public override void AttackMove()
    {
        // 攻击移动
        attackMoveID = skillInfos.FindIndex(x => x == lastSkillInfo);
        isAttackMove = true;
    }

    public override void StopAttackMove()
    {
        // 攻击移动
        attackMoveID = -1;
        isAttackMove = false;
    }

    public void SetCurrentTarget(PopulaceAI ai)
    {
        // A null ai is ignored; otherwise the enemy goes straight to Attack, and AttackTarget
        // falls back to Move if no skill fits and the target is beyond startMoveDistance.
        if(ai != null)
        {
            currentTarget = ai.gameObject;
            targetCollider = ai.MyCollider;
            targetTrans = ai.gameObject.transform;
            logicType = AILogicType.Attack;
        }
    }

    public void OnDestroy()
    {
        // Releases the asset bundle whenever this object is destroyed.
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName, LoadResType.Type_DynamicObj);
    }
}
