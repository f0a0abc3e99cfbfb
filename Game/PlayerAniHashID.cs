/*
 * Precomputes Animator hashes once in Awake, so other components can check states and set
 * parameters by int rather than string. State hashes use full "Base Layer.Name" paths, the form
 * AnimatorStateInfo.fullPathHash reports, while parameter hashes use bare parameter names. Every
 * value is zero until Awake runs, so readers must run after it. The fields are hidden from the
 * Inspector because Awake overwrites them anyway. Renaming a state or parameter in the animator
 * controller silently breaks the match, because Unity cannot check hashes against names.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAniHashID : MonoBehaviour
{
	//HashID默认私有保护
	[HideInInspector]
	public int emptyState;
	[HideInInspector]
	public int birthState1;
	[HideInInspector]
	public int birthState2;
	[HideInInspector]
	public int deathState;
	[HideInInspector]
	public int idleAndRunState;
	[HideInInspector]
	public int attackState1;
	[HideInInspector]
	public int attackState2;
	[HideInInspector]
	public int attackState3;
	[HideInInspector]
	public int attackState4;
	[HideInInspector]
	public int attackState5;
	[HideInInspector]
	public int attackState6;
	[HideInInspector]
	public int hurtState;
	[HideInInspector]
	public int rollState;
	[HideInInspector]
	public int toGroundState;
	[HideInInspector]
	public int heavyPowerState;
	[HideInInspector]
	public int heavyAttackState;
	[HideInInspector]
	public int spurtState;
	/// <summary>
	/// Entry i holds the hash of state CardSkill{i}, for i from 0 to 20, so a card skill index
	/// doubles as the list index.
	/// </summary>
	[HideInInspector]
	public List<int> cardSkill = new List<int>();

	/// <summary>
	/// Parameter hashes: the suffix (Int, Bool, Float, Trigger) tells which Animator setter each
	/// one goes with.
	/// </summary>
	[HideInInspector]
	public int birthAniIDInt;
	[HideInInspector]
	public int noBirthAniBool;
	[HideInInspector]
	public int lockBirthBool;
	[HideInInspector]
	public int speedFloat;
	[HideInInspector]
	public int attackIDInt;
	[HideInInspector]
	public int deathTrigger;
	[HideInInspector]
	public int rollTrigger;
	[HideInInspector]
	public int beAttackTrigger;
	[HideInInspector]
	public int stopAttackTrigger;
	[HideInInspector]
	public int beAttackIDInt;
	[HideInInspector]
	public int heavyAttackTrigger;
	[HideInInspector]
	public int spurtTrigger;
	[HideInInspector]
	public int heavyPowerTrigger;
	[HideInInspector]
	public int stopPowerTrigger;


	private void Awake()
	{
		// Each string must match the state's layer and name exactly, including case and spaces.
		emptyState = Animator.StringToHash("Base Layer.Empty");
		birthState1 = Animator.StringToHash("Base Layer.Birth1");
		birthState2 = Animator.StringToHash("Base Layer.Birth2");
		deathState = Animator.StringToHash("Base Layer.Death");
		idleAndRunState = Animator.StringToHash("Base Layer.IdleAndRun");
		attackState1 = Animator.StringToHash("Base Layer.Attack1");
		attackState2 = Animator.StringToHash("Base Layer.Attack2");
		attackState3 = Animator.StringToHash("Base Layer.Attack3");
		attackState4 = Animator.StringToHash("Base Layer.Attack4");
		attackState5 = Animator.StringToHash("Base Layer.Attack5");
		attackState6 = Animator.StringToHash("Base Layer.Attack6");
		hurtState = Animator.StringToHash("Base Layer.Hurt");
		rollState = Animator.StringToHash("Base Layer.Roll");
		toGroundState = Animator.StringToHash("Base Layer.ToGround");
		heavyPowerState = Animator.StringToHash("Base Layer.HeavyPower");
		heavyAttackState = Animator.StringToHash("Base Layer.HeavyAttack");
		spurtState = Animator.StringToHash("Base Layer.Spurt");

		// The list is public and still serialized, so clearing it first guarantees exactly 21
		// entries whatever data was saved with the object.
		cardSkill.Clear();
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill0"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill1"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill2"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill3"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill4"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill5"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill6"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill7"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill8"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill9"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill10"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill11"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill12"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill13"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill14"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill15"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill16"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill17"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill18"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill19"));
		cardSkill.Add(Animator.StringToHash("Base Layer.CardSkill20"));

		// Parameter names carry no layer prefix, unlike the state paths above.
		birthAniIDInt = Animator.StringToHash("birthAniID");
		noBirthAniBool = Animator.StringToHash("noBirthAni");
		lockBirthBool = Animator.StringToHash("lockBirth");
		speedFloat = Animator.StringToHash("speed");
		attackIDInt = Animator.StringToHash("attackID");
		deathTrigger = Animator.StringToHash("death");
		rollTrigger = Animator.StringToHash("roll");
		beAttackTrigger = Animator.StringToHash("beAttack");
		stopAttackTrigger = Animator.StringToHash("stopAttack");
		beAttackIDInt = Animator.StringToHash("beAttackID");
		heavyAttackTrigger = Animator.StringToHash("heavyAttack");
		spurtTrigger = Animator.StringToHash("spurt");
		heavyPowerTrigger = Animator.StringToHash("heavyPower");
		stopPowerTrigger = Animator.StringToHash("stopPower");
	}
}
