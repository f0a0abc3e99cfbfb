/*
 * Drives four kinds of actor on top of EnemyAIBase, each as a small state machine on logicType.
 * TowerAI has no movement code and casts skills at the player. PopulaceAI walks wayPoints and dies
 * on its first hit. ThiefAI strolls around its spawn point and flees when struck. TrapAI casts
 * skills but ignores hits. Update reads the Animator's current state hash to keep beAttack and the
 * usingSkillInfo, attacking and lastSkillInfo handoff in step, while ThiefAI and TrapAI make their
 * decisions in a LogicFrame repeated every 0.3 s; OnBeHit applies damage, starts death or a hit
 * reaction and stamps the times that logic reads, and AnimatorEvent relays animation events from a
 * child model to the AI on its parent.
 */
using UnityEngine;
using System;

/// <summary>
/// Picks the player and fires skills while CanUseSkill allows. When a guard car exists, it falls
/// back to targeting that car after 10 s without being hit.
/// </summary>
public class TowerAI : EnemyAIBase, IDestroy {
	public float attackAngle;

	/// <summary>
	/// Resets to Idle after the base setup unless already dead, so re-running Init (Update does so
	/// while playerOne is null) cannot revive a corpse.
	/// </summary>
	public override void Init(){
		base.Init();

		if (logicType != AILogicType.Death) {
			logicType = AILogicType.Idle;
		}
	}

	void Start(){
		Init();
	}

	/// <summary>
	/// All logic runs here each frame. Nothing happens until playerOne is set, and Init is retried
	/// every frame until then.
	/// </summary>
	void Update(){
		if(playerOne == null){
			Init();
			return;
		}

		// Read once so every state check below agrees within the frame.
		int animHashID = myAnimator.GetCurrentAnimatorStateInfo(0).nameHash;

		switch(logicType){
			case AILogicType.Idle:
				SearchTarget();
				break;
			case AILogicType.Attack:
				AttackTarget();
				break;
			// Sinking starts once sinkTime has passed since deathTime, and the object is destroyed
			// after disappearTime; e.g. deathTime 10, sinkTime 2 and disappearTime 4 give SinkBody
			// from t>12 and Destroy at t>14.
			case AILogicType.Death:
			if(Time.time > deathTime + sinkTime){
				SinkBody();
			}
			
			if(Time.time > deathTime + disappearTime){
				Destroy(gameObject);
			}
				break;
		}
		
		// Dead actors skip the hit and skill bookkeeping below.
		if(logicType == AILogicType.Death || Death()){
			return;
		}
		
		// Any of these hit-reaction states marks the actor as being hit; leaving them clears the
		// flag.
		if(animHashID == myAniHashID.beAttackState
		   || animHashID == myAniHashID.noMoveState
		   || animHashID == myAniHashID.toAirState
		   || animHashID == myAniHashID.toGroundState
		   || animHashID == myAniHashID.getUpState
		   || animHashID == myAniHashID.hitToGroundState
		   || animHashID == myAniHashID.hitGetUpState
		   || animHashID == myAniHashID.beHitDownState
		   || animHashID == myAniHashID.shakeHeadState
		   || animHashID == myAniHashID.rollInAirState
		   ){
			if(!beAttack){
				beAttack = true;
			}
		}
		else{
			if(beAttack && !Death()){
				beAttack = false;
			}
		}
		
		// A pending skill becomes the active attack only once the Animator has actually entered
		// its state. The trigger is reset so it cannot fire twice, and the skill moves to
		// lastSkillInfo so the exit check below can watch that state.
		if(usingSkillInfo != null && !attacking){
			if(myAnimator.GetCurrentAnimatorStateInfo(0).IsName(usingSkillInfo.AnimatorState)){
				attackTime = Time.time;
				attacking = true;
				myAnimator.ResetTrigger(Animator.StringToHash(usingSkillInfo.AnimatorTrigger));
				birthDamageSkillInfo = usingSkillInfo;
				
				lastSkillInfo = usingSkillInfo;
				
				usingSkillInfo = null;
			}
		}
		
		// Runs after the entry check, so a skill entered this frame stays attacking; the attack
		// ends when the Animator leaves the skill's state.
		if(attacking){
			if(!myAnimator.GetCurrentAnimatorStateInfo(0).IsName(lastSkillInfo.AnimatorState)){
				attacking = false;
				usingSkillInfo = null;
			}
		}
		
		// beAttackTime is set by non-lethal hits, and a hit switches the target from the guard car
		// to the player, so this swaps back to the guard car after 10 s without damage.
		if(guardCar != null && Time.time - beAttackTime > 10f){
			if(currentTarget == playerOne){
				SelectGuardCar();
			}
		}
	}

	/// <summary>
	/// Stays Idle while there is no live player controller. A pending skill is tried first;
	/// otherwise CanUseSkill is evaluated only when ChooseSkillNew returns true, which relies on it
	/// having set usingSkillInfo.
	/// </summary>
	protected override void SearchTarget(){
		if(playerController == null || playerController.Death()){
			return;
		}
		
		if(currentTarget == null){
			SelectPlayer();
		}
		
		if(usingSkillInfo != null && usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime)){
			logicType = AILogicType.Attack;
		}
		else if(ChooseSkillNew(true) && usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime)){
			logicType = AILogicType.Attack;
		}
	}
	
	/// <summary>
	/// UseMonsterSkill is called every frame until Update sees the Animator enter the skill state
	/// and clears usingSkillInfo. If TestAttackTarget fails with no skill pending, the state stays
	/// Attack and retries next frame.
	/// </summary>
	void AttackTarget(){
		if(currentTarget == null){
			logicType = AILogicType.Idle;
			return;
		}
		
		if(currentTarget != null && usingSkillInfo == null){
			if(!TestAttackTarget(false)){
				return;
			}
		}

		if(usingSkillInfo != null){
			usingSkillInfo.UseMonsterSkill(myAnimator);
		}
	}

	/// <summary>
	/// Forced death with no drops or enemy-list removal. Collisions with playerOne are turned off
	/// so the body does not block the player, and the hit trigger is cleared so only the death
	/// trigger is left pending.
	/// </summary>
	public override void KillSelf(){
		myState.monster.HP = 0;

		logicType = AILogicType.Death;
		StopBeAttackMove();
		
		if(playerOne != null && playerOne.activeSelf && gameObject.activeSelf){
			Physics.IgnoreCollision(playerOne.collider, collider); 
		}
		
		myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

		deathTime = Time.time;
		myAnimator.SetTrigger(myAniHashID.deathTrigger);
	}

	/// <summary>
	/// Guard order matters: disabled actors ignore hits, negative damage goes to OnBeStrengthen
	/// before the god-mode and death checks, and an already dead actor takes nothing further.
	/// base.OnBeHit runs last for every hit past these guards.
	/// </summary>
	public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType){		
		if(!enabled){
			return;
		}
		
		if(damage < 0){	
			OnBeStrengthen(attack, damage, damageState, beAttackType);
			return;
		}
		
		if(myState.GODMODE){
			return;
		}

		if(myState.Death){
			return;
		}

		// Hits whose damageState carries Poison or Cauterant get no hit effect and, further down,
		// no hit animation.
		if(!DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison)
		   && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant)
		   && beAttackEffectScript){
			beAttackEffectScript.RePlay(myTransform.position + Vector3.up, Quaternion.identity);
		}
		
		myState.GetDamage(damage, damageState);

		// Being hit pulls the target back from the guard car to the player.
		if(guardCar != null && currentTarget == guardCar) {
			SelectPlayer();
		}

		for(int i = 0; i < beAttackFlashs.Count; i++){
			beAttackFlashs[i].BeginFlash(beAttackFlashSpeed);
		}
		
		// Lethal hit: camera close-up, optional kill-all, item drop, removal from the enemy list
		// and the death trigger.
		if(myState.Death){
			if(slowMotion){
				CameraController playerCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
				if(playerCamera){
					playerCamera.LookClose(0.8f, 0.2f, true);
				}
			}

			if(killAllEnemy && SceneObjectManager.Instance != null){
				SceneObjectManager.Instance.KillAllEnemy();
			}

			logicType = AILogicType.Death;
			StopBeAttackMove();
			
			if(SceneInfoManage.Instance){
				SceneInfoManage.Instance.DropItem(gameObject, myMonster.GetDataTable());
			}
			
			if(playerOne != null && playerOne.activeSelf && gameObject.activeSelf){
				Physics.IgnoreCollision(playerOne.collider, collider); 
			}
			
			myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

			if(SceneObjectManager.Instance != null){
				SceneObjectManager.Instance.RemoveEnemy(gameObject);
			}

			deathTime = Time.time;
			myAnimator.SetTrigger(myAniHashID.deathTrigger);

			// Direction the corpse is pushed, away from the player; playerTrans must be set.
			deadMoveDir = (myTransform.position - playerTrans.position).normalized;
			
			if(dropType != DropType.None){
				if(SceneInfoManage.Instance){
					SceneInfoManage.Instance.DropHpBall(gameObject, dropType);
				}
			}else
			{
				// The int Random.Range excludes its upper bound, so only 0 and 1 of 0..99 pass: a
				// 2 in 100 chance.
				if((UnityEngine.Random.Range(0, 100) < 2) && SceneInfoManage.Instance)
				{
                  	SceneInfoManage.Instance.DropHpBall(gameObject, dropType);
				}
			}
		}
		else {
			// Non-lethal hit: beAttackTime restarts the 10 s guard car timer in Update, and the
			// beAttackType value selects the hit animation through beAttackIDInt.
			myAnimator.SetFloat(myAniHashID.speedFloat, 0);

			beAttackTime = Time.time;
			
			if(beAttackType != BeAttack_Type.Type_None
			   && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison)
			   && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant)){
				myAnimator.SetInteger(myAniHashID.beAttackIDInt, (int)beAttackType);
				myAnimator.SetTrigger(myAniHashID.beAttackTrigger);
			}
		}

		base.OnBeHit(attack, bullet, damage, damageState, beAttackType);
	}

	public override bool Death(){
		return myState.Death;
	}

    /// <summary>
    /// Releases this object's asset bundle when Unity destroys it.
    /// </summary>
    public void OnDestroy()
    {
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName,LoadResType.Type_DynamicObj);
    }
}

/// <summary>
/// Walks wayPoints in order and dies on its first hit whatever the damage. It registers in
/// friendList rather than as an enemy and reports its populaceID through OnPopulaceDeath.
/// </summary>
public class PopulaceAI : EnemyAIBase, IDestroy {
	public int populaceID = 0;
	[HideInInspector]
	public Vector3[] wayPoints;
	int currentPoint = 0;
	bool arriveDisappear;
	/// <summary>
	/// Own death flag; Death() reads this instead of myState.
	/// </summary>
	bool death;
	public Action<int> OnPopulaceDeath;

	public override bool Death(){
		return death;
	}

	/// <summary>
	/// Does not call base.Init; it only resets the state and registers the object in friendList.
	/// </summary>
	public override void Init(){
		if (logicType != AILogicType.Death) {
			logicType = AILogicType.Idle;
		}

		if(SceneObjectManager.Instance != null){
			SceneObjectManager.Instance.friendList.Add(gameObject);
		}
	}
	
	/// <summary>
	/// Idle and Move both walk the waypoints. deadMove pushes along forward with the first curve
	/// sampled at time since death, and OnBeHit has turned the actor away from the attacker, so the
	/// body slides away from it.
	/// </summary>
	void Update(){
		if(playerOne == null){
			if(SceneObjectManager.Instance != null){
				playerOne = SceneObjectManager.Instance.playerOne;
			}
		}

		switch(logicType){
		case AILogicType.Idle:
		case AILogicType.Move:
			MoveToPoint();
			break;
		case AILogicType.Death:
			break;
		}

		if(deadMove){
			if(beAttackMoveSpeed.Length > 0){
				myCController.Move(myTransform.forward * beAttackMoveSpeed[0].Evaluate(Time.time - deathTime) * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Advances once within stopDistance and re-sends the current point to the agent on every call.
	/// E.g. with 3 points and currentPoint 2, arriving makes it 3, which stops the walk and leaves
	/// the actor Idle; an empty array does nothing.
	/// </summary>
	void MoveToPoint(){
		if(currentPoint >= wayPoints.Length){
			return;
		}

		if((myTransform.position - wayPoints[currentPoint]).magnitude <= stopDistance){
			currentPoint ++;
		}

		if(currentPoint >= wayPoints.Length){
			logicType = AILogicType.Idle;

			myAnimator.SetFloat(myAniHashID.speedFloat, 0);
			myNavAgent.Stop();

			// Removed from friendList before Destroy so the list does not keep the destroyed
			// object.
			if(arriveDisappear){
				if(SceneObjectManager.Instance != null){
					SceneObjectManager.Instance.friendList.Remove(gameObject);
				}
				Destroy(gameObject);
			}

			return;
		}

		myNavAgent.destination = wayPoints[currentPoint];
	}

	/// <summary>
	/// The first call kills; damage and damageState are unused and base.OnBeHit is not called.
	/// Later hits only replay the hit animation and stamp beAttackTime.
	/// </summary>
	public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType){		
		if(!death){
			logicType = AILogicType.Death;

			if(playerOne != null && playerOne.activeSelf && gameObject.activeSelf){
				Physics.IgnoreCollision(playerOne.collider, collider); 
			}
			myNavAgent.enabled = false;
			// Twice the position minus the attacker's: a point mirrored through the actor, so it
			// turns away. E.g. actor (0,0,0) and attacker (3,0,0) give (-3,0,0); y is flattened so
			// it only yaws.
			Vector3 lookVec = myTransform.position - attack.transform.position + myTransform.position;
			lookVec.y = myTransform.position.y;
			myTransform.LookAt(lookVec, Vector3.up);
			deathTime = Time.time;
			myAnimator.SetTrigger(myAniHashID.deathTrigger);

			death = true;

			// Invoked once per actor, since the death flag blocks this branch afterwards.
			if(OnPopulaceDeath != null){
				OnPopulaceDeath(populaceID);
			}
		}
		else{
			myAnimator.SetTrigger(myAniHashID.beAttackTrigger);
			beAttackTime = Time.time;
		}
	}

	/// <summary>
	/// The int goes straight into the speed float, so the Animator's speed parameter selects the
	/// walk type.
	/// </summary>
	public void SetWalkType(int type){
		myAnimator.SetFloat(myAniHashID.speedFloat, type);
	}

	/// <summary>
	/// Enters Death, takes the actor out of friendList and plays the death animation. It does not
	/// set the death flag or deathTime, or invoke OnPopulaceDeath.
	/// </summary>
	public void BeginPingMinAct(){
		logicType = AILogicType.Death;
		
		if(playerOne != null && playerOne.activeSelf && gameObject.activeSelf){
			Physics.IgnoreCollision(playerOne.collider, collider); 
		}
		myNavAgent.enabled = false;
		
		if(SceneObjectManager.Instance != null){
			SceneObjectManager.Instance.friendList.Remove(gameObject);
		}

		myAnimator.SetTrigger(myAniHashID.deathTrigger);
	}

    public void OnDestroy()
    {
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName,LoadResType.Type_DynamicObj);
    }
}

/// <summary>
/// Idles for a random time, then strolls at half speed to random points around its spawn point. A
/// non-lethal hit sends it running from the attacker at full speed. Decisions run in LogicFrame,
/// while Update handles spawn movement, hit recovery and animation speed.
/// </summary>
public class ThiefAI : EnemyAIBase, IDestroy {
	public float strollDistance;
	public float idleTimeMin;
	public float idleTimeMax;
	public float runAwayDistance;
	
	Vector3 birthPos;
	float idleBeginTime;
	float idleTime;
	/// <summary>
	/// Upper bound, in seconds, of the random delay before the first LogicFrame.
	/// </summary>
	float logicDelayTime = 1f;

	Vector3 targetPos;
	
	/// <summary>
	/// Captures the spawn position as the stroll centre and starts a fresh idle timer.
	/// </summary>
	public override void Init(){
		base.Init();
		
		birthPos = myTransform.position;
		idleBeginTime = Time.time;
		idleTime = UnityEngine.Random.Range(idleTimeMin, idleTimeMax);
		if (logicType != AILogicType.Death) {
			logicType = AILogicType.Idle;
		}
	}
	
	void Start(){
		Init();
		// The random first delay in [0,1] s staggers instances so their 0.3 s ticks don't all land
		// on the same frame.
		InvokeRepeating("LogicFrame", UnityEngine.Random.Range(0f, logicDelayTime), 0.3f);
	}

	void Update(){
		if(myAnimator == null)
			return;

		int animHashID = myAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
		
		// While a spawn state plays, only birth movement runs: forward along the chosen curve,
		// sampled at time since birthTime.
		if(animHashID == myAniHashID.emptyState
		   || animHashID == myAniHashID.birthState1
		   || animHashID == myAniHashID.birthState2
		   || animHashID == myAniHashID.birth3_JumpState
		   || animHashID == myAniHashID.birth3_DownState){
			if(birthMove){
				myCController.Move(myTransform.forward * birthMoveSpeed[birthMoveID].Evaluate(Time.time - birthTime) * Time.deltaTime);
			}
			
			return;
		}
		
		// Walks to birthDestPoint after spawning, compared on the ground plane. Within 1 unit it
		// stops, and with birthUnActiveAI it disables this component, after which OnBeHit ignores
		// hits.
		if(birthGoToDest){
			Vector3 actual = myTransform.position;
			actual.y = 0;
			Vector3 expected = birthDestPoint;
			expected.y = 0;
			
			if((actual - expected).magnitude < 1f){
				if(myNavAgent.enabled){
					myNavAgent.Stop();
					
				}
				
				myAnimator.SetFloat(myAniHashID.speedFloat, 0);

				birthGoToDest = false;
				
				if(birthUnActiveAI){
					enabled = false;
				}
			}else{
				myAnimator.SetFloat(myAniHashID.speedFloat, navAgentSpeed);
			}
			
			return;
		}
		
		// The corpse push runs before the death return so the body keeps sliding after death; an
		// out-of-range beAttackMoveID skips it.
		if(deadMove){
			if(beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length){
				myCController.Move(deadMoveDir * beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - deathTime) * Time.deltaTime);
			}
		}
		
		if(logicType == AILogicType.Death || Death()){
			return;
		}
		
		if(animHashID == myAniHashID.beAttackState
		   || animHashID == myAniHashID.noMoveState
		   || animHashID == myAniHashID.toAirState
		   || animHashID == myAniHashID.toGroundState
		   || animHashID == myAniHashID.getUpState
		   || animHashID == myAniHashID.hitToGroundState
		   || animHashID == myAniHashID.hitGetUpState
		   || animHashID == myAniHashID.beHitDownState
		   || animHashID == myAniHashID.shakeHeadState
		   || animHashID == myAniHashID.rollInAirState
		   ){
			if(!beAttack){
				beAttack = true;
			}
		}
		else{
			// On leaving the hit states, knockback is cleared and the agent reset and resumed, and
			// the destination is re-issued at once rather than at the next LogicFrame.
			if(beAttack && !Death()){
				beAttack = false;
				beAttackMove = false;
				myNavAgent.ResetPath();
				myNavAgent.Resume();
				
				MoveToTarget();
			}
		}
		
		// Animation speed follows movement: zero when the path is done, currentSpeed while moving
		// at least stopDistance from the target, otherwise the agent is halted.
		if(NavAgentFinish()){
			myAnimator.SetFloat(myAniHashID.speedFloat, 0);
		}else if(logicType == AILogicType.Move
				&& !beAttack && GetDistance() >= stopDistance){
			myAnimator.SetFloat(myAniHashID.speedFloat, currentSpeed);
		}else{
			myNavAgent.Stop();
			myAnimator.SetFloat(myAniHashID.speedFloat, 0);
		}
		
		if(beAttack && beAttackMove){
			if(beAttackMoveID >= 0 && beAttackMoveID < beAttackMoveSpeed.Length){
				myCController.Move(beAttackMoveDir * beAttackMoveSpeed[beAttackMoveID].Evaluate(Time.time - beAttackTime) * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Runs every 0.3 s. Frost pauses all logic except death handling, and a dead actor is returned
	/// to ObjectPool under its excelid string once disappearTime has passed.
	/// </summary>
	void LogicFrame(){
		if(playerOne == null){
			Init();
			return;
		}

		if(frost && logicType != AILogicType.Death){
			return;
		}

		switch(logicType){
		case AILogicType.Idle:
			IdleToStroll();
			break;
		case AILogicType.Move:
			MoveToTarget();
			break;
		case AILogicType.Death:
			ClearSlowFrost();
			if(Time.time > deathTime + sinkTime){
				SinkBody();
			}
			
			if(Time.time > deathTime + disappearTime){
				myMonster.ClearBuff();
				ObjectPool.instance.DestoryObject(myMonster.PERSONDATA.excelid.ToString(), gameObject);
			}
			break;
		}
	}

	void IdleToStroll(){
		// After idleTime, picks a point in a square of side 2*strollDistance around birthPos; e.g.
		// birthPos (10,0,10) and strollDistance 4 give x and z in [6,14].
		if(idleBeginTime + idleTime < Time.time){
			Vector3 targetVec = birthPos;
			targetVec.x += UnityEngine.Random.Range(-strollDistance, strollDistance);
			targetVec.z += UnityEngine.Random.Range(-strollDistance, strollDistance);
			currentSpeed = navAgentSpeed / 2f;
			
			targetPos = targetVec;
			
			logicType = AILogicType.Move;
		}
	}

	/// <summary>
	/// Horizontal distance only: own y is replaced by the target's, so a height difference cannot
	/// keep it outside stopDistance.
	/// </summary>
	protected override float GetDistance (){
		Vector3 end = myTransform.position;
		end.y = targetPos.y;
	
		return (end - targetPos).magnitude;
	}

	/// <summary>
	/// On arrival the actor idles again with a new random idleTime; otherwise speed and destination
	/// are fed to the agent each tick.
	/// </summary>
	protected override void MoveToTarget(){
		if(playerController != null && playerController.BattleSceneResult == SceneResult.Fail){
			logicType = AILogicType.Idle;
			return;
		}

		if(beAttack){
			return;
		}

		if(GetDistance() < stopDistance){
			myNavAgent.Stop();
			myAnimator.SetFloat(myAniHashID.speedFloat, 0);
			
			idleBeginTime = Time.time;
			idleTime = UnityEngine.Random.Range(idleTimeMin, idleTimeMax);
			logicType = AILogicType.Idle;
		}
		else{
			myNavAgent.speed = currentSpeed;
			myNavAgent.destination = targetPos;
		}
	}

	/// <summary>
	/// Unlike the lethal branch of OnBeHit, nothing is dropped, no callback runs and the enemy list
	/// is untouched; the corpse is pushed away from the player.
	/// </summary>
	public override void KillSelf(){
		myState.monster.HP = 0;
		logicType = AILogicType.Death;
		StopBeAttackMove();

		if(playerOne != null && playerOne.activeSelf && gameObject.activeSelf){
			Physics.IgnoreCollision(playerOne.collider, collider); 
		}
		myNavAgent.enabled = false;
		
		myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

		deathTime = Time.time;
		myAnimator.SetTrigger(myAniHashID.deathTrigger);
		deadMoveDir = (myTransform.position - playerTrans.position).normalized;
	}
	
	/// <summary>
	/// Same guard order as TowerAI.OnBeHit. bullet must be non-null, since both branches read its
	/// position.
	/// </summary>
	public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType){		
		if(!enabled){
			return;
		}
		
		if(damage < 0){	
			OnBeStrengthen(attack, damage, damageState, beAttackType);
			return;
		}
		
		if(myState.GODMODE){
			return;
		}
		
		if(myState.Death){
			return;
		}
		
		if(!DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison)
		   && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant)
		   && beAttackEffectScript){
			beAttackEffectScript.RePlay(myTransform.position + Vector3.up, Quaternion.identity);
		}
		
		myState.GetDamage(damage, damageState);
		
		for(int i = 0; i < beAttackFlashs.Count; i++){
			beAttackFlashs[i].BeginFlash(beAttackFlashSpeed);
		}
				
		if(myState.Death){
			// bCloseBirthAI is set only when a listener exists, and before OnEnemyDead runs.
			if(OnEnemyDead != null){
				if(SceneOverallParam.inst && killAllEnemy){
					SceneOverallParam.inst.bCloseBirthAI = killAllEnemy;
				}
				OnEnemyDead();
			}

			if(slowMotion){
				CameraController playerCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
				if(playerCamera){
					playerCamera.LookClose(0.2f, 0.2f, true);
				}
			}

			if(killAllEnemy && SceneObjectManager.Instance != null){
				SceneObjectManager.Instance.KillAllEnemy();
			}

			logicType = AILogicType.Death;
			StopBeAttackMove();

			if(SceneInfoManage.Instance){
				SceneInfoManage.Instance.DropItem(gameObject, myMonster.GetDataTable());
			}
			// In daily scenes a second drop goes through DailySceneManage in addition to
			// SceneInfoManage.
			if(LogicManage.Instance.m_eMode == LOGICMODE.DailyScene 
			   && DailySceneManage.instance != null){
				DailySceneManage.instance.DropItem(gameObject, myMonster.GetDataTable());
			}
			
			if(playerOne != null && playerOne.activeSelf && gameObject.activeSelf){
				Physics.IgnoreCollision(playerOne.collider, collider); 
			}
			myNavAgent.enabled = false;
			myAnimator.ResetTrigger(myAniHashID.beAttackTrigger);

			if(SceneObjectManager.Instance != null){
				SceneObjectManager.Instance.RemoveEnemy(gameObject);
			}

			deathTime = Time.time;
			myAnimator.SetTrigger(myAniHashID.deathTrigger);


			// The corpse is pushed away from the bullet, not from the player as in KillSelf.
			deadMoveDir = (myTransform.position - bullet.transform.position).normalized;
			
			if(dropType != DropType.None){
				if(SceneInfoManage.Instance){
					SceneInfoManage.Instance.DropHpBall(gameObject, dropType);
				}
			}else
			{
			  	if((UnityEngine.Random.Range(0, 100) < 2) && SceneInfoManage.Instance)
				{
                  	SceneInfoManage.Instance.DropHpBall(gameObject, dropType);
				}
			}
		}
		else {
			myNavAgent.Stop();
			myAnimator.SetFloat(myAniHashID.speedFloat, 0);

			beAttackTime = Time.time;
			
			beAttackMoveDir = (myTransform.position - bullet.transform.position).normalized;
			
			if(beAttackType != BeAttack_Type.Type_None
			   && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison)
			   && !DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant)){
				myAnimator.SetInteger(myAniHashID.beAttackIDInt, (int)beAttackType);
				myAnimator.SetTrigger(myAniHashID.beAttackTrigger);
			}

			// Flee point runAwayDistance from the attacker; e.g. actor (0,0,0), attacker (0,0,-2)
			// and runAwayDistance 5 give (0,0,5). The actor sets off once the hit states end and
			// Update calls MoveToTarget.
			Vector3 targetVec = myTransform.position;
			targetVec += (targetVec - attack.transform.position).normalized * runAwayDistance;
			
			targetPos = targetVec;
			currentSpeed = navAgentSpeed;
			
			logicType = AILogicType.Move;
		}
		
		base.OnBeHit(attack, bullet, damage, damageState, beAttackType);
	}

	public override bool Death(){
		return myState.Death;
	}

    public void OnDestroy()
    {
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName,LoadResType.Type_DynamicObj);
    }
}

/// <summary>
/// Picks the player and casts skills from LogicFrame. It has no movement, an empty OnBeHit and
/// no-op attack moves, and Update only tracks hit states and the skill handoff.
/// </summary>
public class TrapAI : EnemyAIBase, IDestroy {	
	public override void Init(){
		base.Init();

		if (logicType != AILogicType.Death) {
			logicType = AILogicType.Idle;
		}
	}
	
	void Start(){		
		Init();
		InvokeRepeating("LogicFrame", 0f, 0.3f);
	}
	
	void Update(){
		// Any exception is logged with Debug.LogException, and the rest of that frame's Update is
		// skipped.
		try
		{
			if (myAnimator == null)
				return;

			int animHashID = myAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
			
			if (animHashID == myAniHashID.emptyState
			    || animHashID == myAniHashID.birthState1
			    || animHashID == myAniHashID.birthState2
			    || animHashID == myAniHashID.birth3_JumpState
			    || animHashID == myAniHashID.birth3_DownState){
				return;
			}
			
			if (logicType == AILogicType.Death || Death()){
				return;
			}
			
			if (animHashID == myAniHashID.beAttackState
			    || animHashID == myAniHashID.noMoveState
			    || animHashID == myAniHashID.toAirState
			    || animHashID == myAniHashID.toGroundState
			    || animHashID == myAniHashID.getUpState
			    || animHashID == myAniHashID.hitToGroundState
			    || animHashID == myAniHashID.hitGetUpState
			    || animHashID == myAniHashID.beHitDownState
			    || animHashID == myAniHashID.shakeHeadState
			    || animHashID == myAniHashID.rollInAirState
			    ){
				if (!beAttack){
					beAttack = true;
				}
			}
			
			if (usingSkillInfo != null && !attacking){
				if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName(usingSkillInfo.AnimatorState)){
					attackTime = Time.time;
					attacking = true;
					myAnimator.ResetTrigger(Animator.StringToHash(usingSkillInfo.AnimatorTrigger));
					birthDamageSkillInfo = usingSkillInfo;

					lastSkillInfo = usingSkillInfo;
					
					usingSkillInfo = null;
				}
			}
			
			if (attacking){
				if (!myAnimator.GetCurrentAnimatorStateInfo(0).IsName(lastSkillInfo.AnimatorState)){
					attacking = false;
					usingSkillInfo = null;
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	void LogicFrame(){
		if(playerOne == null){
			Init();
			return;
		}
		
		if(frost && logicType != AILogicType.Death){
			return;
		}

		// Runs every tick before the state switch, after the frost check.
		UpdateEnemyList();

		switch(logicType){
		case AILogicType.Idle:
			SearchTarget();
			break;
		case AILogicType.Attack:
			AttackTarget();
			break;
		case AILogicType.Death:
			ClearSlowFrost();
			if(Time.time > deathTime + sinkTime){
				SinkBody();
			}
			
			if(Time.time > deathTime + disappearTime){
				myMonster.ClearBuff();
				ObjectPool.instance.DestoryObject(myMonster.PERSONDATA.excelid.ToString(), gameObject);
			}
			break;
		}
		
		if(logicType == AILogicType.Death || Death()){
			return;
		}
	}

	/// <summary>
	/// Unlike TowerAI, any pending skill is not reused; ChooseSkillNew picks afresh each Idle tick.
	/// </summary>
	protected override void SearchTarget(){
		if(playerController != null && playerController.BattleSceneResult == SceneResult.Fail){
			return;
		}
		
		if(playerController == null || playerController.Death()){
			return;
		}
		
		if(currentTarget == null){
			SelectPlayer();
		}
		
		if(ChooseSkillNew(true)
		    && usingSkillInfo.CanUseSkill(targetCollider, myTransform, false, skillBeginTime))
		{
			logicType = AILogicType.Attack;
		}
	}
	
	void AttackTarget(){
		if(playerController != null && playerController.BattleSceneResult == SceneResult.Fail){
			logicType = AILogicType.Idle;
			return;
		}
		
		// A missing or dead target clears every target reference, so SelectPlayer runs again on
		// the next Idle tick.
		if(currentTarget == null || (targetDeath != null && targetDeath()))
		{
			currentTarget = null;
			targetCollider = null;
			targetTrans = null;
			targetDeath = null;
			logicType = AILogicType.Idle;
			return;
		}

		// While being hit, the pending skill is dropped and the last skill's trigger reset; the
		// trap returns to Idle only when the target is beyond startMoveDistance.
		if(beAttack)
		{
			usingSkillInfo = null;
			
			if(lastSkillInfo != null)
				myAnimator.ResetTrigger(lastSkillInfo.AnimatorTrigger);
			if(currentTarget != null 
			   && GetDistance() > startMoveDistance)
				logicType = AILogicType.Idle;
			
			return;
		}
		
		if(currentTarget != null && usingSkillInfo == null)
		{
			if(!TestAttackTarget(false))
			{
				if(currentTarget != null 
				    && GetDistance() > startMoveDistance)
					logicType = AILogicType.Idle;
				return;
			}
		}

		if(usingSkillInfo != null)
		{
			usingSkillInfo.UseMonsterSkill(myAnimator);
		}
	}
	
	/// <summary>
	/// Only zeroes HP and starts the death timer; LogicFrame then sinks and pools the object with
	/// no death trigger set.
	/// </summary>
	public override void KillSelf(){		
		myState.monster.HP = 0;
		logicType = AILogicType.Death;

		deathTime = Time.time;
	}

	/// <summary>
	/// Empty, so hits never damage this actor or make it react.
	/// </summary>
	public override void OnBeHit(GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType){}
	
	public override bool Death(){
		return myState.Death;
	}

	/// <summary>
	/// No-ops, so attack-move events forwarded by AnimatorEvent do nothing here.
	/// </summary>
	public override void AttackMove(){}

	public override void StopAttackMove(){}

    public void OnDestroy()
    {
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName,LoadResType.Type_DynamicObj);
    }
}

/// <summary>
/// Animation events call methods by name on the GameObject holding the Animator. This component
/// sits there and forwards each event to the EnemyAIBase on the parent.
/// </summary>
public class AnimatorEvent : MonoBehaviour{
	EnemyAIBase enemyAI;

	/// <summary>
	/// A parent is required; if it has no EnemyAIBase, enemyAI stays null and every forwarded event
	/// would throw.
	/// </summary>
	void Awake(){
		GameObject parentGO = transform.parent.gameObject;
		enemyAI = parentGO.GetComponent<EnemyAIBase>();
	}

	void BirthMove(int id){
		enemyAI.BirthMove(id);
	}
	
	void StopBirthMove(){
		enemyAI.StopBirthMove();
	}
	
	void GoToDestPos(){
		enemyAI.GoToDestPos();
	}
	
	void UnActiveNavAgent(){
		enemyAI.UnActiveNavAgent();
	}
	
	void ActiveNavAgent(){
		enemyAI.ActiveNavAgent();
	}
	
	void AttackMove(){
		enemyAI.AttackMove();
	}

	void StopAttackMove(){
		enemyAI.StopAttackMove();
	}

	void BeAttackMove(int moveID){
		enemyAI.BeAttackMove(moveID);
	}
	
	void StopBeAttackMove(){
		enemyAI.StopBeAttackMove();
	}
	
	void RandomRotate(){
		enemyAI.RandomRotate();
	}
	
	void DeadMove(){
		enemyAI.DeadMove();
	}
	
	void StopDeadMove(){
		enemyAI.StopDeadMove();
	}

	void DeadDisappear(){
		enemyAI.DeadDisappear();
	}
}
