/*
 * Runs a melee boss that walks to its target with a NavMeshAgent and attacks with skills. It also
 * scores damage for an army-war mode and drops loot when it dies. Update drives an Idle, Move,
 * Attack and Death state machine. SearchTarget, MoveToTarget and AttackTarget switch between those
 * states. Update also tracks animator states to start and end skills and hit reactions, and keeps
 * the agent and the speed parameter in step with them. OnBeHit applies damage, updates the
 * army-war score display, and handles death (drops, removal and animation) before calling the base
 * class.
 */
using System;
using UnityEngine;

public class MelleBossAI : EnemyAIBase, IDestroy
{
	public override void Init ()
	{
		base.Init ();
		// Keeps a Death state set earlier, so calling Init again cannot revive the boss.
		if (logicType != AILogicType.Death)
			logicType = AILogicType.Idle;
	}
	//
	void Start ()
	{
		Init ();
	}
	//
	void Update ()
	{
		// Any exception in the frame's logic is caught and logged with Debug.LogException, and the
		// rest of that frame is skipped.
		try {
			if (playerOne == null) {
				Init ();
				return;
			}
			
			if (paused)
				return;
			
			UpdateEnemyList ();
			
			switch (logicType) {
			case AILogicType.Idle:
				SearchTarget ();
				break;
			case AILogicType.Move:
				MoveToTarget ();
				break;
			case AILogicType.Attack:
				AttackTarget ();
				break;
			case AILogicType.Death:
				// After death the body sinks at sinkTime. At disappearTime its buffs are cleared,
				// if it has a monster, and the object is destroyed.
				if (Time.time > deathTime + sinkTime) {
					SinkBody ();
				}
				
				if (Time.time > deathTime + disappearTime) {
                    if (myMonster != null)
                        myMonster.ClearBuff();
					Destroy (gameObject);
				}
				break;
			}
			
			if (logicType == AILogicType.Death || Death ())
				return;
			
			int stateHashID = myAnimator.GetCurrentAnimatorStateInfo (0).nameHash;
			
			if (stateHashID == myAniHashID.beAttackState ||
				stateHashID == myAniHashID.noMoveState ||
				stateHashID == myAniHashID.toAirState ||
				stateHashID == myAniHashID.toGroundState ||
				stateHashID == myAniHashID.getUpState ||
				stateHashID == myAniHashID.hitToGroundState ||
				stateHashID == myAniHashID.hitGetUpState ||
				stateHashID == myAniHashID.beHitDownState ||
				stateHashID == myAniHashID.shakeHeadState ||
			    stateHashID == myAniHashID.rollInAirState) {
				if (beAttack == false)
					beAttack = true;
			} else {
				// When a hit reaction ends, the agent's old path is dropped and the agent resumes,
				// so movement restarts from a fresh destination.
				if (beAttack == true) {
					beAttack = false;
					
					myNavAgent.ResetPath ();
					myNavAgent.Resume ();
				}
			}

			if (usingSkillInfo != null && attacking == false) {
				// The skill becomes active only once the animator enters its state. The boss then
				// faces the target horizontally, the trigger is reset, and the skill moves to
				// lastSkillInfo.
				if (myAnimator.GetCurrentAnimatorStateInfo (0).IsName (usingSkillInfo.AnimatorState)) {
					attackTime = Time.time;
					attacking = true;
					
					Vector3 pointTar = targetCollider.ClosestPointOnBounds (myTransform.position);
					pointTar.y = myTransform.position.y;
					myTransform.LookAt (pointTar, Vector3.up);
					
					myAnimator.ResetTrigger (Animator.StringToHash (usingSkillInfo.AnimatorTrigger));
					
					birthDamageSkillInfo = usingSkillInfo;

					lastSkillInfo = usingSkillInfo;
					usingSkillInfo = null;
				}
			}
			
			if (attacking) {
				if (!myAnimator.GetCurrentAnimatorStateInfo (0).IsName (lastSkillInfo.AnimatorState)) {
					attacking = false;
					usingSkillInfo = null;
				}
			}
			
			// The speed parameter drives the walk animation. It is set to zero when the agent has
			// finished, or when the boss should not be moving: not in Move, reacting to a hit,
			// attacking, or within stopDistance.
			if (NavAgentFinish ()) {
				myAnimator.SetFloat (myAniHashID.speedFloat, 0);
			} else {
				if (logicType != AILogicType.Move || beAttack == true
					|| attacking == true || (currentTarget != null && GetDistance () < stopDistance)) {
					myNavAgent.Stop (false);
					
					if (myAnimator.GetFloat (myAniHashID.speedFloat) != 0)
						myAnimator.SetFloat (myAniHashID.speedFloat, 0);
				} else {
					// Walking speed is applied only beyond startMoveDistance. The value is written
					// only when it changes.
					if (GetDistance () > startMoveDistance && myAnimator.GetFloat (myAniHashID.speedFloat) != navAgentSpeed)
						myAnimator.SetFloat (myAniHashID.speedFloat, navAgentSpeed);
				}
			}
			
			if (beAttack && beAttackMove) {
				// The knockback curve is sampled by time since the last hit. IDs outside the array
				// are skipped.
				if (beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length)
					myCController.Move (beAttackMoveDir * beAttackMoveSpeed [beAttackMoveID].Evaluate (Time.time - beAttackTime) * Time.deltaTime);
			}
			
			if (isAttackMove) {
				// A -1 from AttackMove's FindIndex, or any out-of-range ID, turns attack movement
				// off.
				if (attackMoveID >= attackMoveSpeed.Length || attackMoveID < 0) {
					attackMoveID = -1;
					isAttackMove = false;
				} else {
					myCController.Move (myTransform.forward * attackMoveSpeed [attackMoveID].Evaluate (Time.time - attackTime) * Time.deltaTime);
				}
			}
			
			if (guardCarAI != null && guardCarAI.PlayerFarAway ()) {
				SelectGuardCar ();
			} else {
				SelectPlayer ();
			}
		} catch (Exception ex) {
			Debug.LogException (ex);
		}
	}

	protected override void SearchTarget ()
	{
		if (playerController != null && playerController.BattleSceneResult == SceneResult.Fail) {
			return;
		}
		if (playerController == null || playerController.Death ()) {
			return;
		}
		if (currentTarget == null)
			SelectPlayer ();

		if (ChooseSkillNew (true)) {
			if (usingSkillInfo.CanUseSkill (targetCollider, myTransform,false,skillBeginTime)) {
				logicType = AILogicType.Attack;
				return;
			}
		}


		// A target beyond startMoveDistance switches to Move. A nearer one keeps the boss in Idle,
		// which retries skill selection next frame.
		if (currentTarget != null && GetDistance () > startMoveDistance) {
			logicType = AILogicType.Move;
			return; 
		}
	}
	//
	protected override void MoveToTarget()
	{
		if (playerController != null && playerController.BattleSceneResult == SceneResult.Fail)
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

		// A skill that is already queued is tried before a new one is chosen.
		// TestAttackTarget(true) is expected to set usingSkillInfo before CanUseSkill is called on
		// it.
		if (usingSkillInfo != null) 
		{
			if(usingSkillInfo.CanUseSkill(targetCollider, myTransform,false,skillBeginTime))
			{
				logicType = AILogicType.Attack;
				return;
			}
		}
		
		if (currentTarget != null && TestAttackTarget(true))
		{
			if(usingSkillInfo.CanUseSkill(targetCollider, myTransform,false,skillBeginTime))
			{
				logicType = AILogicType.Attack;
				return;
			}
		}

		// Between stopDistance and startMoveDistance the agent is left as it is. This gap stops
		// the boss from starting and stopping rapidly at the edge of range.
		if (currentTarget == null || GetDistance() < stopDistance)
		{
			myNavAgent.Stop(false);
			myAnimator.SetFloat(myAniHashID.speedFloat, 0);
		}
		else if(GetDistance() > startMoveDistance)
		{
			myNavAgent.speed = navAgentSpeed;
			// The destination is the nearest point on the target's collider, not its centre, so
			// large targets are approached at their surface.
			myNavAgent.destination = targetCollider.ClosestPointOnBounds (myTransform.position);
		}
	}
	//
	void AttackTarget ()
	{
		if (playerController != null && playerController.BattleSceneResult == SceneResult.Fail) {
			logicType = AILogicType.Idle;
			return;
		}
		
		if (currentTarget == null || (targetDeath != null && targetDeath ())) {
			currentTarget = null;
			targetCollider = null;
			targetTrans = null;
			targetDeath = null;
			logicType = AILogicType.Idle;
			return;
		}
		
		// If no skill is ready and the target is beyond startMoveDistance, the boss goes back to
		// chasing it. Otherwise it waits in Attack.
		if (currentTarget != null && usingSkillInfo == null && TestAttackTarget (false) == false) {
			if (currentTarget != null && GetDistance () > startMoveDistance) {
				logicType = AILogicType.Move;
			}
			return;
		}
		
		if (usingSkillInfo != null && attacking == false) {
			usingSkillInfo.UseMonsterSkill (myAnimator);
			// The agent is stopped each frame while a queued skill is being triggered, so the boss
			// attacks in place.
			myNavAgent.Stop (false);
		}
	}
	//
	public override void KillSelf ()
	{
		myState.monster.HP = 0;
		logicType = AILogicType.Death;
		
		if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
			Physics.IgnoreCollision (playerOne.collider, gameObject.collider);
		
		// The agent is disabled before the death animation so it no longer moves or repaths the
		// body.
		myNavAgent.enabled = false;
		myAnimator.ResetTrigger (myAniHashID.beAttackTrigger);
		
		deathTime = Time.time;
		myAnimator.SetTrigger (myAniHashID.deathTrigger);
	}
	//
	public override void OnBeHit (GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
	{
		if (!enabled)
			return;
		
		if (playerController != null && playerController.BattleSceneResult == SceneResult.Fail) {
			return;
		}
		if (damage < 0) {
			// Negative damage is treated as a strengthening effect and does not take the damage
			// path.
			OnBeStrengthen(attack, damage, damageState, beAttackType);
			return;
		}

		float c1 = GameConfigManager.gameConfig.army_war_get_point_c1;
		float c2 = GameConfigManager.gameConfig.army_war_get_point_c2;
		float c3 = GameConfigManager.gameConfig.army_war_get_point_c3;
		float c4 = GameConfigManager.gameConfig.army_war_get_point_c4;

		int bosslevel = myState.monster.LEVEL;

		if (myState.GODMODE) {
			return;
		}
		if (myState.Death) {
			return;
		}
		    
		if (!DamageState.GetState (damageState, ENUM_DAMAAGE_STATE.Poison) &&
			!DamageState.GetState (damageState, ENUM_DAMAAGE_STATE.Cauterant)) {
			if (beAttackEffectScript)
				beAttackEffectScript.RePlay (myTransform.position + Vector3.up, Quaternion.identity);
		}

		myState.GetDamage (damage, damageState);
		
		if (ArmyWarController.instance && damage > 0) {
			ArmyWarController.instance.getHP += damage;  //积分

			// The score uses x as the accumulated damage divided by 1000, then computes x^c1 /
			// (x^c1 + level^c2) * c4 + c3, truncated to int. Example: c1 = c2 = 1, c3 = 0, c4 =
			// 1000, accumulated 5000 and level 5 give 5 / (5 + 5) * 1000 = 500.
			int get_point =(int) ((System.Math.Pow((ArmyWarController.instance.getHP/1000f), c1)) / (System.Math.Pow((ArmyWarController.instance.getHP/1000f), c1) + System.Math.Pow(bosslevel, c2)) * c4 + c3);
			// The displayed score never goes below 270, whatever the formula gives.
			if(get_point < 270) get_point = 270;

			// Totals over one million are divided by 10000 and shown with a unit suffix. Nothing
			// is shown when the player's damage-number setting is off.
			if(Player.Instance.PPTL.isShowDamageNum)
			{
			   if(ArmyWarController.instance.getHP > 1000000)
						   BattlePanel.Instance.DamageNum((ArmyWarController.instance.getHP/10000).ToString() + "万");
			   else
				   BattlePanel.Instance.DamageNum(ArmyWarController.instance.getHP.ToString());

				BattlePanel.Instance.Fame(get_point.ToString());
			}
		}
		
		if (guardCar != null && currentTarget == guardCar) {
			SelectPlayer ();
		}
		
		// Every registered flash effect restarts on each hit, including poison and burn ticks.
		for (int i = 0; i < beAttackFlashs.Count; i++) {
			beAttackFlashs [i].BeginFlash (beAttackFlashSpeed);
		}
		
		if (myState.Death) {
			// The death steps are wrapped so that a failure part-way still removes the boss from
			// the scene's enemy list.
			try {
				if (OnEnemyDead != null) {
					if (SceneOverallParam.inst && killAllEnemy) {
						SceneOverallParam.inst.bCloseBirthAI = killAllEnemy;
					}
					OnEnemyDead ();
				}
				
				//Test slow motion
				if (slowMotion) {
					CameraController script = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraController> ();
					if (script) {
						script.LookClose (0.2f, 0.2f, true);
					}
				}
				
				if (killAllEnemy && SceneObjectManager.Instance != null) {
					SceneObjectManager.Instance.KillAllEnemy ();
				}
				
				logicType = AILogicType.Death;
				if (SceneInfoManage.Instance) {
					// The normal scene drop always happens when its manager exists. A daily scene
					// adds its own drop, and a boss that ends the scene also rolls the boss drop
					// table.
					SceneInfoManage.Instance.DropItem (gameObject, myMonster.GetDataTable ());
				}
				if(LogicManage.Instance.m_eMode == LOGICMODE.DailyScene && DailySceneManage.instance)
				{
					DailySceneManage.instance.DropItem(gameObject,myMonster.GetDataTable());
				}
				
				if ( killAllEnemy && SceneInfoManage.Instance) {
					SceneInfoManage.Instance.BossDropItem (gameObject, myMonster.GetDataTable ());
				}
				
				if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
					Physics.IgnoreCollision (playerOne.collider, gameObject.collider);
				
				myNavAgent.enabled = false;
				myAnimator.ResetTrigger (myAniHashID.beAttackTrigger);
				
				if (SceneObjectManager.Instance != null) {
					SceneObjectManager.Instance.RemoveEnemy (gameObject);
				}
				
				deathTime = Time.time;
				myAnimator.SetTrigger (myAniHashID.deathTrigger);
			} catch (Exception ex) {
				Debug.LogError ("怪物死亡异常：" + ex.StackTrace);
				if (SceneObjectManager.Instance != null) {
					SceneObjectManager.Instance.RemoveEnemy (gameObject);
				}
			}
		} else {
			
			beAttackTime = Time.time;
			// Hit reactions are skipped while a skill is queued or playing. Otherwise the agent is
			// stopped and the walk animation zeroed before the reaction is triggered.
			if (usingSkillInfo == null && attacking == false) {
				myNavAgent.Stop (false);
				myAnimator.SetFloat (myAniHashID.speedFloat, 0);
				if (beAttackType != BeAttack_Type.Type_None &&
					!DamageState.GetState (damageState, ENUM_DAMAAGE_STATE.Poison) &&
					!DamageState.GetState (damageState, ENUM_DAMAAGE_STATE.Cauterant)) {
					myAnimator.SetInteger (myAniHashID.beAttackIDInt, (int)beAttackType);
					myAnimator.SetTrigger (myAniHashID.beAttackTrigger);
				}
			}
		}
		
		base.OnBeHit (attack, bullet, damage, damageState, beAttackType);
	}
	//
	public override bool Death ()
	{
		return myState.Death;
	}
	//
	public override void AttackMove ()
	{
		// Picks the movement curve at lastSkillInfo's index in skillInfos. It is -1 when that
		// skill is absent, and Update then clears it.
		attackMoveID = skillInfos.FindIndex (x => x == lastSkillInfo);
		isAttackMove = true;
	}
	//
	public override void StopAttackMove ()
	{
		attackMoveID = -1;
		isAttackMove = false;
	}

	public void OnDestroy()
	{
		AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName, LoadResType.Type_DynamicObj);
	}
}
