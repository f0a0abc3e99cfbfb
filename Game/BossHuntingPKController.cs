/*
 * Runs a boss-hunting fight. Start clears scene lists and registers the end-of-hunt reply
 * callback. It then spawns the boss prefab and sets its level and remaining HP from the table
 * minus the damage already stored in BossHuntingManage, and sets up its health bar and the battle
 * panel. Update waits until the player or the boss dies, then stops the timer and sends the result
 * once. The reply handler updates the player's best records and items and shows the result panel
 * after a delay. BossHuntingManage.instance carries the level, token and accumulated damage
 * between attempts.
 */
using UnityEngine;
using System.Collections;
using Messages;

public class BossHuntingPKController : MonoBehaviour
{
	public GameObject bossPrefab;
	public int enemyExcelid;
	public ENUM_SCENE_DROP dropType;
	public Transform playerPos;
	public Transform bossPos;
    public int bossHPNum;

	public int skillPointRate;

	public float[] fixHPPer;
	public int[] fixSkillRate;
	public float[] fixDamage;

	public static BossHuntingPKController instance;
	public bool strong = true;

	GameObject playerPKP;
	GameObject playerPKB;
	Monster pkPersonB;
	EnemyState pkStateB;
	PlayerController pkAIP;
	HuntedBossAI pkAIB;

	/// <summary>
	/// Latches after the result is sent, so the end-of-fight branch runs at most once.
	/// </summary>
	bool haveDone = false;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		haveDone = false;

		// Without the manager nothing is spawned and pkAIB stays null, so Update returns at once
		// every frame.
		if (BossHuntingManage.instance == null)
		{
			Debug.LogError("没有BOSS信息！");
			return;
		}

		if (SceneInfoManage.Instance != null)
		{
			SceneInfoManage.Instance.ClearArr();
		}
		if (SceneObjectManager.Instance != null)
		{
			SceneObjectManager.Instance.enemyList.Clear();
		}

		// Registered before the boss exists, so the reply handler is in place before any result
		// can be sent.
		NetworkManager.Instance.endBossHunting.OnTRCallBack = OnHuntingResultReplay;

		playerPKP = GameObject.FindGameObjectWithTag( "Player" );

		playerPKB = Instantiate(bossPrefab, bossPos.position, bossPos.rotation) as GameObject;
		if (playerPKB == null)
		{
			Debug.LogError("BOSS生成失败！");
			return;
		}

		pkPersonB = playerPKB.GetComponent<Monster>( );
		PersonData personPKB = DataTableManager.Instance.GetPersonDataByExcelID(enemyExcelid);
		if (pkPersonB == null)
		{
			Debug.LogError("PK角色缺少Person脚本！");
			return;
		}

		if (personPKB != null)
		{
			pkPersonB.PERSONDATA = personPKB;
		}
		// Example: bossHP 1000 and costhp 300 give HP 700, so damage from earlier attempts carries
		// over into this fight.
		pkPersonB.LEVEL = BossHuntingManage.instance.bosslevel;
		BossHuntingData bdata = DataTableManager.Instance.GetBossHuntedDataByID(pkPersonB.LEVEL);
		pkPersonB.HPMax = bdata.bossHP;
		pkPersonB.HP = bdata.bossHP - BossHuntingManage.instance.costhp;
        
		ShowNameAndBlood nab = playerPKB.GetComponent<ShowNameAndBlood>();
        if (nab != null)
        {
            nab.isBoss = true;
            nab.isBossHunting = true;
            nab.Init();
        }
        if (personPKB != null)
        {    
            // The EnemyState lookup happens only when the table row for enemyExcelid was found.
            pkStateB = playerPKB.GetComponent<EnemyState>( );
            if (pkStateB)
            {
                pkStateB.GODMODE = false;
            }
            else
            {
                Debug.LogWarning("Miss EnemyState Component");
            }
        }

        pkAIP = playerPKP.GetComponent<PlayerController>( );
		pkAIB = playerPKB.GetComponent<HuntedBossAI>();
        if (pkAIB == null)
        {
            Debug.LogError("PK角色缺少AI脚本！");
            return;
        }
	
	    // The coroutine waits for the battle panel before setting up the timer.
	    StartCoroutine( InitPanelInfo() );

		// Registered as an enemy here and removed again in Update when the fight ends.
		SceneObjectManager.Instance.enemyList.Add(playerPKB);
	}

	/// <summary>
	/// Alternative spawn path: takes a pooled object keyed by enemyExcelid, or loads the asset
	/// bundle (waiting if it is still loading) and instantiates it. It then applies table data,
	/// birth settings, the drop type and a boss bar with bossHPNum bars.
	/// </summary>
	IEnumerator SetBossBirth()
	{
		string enemyName = DataTableManager.Instance.GetPersonDataByExcelID(enemyExcelid).prefabName;
		GameObject enemyObject = ObjectPool.instance.InstantiateObjectByKey(enemyExcelid.ToString(), 10);
		if(enemyObject == null)
		{
			LoadResState state;
			Object dynObj = AssetBundleLoadManage.instance.GetLoadedAssetbundle( enemyName, LoadResType.Type_DynamicObj, out state);
			if(state == LoadResState.State_Loading)
			{			
				yield return StartCoroutine( AssetBundleLoadManage.instance.FinishLoadRes( enemyName, LoadResType.Type_DynamicObj ) );
				dynObj = AssetBundleLoadManage.instance.GetLoadedAssetbundle( enemyName, LoadResType.Type_DynamicObj, out state);
			}
			enemyObject = (GameObject)Instantiate((dynObj), bossPos.position, transform.rotation);
		}
		else
		{
			// A pooled object is reused in place, so it is moved to bossPos, given this
			// controller's rotation and re-initialised.
			enemyObject.transform.position = new Vector3(bossPos.position.x, bossPos.position.y, bossPos.position.z);
			enemyObject.transform.rotation = new Quaternion( transform.rotation.x, transform.rotation.y, transform.rotation.z ,transform.rotation.w);
			enemyObject.GetComponent<EnemyAIBase>().Init();
		}
		enemyObject.transform.parent = transform;
			
		PersonData pData = DataTableManager.Instance.GetPersonDataByExcelID(enemyExcelid);
		if(pData != null)
		{
			EnemyState state = enemyObject.GetComponent<EnemyState>( );
			if(state)
			{
				state.monster.PERSONDATA = pData;
				state.GODMODE = false;
			}
			else
			{
				Debug.LogWarning("Miss EnemyState Component");
			}
		}
		else
		{
			Debug.Log("Miss monster info" + enemyExcelid);
		}
			
		EnemyAIBase enemyAi = enemyObject.GetComponent<EnemyAIBase> ();
		enemyAi.SetBirthAni( false, 1 );
		enemyAi.AssetBundleName = enemyName;
		enemyAi.SetBirthDestPos( false, bossPos, 0 );
        enemyAi.slowMotion = true; 
		enemyAi.dropType = dropType;

		ShowNameAndBlood nab = enemyObject.GetComponent<ShowNameAndBlood>();
		if (nab != null)
		{
            nab.isBoss = true;
            nab.bossHPNum = bossHPNum;
			nab.Init();
		}
	}

	/// <summary>
	/// Waits until the monster reports bIsInit, then applies the same level and HP rule as Start.
	/// </summary>
	IEnumerator InitBossInfo()
	{
		while(!pkPersonB.bIsInit)
		{
			yield return null;
		}

		pkPersonB.LEVEL = BossHuntingManage.instance.bosslevel;
		BossHuntingData bdata = DataTableManager.Instance.GetBossHuntedDataByID(pkPersonB.LEVEL);
		pkPersonB.HPMax = bdata.bossHP;
		pkPersonB.HP = bdata.bossHP - BossHuntingManage.instance.costhp;
	}

    IEnumerator InitPanelInfo()
    {
		// Polls every 0.1 s until BattlePanel exists, because TimePanel and the minimap are set up
		// through it.
		while(BattlePanel.Instance == null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		TimePanel.instance.InitTimePanel(60, 4);
		//关闭设置简单地图开关
		BattlePanel.Instance.minMap.SetActive (false);
    }

	void Update()
	{
		// Casting to object makes this a plain reference check: it tests only whether Start got as
		// far as assigning the boss AI.
		if (haveDone || (object)pkAIB == null)
			return;

        // The fight ends on either the player's death or the boss's real death.
        if (Player.Instance.Death || pkAIB.isRealDeath)
        {
			BattlePanel.Instance.rebackBt.SetActive( false );

            TimePanel.instance.StopTime();
            SceneObjectManager.Instance.enemyList.Remove( playerPKB );

			SendHuntingResult();
			haveDone = true;
            return;
        }

        if (pkAIP.Paused)
            return;
        
		float distance = 0;
		CharacterController ccc = pkAIB.GetComponent<CharacterController>();
		// Distance is measured from the player's position moved back along its facing by
		// attackOffsetDis; the boss's controller radius is then subtracted when it has one.
		float dis = (pkAIP.getTransform.position - pkAIP.getTransform.forward.normalized * pkAIP.attackOffsetDis - pkAIB.transform.position).magnitude;
		if (ccc)
		{
			distance = dis - ccc.radius;
		}
		else
		{
			distance = dis;
		}
		if (distance > pkAIP.GetAttackDistance())
			return;
	}

	void SendHuntingResult()
	{
		EndBossHuntingMsg req = new EndBossHuntingMsg();
		req.token = BossHuntingManage.instance.token;
		// The level is raised by one only when the boss is at or above the configured max level
		// and its HP is at or below zero.
		if (pkPersonB.LEVEL >= GameConfigManager.gameConfig.bosshunting_bosslevel_max && pkPersonB.HP <= 0)
		{
			req.bosslevel = pkPersonB.LEVEL + 1;
		}
		else
		{
			req.bosslevel = pkPersonB.LEVEL;
		}
		// Total damage dealt to the boss; for example HPMax 1000 and HP 250 give 750.
		req.costhp = (int)(pkPersonB.HPMax - pkPersonB.HP);
		NetworkManager.Instance.endBossHunting.SendMessage(req);
	}
	void OnHuntingResultReplay(EndBossHuntingMsgReply reply)
	{
		if (reply.result == "ok")
		{
			// Points are the manager's costhp divided by the configured pointfix and truncated;
			// for example 900 / 10 gives 90.
			int point = (int)(BossHuntingManage.instance.costhp / GameConfigManager.gameConfig.bosshunting_pointfix);
			// Keeps the higher of the new points and the stored best.
			Player.Instance.PPTL.BHPReply.pointmax = point > Player.Instance.PPTL.BHPReply.pointmax ? point : Player.Instance.PPTL.BHPReply.pointmax;
			Player.Instance.PPTL.BHPReply.pointrank = reply.pointrank;
			// On a real kill the record level becomes the configured max; otherwise it is the
			// current level minus one.
			if (pkAIB.isRealDeath)
			{
				Player.Instance.PPTL.BHPReply.levelmax = GameConfigManager.gameConfig.bosshunting_bosslevel_max;
			}
			else
			{
				Player.Instance.PPTL.BHPReply.levelmax = pkPersonB.LEVEL - 1;
			}
			Player.Instance.PPTL.BHPReply.levelrank = reply.levelrank;
			Player.Instance.PPTL.BHPReply.costhp = (int)(pkPersonB.HPMax - pkPersonB.HP);
			BossHuntingManage.instance.costhp = (int)(pkPersonB.HPMax - pkPersonB.HP);

			int guanyin = reply.bountymoney;
			TempItemInfos tempI = new TempItemInfos();
			tempI = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
			if (tempI != null)
            {
				// luckyItems is replaced on every pass, so only the last item's id and gain
				// remain. The gain is its curNum after AddItem minus the count before it; for
				// example 3 before and 5 after gives 2.
				for (int i = 0; i < tempI.items.Length; i++)
				{
					int oldNum = Player.Instance.GetItemNumByExcelID(tempI.items[i].id);
					Player.Instance.AddItem(tempI.items[i]);
					int newNum = tempI.items[i].curNum;
					BossHuntingManage.instance.luckyItems = new TempItems.TempItem();
					BossHuntingManage.instance.luckyItems.id = tempI.items[i].id;
					BossHuntingManage.instance.luckyItems.num = newNum - oldNum;
				}
			}
			else
            {
				BossHuntingManage.instance.luckyItems = null;
            }

			StartCoroutine( ShowResultPanel( guanyin, point ) );
		}
		else if (reply.result != "errorlevel" 
			&&  reply.result !="maxlevel" 
			)
		{
			StartCoroutine( ShowResultPanel( 0, 0 ) );
		}
	}

	IEnumerator ShowResultPanel( int guanYin, int point )
	{
		// The 1.5 s delay runs before the result panel opens.
		yield return new WaitForSeconds(1.5f);
		ShowPanel.Inst.ShowJjcResultPanel( null ,  guanYin, point, BossHuntingManage.instance.iteminfo, null);
	}

	public void AfterPlayerHitL()
	{
	}

	public void AfterPlayerHitR()
	{
	}

	/// <summary>
	/// Running out of time ends the fight by killing the player.
	/// </summary>
	public void TimeOver( )
	{
		PlayerController.instance.DeathNow( );
	}
}
