/*
 * Runs a siege battle scene in one of three modes taken from SiegeManager.instance.siegeType. In
 * robbery and friendpk the local player fights a spawned opponent character; in fight they face a
 * city boss. Start clears scene lists, hooks the network reply handlers, spawns and pauses the foe
 * and builds HUD labels. Coroutines then wait for SiegeBattlePanel, start the countdown and
 * unpause both sides. Update watches for deaths and reports the outcome once, guarded by haveDone,
 * and in the PvP modes it fires the opponent's card skills when in range. Server replies update
 * the player's currencies and items and open result panels after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;

public class SiegePKController : MonoBehaviour
{
	public GameObject playerPrefab;
	public GameObject playerPrefabNv;
	public Transform playerOnePos;
	public Transform playerTwoPos;

	public int skillPointRate;
	public float[] fixHPPer;		//前排保留血量多少（按倍数）  
	public int[] fixSkillRate; 		// {1,2}   死亡后技能继续填充的点数
	public float[] fixDamage;		
	/// <summary>
	/// InitRobberyInfo overwrites this from SiegeManager.instance.strong, so the inspector value
	/// only stands in fight mode.
	/// </summary>
	public bool strong = true;		//是否是四星以上的城池  
	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller is the one reachable here.
	/// </summary>
	public static SiegePKController instance;

	private GameObject playerPKL;
	private GameObject playerPKR;
	private int fightBossID;
	private PlayerPK pkPersonR;
	private PlayerPKAIState pkStateR;
	private PlayerController pkAIL;
	private PlayerPKAI pkAIR;
	private EnemyAIBase bossAI;

	/// <summary>
	/// Set once the battle's outcome has been handled, or when setup is aborted, so Update stops
	/// doing any further work.
	/// </summary>
	private bool haveDone = false;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		haveDone = false;
		// Without a SiegeManager the scene cannot set up, so it returns to the capital; haveDone
		// keeps Update from reading the missing manager.
		if (SiegeManager.instance == null)
		{
			Debug.LogError("出大事了！进了Siege场景却没有信息！");
			LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
			haveDone = true;
			return;
		}
		//把场景里移动物体池里的怪物信息清空
		//场景信息清空
		if (SceneInfoManage.Instance != null)
		{
            SceneInfoManage.Instance.ClearArr();
		}
		if (SceneObjectManager.Instance != null)
		{
			SceneObjectManager.Instance.enemyList.Clear();
		}
		//开始场景逻辑
		NetworkManager.Instance.siegeResult.OnTRCallBack = OnSiegeResultReplay;
		// The reply handlers are installed before any result can be sent, so replies to
		// SendSiegeResult and FightVictory reach this controller; plain assignment replaces any
		// earlier handler.
		NetworkManager.Instance.endFightCityInfo.OnTRCallBack = new System.Action<Messages.EndFightCityMsgReply>(OnEndFightCityMsgReply);
		NetworkManager.Instance.endFriendPK.OnTRCallBack = new System.Action<Messages.EndFriendPKMsgReply>(OnEndFriendPKReply);
		// This must come first: playerPKL and pkAIL are used by the HUD setup below and by
		// StartFight.
		InitPlayerInfo();
		if (SiegeManager.instance.siegeType == SiegeType.robbery ||
			SiegeManager.instance.siegeType == SiegeType.friendpk)
		{
			// This can return early after a failed spawn, leaving playerPKR null; the right-side
			// HUD below is skipped in that case.
			InitRobberyInfo();
		}
		else if (SiegeManager.instance.siegeType == SiegeType.fight)
		{
			// The boss is spawned in a coroutine, so bossAI may not be set yet when Start
			// continues.
			InitFightInfo();
		}
		//加载名字血条和称号贴图
		GameObject namePrefab = Resources.Load("Prefabs/UI/NameAndHP") as GameObject;
		if (namePrefab != null)
		{
			GameObject namePanelLeft = NGUITools.AddChild(HUDRoot.go, namePrefab);
			NameAndHP namehpleft = namePanelLeft.GetComponent<NameAndHP>();
			if (namehpleft != null)
			{
				namehpleft.InitInfo(playerPKL.transform, Player.Instance.PLAYERSAVEINFO.name, 2);
			}
			// In fight mode playerPKR stays null, because the boss is never stored there, so only
			// the left name plate appears.
			if (playerPKR != null)
			{
				GameObject namePanelRight = NGUITools.AddChild(HUDRoot.go, namePrefab);
				NameAndHP namehpRight = namePanelRight.GetComponent<NameAndHP>();
				if (namehpRight != null)
				{
					namehpRight.InitInfo(playerPKR.transform, pkPersonR.playerSaveInfo.name, 2);
				}
			}
		}
		GameObject titlePrefab = Resources.Load("Prefabs/UI/PKTitleIcon") as GameObject;
		if (titlePrefab != null)
		{
			GameObject titlePanelLeft = NGUITools.AddChild(HUDRoot.go, titlePrefab);
			TitleIcon titleLeft = titlePanelLeft.GetComponent<TitleIcon>();
			if (playerPKL != null && titleLeft != null)
			{
				// Only the first equipped title is shown; an empty list leaves the icon
				// uninitialized.
				List<int> myWearTitles = Player.Instance.PLAYERSAVEINFO.titleEquipList;
				if (myWearTitles.Count > 0)
				{
					TitleAttrData wearTitle = DataTableManager.Instance.GetTitleAttrDataID(myWearTitles[0]);
					titleLeft.InitInfo(playerPKL.transform, wearTitle, 2);
				}
			}

			GameObject titlePanelRight = NGUITools.AddChild(HUDRoot.go, titlePrefab);
			TitleIcon titleRight = titlePanelRight.GetComponent<TitleIcon>();
			// The right icon is initialized only when an opponent character exists.
			if (playerPKR != null && titleRight != null)
			{
				List<int> myWearTitles = pkPersonR.playerSaveInfo.titleEquipList;
				if (myWearTitles.Count > 0)
				{
					TitleAttrData wearTitle = DataTableManager.Instance.GetTitleAttrDataID(myWearTitles[0]);
					titleRight.InitInfo(playerPKR.transform, wearTitle, 2);
				}
			}
		}

		// Unpausing happens in this coroutine chain, after the battle panel exists.
		StartCoroutine(InitPanelInfo(playerPKL, playerPKR));
	}

	public void InitPlayerInfo()
	{
		// The local player is found by the "Player" tag and stays paused until StartFight.
		playerPKL = GameObject.FindGameObjectWithTag("Player");
		pkAIL = playerPKL.GetComponent<PlayerController>();
		pkAIL.Paused = true;
	}

	//生成被抢劫玩家
	public void InitRobberyInfo()
	{
		// A sex value of 0 selects playerPrefab; any other value selects playerPrefabNv.
		if (SiegeManager.instance.beattackPlayer.sex == 0)
		{
			playerPKR = Instantiate(playerPrefab, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
		}
		else
		{
			playerPKR = Instantiate(playerPrefabNv, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
		}
		if (playerPKR == null)
		{
			Debug.LogError("生成PK角色失败！");
			LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
			return;
		}
		// The distinct tag separates the opponent from the local "Player" object.
		playerPKR.tag = "PlayerPKTwo";
		pkPersonR = playerPKR.GetComponent<PlayerPK>();
		if (pkPersonR == null)
		{
			Debug.LogError("PK角色缺少Person脚本！");
			LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
			return;
		}
		// Robot opponents are built from the same player data plus SiegeManager's
		// RobotBattlePoint.
		if (!SiegeManager.instance.isRobot)
		{
			pkPersonR.Init(SiegeManager.instance.beattackPlayer);
		}
		else
		{
			pkPersonR.InitRobot(SiegeManager.instance.beattackPlayer, SiegeManager.instance.RobotBattlePoint);
		}
		strong = SiegeManager.instance.strong;
		pkStateR = playerPKR.GetComponent<PlayerPKAIState>();
		int weaponId = -1;
		// The search finds the first equipment in the weapon slot; weaponId stays -1 when there is
		// none.
		for (int i = 0; i < SiegeManager.instance.beattackPlayer.equipItems.Count; i++)
		{
			if (SiegeManager.instance.beattackPlayer.equipItems[i].panelPos == (int)EquipPanelPos.weapon)
			{
				weaponId = SiegeManager.instance.beattackPlayer.equipItems[i].id;
				break;
			}
		}
        // The sex value is passed as the profession argument.
        playerPKR.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)SiegeManager.instance.beattackPlayer.sex, weaponId);
		if (pkStateR == null)
		{
			Debug.LogError("PK角色缺少State脚本！");
			LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
			return;
		}
		pkStateR.ChangeWeapon(false);
		pkAIR = playerPKR.GetComponent<PlayerPKAI>();
		pkAIR.isShakeCamera = false;
		if (pkAIR == null)
		{
			Debug.LogError("PK角色缺少AI脚本！");
			LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
			return;
		}
		// The AI targets the local player but stays paused until StartFight.
		pkAIR.SetCurrentTarget(playerPKL);
		pkAIR.Paused = true;

		// Registering the opponent as an enemy puts it in the scene's enemy list; Update removes
		// it when a side dies.
		SceneObjectManager.Instance.enemyList.Add(playerPKR);
	}

	public void InitFightInfo()
	{
		// The boss comes from the city's siege parameters; a missing entry returns the game to the
		// capital.
		CitySiegeParam cityParam = DataTableManager.Instance.GetCitySiegeParamByID(SiegeManager.instance.FightCityID);
		if (cityParam == null)
		{
			Debug.LogError("攻打找不到城池信息！");
			LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
			return;
		}
		fightBossID = cityParam.fightBossID;
		// Started by name, so StopCoroutine("BirthBossLogic") could stop it.
		StartCoroutine("BirthBossLogic");
	}
    //生成攻城Boss
    IEnumerator BirthBossLogic()
    {
        string enemyName = DataTableManager.Instance.GetPersonDataByExcelID(fightBossID).prefabName;
        // A pooled boss keyed by its ID string is used first; null means no pooled instance is
        // available.
        GameObject enemyObject = ObjectPool.instance.InstantiateObjectByKey(fightBossID.ToString(), (int)EnumPoolType.Object);


        if (enemyObject == null)
        {
            LoadResState loadState;
            Object enemyPrefab = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
            // If the asset bundle is still loading, the coroutine waits for it and then fetches
            // the prefab again.
            if (loadState == LoadResState.State_Loading)
            {
                yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(enemyName, LoadResType.Type_DynamicObj));
                enemyPrefab = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
            }
            enemyObject = (GameObject)Instantiate(enemyPrefab, playerTwoPos.position, playerTwoPos.rotation);
        }
        else
        {
            enemyObject.transform.position = playerTwoPos.position;
            enemyObject.transform.rotation = playerTwoPos.rotation;
            // Only a reused pooled boss is re-initialized here; a freshly instantiated one is not.
            enemyObject.GetComponent<EnemyAIBase>().Init();
        }
        
        enemyObject.transform.parent = this.transform;

        PersonData tempData = DataTableManager.Instance.GetPersonDataByExcelID(fightBossID);
        if (tempData != null)
        {
            EnemyState state = enemyObject.GetComponent<EnemyState>();
            if (state)
            {
                state.monster.PERSONDATA = tempData;
                //可以受伤
                state.GODMODE = false;
                if (SiegeBattlePanel.Instance != null)
                {
                    // The boss's name text and monster data feed the panel's boss HP bar.
                    SiegeBattlePanel.Instance.ShowBossHP(DataTableManager.Instance.GetTxtDataByID(tempData.name), state.monster);
                }
            }
        }

        bossAI = enemyObject.GetComponent<EnemyAIBase>();
        bossAI.SetBirthAni(true);
        bossAI.AssetBundleName = enemyName;
        bossAI.slowMotion = true;
        bossAI.killAllEnemy = false;
        // The boss stays paused until StartFight; its death calls FightVictory.
        bossAI.paused = true;
        bossAI.OnEnemyDead = FightVictory;
        SceneObjectManager.Instance.enemyList.Add(enemyObject);
        yield return null;
    }

	/// <summary>
	/// The end-of-fight message is sent only if the player is still alive; the server's answer
	/// arrives in OnEndFightCityMsgReply.
	/// </summary>
	public void FightVictory()
	{
		//判断是否已经死亡   
        if (!Player.Instance.Death)
        {
            Messages.EndFightCityMsg sendMsg = new Messages.EndFightCityMsg();
            sendMsg.cityType = SiegeManager.instance.FightCityID;
            NetworkManager.Instance.endFightCityInfo.SendMessage(sendMsg);
        }
	}

	//初始化面板的信息
	IEnumerator InitPanelInfo(GameObject PKL, GameObject PKR)
	{	
		// Polls every 0.1 seconds until the battle panel has registered its instance.
		while (SiegeBattlePanel.Instance == null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		SiegeBattlePanel.Instance.InitInfo(PKL, PKR);

		SiegeBattlePanel.Instance.StartCountDown();

		StartCoroutine(StartFight()); 
	}

	IEnumerator StartFight()
	{
		yield return new WaitForSeconds(0.1f);
		if (TimePanel.instance)
		{
			TimePanel.instance.InitTimePanel(60, 2);
		}
		
		//开始计时，解锁状态
		pkAIL.Locked = false;
		pkAIL.Paused = false;
		// Only the side that exists in the current mode is unpaused: the boss in fight, the
		// opponent AI in robbery and friendpk.
		if (SiegeManager.instance.siegeType == SiegeType.fight)
		{
			bossAI.paused = false;
		}
		else if (SiegeManager.instance.siegeType == SiegeType.robbery ||
			SiegeManager.instance.siegeType == SiegeType.friendpk)
		{
			pkAIR.Paused = false;
		}
	}

	void Update()
	{
		if (haveDone)
		{
			return;
		}
		if (SiegeManager.instance.siegeType == SiegeType.fight)
		{
			// In fight mode only the player's death ends the battle here; a boss kill goes through
			// FightVictory instead.
			if (Player.Instance.Death)
			{
                SiegeBattlePanel.Instance.rebackBt.SetActive(false);
				TimePanel.instance.StopTime();
				haveDone = true;
				//死亡结算
				TimePanel.instance.StopTime();
				ShowPanel.Inst.ShowFailPanel();
			}
		}
		else if (SiegeManager.instance.siegeType == SiegeType.robbery ||
			SiegeManager.instance.siegeType == SiegeType.friendpk)
		{
			// Either death ends a PvP battle. If both die in the same frame, the player's death is
			// checked first, so the result is 0 (a loss).
			if (Player.Instance.Death || pkPersonR.Death)
			{
                SiegeBattlePanel.Instance.rebackBt.SetActive(false);
				TimePanel.instance.StopTime();
				SceneObjectManager.Instance.enemyList.Remove(playerPKR);
				if (Player.Instance.Death)
				{
					SendSiegeResult(0);
				}
				else
				{
					SendSiegeResult(1);
				}
				haveDone = true;
				return;
			}
			//判断对手是否还没有准备
			if (pkAIL.Paused || pkAIR.Paused)
			{
				return;
			}
			//用一堆复杂的计算判断是否可以开始ai
			float tempDis = 0f;
			CharacterController pkRight = pkAIR.GetComponent<CharacterController>();
			// The distance is measured from a point attackOffsetDis behind the player to the
			// opponent. For example, player at (0,0,0) facing +z, offset 1, opponent at (0,0,3)
			// with radius 0.5: the point is (0,0,-1), the distance 4, and tempDis 3.5.
			float attackPointDistance = (pkAIL.getTransform.position - pkAIL.getTransform.forward.normalized * pkAIL.attackOffsetDis - pkAIR.transform.position).magnitude;
			if (pkRight)
			{
				tempDis = attackPointDistance - pkRight.radius;
			}
			else
			{
				tempDis = attackPointDistance;
			}

			// The opponent starts using skills only once the player's attack distance covers that
			// gap.
			if (tempDis > pkAIL.GetAttackDistance())
			{
				return;
			}
			//AI开始攻击
			if (SiegeBattlePanel.Instance == null)
			{
				return;
			}
			// At most one usable card skill, the first in array order, is fired per frame.
			for (int i = 0; i < SiegeBattlePanel.Instance.battleCardSkillsR.Length; i++)
			{
				BattleCardSkill cardSkill = SiegeBattlePanel.Instance.battleCardSkillsR[i];
				if (cardSkill != null && cardSkill.CanUse())
				{
					cardSkill.UseSkill();
					break;
				}
			}
		}
	}

	//竞技场结算信息
	void SendSiegeResult(int result)
	{
		// result is 1 for a win and 0 for a loss; robbery sends a plunder message, friendpk sends
		// the friend-PK message.
		if (SiegeManager.instance.siegeType == SiegeType.robbery)
		{
			FinishPlunderCityMsg msg = new FinishPlunderCityMsg();
			msg.win = result;

			NetworkManager.Instance.siegeResult.SendMessage(msg);
		}
		else if (SiegeManager.instance.siegeType == SiegeType.friendpk)
		{
			if (result > 0)
			{
				FriendManager.instance.FriendPKResult = true;
			}
			else
			{
				FriendManager.instance.FriendPKResult = false;
			}
			Messages.EndFriendPKMsg sendMsg = new Messages.EndFriendPKMsg();
			sendMsg.pkResult = FriendManager.instance.FriendPKResult;
			sendMsg.roleID = FriendManager.instance.FriendPKRoleID;
			NetworkManager.Instance.endFriendPK.SendMessage(sendMsg);
		}
	}

	void OnSiegeResultReplay(FinishPlunderCityMsgReply reply)
	{
		// On "ok", money and arena points are first set from the reply, then the drop list is
		// parsed from the getitems JSON.
		if (reply.result == "ok")
		{
			Player.Instance.SetMoney(reply.money);
			Player.Instance.JjcPoint = reply.jjcPoint;

			//解析掉落物
			TempOpenEmailGetItem drops = new TempOpenEmailGetItem();
			drops = JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);

			//更新页面内容
			SiegeBattlePanel.Instance.rebackBt.SetActive(false);
			if (reply.holidaitems != null)
			{
				SiegeResultPanel.instance.UpdateInfo(true, reply.plundermoney, reply.plunderjjcpoint, drops, true, reply.holidaitems);
			}
			else
			{
				SiegeResultPanel.instance.UpdateInfo(true, reply.plundermoney, reply.plunderjjcpoint, drops, true, string.Empty);
			}
			// The result panel opens after 2 seconds, while the awards below are applied at once.
			StartCoroutine(ShowResultPanel());

			string ShowGetItem = string.Empty;
			// Each drop value is the new total, and the award panel shows the difference. With
			// MONEY at 100 (already set from reply.money) and a money drop "150", the total
			// becomes 150 and the panel shows 50.
			for (int i = 0; i < drops.getitems.Length; i++)
			{
				if (drops.getitems[i] != null)
				{
					if (drops.getitems[i].type == "money")
					{
						int newMoney = int.Parse(drops.getitems[i].value);
						int oldMoney = Player.Instance.MONEY;
						Player.Instance.SetMoney(newMoney);
						GetAwardPanel.Instance.SetItemToPanel((int)StaticAssetsName.MONEYID, newMoney - oldMoney);
					}
					else if (drops.getitems[i].type == "jjcpoint")
					{
						int newPoint = int.Parse(drops.getitems[i].value);
						int oldPoint = Player.Instance.JjcPoint;
						Player.Instance.JjcPoint = newPoint;
						GetAwardPanel.Instance.SetItemToPanel((int)StaticAssetsName.JJCID, newPoint - oldPoint);
					}
					else if (drops.getitems[i].type == "item")
					{
						TempItemInfos ti = new TempItemInfos();
						// An item drop's value is itself JSON holding an array of items; gains are
						// measured by item count before and after AddItem.
						ti = JsonReader.Deserialize<TempItemInfos>(drops.getitems[i].value);
						for (int j = 0; j < ti.items.Length; j++)
						{
							ItemSaveInfo iinfo = ti.items[j];
							int oldnum = Player.Instance.GetItemNumByExcelID(iinfo.id);
							Player.Instance.AddItem(iinfo);
							int newnum = Player.Instance.GetItemNumByExcelID(iinfo.id);
							GetAwardPanel.Instance.SetItemToPanel(iinfo.id, newnum - oldnum, false);
							ShowGetItem += (newnum - oldnum).ToString() + DataTableManager.Instance.GetItemDataByID(iinfo.id).name;
						}
					}
					else if (drops.getitems[i].type == "citysiegepoint")
					{
						int newSiegePoint = int.Parse(drops.getitems[i].value);
						int oldSiegePoint = Player.Instance.CITYSIEGGEMONEY;
						Player.Instance.CITYSIEGGEMONEY = newSiegePoint;
						GetAwardPanel.Instance.SetItemToPanel((int)StaticAssetsName.JJCZXID, newSiegePoint - oldSiegePoint);
					}
					else if (drops.getitems[i].type == "gold")
					{
						int newGold = int.Parse(drops.getitems[i].value);
						int oldGold = Player.Instance.GOLD;
						Player.Instance.SetGold(newGold);
						GetAwardPanel.Instance.SetItemToPanel((int)StaticAssetsName.GOLDID, newGold - oldGold);
					}
					else if (drops.getitems[i].type == "silvernote")
					{
						int newSilver = int.Parse(drops.getitems[i].value);
						int oldSilver = Player.Instance.SILVER;
						Player.Instance.SetSilver(newSilver);
						GetAwardPanel.Instance.SetItemToPanel((int)StaticAssetsName.SILVERID, newSilver - oldSilver);
					}
				}
			}
		}
		else if (reply.result == "lose")
		{
			SiegeBattlePanel.Instance.rebackBt.SetActive(false);
			SiegeResultPanel.instance.UpdateInfo(false, 0, reply.plunderjjcpoint, null, true, string.Empty);
			StartCoroutine(ShowResultPanel());
			Player.Instance.JjcPoint = reply.jjcPoint;
		}
		else
		{
			SiegeBattlePanel.Instance.rebackBt.SetActive(false);
			SiegeResultPanel.instance.UpdateInfo(false, 0, 0, null, true, string.Empty);
			StartCoroutine(ShowResultPanel());
		}
	}

	IEnumerator ShowResultPanel()
	{
		yield return new WaitForSeconds(2f);
 
		SiegeResultPanel.instance.Show();
	}

	public void AfterPlayerHitL()
	{
		if (SiegeBattlePanel.Instance != null)
		{

		}
	}

	public void AfterPlayerHitR()
	{
		if (SiegeBattlePanel.Instance != null)
		{

		}
	}

	/// <summary>
	/// Killing the local player makes Update treat the timeout as a loss.
	/// </summary>
	public void TimeOver()
	{
		//秒杀左边玩家
		PlayerController.instance.DeathNow();
	}

	/// <summary>
	/// The reply holds new totals. Gains are counted only when a total rises: GOLD 200 and newGold
	/// 260 gives 60, while a lower value gives 0. The silver figure is taken from MONEY.
	/// </summary>
	void OnEndFightCityMsgReply(Messages.EndFightCityMsgReply reply)
	{
		if (reply.result == "ok")
		{
			TimePanel.instance.StopTime();
			Player.Instance.CitySiegeProgerss = reply.newprogerss;
			int newgold = 0;
			int newsilver = 0;
			if (reply.newGold > Player.Instance.GOLD)
			{
				newgold = reply.newGold - Player.Instance.GOLD;
			}
			if (reply.newMoney > Player.Instance.MONEY)
			{
				newsilver = reply.newMoney - Player.Instance.MONEY;
			}
			Player.Instance.SetGold(reply.newGold);
			Player.Instance.SetMoney(reply.newMoney);
			List<BaseItem> titemlist = new List<BaseItem>();

			Messages.TempItemInfos ti = new Messages.TempItemInfos();
			ti = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
			// Each item's gain is the count after AddItem minus the count before; only positive
			// gains produce a BaseItem whose curNum is the gain.
			for (int j = 0; j < ti.items.Length; j++)
			{
				int tempid = -1;
				//记录获得的物品个数
				int getnum = 0;
				ItemSaveInfo iinfo = ti.items[j];
				int oldnum = Player.Instance.GetItemNumByExcelID(iinfo.id);
				Player.Instance.AddItem(ti.items[j]);
				int newnum = Player.Instance.GetItemNumByExcelID(iinfo.id);
				getnum = newnum - oldnum;
				if (getnum > 0)
				{
					tempid = iinfo.id;
				}
				if (tempid > 0)
				{
					BaseItem tempitem = Player.Instance.CreateItem(tempid);
					tempitem.itemSaveInfo.curNum = getnum;
					if (tempitem != null)
					{
						titemlist.Add(tempitem);
					}
				}
			}
			//更新页面
			SiegeBattlePanel.Instance.rebackBt.SetActive(false);
			SiegeResultPanel.instance.UpdataAttackInfo(true, newgold, newsilver, titemlist);
			StartCoroutine(ShowResultPanel());
		}
		else if (reply.result == "levelerror")
		{
			//提示错误
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129));
		}
		else if (reply.result == "progersserror")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80158));
		}
	}

	public void OnEndFriendPKReply(Messages.EndFriendPKMsgReply reply)
	{
		//清空上回合好友pk添加的节日道具的数量
		FriendManager.instance.PKGetHolidayItemNum = 0;
		// The holiday item count was cleared before this check, so earlier values never carry into
		// the new result.
		if (reply.result == "ok")
		{
			if (FriendManager.instance == null)
			{
				return;
			}
			int oldPoint = Player.Instance.JjcPoint;
			Player.Instance.JjcPoint = reply.newpoint;
			// FriendManager keeps the gained amounts so the arena result panel can show them.
			FriendManager.instance.PKGetPoint = reply.newpoint - oldPoint;

			int oldGold = Player.Instance.GOLD;
			Player.Instance.SetGold(reply.newgold);
			FriendManager.instance.PKGetGold = reply.newgold - oldGold;

			FriendManager.instance.PKGetStone = reply.cardstone;

			Messages.TempItemInfos ti = new Messages.TempItemInfos();
			ti = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
			if (ti != null)
			{
				for (int i = 0; i < ti.items.Length; i++)
				{
					Player.Instance.AddItem(ti.items[i]);
				}
			}
			if(reply.holidaitems != null){
				Messages.TempItemInfos ti1 = new Messages.TempItemInfos();
				ti1 = JsonReader.Deserialize<Messages.TempItemInfos>(reply.holidaitems);
				// Each holiday item overwrites the stored count and ID, so only the last item in
				// the array is kept.
				for(int i = 0; i < ti1.items.Length; i++)
				{
					int beforNum = Player.Instance.GetItemNumByExcelID(ti1.items[i].id);
					Player.Instance.AddItem(ti1.items[i]);
					 int afterNum = Player.Instance.GetItemNumByExcelID(ti1.items[i].id);
					FriendManager.instance.PKGetHolidayItemNum = afterNum - beforNum;
					FriendManager.instance.PKGetHolidayItemID = ti1.items[i].id;
				}
			}
			// Started by name; the panel opens after 1.5 seconds.
			StartCoroutine("OpenJjcResultPanel");
		}
		else if (reply.result == "notvictory")
		{
			// "notvictory" records points, gold and card stones like a win, but adds no items.
			if (FriendManager.instance == null)
			{
				return;
			}
			int oldPoint = Player.Instance.JjcPoint;
			Player.Instance.JjcPoint = reply.newpoint;
			FriendManager.instance.PKGetPoint = reply.newpoint - oldPoint;

			int oldGold = Player.Instance.GOLD;
			Player.Instance.SetGold(reply.newgold);
			FriendManager.instance.PKGetGold = reply.newgold - oldGold;

			FriendManager.instance.PKGetStone = reply.cardstone;
			StartCoroutine("OpenJjcResultPanel");
		}
		else if (reply.result == "dropinfoerror")
		{
			//提示掉落信息错误
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80153));
		}
	}

	IEnumerator OpenJjcResultPanel()
	{
		yield return new WaitForSeconds(1.5f);

		JjcResultPanel.instance.Show();
	}
}
