/*
 * Runs a boss that cannot be killed at its current level: each time its HP is used up it moves to
 * the next level, and the extra damage carries over. All damage dealt is added up into a total
 * that sets a score, which is shown on the battle panel. Update drives a small state machine
 * (Idle, Attack, Death) on top of EnemyAIBase. SearchTarget and AttackTarget pick and start
 * skills. Update then watches the animator to see when a skill or a hit reaction begins and ends.
 * OnBeHit does the damage, level and score bookkeeping, then hands on to the base class.
 */
using System.Text;
using UnityEngine;

public class HuntedBossAI : EnemyAIBase, IDestroy
{
	/// <summary>
	/// Set only by Update's Death branch. Once it is true, OnBeHit ignores every later hit.
	/// </summary>
	public bool isRealDeath = false;
	public GameObject effect;

	/// <summary>
	/// Running total of damage counted across all levels. Each hit recomputes fame from it and
	/// copies it to BossHuntingManage.costhp.
	/// </summary>
	public long beAttackDamage = 0;
	/// <summary>
	/// Always derived as beAttackDamage divided by bosshunting_pointfix using integer division, so
	/// any remainder is dropped.
	/// </summary>
	public int fame = 0;

	public override void Init ()
	{
		base.Init ();
		// Keeps a Death state set earlier, so calling Init again cannot bring a dead boss back to
		// Idle.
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
		if (playerOne == null) {
			// Until a player exists, Init is retried every frame and no AI logic runs.
			Init ();
			return;
		}
		if (paused)
			return;
		
		// Slow and frost are removed every frame, so this boss is never held in them.
		if (slow || frost)
			ClearSlowFrost ();
		
		UpdateEnemyList ();
		
		if (myState.Death)
			logicType = AILogicType.Death;
		
		switch (logicType) {
		case AILogicType.Idle:
			SearchTarget ();
			break;
		case AILogicType.Move:
			// This class has no movement logic, so a Move state only sends the boss straight back
			// to Idle.
			logicType = AILogicType.Idle;
			break;
		case AILogicType.Attack:
			AttackTarget ();
			break;
		case AILogicType.Death:
			// Marks the death as final. The body sinks after sinkTime, and after disappearTime its
			// buffs are cleared and the object is destroyed.
			isRealDeath = true;
			if (Time.time > deathTime + sinkTime)
				SinkBody ();
			
			if (Time.time > deathTime + disappearTime) {
                myMonster.ClearBuff();
                Destroy(gameObject);
			}
			break;
		}
		
		if (logicType == AILogicType.Death || Death ())
			return;
		
		// While the animator is in any hit, knock-down or get-up state, beAttack stays true. That
		// gates the hit-knockback movement below and lets OnBeHit play new hit reactions.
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
			if (beAttack == true) {
				beAttack = false;
			}
		}
		
		if (usingSkillInfo != null && attacking == false) {
			// The skill counts as started only once the animator has entered its state. At that
			// point the boss turns to face the nearest point on the target at its own height. The
			// trigger is reset so the skill does not fire again, and the skill moves from
			// usingSkillInfo to lastSkillInfo.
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
			// The attack ends when the animator leaves lastSkillInfo's state. This lets
			// SearchTarget and AttackTarget choose a new skill.
			if (!myAnimator.GetCurrentAnimatorStateInfo (0).IsName (lastSkillInfo.AnimatorState)) {
				attacking = false;
				usingSkillInfo = null;
			}
		}
		
		if (beAttack && beAttackMove) {
			// The knockback curve is sampled by time since the last hit. An ID outside
			// beAttackMoveSpeed leaves the boss in place.
			if (beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length)
				myCController.Move (beAttackMoveDir * beAttackMoveSpeed [beAttackMoveID].Evaluate (Time.time - beAttackTime) * Time.deltaTime);
		}
		
		if (isAttackMove) {
			// attackMoveID comes from AttackMove's FindIndex, which can be -1. An out-of-range ID
			// turns the attack movement off rather than indexing the array.
			if (attackMoveID >= attackMoveSpeed.Length || attackMoveID < 0) {
				attackMoveID = -1;
				isAttackMove = false;
			} else {
				myCController.Move (myTransform.forward * attackMoveSpeed [attackMoveID].Evaluate (Time.time - attackTime) * Time.deltaTime);
			}
		}
		
		// The guard car becomes the target only while its AI reports the player far away.
		// Otherwise the player is reselected every frame.
		if (guardCarAI != null && guardCarAI.PlayerFarAway ()) {
			SelectGuardCar ();
		} else {
			SelectPlayer ();
		}
	}
	//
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
		
		// The boss enters Attack only when a skill is chosen and its range and timing checks pass
		// against the current target collider.
		if (ChooseSkillNew (true)) {
			if (usingSkillInfo.CanUseSkill (targetCollider, myTransform, false, skillBeginTime)) {
				logicType = AILogicType.Attack;
				return;
			}
		}
		
		if (currentTarget != null && GetDistance () > startMoveDistance) {
			Debug.Log ("startMoveDistance" + GetDistance ());
			logicType = AILogicType.Idle;
			return; 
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
		
		// If no skill is queued and the target cannot be attacked, the boss waits. It falls back
		// to Idle when the target is beyond startMoveDistance.
		if (currentTarget != null && usingSkillInfo == null && TestAttackTarget (false) == false) {
			if (currentTarget != null && GetDistance () > startMoveDistance) {
				logicType = AILogicType.Idle;
			}
			return;
		}
		
		if (usingSkillInfo != null && attacking == false) {
			usingSkillInfo.UseMonsterSkill (myAnimator);
		}
	}
	//
	public override void KillSelf ()
	{
		myState.monster.HP = 0;
		logicType = AILogicType.Death;
		
		if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
			Physics.IgnoreCollision (playerOne.collider, gameObject.collider);
		
		myAnimator.ResetTrigger (myAniHashID.beAttackTrigger);
		
		deathTime = Time.time;
		myAnimator.SetTrigger (myAniHashID.deathTrigger);
	}
	//
	public override void OnBeHit (GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
	{

        // Hits carrying dizzy, slow or frost are ignored completely: they do no damage and add
        // nothing to the score.
        if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Dizzy)
            || DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Slow)
            || DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Frost))
            return;
        
        if (!enabled)
			return;
		
		if (playerController != null && playerController.BattleSceneResult == SceneResult.Fail) {
			return;
		}
		if (damage < 0) {
			return;
		}
		if (myState.GODMODE) {
			return;
		}

		if(isRealDeath)
			return;

        if (!DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison) && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant))
        {
            if (beAttackEffectScript)
                beAttackEffectScript.RePlay(myTransform.position + Vector3.up, Quaternion.identity);
        }

        long lastHP = myState.monster.HP;
        myState.GetDamage(damage, damageState);
		// A hit at least as large as the remaining HP raises the boss's level. Example: at level 1
		// with 100 HP left and maxLevel 10, a hit of 350 against a level-2 bossHP of 200 and a
		// level-3 bossHP of 300 goes like this. First 100 is counted and the boss moves to level
		// 2. The leftover 250 clears level 2 and the boss moves to level 3. The remaining 50
		// leaves level 3 at 250 of 300 HP. In total 350 is counted.
		if(damage >= lastHP) {
			GameObject exEffect = GameObject.Instantiate(effect,transform.position,transform.rotation) as GameObject;
			if(exEffect != null)
				exEffect.transform.parent = transform;

			// Ends as the highest level whose HP was fully used up by this hit. That level is the
			// number shown in the notice.
			int LEVEL = myState.monster.LEVEL;
			beAttackDamage += lastHP;
			long LeftDamage = damage - lastHP;
			int maxLevel = GameConfigManager.gameConfig.bosshunting_bosslevel_max;
			// At the maximum level only lastHP is added to the total. Damage beyond it is not
			// counted.
			if(myState.monster.LEVEL < maxLevel)
			{
				myState.monster.LEVEL += 1;
				BossHuntingData data = DataTableManager.Instance.GetBossHuntedDataByID(myState.monster.LEVEL);

				// Each loop step uses up one whole level. It stops at maxLevel, at a missing table
				// row, or when the leftover damage is smaller than the next level's HP.
				while(myState.monster.LEVEL <maxLevel && data != null && LeftDamage > 0 &&  LeftDamage >=  data.bossHP)
				{
					LEVEL = myState.monster.LEVEL;
					beAttackDamage += data.bossHP;
					LeftDamage -=  data.bossHP;
					myState.monster.LEVEL += 1;
					data = DataTableManager.Instance.GetBossHuntedDataByID(myState.monster.LEVEL);
				}

				beAttackDamage += LeftDamage;

				// HP and HPMax are reset only when a table row exists for the new level. Negative
				// HP is then clamped to zero.
				if(data != null)
				{
					myState.monster.HPMax = data.bossHP;
					myState.monster.HP = data.bossHP - LeftDamage;
				}

				if(myState.monster.HP <0)
					myState.monster.HP = 0;
				// The name and health bar is re-initialised so it picks up the new HPMax.
				ShowNameAndBlood script = gameObject.GetComponent<ShowNameAndBlood>();
				if(script != null)
				{
					script.Init();
				}
			}
			if(BattleNoticePanel.Instance != null)
			{
				StringBuilder builder = new StringBuilder();
				builder.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80100),LEVEL);
				BattleNoticePanel.Instance.ShowText(builder.ToString());
			}
		}
		else{
			beAttackDamage += damage;
		}

		if(BossHuntingManage.instance)
			BossHuntingManage.instance.costhp = beAttackDamage;

		int fixvalue = GameConfigManager.gameConfig.bosshunting_pointfix;
		// Example: a total of 12345 with a point fix of 100 gives a fame of 123.
		fame = (int)(beAttackDamage / fixvalue);

		if(BattlePanel.Instance)
		{
			// Totals of one million or more are divided by 10000 and shown with a unit suffix.
			if(beAttackDamage >= 1000000)
				BattlePanel.Instance.DamageNum(((beAttackDamage/10000).ToString() + "万"));
			else
				BattlePanel.Instance.DamageNum(beAttackDamage.ToString());
			BattlePanel.Instance.Fame(fame.ToString());
		}

		// Being hit pulls the boss's attention off the guard car and back onto the player.
		if (guardCar != null && currentTarget == guardCar) {
			SelectPlayer ();
		}
		
		for (int i = 0; i < beAttackFlashs.Count; i++) {
			beAttackFlashs [i].BeginFlash (beAttackFlashSpeed);
		}
		
		if (myState.Death) {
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
			
			if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
				Physics.IgnoreCollision (playerOne.collider, gameObject.collider);
			
			myAnimator.ResetTrigger (myAniHashID.beAttackTrigger);
			
			// Removal from the scene's enemy list also requires isRealDeath. That flag is set
			// later, by Update's Death branch.
			if (SceneObjectManager.Instance != null && isRealDeath) {
				SceneObjectManager.Instance.RemoveEnemy (gameObject);
			}
			
			deathTime = Time.time;
			myAnimator.SetTrigger (myAniHashID.deathTrigger);
		} else {
			
			beAttackTime = Time.time;
			// Hit reactions do not interrupt a skill that is queued or playing. Poison and burn
			// ticks never trigger the reaction animation.
			if (usingSkillInfo == null && attacking == false) {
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
		// Selects the movement curve at the same index as lastSkillInfo in skillInfos. It is -1 if
		// that skill is not in the list.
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
		AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName,LoadResType.Type_DynamicObj);
	}

}
