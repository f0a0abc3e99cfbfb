/*
 * Drives the player on its own while isAutoFight is on. Each frame, Update first ends auto-fight
 * once the battle has a result. Otherwise it steers toward a target through MoveToTarget and fires
 * at most one usable card skill through SelectSkill. MoveToTarget picks a target in priority
 * order: the controller's current target or first attack-list entry, then living enemies within
 * aFightDistance gathered by UpdateFightList, then an escort vehicle, a waypoint or the first
 * scene enemy, depending on fightType. Movement is only a direction handed to
 * PlayerController.ChangeDir, and waypoints advance when EnterTrigger is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AutoFight : MonoBehaviour
{

	public FIGHTTYPE fightType = FIGHTTYPE.MainScene;
	public List<PathPointTrigger> pathTriggers;
	/// <summary>
	/// Search radius used by UpdateFightList; a value of 0 is replaced with 15 on first use.
	/// </summary>
	public float aFightDistance;

	private List<Transform> tempPathPoints;
	/// <summary>
	/// Set to the most recent AutoFight to run Awake, so Instance is null before any has awoken.
	/// </summary>
	private static AutoFight instance;
	public static AutoFight Instance {
		get {
			return instance;
		}
	}
	/// <summary>自动战斗开关</summary>
	public bool isAutoFight = false;
	/// <summary>自动战斗的目标，锁定攻击目标</summary>
	private GameObject currentTarget;
	/// <summary>
	/// Cached from PlayerController.instance in Start; if it is still null, Update calls
	/// StopAutoFight every frame and does nothing else.
	/// </summary>
	private PlayerController playerController;
	/// <summary>
	/// Waypoint the player heads for in MainScene and LLKScene; a null nextTransform means the path
	/// is finished.
	/// </summary>
	private PathPointTrigger nextPoint;
	private Transform nextTransform;
	/// <summary>
	/// The player is not steered toward a target whose GetDistance is already within this value.
	/// </summary>
	public float stopDistance = 2.0f;
	/// <summary>
	/// Escort modes: within this horizontal distance of guardCar the player stops and waits.
	/// </summary>
	public float waitDistance = 6.1f;
	public float rebackDistance = 30.0f;
	private int pathPointIndex = 0;
	private Vector3 moveDir;
	/// <summary>
	/// Enemies currently within aFightDistance, kept between frames; removeList is a scratch buffer
	/// emptied after each purge.
	/// </summary>
	private List<GameObject> aFightList = new List<GameObject>();
	private List<GameObject> removeList = new List<GameObject>();
	/// <summary>是否正在等待奔向护送对象</summary>
	private bool isNowStop = false;
	private GameObject point;
	/// <summary>主动技能的释放间隔控制</summary>
	private long useSkillTick = 0;
    private void Awake() {
		instance = this;
    }
	/// <summary>
	/// An empty pathTriggers leaves nextTransform null, so MainScene skips waypoint walking and
	/// falls back to scene enemies.
	/// </summary>
	void Start()
	{
		if (PlayerController.instance != null) {
			playerController = PlayerController.instance;
		}
		if (pathTriggers.Count > 0) {
			nextPoint = pathTriggers[0];
			nextTransform = nextPoint.transform;
		}
	}

    /// <summary>
    /// Expects Start to have cached playerController, because its state icon is switched on here.
    /// </summary>
    public void StartAutoFight() {
		if (BattlePanel.Instance != null) {
			BattlePanel.Instance.autoFightCollider.SetActive(true);
		}
		playerController.MyState.autoFightIcon.enabled = true;
		isAutoFight = true;
    }
    /// <summary>
    /// Update calls this every frame after the battle ends, so each step tolerates a missing panel
    /// or controller.
    /// </summary>
    public void StopAutoFight() {
		if (BattlePanel.Instance != null) {
			BattlePanel.Instance.autoFightCollider.SetActive(false);
		}
		if (playerController != null) {
			playerController.MyState.autoFightIcon.enabled = false;
		}
		isAutoFight = false;
	}
	// Update is called once per frame
	void Update()
	{
		// Any battle result other than None ends auto-fight before targeting or skills run.
		if (playerController == null || playerController.BattleSceneResult != SceneResult.None)
		{
			StopAutoFight();
			if (BattlePanel.Instance != null && BattlePanel.Instance.autoFightPanel != null) {
				BattlePanel.Instance.autoFightPanel.SetActive(false);
			}
			return;
		}

		if (isAutoFight)
		{
			// PVP draws skills from the siege panel's list; every other fightType uses the battle
			// panel's list.
			if (fightType == FIGHTTYPE.PVPScene) {
				MoveToTarget();
				SelectSkill(1);

			}
			else
			{
				MoveToTarget();
				SelectSkill(0);
			}
		}
	}
	/// <summary>
	/// 寻找开关卡牌技能
	/// </summary>
	/// <param name="type">0:副本，1:pk</param>
	private void SelectSkill(int type)
	{
		// Skills are only fired while something is in AttackList.
		if (type == 0)
		{
			if (playerController.AttackList.Count != 0) {
				if (BattlePanel.Instance != null)
				{
					foreach (var bcs in BattlePanel.Instance.battleCardSkills)
					{
						if (bcs != null && bcs.CanUse())
						{
							// One shared throttle for both lists: at most one skill per 500 ms
							// (5,000,000 ticks at 10,000 ticks per millisecond). The first usable
							// card passing the check fires and the loop stops.
							if (DateTime.Now.Ticks - useSkillTick >= 500 * TimeSpan.TicksPerMillisecond)
							{
								bcs.UseSkill();
								useSkillTick = DateTime.Now.Ticks;
								break;
							}
						}
					}
				}
			}
		}
		else if(type == 1)
		{
			if (playerController.AttackList.Count != 0) {
				if (SiegeBattlePanel.Instance != null)
				{
					foreach (var bcs in SiegeBattlePanel.Instance.battleCardSkillsL)
					{
						if (bcs != null && bcs.CanUse())
						{
							if (DateTime.Now.Ticks - useSkillTick >= 500 * TimeSpan.TicksPerMillisecond)
							{
								bcs.UseSkill();
								useSkillTick = DateTime.Now.Ticks;
								break;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 进入触发器下一个路点开始
	/// </summary>
	/// <param name="index">触发器的编号</param>
	public void EnterTrigger(int index)
	{
		//触发器是连着的
		if (index + 1 < pathTriggers.Count)
		{
			//要走的下一个触发器
			nextPoint = pathTriggers[index + 1];
			// The next trigger is activated only now, so triggers fire in sequence; with 4
			// triggers, index 2 targets pathTriggers[3].
			nextPoint.gameObject.SetActive(true);
			nextTransform = nextPoint.transform;
		}
		else
		{
			// Reached from the last trigger: with 4 triggers, index 3 ends the path.
			nextTransform = null;
		}
	}

	/// <summary>
	/// Keeps aFightList up to date. It adds living enemies from EnemyList and the enemy car when
	/// they come within aFightDistance, drops them when they move out, then purges entries that are
	/// destroyed or no longer in EnemyList.
	/// </summary>
	private void UpdateFightList()
	{
		if (aFightDistance == 0)
		{
			aFightDistance = 15f;
		}
		for (int i = 0; i < playerController.EnemyList.Count; i++)
		{
			var enemy = playerController.EnemyList[i];
			//怪物死了
			if (enemy == null) continue;

			// Alive means an EnemyState that is not dead, or, lacking one, a PlayerPKAIState that
			// is not dead; anything else is skipped this pass without being removed.
			var state = enemy.GetComponent<EnemyState>();
			if (state == null)
			{
				var pks = enemy.GetComponent<PlayerPKAIState>();
				if (pks != null && !pks.Death) {
					//没死的PK玩家
				}
				else continue;
			}
			else if (state.Death) continue;


			// Reference lookup; adding only when absent keeps each enemy in the list once.
			if (null == aFightList.Find((GameObject p) => { return p == enemy; })) {
				//加入检测队列
				if (enemy == null) continue;
				if (GetDistance(enemy) <= aFightDistance) {
					aFightList.Add(enemy);
				}
			} else {
				//移除
				if (enemy == null) continue;
				if (GetDistance(enemy) > aFightDistance) {
					aFightList.Remove(enemy);
				}
			}
		}

		//护送目标得单独处理(战车)
		if (SceneObjectManager.Instance != null && SceneObjectManager.Instance.enemyCar != null) {
			var enemy = SceneObjectManager.Instance.enemyCar;
			var state = enemy.GetComponent<EnemyState>();
			if (state != null && !state.Death)
			{
				//没死
				if (null == aFightList.Find((GameObject p) => { return p == enemy; }))
				{
					//加入检测队列
					if (GetDistance(enemy) <= aFightDistance)
					{
						aFightList.Add(enemy);
					}
				}
				else
				{
					//移除
					if (GetDistance(enemy) > aFightDistance)
					{
						aFightList.Remove(enemy);
					}
				}
			}
		}

		//检测是否有索敌范围里怪物死亡的情况，防止空对象
		for (int i = 0; i < aFightList.Count; i++) {
			var enemy = aFightList[i];
			// && binds tighter than ||, so an entry goes if it is destroyed, or if it is both
			// missing from EnemyList and not the enemy car.
			if (enemy == null || playerController.EnemyList.Find((GameObject p) => { return p == enemy; }) == null && enemy != SceneObjectManager.Instance.enemyCar) {
				removeList.Add(enemy);
			}
		}
		// Removal is deferred to removeList so aFightList is not changed while it is being
		// indexed.
		if (removeList.Count > 0)
		{
			for (int i = 0; i < removeList.Count; i++) {
				aFightList.Remove(removeList[i]);
			}
			removeList.Clear();
		}

		for (int i = 0; i < aFightList.Count; i++)
		{
			var enemy = aFightList[i];
			if (enemy == null)
			{
				aFightList.Remove(enemy);
			}
		}
	}

	/// <summary>
	/// Measures from a point attackOffsetDis behind the player to the target's pivot, minus the
	/// target's CharacterController radius. For example, a player at the origin facing +z with
	/// offset 1 and a target at (0,0,4) with radius 0.5 gives 5 - 0.5 = 4.5.
	/// </summary>
	private float GetDistance(GameObject go)
	{
		var cc = go.GetComponent<CharacterController>();
		var distance = (playerController.getTransform.position - playerController.getTransform.forward.normalized * playerController.attackOffsetDis - go.transform.position).magnitude;
		if (cc)
		{
			return distance - cc.radius;
		}
		return distance;
	}

	private void MoveToTarget()
	{
		if (fightType == FIGHTTYPE.MainScene_Escort || fightType == FIGHTTYPE.MainScene_Protect)
		{
			// With enemies in attack range, FindTarget's CurrentTarget wins, else AttackList[0];
			// the fight list is refreshed only when AttackList is empty.
			int attackPointIndex = playerController.AttackList.Count;
			if (attackPointIndex > 0)
			{
				playerController.FindTarget();//取当前攻击目标
				if (playerController.CurrentTarget)
				{
					if (GetDistance(playerController.CurrentTarget) > stopDistance)
					{
						StartMove(playerController.CurrentTarget.transform);
					}
				}
				else if (playerController.AttackList[0] != null)
				{
					//切换到攻击范围里的敌人
					if (GetDistance(playerController.AttackList[0]) > stopDistance)
					{
						StartMove(playerController.AttackList[0].transform);
					}
				}
				else
				{
					Debug.LogError("AttackList[0]是空怪物！");
				}
			}
			else
			{
				UpdateFightList();
				var aFightListIndex = aFightList.Count;
				if (aFightListIndex > 0)
				{
					if (aFightList[0] != null)
					{
						if (GetDistance(aFightList[0]) > stopDistance)
						{
							//切换到索敌范围里的敌人
							StartMove(aFightList[0].transform);
						}
					}
				}
				else if (SceneObjectManager.Instance.guardCar != null) //护送目标不是空就靠近护送目标，是空就去走找路点
				{
					// Height is flattened so only the horizontal gap to the car counts.
					var guardCarPos = SceneObjectManager.Instance.guardCar.transform.position;
					guardCarPos.y = playerController.getTransform.position.y;
					// Hysteresis: once stopped, the player only chases the car again beyond
					// AttackDistance + waitDistance. With AttackDistance 2 and waitDistance 6.1,
					// it waits until the car is past 8.1.
					if ((guardCarPos - playerController.getTransform.position).magnitude <= waitDistance)
					{
						isNowStop = true;//离护送对象很近了，就等着
						playerController.StopMove(true);//站住
					}
					else if (!isNowStop || (guardCarPos - playerController.getTransform.position).magnitude > (playerController.AttackDistance + waitDistance))
					{
						moveDir = (guardCarPos - playerController.getTransform.position).normalized;
						playerController.ChangeDir(moveDir);
						isNowStop = false;
					}
				}
				else
				{
					Debug.Log("护送关卡没有护送对象，攻击范围和索敌范围里都没有敌人，找场景敌人~");
					var tempCount = playerController.EnemyList.Count;
					if (tempCount > 0)
					{
						if (playerController.EnemyList[0] != null)
						{
							if (GetDistance(playerController.EnemyList[0]) > stopDistance)
							{
								//切换到索敌范围里的敌人
								StartMove(playerController.EnemyList[0].transform);
							}
						}
					}
					else
					{
						Debug.LogError("没护送对象、没攻击敌人、没发现敌人、没场景敌人,不知道该干吗了~");
					}
				}
			}
		}
		else if (fightType == FIGHTTYPE.MainScene || fightType == FIGHTTYPE.LLKScene)
		{
			// Same priority as the escort branch, except that waypoints replace the guard car.
			int attackPointIndex = playerController.AttackList.Count;
			if (attackPointIndex > 0)
			{
				playerController.FindTarget();//取当前攻击目标
				if (playerController.CurrentTarget)
				{
					if (GetDistance(playerController.CurrentTarget) > stopDistance)
					{
						StartMove(playerController.CurrentTarget.transform);
					}
				}
				else if (playerController.AttackList[0] != null)
				{
					//切换到攻击范围里的敌人
					if (GetDistance(playerController.AttackList[0]) > stopDistance)
					{
						StartMove(playerController.AttackList[0].transform);
					}
				}
				else
				{
					Debug.LogError("AttackList[0]是空怪物！");
				}
			}
			else
			{
				UpdateFightList();
				var aFightListIndex = aFightList.Count;
				if (aFightListIndex > 0)
				{
					if (aFightList[0] != null)
					{
						if (GetDistance(aFightList[0]) > stopDistance)
						{
							//切换到索敌范围里的敌人
							StartMove(aFightList[0].transform);
						}
					}
				}
				else if (nextTransform != null)//沿着路点走
				{
					// Heads for the waypoint with no stopDistance check; progress comes only from
					// EnterTrigger.
					StartMove(nextTransform);
				}
				else
				{
					Debug.Log("没有被发现的敌人也没路点,找场景敌人");
					var tempCount = playerController.EnemyList.Count;
					if (tempCount > 0)
					{
						if (playerController.EnemyList[0] != null)
						{
							if (GetDistance(playerController.EnemyList[0]) > stopDistance)
							{
								//切换到索敌范围里的敌人
								StartMove(playerController.EnemyList[0].transform);
							}
						}
					}
					else
					{
						Debug.LogError("没敌人也没路点，这下真的不知道该干吗了~");
					}
				}
			}
        }
        else if (fightType == FIGHTTYPE.CamScene) {
			int attackPointIndex = playerController.AttackList.Count;
			if (attackPointIndex > 0) {
                playerController.FindTarget ();//取当前攻击目标
				if (playerController.CurrentTarget) {
					if (GetDistance (playerController.CurrentTarget) > stopDistance) {
						StartMove (playerController.CurrentTarget.transform);
					}
				} else if (playerController.AttackList [0] != null) {
                    //切换到攻击范围里的敌人
					if (GetDistance (playerController.AttackList [0]) > stopDistance) {
                        StartMove(playerController.AttackList[0].transform);
                    }
                }
            }
            else {                
                // CamScene skips the fight list and heads for the last entry of EnemyList.
                int aFightListIndex = playerController.EnemyList.Count;
                if (aFightListIndex > 0) {
                    StartMove(playerController.EnemyList[aFightListIndex-1].transform);
                }
            }
        }
	}

	/// <summary>
	/// Sets a horizontal direction only; a target directly above the player gives a zero vector.
	/// </summary>
	private void StartMove(Transform tr)
	{
		var tempPos = tr.position;
		tempPos.y = playerController.getTransform.position.y;
		moveDir = (tempPos - playerController.getTransform.position).normalized;
		playerController.ChangeDir(moveDir);
	}

}
