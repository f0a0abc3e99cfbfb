/*
 * Holds one usable skill for a unit, built from a SkillData row, a SkillUnitData row and the
 * bullet row found by the unit's bullet id. CanUseSkill gates use by the cooldown since
 * lastAttackTime, by a begin delay since a start time the caller supplies, and optionally by
 * range. UseMonsterSkill and UseCardSkill stamp lastAttackTime and drive an Animator, recording a
 * hash in hashCode. If either row or the bullet row is missing, the constructor returns early and
 * leaves every field at its default.
 */
using UnityEngine;

[System.Serializable]
public class SkillInfo {

	public float attackDisMax;
	public float attackCDTime;
	public float publicCDTime;
	public float beginCDTime;
	public int priorityLevel;
	private string bulletName;
	private string animatorTrigger;
	private string animatorState;
	private int cardSkillAniID;
	private int cardSkillWeaponType;
	private int cardSkillSpeed;
	private int cardSkillTime;
	private int skillUnitID;
	private int skillID;
	private int godWeaponSkill;
	public int id;
	public SkillInfo_Type type;
	public GameObject bullet;
	public BulletEmitter bulletEmitter;
	public BeAttack_Type beAttackType;
	private float lastAttackTime;
	private int hashCode;

	/// <summary>
	/// godWeaponAdv defaults to 0 and is stored unchanged for GodWeaponSkill.
	/// </summary>
	public SkillInfo(SkillData data, SkillUnitData unitData, int godWeaponAdv = 0)
	{
		if(data == null || unitData == null)
			return;

		BulletData bulletData = DataTableManager.Instance.GetBulletDataByID(unitData.bulletid);
		if(bulletData == null)
			return;

		attackDisMax = unitData.attackdistance;
		attackCDTime = unitData.cooldown;
		bulletName = bulletData.bulletname;
		skillUnitID = unitData.id;
		beginCDTime = unitData.begintime;
		priorityLevel = data.prioritylevel;
		animatorState = data.animatorstate;
		cardSkillAniID = unitData.cardskillaniid;
		cardSkillWeaponType = unitData.cardskillweapontype;
		cardSkillSpeed = unitData.cardskillspeed;
		cardSkillTime = unitData.cardskilltime;
		beAttackType = (BeAttack_Type)data.beattacktype;
		animatorTrigger = data.animatortrigger;
		skillID = data.id;
		godWeaponSkill = godWeaponAdv;
	}

	public int SkillID
	{
		get { return skillID; }
	}

	public int SkillUnitID
	{
		get { return skillUnitID; }
	}

	public string BulletName
	{
		get { return bulletName; }
	}

	public int HashCode
	{
		get { return hashCode; }
	}

	public string AnimatorTrigger
	{
		get { return animatorTrigger; }
	}

	public string AnimatorState
	{
		get { return animatorState; }
	}

	public int CardSkillAniID
	{
		get { return cardSkillAniID; }
	}

	public int CardSkillWeaponType
	{
		get { return cardSkillWeaponType; }
	}

	public int CardSkillSpeed
	{
		get { return cardSkillSpeed; }
	}

	public int CardSkillTime
	{
		get { return cardSkillTime; }
	}

	public int GodWeaponSkill
	{
		get { return godWeaponSkill; }
	}

	void Start()
	{
		// Subtracting the cooldown and adding the begin delay shifts the value by Time.time.
		attackCDTime = Time.time - attackCDTime + beginCDTime;
	}

	float GetDistance(Collider targetC, Transform myTF)
	{
		// Measures to the nearest point of the target's bounds, so the result is 0 inside them,
		// and a large target is in range sooner than its centre would be.
		Vector3 closest = targetC.ClosestPointOnBounds(myTF.position);
		return (closest - myTF.position).magnitude;
	}

	public bool CanUseSkill(Collider targetC, Transform myTF, bool ignoreDis, float skillbegintime)
	{
		// With ignoreDis there is no range check. With lastAttackTime 10, a cooldown of 2 and
		// Time.time 12.5, the cooldown check passes (12 < 12.5). With skillbegintime 11 and
		// beginCDTime 1, the begin check passes (1.5 > 1). Both comparisons are strict, so equal
		// values fail.
		if(ignoreDis && lastAttackTime + attackCDTime < Time.time && Time.time - skillbegintime > beginCDTime)
		{
			return true;
		}
		// The range path needs a non-null target.
		if(!ignoreDis && targetC != null && lastAttackTime + attackCDTime < Time.time && GetDistance(targetC, myTF) <= attackDisMax && Time.time - skillbegintime > beginCDTime)
		{
			return true;
		}
		return false;
	}

	public void UseMonsterSkill(Animator animator)
	{
		if(animator == null)
			return;

		// Stamping the time first starts the cooldown that CanUseSkill checks. The hash comes from
		// the state name.
		lastAttackTime = Time.time;
		animator.SetFloat("speed", 0f);
		animator.SetTrigger(animatorTrigger);
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		stateInfo = animator.GetNextAnimatorStateInfo(0);
		hashCode = Animator.StringToHash(animatorState);
	}

	public void UseCardSkill(Animator animator, PlayerStateBase playerState)
	{
		if(animator == null)
			return;

		lastAttackTime = Time.time;
		animator.SetFloat("speed", 0f);
		// The card skill picks its animation through the integer parameter, not a trigger.
		// hashCode is set from the next-state info's GetHashCode, not from a name hash.
		animator.SetInteger("cardSkillID", cardSkillAniID);
		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		stateInfo = animator.GetNextAnimatorStateInfo(0);
		hashCode = stateInfo.GetHashCode();
		// A weapon type of -1 leaves the current weapon unchanged.
		if(cardSkillWeaponType != -1)
		{
			playerState.CardSkillChangeWeapon((ENUM_WEAPONTYPE)cardSkillWeaponType);
		}
	}

	public BeAttack_Type GetBeAttackType()
	{
		return beAttackType;
	}

	public enum SkillInfo_Type
	{
		Type_Bullet = 0,
		Type_BulletEmitter = 1,
	}

	public enum Skill_Trigger_type
	{
		Type_AttackEvent_Use = 0,
		Type_Click_Use = 1,
	}
}
