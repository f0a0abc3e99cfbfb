/*
 * Drives the cross-server ranking screen: it asks the server for the ranking list, lays out one
 * row per entry, and scrolls to the local player's row. It also starts ranking battles, buys extra
 * attempts, and shows a per-second countdown to the next free attempt and to the season end.
 * Server replies come back through callbacks registered in Start, and results are stored on shared
 * state held by Player.Instance and CrossRankManage.instance. The rows are pooled: Awake builds
 * the normal count, and Show grows the pool when the larger view is active. A victory animation
 * plays after the list refreshes, using the attacked player recorded on CrossRankManage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;
using System;
using System.Text;

public class CrossRankPanel : PanelCommon {

	/// <summary>
	/// Number of rows used when crossRankShowStatus is 1; otherwise only crossLength rows are
	/// filled.
	/// </summary>
	public const int ShowCount = 50;
	public static CrossRankPanel Instance;
	/// <summary>
	/// Row objects and their CrossRankInfoPrefab components are stored at the same index in these
	/// two lists, so row i of one belongs to row i of the other.
	/// </summary>
	private List<GameObject> prefabList = new List<GameObject>();
	private List<CrossRankInfoPrefab> crossRankList = new List<CrossRankInfoPrefab>();
	public GameObject CrossRankInfoPrefab;
	public UIGrid gird;
	public UIScrollView sv;
	public UIScrollBar sb;
	public UISprite rankSprite;
	public UILabel rankLabel;
	public UILabel timeLabel;
	public GameObject waitInfoBK;
	private float sendMsgTime = 0.0f;
	public UILabel leftTimes;
	public GameObject countFlag;
	public UILabel recoverLabel;
	public UITexture InfoBk1;
	public UITexture InfoBk2;
	public GameObject timesObj;
	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public GameObject HistoryFlag;
	/// <summary>
	/// Index of the local player's row in the sorted ranking, or -1 when it is unknown;
	/// startPlayEffect resets it to -1 after each use.
	/// </summary>
	private int myPos = -1;
	/// <summary>
	/// Number of rows created in Awake and filled by UpdatePrefabInfo in the normal view.
	/// </summary>
	private int crossLength = 13;
	/// <summary>
	/// The temporary row spawned by PlayVictoryEffect; only the most recent one is kept here for
	/// DestoryPrefab.
	/// </summary>
	private GameObject tempPrefab;
	
	private int countDownTime = 5;
	
	/// <summary>
	/// rankingType (sprite names), rankingTypeName (texts) and rankingTypeTextureId are parallel
	/// arrays indexed by the player's crossRankType, so that value must stay in 0–4.
	/// </summary>
	private string[] rankingTypeName = new string[5];
	private string[] rankingType = new string[]{
		"Main_XinShou","Main_QingTong","Main_BaiYin","Main_HuangJin","Main_ZhuanShi"};
	private int[] rankingTypeTextureId = new int[]{
		1429,1443,1439,1441,1446};


	/// <summary>
	/// Unix epoch, used to turn the server's recover time in seconds into a DateTime.
	/// </summary>
	private DateTime startTime = new DateTime(1970, 01, 01);
	/// <summary>
	/// Reused on each RecoverTimer tick; its Length is reset to zero before it is rebuilt.
	/// </summary>
	StringBuilder sbBTSpanTime = new StringBuilder();
	
	public void Awake()
	{
		// Fills the five rank-tier names in the same order as rankingType.
		rankingTypeName[0] = DataTableManager.Instance.GetTxtDataByID(80922);
		rankingTypeName[1] = DataTableManager.Instance.GetTxtDataByID(80923);
		rankingTypeName[2] = DataTableManager.Instance.GetTxtDataByID(80924);
		rankingTypeName[3] = DataTableManager.Instance.GetTxtDataByID(80925);
		rankingTypeName[4] = DataTableManager.Instance.GetTxtDataByID(80926);

		// Builds the normal pool of rows before the first Show, so UpdatePrefabInfo can index up
		// to crossLength.
		createprefab(crossLength);

		Instance = this;
		// Panel starts hidden; Instance is set first so other code can reach it while it is
		// closed.
		Hide ();
	}

	public int RobotID { get; set;}
	public string RobotName { get; set;}
	
	public void Start () 
	{
		// Both timers fire immediately and then once a second, refreshing the recover countdown
		// and the season-end label.
		InvokeRepeating("RecoverTimer", 0.0f, 1.0f);
		InvokeRepeating ("Timer", 0.0f, 1.0f);
		// Routes each server reply for this feature to the handler on this panel.
		NetworkManager.Instance.crossJjcRankingInfo.OnTRCallBack = OnCrossJcRankingListMsgReply;
		NetworkManager.Instance.beginCrossRank.OnTRCallBack = OnBeginCrossRankReply;
		NetworkManager.Instance.buyCrossRankCount.OnTRCallBack = OnBuyCrossRankNumMsgReply;
		NetworkManager.Instance.recoverCrossCount.OnTRCallBack = OnRecoverCrossCountReply;
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80801)+":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80493);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80692);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80805)+ "。。。";
	}

	public override void Show ()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.CrossRankPanel;
		}
		UpdataFlag ();
		base.Show();

		// In the status-1 view the pool is grown to ShowCount rows and the attempt counter and
		// recover timer are hidden; otherwise the counters are visible.
		if(Player.Instance.PPTL.crossRankShowStatus == 1)
		{
			int prefablength = prefabList.Count;
			if (prefablength < ShowCount)
			{
				createprefab(ShowCount - prefablength);
			}
			recoverLabel.gameObject.SetActive(false);
			timesObj.SetActive(false);
		}
		else
		{
			recoverLabel.gameObject.SetActive(true);
			timesObj.SetActive(true);
		}
		UpdateCrossRankNum();
		UpdateHistoryAwawrdFlag();
		// The ranking request is sent after the counters are drawn; the reply arrives in
		// OnCrossJcRankingListMsgReply.
		RequstRankListInfoMsg msg = new RequstRankListInfoMsg();
		NetworkManager.Instance.crossJjcRankingInfo.SendMessage(msg);
	}

	/// <summary>
	/// Appends Num new rows after the existing ones, parents them to the grid, and leaves them
	/// inactive until UpdatePrefabInfo fills them. A failed Instantiate logs an error and adds
	/// nothing for that slot.
	/// </summary>
	private void createprefab(int Num)
	{

		int prefablength = prefabList.Count;
		for (int i = prefablength; i < prefablength + Num; i ++)
		{
			GameObject go = Instantiate(this.CrossRankInfoPrefab) as GameObject;
			
			if (go != null)
			{
				prefabList.Add(go);
				CrossRankInfoPrefab arenaInfoPrefab = go.transform.Find("CrossRankInfo").GetComponent<CrossRankInfoPrefab>();
				crossRankList.Add(arenaInfoPrefab);
				prefabList[i] = go;
				crossRankList[i] = arenaInfoPrefab;
				gird.AddChild(go.transform);
				go.transform.localScale = Vector3.one;
				go.SetActive(false);
			}
			else
			{
				Debug.LogError("ArenaPrefab初始化失败！");
			}
		}
	}

	public override void Hide ()
	{
		// Stops any pending timeout check and clears the received flag so a later Show starts from
		// a clean state.
		CancelInvoke("WaitResult");
		Player.Instance.PPTL.flag = 0;
		base.Hide ();
	}
	
	/// <summary>
	/// On "ok" it stores the recover time and starts polling WaitResult every 0.1 s with the wait
	/// overlay shown; UpdateCrossJcRankingList hides that overlay. "noOpen" shows a fixed text, and
	/// any other result is shown as raw text.
	/// </summary>
	public void OnCrossJcRankingListMsgReply(RequstRankListInfoMsgReply reply)
	{
		if (reply.result == "ok")
		{
			Player.Instance.PLAYERSAVEINFO.last_multiserver_jjc_recoverTime = reply.multiserver_jjc_lastTime;
			InvokeRepeating("WaitResult", 0.0f, 0.1f);
			// Send time used by WaitResult for both the 5-second success window and the timeout.
			sendMsgTime = Time.time;
			waitInfoBK.gameObject.SetActive(true);
		}
		else if (reply.result == "noOpen")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132),0);
		}
		else
		{
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(reply.result,0);
			}
		}
	}
	
	/// <summary>
	/// Polls until Player.Instance.PPTL.flag becomes non-zero with a receive time no more than 5 s
	/// after the send time, then stops and clears the flag. If 5 s of game time pass first, it
	/// opens the disconnect panel and stops.
	/// </summary>
	void WaitResult()
	{
		if (Player.Instance.PPTL.flag != 0 && Player.Instance.PPTL.receiveMsgTime - sendMsgTime <= 5)
		{
			CancelInvoke("WaitResult");
			Player.Instance.PPTL.flag = 0;
			return;
		}
		
		if (Time.time - sendMsgTime >= 5)
		{
			Debug.LogError("连接超时");
			if (ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowBreakConnectPanel();
			}
			CancelInvoke("WaitResult");
		}
	}

	/// <summary>
	/// Hides the wait overlay, then sorts and stores the list on CrossRankManage. For the row whose
	/// rolemongodbid matches the local player, it copies rank, tier and history data into PPTL and
	/// reloads the tier sprite, label and both background textures for that tier. An empty or null
	/// list changes nothing but the overlay.
	/// </summary>
	public void UpdateCrossJcRankingList(List<RankInfo> infoList)
	{
		waitInfoBK.gameObject.SetActive(false);
		if (infoList != null && infoList.Count > 0)
		{
			if (CrossRankManage.instance == null)
			{
				Debug.LogError("CrossRankManage Missing!");
				return;
			}
			int selfIndex = 0;
			CrossRankManage.instance.rankings = infoList;
			CrossRankManage.instance.rankings.Sort();
			CrossRankManage.instance.initCrossJjcRankingList=true;
			for(int i=0;i<CrossRankManage.instance.rankings.Count;i++)
			{
				if(CrossRankManage.instance.rankings[i].rolemongodbid == Player.Instance.MongodbID)
				{
					Player.Instance.PPTL.crossRankType = CrossRankManage.instance.rankings[i].rankingtype;
					Player.Instance.PPTL.crossRank = CrossRankManage.instance.rankings[i].index;
					Player.Instance.PPTL.crossRankHistoryType = CrossRankManage.instance.rankings[i].jjchistroyindexType;
					Player.Instance.PPTL.crossRankHistory = CrossRankManage.instance.rankings[i].jjchistroyindex;
					Player.Instance.PPTL.CrossRankHistoryAwardList = CrossRankManage.instance.rankings[i].jjcRankAwardList;

					rankSprite.spriteName = this.rankingType[Player.Instance.PPTL.crossRankType];
					rankSprite.MakePixelPerfect();
					rankLabel.text = this.rankingTypeName[Player.Instance.PPTL.crossRankType];
					DynamicLoadTexture DyTexLoad = InfoBk1.GetComponent<DynamicLoadTexture>();
					UITexture texture1 = InfoBk1.GetComponent<UITexture>();
					// A texture that is already loaded is released before the new tier id is
					// loaded.
					if(null != DyTexLoad)
					{
						if(texture1.mainTexture != null)
						{
							DyTexLoad.RelTex();
						}
						DyTexLoad.data.id = this.rankingTypeTextureId[Player.Instance.PPTL.crossRankType];
						DyTexLoad.LoadTex();
					}

					DynamicLoadTexture DyTexLoad2 = InfoBk2.GetComponent<DynamicLoadTexture>();
					UITexture texture2 = InfoBk2.GetComponent<UITexture>();
					if(null != DyTexLoad2)
					{
						if(texture2.mainTexture != null)
						{
							DyTexLoad2.RelTex();
						}
						DyTexLoad2.data.id = this.rankingTypeTextureId[Player.Instance.PPTL.crossRankType];
						DyTexLoad2.LoadTex();
					}
					// If the player is not in the list, selfIndex stays 0 and the view scrolls to
					// the top.
					selfIndex = i;
					myPos = i;
				}
			}
			UpdatePrefabInfo();
			UpdateHistoryAwawrdFlag();
			// Scrolls so the player's row is near the middle: the top for the first three rows,
			// the bottom for the last three, and linear in between. Example: with 13 entries and
			// selfIndex 6, the value is 1/(13-4)*(6-2) ≈ 0.44.
			if(selfIndex < 3)
			{
				sb.value = 0;
			}
			else if(selfIndex > infoList.Count - 4)
			{
				sb.value = 1;
			}
			else
			{
				sb.value = 1.0f/ (infoList.Count -4.0f) * (selfIndex - 2);
			}

			// The status-1 view always opens at the top.
			if(Player.Instance.PPTL.crossRankShowStatus == 1)
			{
				sb.value = 0;
			}

			sv.UpdatePosition();
			startPlayEffect();
			ShowExAwardPanel();
		}
	}

	/// <summary>
	/// Shows the extra award only once, since the flag is cleared before the coroutine starts.
	/// </summary>
	public void ShowExAwardPanel()
	{
		if (CrossRankManage.instance.isNeedShowExAward)
		{
			CrossRankManage.instance.isNeedShowExAward = false;
			StartCoroutine(ShowExAward());
		}
	}

	/// <summary>
	/// Waits frame by frame until GetAwardPanel and LoadingPanel exist and loading has finished. It
	/// then shows the award and adds exAwardNum to the local gold figure.
	/// </summary>
	IEnumerator ShowExAward()
	{
		while (GetAwardPanel.Instance == null || LoadingPanel.Inst == null || LoadingPanel.Inst.gameObject.activeSelf)
		{
			yield return null;
		}

		if (CrossRankManage.instance.exAwardNum > 0)
		{
			GetAwardPanel.Instance.SetItemToPanel(CrossRankManage.instance.exAwardId, CrossRankManage.instance.exAwardNum);
			GetAwardPanel.Instance.ShowAwardPanel();
			Player.Instance.SetGold(Player.Instance.GOLD + CrossRankManage.instance.exAwardNum);
		}
	}

	/// <summary>
	/// Fills the first min(list size, pool size) rows and hides the rest. The normal view loops
	/// over crossLength rows and the status-1 view over ShowCount rows, so the pool must already
	/// hold that many rows (Awake and Show make sure of this).
	/// </summary>
	public void UpdatePrefabInfo()
	{
		List<RankInfo> infoList = CrossRankManage.instance.rankings;
		int length = infoList.Count;
		if(Player.Instance.PPTL.crossRankShowStatus == 1)
		{
			length = Math.Min(ShowCount, infoList.Count);
		}
		int crossLen = crossLength;
		if(Player.Instance.PPTL.crossRankShowStatus == 1)
		{
			crossLen = ShowCount;
		}
		for(int i = 0; i < crossLen; i++)
		{
			if(i < length)
			{
				prefabList[i].SetActive(true);
				crossRankList[i].UpdateInfo(infoList[i]);
			}
			else
			{
				prefabList[i].SetActive(false);
			}
		}
	}

	public void startPlayEffect()
	{
		// The effect plays only after a won battle (battleResult 1) when the player's row was
		// found and an attacked player was recorded. Both branches clear the recorded state so the
		// effect runs at most once per result.
		if(CrossRankManage.instance.battleResult == 1 && myPos > -1 && CrossRankManage.instance.attackedPlayer != null && CrossRankManage.instance.isNeedPlayEffect)
		{
			PlayVictoryEffect(myPos, CrossRankManage.instance.attackedPlayer);
			myPos = -1;
			CrossRankManage.instance.attackedPlayer = null;
			CrossRankManage.instance.isNeedPlayEffect = false;
		}
		else
		{
			myPos = -1;
			CrossRankManage.instance.attackedPlayer = null;
			CrossRankManage.instance.isNeedPlayEffect = false;
		}
	}

	/// <summary>
	/// Spawns a copy of a row, shows the defeated player on it, and places it beside row p offset
	/// by (935, 248) in the scroll view. The copy slides 1000 units right, while row p slides in
	/// from 1000 units left after 0.4 s and scales after 1 s. If any of the three tweens is
	/// missing, the copy is destroyed at once.
	/// </summary>
	public void PlayVictoryEffect(int p, RankInfo attackedPlayer)
	{
		TweenPosition tpCom1 = prefabList[p].GetComponent<TweenPosition>();
		TweenPosition tpCom2 = null;
		TweenScale tsCom = prefabList[p].transform.GetComponentInChildren<TweenScale>();

		GameObject go = Instantiate(this.CrossRankInfoPrefab) as GameObject;
		if(go != null)
		{
			tempPrefab = go;
			CrossRankInfoPrefab prefab = go.transform.Find("CrossRankInfo").GetComponent<CrossRankInfoPrefab>();
			go.transform.parent = this.sv.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(prefabList[p].transform.localPosition.x+935, prefabList[p].transform.localPosition.y+248, 0);
			prefab.UpdateInfo(CrossRankManage.instance.attackedPlayer);
			tpCom2 = go.GetComponent<TweenPosition>();
		}
		else
		{
			Debug.LogError("CrossRankManage初始化失败！");
		}

		if(tpCom1 != null && tpCom2 != null && tsCom != null)
		{
			tpCom2.from = new Vector3(prefabList[p].transform.localPosition.x+935, prefabList[p].transform.localPosition.y+248, 0);
			tpCom2.to = new Vector3(prefabList[p].transform.localPosition.x+1000+935, prefabList[p].transform.localPosition.y+248, 0);
			tpCom2.ResetToBeginning();

			tpCom1.from = new Vector3(prefabList[p].transform.localPosition.x-1000, prefabList[p].transform.localPosition.y, 0);
			tpCom1.to = new Vector3(prefabList[p].transform.localPosition.x, prefabList[p].transform.localPosition.y, 0);
			tpCom1.delay = 0.4f;
			tpCom1.ResetToBeginning();

			tsCom.delay = 1.0f;
			tsCom.ResetToBeginning();

			tpCom1.PlayForward();
			tpCom2.PlayForward();
			tsCom.PlayForward();
		}
		else
		{
			DestoryPrefab();
		}
	}

	public void DestoryPrefab()
	{
		Destroy(tempPrefab);
	}

	// 发送开始跨服
	public void BeginCrossRank(int index, int type)
	{
		RequstStartMultiserverJjcMsg msg = new RequstStartMultiserverJjcMsg();
		msg.beAttackIndex = index;
		msg.beAttackType = type;
		NetworkManager.Instance.beginCrossRank.SendMessage(msg);
	}
	
	/// <summary>
	/// On "ok" it needs CrossRankManage with both player records present, replaces myPlayer with
	/// the server's copy, and fills the defender before switching to the CrossRank logic. Each
	/// known error code shows its own text; unknown codes show the raw result.
	/// </summary>
	public void OnBeginCrossRankReply(RequstStartMultiserverJjcMsgReply reply)
	{
		if (reply.result == "ok")
		{

			if(CrossRankManage.instance == null || CrossRankManage.instance.beattackPlayer == null || CrossRankManage.instance.myPlayer == null)
			{
				Debug.LogError("跨服竞技场玩家信息丢失！");
				return;
			}
			PlayerSaveInfo myPlayer = JsonFx.Json.JsonReader.Deserialize<PlayerSaveInfo>(reply.myroleinfo);
			CrossRankManage.instance.myPlayer = myPlayer;

			Player.Instance.PLAYERSAVEINFO.last_multiserver_jjc_recoverTime = reply.multiserver_jjc_lastTime;

			// For a robot (type 0) the existing defender record is edited in place; for a real
			// player it is replaced by the deserialized record.
			PlayerSaveInfo beAttackplayer = CrossRankManage.instance.beattackPlayer;
			// 机器人
			if (reply.beattackEnityType == 0)
			{
				// Cleared first so that only the robot's items remain on the reused record.
				beAttackplayer.equipItems.Clear();

				MultiServerJjcRobotData robotDate = JsonFx.Json.JsonReader.Deserialize<MultiServerJjcRobotData>(reply.beattackroleinfo);
				if(robotDate != null)
				{
					beAttackplayer.name = robotDate.name;
					Player.Instance.TalkerNameL = Player.Instance.Name;
					Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
					Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
					Player.Instance.TalkerNameR = robotDate.name;
					Player.Instance.TalkerProR = robotDate.sex;
					Player.Instance.TalkerFashionR = -1;
					beAttackplayer.sex = robotDate.sex;
					beAttackplayer.level = robotDate.level;
					beAttackplayer.advlevel = robotDate.advlevel;
					beAttackplayer.titleEquipList = new List<int>();
					beAttackplayer.weapontype = (ENUM_WEAPONTYPE)robotDate.weapontype;

					// Robot cards go into panel slots 6–9 and equipment into slots 0–5. A slot is
					// added only when its id is greater than 0.
					if(robotDate.cardid0 > 0)
					{
						ItemSaveInfo card0 = new ItemSaveInfo();
						if(card0 != null)
						{
						card0.id = robotDate.cardid0;
						card0.cardLevel = robotDate.cardlevel0;
						card0.cardAdvLevel = robotDate.cardadvlevel0;
						card0.panelPos = 6;
						beAttackplayer.equipItems.Add(card0);
						}
					}
					if(robotDate.cardid1 > 0)
					{
						ItemSaveInfo card1 = new ItemSaveInfo();
						if(card1 != null)
						{
						card1.id = robotDate.cardid1;
						card1.cardLevel = robotDate.cardlevel1;
						card1.cardAdvLevel = robotDate.cardadvlevel1;
						card1.panelPos = 7;
						beAttackplayer.equipItems.Add(card1);
						}
					}

					if(robotDate.cardid2 > 0)
					{
						ItemSaveInfo card2 = new ItemSaveInfo();
						if(card2 != null)
						{
						card2.id = robotDate.cardid2;
						card2.cardLevel = robotDate.cardlevel2;
						card2.cardAdvLevel = robotDate.cardadvlevel2;
						card2.panelPos = 8;
						beAttackplayer.equipItems.Add(card2);
						}
					}

					if(robotDate.cardid3 > 0)
					{
						ItemSaveInfo card3 = new ItemSaveInfo();
						if(card3 != null)
						{
						card3.id = robotDate.cardid3;
						card3.cardLevel = robotDate.cardlevel3;
						card3.cardAdvLevel = robotDate.cardadvlevel3;
						card3.panelPos = 9;
						beAttackplayer.equipItems.Add(card3);
						}
					}

					if(robotDate.equip0 > 0)
					{
						ItemSaveInfo equip0 = new ItemSaveInfo();
						if(equip0 != null)
						{
						equip0.id = robotDate.equip0;
						equip0.baseLevel = robotDate.equipbaselevel0;
						equip0.advLevel = robotDate.equipadvlevel0;
						equip0.panelPos = 0;
						beAttackplayer.equipItems.Add(equip0);
						}
					}
					if(robotDate.equip1 > 0)
					{
						ItemSaveInfo equip1 = new ItemSaveInfo();
						if(equip1 != null)
						{
						equip1.id = robotDate.equip1;
						equip1.baseLevel = robotDate.equipbaselevel1;
						equip1.advLevel = robotDate.equipadvlevel1;
						equip1.panelPos = 1;
						beAttackplayer.equipItems.Add(equip1);
						}
					}
					if(robotDate.equip2 > 0)
					{
						ItemSaveInfo equip2 = new ItemSaveInfo();
						if(equip2 != null)
						{
						equip2.id = robotDate.equip2;
						equip2.baseLevel = robotDate.equipbaselevel2;
						equip2.advLevel = robotDate.equipadvlevel2;
						equip2.panelPos = 2;
						beAttackplayer.equipItems.Add(equip2);
						}
					}
					if(robotDate.equip3 > 0)
					{
						ItemSaveInfo equip3 = new ItemSaveInfo();
						if(equip3 != null)
						{
						equip3.id = robotDate.equip3;
						equip3.baseLevel = robotDate.equipbaselevel3;
						equip3.advLevel = robotDate.equipadvlevel3;
						equip3.panelPos = 3;
						beAttackplayer.equipItems.Add(equip3);
						}
					}
					if(robotDate.equip4 > 0)
					{
						ItemSaveInfo equip4 = new ItemSaveInfo();
						if(equip4 != null)
						{
						equip4.id = robotDate.equip4;
						equip4.baseLevel = robotDate.equipbaselevel4;
						equip4.advLevel = robotDate.equipadvlevel4;
						equip4.panelPos = 4;
						beAttackplayer.equipItems.Add(equip4);
						}
					}
					if(robotDate.equip5 > 0)
					{
						ItemSaveInfo equip5 = new ItemSaveInfo();
						if(equip5 != null)
						{
						equip5.id = robotDate.equip5;
						equip5.baseLevel = robotDate.equipbaselevel5;
						equip5.advLevel = robotDate.equipadvlevel5;
						equip5.panelPos = 5;
						beAttackplayer.equipItems.Add(equip5);
						}
					}
				}
			}
			// 玩家
			else
			{
				// The player's record is stored back on CrossRankManage because the local variable
				// now points to a new object.
				PlayerSaveInfo playerSave = JsonFx.Json.JsonReader.Deserialize<PlayerSaveInfo>(reply.beattackroleinfo);
				beAttackplayer = playerSave;
				CrossRankManage.instance.beattackPlayer = beAttackplayer;
				
				Player.Instance.TalkerNameL = Player.Instance.Name;
				Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
				Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
				Player.Instance.TalkerNameR = beAttackplayer.name;
				Player.Instance.TalkerProR = beAttackplayer.sex;
				Player.Instance.TalkerFashionR = -1;

				// The first item in panel slot 10 supplies the defender's fashion id; if there is
				// none, it stays -1.
				for(int i = 0;i < beAttackplayer.equipItems.Count;i++)
				{
					if(beAttackplayer.equipItems[i].panelPos == 10)
					{
						Player.Instance.TalkerFashionR = beAttackplayer.equipItems[i].id;
						break;
					}
				}
			}
			// 进入Logic

			PKSceneManager.instance.SceneType = PKSceneType.CrossRank;
			LogicManage.Instance.ChangeLogic(LOGICMODE.CrossRank);
		}
		else if (reply.result == "errorlevel")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129),0);
		}
		else if (reply.result =="errorMultiserverJjcJoinNum")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80881),0);
		}
		else if (reply.result =="notin10ranking")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81108),0);
		}
		else if (reply.result == "noOpen")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132), 0);
		}
		else if (reply.result == "errorServer")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81109), 0);
		}
		else if (reply.result == "errorBeAttacker")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81110), 0);
		}
		else if (reply.result == "notconnect")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81111), 0);
		}
		else
		{
			NoticePanel.Instance.ShowNotice(reply.result,0);
		}
	}

	/// <summary>
	/// Shows countFlag whenever at least one attempt is left.
	/// </summary>
	public void UpdataFlag(){
		int cishu = Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count;
		if(cishu >0){
			countFlag.SetActive(true);
		}else{
			countFlag.SetActive(false);
		}
	}

	/// <summary>
	/// If today's purchases have reached the current VIP level's limit, it looks through higher
	/// levels up to 15 for the first one with a larger limit. It then offers a top-up prompt with
	/// that level, the missing VIP experience and the new limit, or shows a notice when no level
	/// offers more. Otherwise it opens the purchase confirmation, priced from the number already
	/// bought.
	/// </summary>
	public void BuyCrossRankCount()
	{
		VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

		long hasBuyTimes = Player.Instance.GetdailyLimitTimes("buymultiserverJJCNum");
		if (hasBuyTimes >= vipData.buyMultiserverjjc)
		{
			if (NoticePanel.Instance)
			{
				int _necessaryVipLevel = -1;
				int _necessaryTimes = 0;
				int _necessaryVIPEXP = 0;
				for(int i = Player.Instance.VipLevel+1;i <= 15;i++)
				{
					VIPAward _data = DataTableManager.Instance.GetVipDataByLevel(i);
					if(_data.buyMultiserverjjc > vipData.buyMultiserverjjc)
					{
						_necessaryVipLevel = i;
						_necessaryTimes = _data.buyMultiserverjjc;
						_necessaryVIPEXP = _data.needExp - Player.Instance.VipExp;
						break;
					}
				}
				if (_necessaryVipLevel != -1)
				{
					if (ShowPanel.Inst)
					{
						ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), _necessaryVipLevel, _necessaryVIPEXP, _necessaryTimes));
					}
				}
				else
				{
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886));
				}
			}
			return;
		}

		// Purchases still allowed today, e.g. limit 5 with 2 bought gives 3.
		long needTimes = vipData.buyMultiserverjjc - hasBuyTimes;
		int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.crossRank, hasBuyTimes);
		ShowPanel.Inst.ShowExchangeMakeSurePanel(21, 0, cost, 1, needTimes, string.Empty, -1, -1, 1);
	}
	
	/// <summary>
	/// On "ok" the gold comes from the server, the daily purchase counter goes up by one locally,
	/// and the attempt count is set from the reply before both displays refresh.
	/// </summary>
	public void OnBuyCrossRankNumMsgReply(RequestBuyMultiserverJJCPKcountReply reply)
	{
		if (reply.result == "ok")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80327));
			}
			Player.Instance.SetGold(reply.gold);
			long hasBuyTimes = Player.Instance.GetdailyLimitTimes("buymultiserverJJCNum");
			Player.Instance.SetdailyLimitTimes("buymultiserverJJCNum", hasBuyTimes + 1);
			Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count = reply.multiserver_jjc_count;
			UpdataFlag ();
			UpdateCrossRankNum();
		}
		else if (reply.result == "buymax")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80328));
			}
		}
		else if (reply.result == "nogold")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
			}
		}
	}
	
	public void ShowRank()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowRankAndAwardPanel(RANKANDAWARDTYPE.CrossRankZS);
		}
	}
	
	public void ShowAward()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowRankAndAwardPanel(RANKANDAWARDTYPE.CrossRankZSAward);
		}
	}

	public void ShowActivityAward()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowRankAndAwardPanel(RANKANDAWARDTYPE.CrossActivityAward);
		}
	}
	
	/// <summary>
	/// Maps reward type codes 1–8 to common currency item ids; any other value is returned as an
	/// item id unchanged.
	/// </summary>
	public int GetItemID(int id)
	{
		if (id == 1)
		{
			return CommonItemID.money;
		}
		else if (id == 2)
		{
			return CommonItemID.gold;
		}
		else if (id == 3)
		{
			return CommonItemID.jjcMoney;
		}
		else if (id == 4)
		{
			return CommonItemID.bountyMoney;
		}
		else if (id == 5)
		{
			return CommonItemID.lkkitousenPoint;
		}
		else if (id == 6)
		{
			return CommonItemID.luckydrawPoint;
		}
		else if (id == 7)
		{
			return CommonItemID.armyPoint;
		}
		else if (id == 8)
		{
			return CommonItemID.silvernote;
		}
		return id;
	}


	void UpdateCrossRankNum()
	{
		int _leftNum = Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count;
		leftTimes.text= _leftNum.ToString();
	}
	
	/// <summary>
	/// Shows the time left until the next free attempt as hh:mm:ss, or a zero time when the count
	/// is already at the configured maximum. When the wait reaches zero it asks the server to apply
	/// the recovery; that request goes out on each tick while the wait stays at or below zero,
	/// until the reply updates the stored time or count.
	/// </summary>
	public void RecoverTimer()
	{
		int _leftNum = GameConfigManager.gameConfig.multiServerJJC_Max_Count - Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count;
		sbBTSpanTime.Length = 0;
		if (_leftNum <= 0)
		{
			sbBTSpanTime.Append(string.Format(DataTableManager.Instance.GetTxtDataByID(81112),"00","00","00"));
		}
		else
		{
			// The stored recover time is seconds since the epoch, turned into ticks and added to
			// the epoch's ticks.
			DateTime dt1= new DateTime(Player.Instance.PLAYERSAVEINFO.last_multiserver_jjc_recoverTime * TimeSpan.TicksPerSecond + startTime.Ticks);
			TimeSpan offset = ServersTimeManage.Instance.GetCurServersTime() - dt1;
			// Seconds remaining = recover interval minus elapsed time. Example: a 2-hour interval
			// is 7200 s, and 7000 s elapsed leaves 200 s, shown as 00:03:20.
			int _overTime = -((int)offset.TotalSeconds - GameConfigManager.gameConfig.multiServerJJC_recover_hour * 3600);
			offset = TimeSpan.FromSeconds(Math.Max(0, _overTime));
			// Adds a leading zero to any field below 10.
			if (offset.Hours / 10 <= 0)
			{
				sbBTSpanTime.Append(0.ToString());
			}
			sbBTSpanTime.Append(string.Format(offset.Hours.ToString()));
			sbBTSpanTime.Append(":");
			if (offset.Minutes / 10 <= 0)
			{
				sbBTSpanTime.Append(0.ToString());
			}
			sbBTSpanTime.Append(string.Format(offset.Minutes.ToString()));
			sbBTSpanTime.Append(":");
			if (offset.Seconds / 10 <= 0)
			{
				sbBTSpanTime.Append(0.ToString());
			}
			sbBTSpanTime.Append(string.Format(offset.Seconds.ToString()));
			sbBTSpanTime.Append(string.Format(DataTableManager.Instance.GetTxtDataByID(81444),string.Empty,string.Empty,string.Empty));

			if (_overTime <= 0)
			{
					//恢复了一次
					RequsetGetMultiServerJJCRecoverTimeAndCount msg = new RequsetGetMultiServerJJCRecoverTimeAndCount();
					NetworkManager.Instance.recoverCrossCount.SendMessage(msg);
			}
		}
		recoverLabel.text = sbBTSpanTime.ToString();
	}
	
	/// <summary>
	/// Stores the server's new recover time and count; the next RecoverTimer tick restarts the
	/// countdown from them.
	/// </summary>
	public void OnRecoverCrossCountReply(RequsetGetMultiServerJJCRecoverTimeAndCountReply reply)
	{
		if (reply.result == "ok")
		{
			Player.Instance.PLAYERSAVEINFO.last_multiserver_jjc_recoverTime = reply.multiserver_jjc_lastTime;
			Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count = reply.multiserver_jjc_Count;
			UpdateCrossRankNum();
		}
	}

	/// <summary>
	/// Returns whole seconds since the epoch: ticks are 100 ns, so dividing by 10000 gives
	/// milliseconds and dividing by 1000 gives seconds.
	/// </summary>
	long GetDelaySecond(DateTime time)
	{
		DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
		DateTime localTime = new DateTime(time.Ticks - startTime.Ticks);
		return localTime.Ticks / 10000 / 1000;
	}

	/// <summary>
	/// Counts down to the season end once per second. When the end has passed, it marks
	/// PPTL.crossRankOpstatus as "false" and shows the closed text.
	/// </summary>
	public void Timer()
	{
		int endTime = Player.Instance.PPTL.crossRankEndTime;
		DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
		// crossRankEndTime is read as year*10000 + month*100 + day, and the end falls at midnight
		// of that day.
		DateTime endDT = new DateTime(endTime / 10000, endTime % 10000 / 100, endTime % 100);

		TimeSpan datenum = new TimeSpan();
		datenum = endDT - curTime;
		long curSecond = GetDelaySecond(curTime);
		long endSecond= GetDelaySecond(endDT);

		if (endSecond - curSecond >= 0)
		{
			timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81103),datenum.Days,datenum.Hours,datenum.Minutes);
		}
		else
		{
			Player.Instance.PPTL.crossRankOpstatus = "false";
			timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80131);
		}
	}

	public void ShowRule()
	{
		if(RuleTextPanel.Instance != null)
		{
			RuleTextPanel.Instance.Show(163);
		}
	}

	/// <summary>
	/// The history-award marker is shown only when CanGetCrossRankAward is true and the ranking is
	/// either marked open (opstatus exactly "True") or in the status-1 view.
	/// </summary>
	public void UpdateHistoryAwawrdFlag()
	{
		if(Player.Instance.PPTL.crossRankOpstatus == "True" || Player.Instance.PPTL.crossRankShowStatus == 1)
		{
			if(Player.Instance.CanGetCrossRankAward())
			{
				HistoryFlag.SetActive(true);
			}
			else
			{
				HistoryFlag.SetActive(false);
			}
		}
		else
		{
			HistoryFlag.SetActive(false);
		}
	}
}
