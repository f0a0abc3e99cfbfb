/*
 * Holds arena challenge state as public fields and exposes the instance through a static field.
 */
using UnityEngine;

public class VieWeaponManage : MonoBehaviour {

	public int Token{get;set;}
	public static VieWeaponManage instance;

	void Awake()
	{
		// Each Awake overwrites instance with no duplicate check, so the most recent one wins.
		instance = this;
	}
	
	[HideInInspector]
	public bool initVieWeaponInfoList = false;	//是否已经初始化了竞技场无敌列表
	[HideInInspector]
	public MultiserverVieRewardData vieWeaponInfo = new MultiserverVieRewardData();	//竞技场无敌排行版
	[HideInInspector]
	public MultiserverVieRewardEnemyInfo attackedPlayer;	//被攻击过的玩家信息
	[HideInInspector]
	public int beAttackPlayerHP;	//被攻击玩家剩余血量

	[HideInInspector]
	public PlayerSaveInfo myPlayer = new PlayerSaveInfo();
	[HideInInspector]
	public PlayerSaveInfo beattackPlayer = new PlayerSaveInfo();
	[HideInInspector]
	public bool vieWeaponResult = false;
	[HideInInspector]
	public int vieWeaponEnemyPos = 0;
}
