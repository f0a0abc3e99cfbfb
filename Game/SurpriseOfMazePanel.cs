/*
 * Runs a dice board where a figure walks a ring of cells, one roll or ten at a time, paid in gold
 * after a daily free allowance. When the event is over it shows a five-row ranking instead. Show
 * chooses the mode from PPTL.SOMPanelType and refreshes labels and prices, and Start routes the
 * server replies to this panel. Roll requests are checked on the client against uPrice/sPrice from
 * UpdateMyInfo and then sent. Each reply stores gold, points and the server's roll counts, then
 * starts a coroutine that animates dice and movement, grants items and recomputes prices. Record
 * slides in a log of other players' draws, fetched from the server only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using Messages;
using UnityEngine;

/// <summary>
/// Single on-screen instance reached through Instance; myPosition, the cached prices and the server
/// roll counts are shared by the show, roll and reply paths.
/// </summary>
public class SurpriseOfMazePanel : PanelCommon
{
	public UILabel myPoint;

	public UILabel myTimes;

	public UILabel timeLabel;

	public GameObject infoPanel;

	public GameObject endShowPanel;

	public UILabel freeText;

	public UILabel unitPriceText;

	public UILabel tenPriceText;

	public GameObject activeBC;

	public BoxCollider oneBtn;

	public BoxCollider tenBtn;

	public GameObject cubePanel;

	public GameObject[] cubes;

	public GameObject[] cubeAnimations;

	public UISprite[] cells;

	public GameObject cellPanel;

	public TweenPosition personTPF;

	public TweenPosition personTP;

	public TweenPosition personJT;

	public TweenScale personTS;

	public AddUIEffect personEffect1;

	public AddUIEffect personEffect2;

	public TweenPosition recordTp;

	public GameObject recordBC;

	/// <summary>
	/// True while the record panel is slid in; Record flips it and HideRecord clears it.
	/// </summary>
	private bool recordState;

	private int positionDis;

	/// <summary>
	/// 0 means the figure stands on startPosition, off the board; n &gt;= 1 means it stands on
	/// cells[n-1].
	/// </summary>
	private int myPosition;

	private Vector3 startPosition = new Vector3(-359f, 113f, 0f);

	public GameObject tenResultPanel;

	public GameObject itemPrefab;

	public UIGrid itemGrid;

	private List<LuckyDrawItemPrefab> itemPrefabList = new List<LuckyDrawItemPrefab>();

	public UILabel record;

	public UIScrollView view;

	public UILabel txtLabel1;

	public UILabel txtLabel2;

	public UILabel txtLabel3;

	public UILabel txtLabel4;

	public UILabel txtLabel5;

	public UILabel txtLabel6;

	public UILabel txtLabel7;

	/// <summary>
	/// Two rows of five slots 61 units apart, one per ten-roll result slot, passed to SetTweenTime
	/// as each slot's tween position.
	/// </summary>
	private Vector3[] itemPositions = new Vector3[10]
	{
		new Vector3(185f, -304f, 0f),
		new Vector3(246f, -304f, 0f),
		new Vector3(307f, -304f, 0f),
		new Vector3(368f, -304f, 0f),
		new Vector3(429f, -304f, 0f),
		new Vector3(185f, -365f, 0f),
		new Vector3(246f, -365f, 0f),
		new Vector3(307f, -365f, 0f),
		new Vector3(368f, -365f, 0f),
		new Vector3(429f, -365f, 0f)
	};

	/// <summary>
	/// Set for the whole run of RollTenResult so HideTenResult cannot close the result panel
	/// mid-animation.
	/// </summary>
	private bool tenResult;

	/// <summary>
	/// One description per cell whose maze and unit entries both resolve; skipped cells shift later
	/// entries down by one index.
	/// </summary>
	[HideInInspector]
	public List<string> des = new List<string>();

	/// <summary>
	/// Gold for the next single roll, kept at 0 while free rolls remain so the gold check in
	/// RollOneTimes passes.
	/// </summary>
	private int uPrice;

	private long sPrice;

	/// <summary>
	/// Counts from the latest roll reply; 0 makes UpdateMyInfo fall back to the player's daily
	/// limit counters.
	/// </summary>
	private int serverFreeTimes;

	private int serverTotalTimes;

	private StringBuilder sbTime = new StringBuilder();

	public UIScrollView endRandSV;

	public UITable endRankTable;

	public GameObject endShowRankPrefab;

	/// <summary>
	/// Rank rows created on demand in UpdatePanelInfo and reused on later refreshes.
	/// </summary>
	private List<GameObject> endShowRankPrefabList = new List<GameObject>();

	public GameObject awardFlag;

	private static SurpriseOfMazePanel instance;

	public static SurpriseOfMazePanel Instance => instance;

	/// <summary>
	/// Only the first instance is kept; any later copy destroys its own GameObject at once, before
	/// Start can rebind the callbacks.
	/// </summary>
	private void Awake()
	{
		if (instance != null)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject, true);
			return;
		}
		instance = this;
	}

	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80487) + ":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80489) + ":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80490) + ":";
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80494);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80495);
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80493);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81627);
		// Replies arrive here only after Start has run.
		NetworkManager.Instance.surpriseMazeRollOne.OnTRCallBack = RollOneTimesReply;
		NetworkManager.Instance.surpriseMazeRollTen.OnTRCallBack = RollTenTimesReply;
		NetworkManager.Instance.getNotic.OnTRCallBack = OnGetNoticReply;
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.SurpriseOfMazePanel;
		}
		// Mode 1 ticks the countdown once a second; mode 2 shows a fixed text instead.
		if (Player.Instance.PPTL.SOMPanelType == 1)
		{
			InvokeRepeating("UpdateTime", 0f, 1f);
		}
		else if (Player.Instance.PPTL.SOMPanelType == 2)
		{
			timeLabel.text = DataTableManager.Instance.GetTxtDataByID(80131);
		}
		UpdatePanelInfo();
		InitDesInfo();
		UpdateAwardFlag();
		base.Show();
	}

	public override void Hide()
	{
		// The repeating countdown is cancelled only in mode 1, the only mode that starts it.
		if (Player.Instance.PPTL.SOMPanelType == 1)
		{
			CancelInvoke("UpdateTime");
		}
		base.Hide();
	}

	/// <summary>
	/// Counts down to SOMETime using server time. Example: 1 day 3 h 7 min left gives format 81478
	/// filled with 1 and 3, then format 80933 with 7.
	/// </summary>
	private void UpdateTime()
	{
		// The builder is reused each tick, so it is emptied first.
		sbTime.Length = 0;
		DateTime sOMETime = Player.Instance.PPTL.SOMETime;
		DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
		TimeSpan timeSpan = sOMETime - curServersTime;
		// Time is up: show the ended text and stop ticking.
		if (timeSpan.Ticks <= 0)
		{
			sbTime.Append(DataTableManager.Instance.GetTxtDataByID(80131));
			CancelInvoke("UpdateTime");
		}
		else if (timeSpan.Days == 0 && timeSpan.Hours == 0 && timeSpan.Minutes <= 0)
		{
			sbTime.Append(DataTableManager.Instance.GetTxtDataByID(81477));
		}
		else
		{
			sbTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(81478), timeSpan.Days, timeSpan.Hours);
			// Minutes below 10 and from 10 up use different format strings.
			if (timeSpan.Minutes < 10)
			{
				sbTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80933), timeSpan.Minutes);
			}
			else
			{
				sbTime.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80934), timeSpan.Minutes);
			}
		}
		timeLabel.text = sbTime.ToString();
	}

	private void UpdatePanelInfo()
	{
		UpdateMyInfo(Player.Instance.PPTL.SOMPoint, Player.Instance.PPTL.SOMRound);
		myPosition = Player.Instance.PPTL.SOMPosition;
		// Place the figure by the same rule as myPosition: 0 is the start spot, otherwise
		// cells[myPosition-1].
		if (myPosition == 0)
		{
			personTPF.transform.localPosition = startPosition;
		}
		else
		{
			personTPF.transform.localPosition = cells[myPosition - 1].transform.localPosition;
		}
		if (Player.Instance.PPTL.SOMPanelType == 1)
		{
			infoPanel.SetActive(value: true);
			endShowPanel.SetActive(value: false);
			tenResultPanel.SetActive(value: false);
			recordState = false;
			recordBC.SetActive(value: false);
			// Parks the record panel off-screen at x 1200, the closed end of its tween.
			recordTp.transform.position = new Vector3(1200f, -194f, 0f);
			cellPanel.SetActive(value: false);
			for (int i = 0; i < cubes.Length; i++)
			{
				cubes[i].SetActive(value: false);
			}
			for (int j = 0; j < cubeAnimations.Length; j++)
			{
				cubeAnimations[j].SetActive(value: false);
			}
			// Cell k takes its sprite from maze entry k+1; a missing maze entry leaves the sprite
			// as it was, and a missing unit entry logs an error.
			for (int k = 0; k < cells.Length; k++)
			{
				SurpriseOfMazeData surpriseOfMazeDataByID = DataTableManager.Instance.GetSurpriseOfMazeDataByID(k + 1);
				if (surpriseOfMazeDataByID != null)
				{
					SurpriseOfMazeUnitData surpriseOfMazeUnitDataByID = DataTableManager.Instance.GetSurpriseOfMazeUnitDataByID(surpriseOfMazeDataByID.UnitDataID);
					if (surpriseOfMazeUnitDataByID != null)
					{
						cells[k].spriteName = surpriseOfMazeUnitDataByID.icon;
					}
					else
					{
						Debug.LogError("Miss SurpriseMazeUnitData ID:" + surpriseOfMazeDataByID.UnitDataID);
					}
				}
			}
			cellPanel.SetActive(value: true);
		}
		else
		{
			// Any mode other than 1 or 2 only logs a warning and replays the figure tween.
			if (Player.Instance.PPTL.SOMPanelType != 2)
			{
				Debug.LogWarning("SurpriseOfMazePanel 界面显示错误！panelType ：" + Player.Instance.PPTL.SOMPanelType + "（1：活动界面 2：名人榜界面）");
				personJT.ResetToBeginning();
				personJT.PlayForward();
				return;
			}
			infoPanel.SetActive(value: false);
			endShowPanel.SetActive(value: true);
			if (Player.Instance.PPTL.SOMEndShowRank != null)
			{
				Player.Instance.PPTL.SOMEndShowRank.Sort();
			}
			// Always five rows: ranks with data get UpdateInfo(rank, entry), and the rest get only
			// their rank number.
			for (int l = 0; l < 5; l++)
			{
				if (Player.Instance.PPTL.SOMEndShowRank != null && Player.Instance.PPTL.SOMEndShowRank.Count > l)
				{
					if (l >= endShowRankPrefabList.Count)
					{
						GameObject gameObject = UnityEngine.Object.Instantiate(endShowRankPrefab) as GameObject;
						gameObject.transform.parent = endRankTable.transform;
						gameObject.transform.localScale = Vector3.one;
						endShowRankPrefabList.Add(gameObject);
					}
					endShowRankPrefabList[l].transform.FindChild("SurpriseOfMazeRankPrefab").GetComponent<SurpriseOfMazeRankPrefab>().UpdateInfo(l + 1, Player.Instance.PPTL.SOMEndShowRank[l]);
				}
				else
				{
					if (l >= endShowRankPrefabList.Count)
					{
						GameObject rankGo = UnityEngine.Object.Instantiate(endShowRankPrefab) as GameObject;
						rankGo.transform.parent = endRankTable.transform;
						rankGo.transform.localScale = Vector3.one;
						endShowRankPrefabList.Add(rankGo);
					}
					endShowRankPrefabList[l].transform.FindChild("SurpriseOfMazeRankPrefab").GetComponent<SurpriseOfMazeRankPrefab>().UpdateInfo(l + 1);
				}
			}
			// Reposition lays out the new rows before the scroll view is reset to its start.
			endRankTable.Reposition();
			endRandSV.SetDragAmount(0f, 0f, updateScrollbars: false);
		}
		personJT.ResetToBeginning();
		personJT.PlayForward();
	}

	/// <summary>
	/// Writes point and round back into player data and refreshes the labels. It then sets uPrice
	/// and sPrice from the free allowance and the stepped price formula, which both roll buttons
	/// check against.
	/// </summary>
	private void UpdateMyInfo(int point, int round)
	{
		myTimes.text = round.ToString();
		Player.Instance.PPTL.SOMPoint = point;
		Player.Instance.PPTL.SOMRound = round;
		// Rank 0 uses a text without a rank; otherwise the rank is inserted into format 80992.
		if (Player.Instance.PPTL.SOMNRank == 0)
		{
			myPoint.text = point + DataTableManager.Instance.GetTxtDataByID(80488);
		}
		else
		{
			myPoint.text = point + string.Format(DataTableManager.Instance.GetTxtDataByID(80992), Player.Instance.PPTL.SOMNRank);
		}
		long freeRollsUsed;
		// Prefers the server's count once a roll reply has set a non-zero value.
		if (serverFreeTimes == 0)
		{
			freeRollsUsed = Player.Instance.GetdailyLimitTimes("rollsurpriseMazenumFree");
		}
		else
		{
			freeRollsUsed = serverFreeTimes;
		}
		// Free rolls remain: one roll costs 0 and ten cost ten times the base price. The label
		// shows remaining/total free rolls in NGUI colour tags.
		if (freeRollsUsed < GameConfigManager.gameConfig.surpriseMaze_roll_gold_freeTime)
		{
			freeText.gameObject.SetActive(value: true);
			unitPriceText.gameObject.SetActive(value: false);
			uPrice = 0;
			sPrice = GameConfigManager.gameConfig.surpriseMaze_roll_gold * 10;
			freeText.text = "[D29B72]" + DataTableManager.Instance.GetTxtDataByID(80425) + "[-][35FD00](" + (GameConfigManager.gameConfig.surpriseMaze_roll_gold_freeTime - freeRollsUsed) + "/" + GameConfigManager.gameConfig.surpriseMaze_roll_gold_freeTime + ")[-]" + DataTableManager.Instance.GetTxtDataByID(80202);
			tenPriceText.text = sPrice.ToString();
		}
		else
		{
			freeText.gameObject.SetActive(value: false);
			unitPriceText.gameObject.SetActive(value: true);
			long rollsUsed;
			if (serverTotalTimes == 0)
			{
				rollsUsed = Player.Instance.GetdailyLimitTimes("rollsurpriseMazenum");
			}
			else
			{
				rollsUsed = serverTotalTimes;
			}
			// The price rises by addGold every step rolls past the free ones, using integer
			// division. Example: gold 10, free 1, step 5, addGold 2, 13 used gives 10 + (12/5)*2 =
			// 14.
			long unitPrice = GameConfigManager.gameConfig.surpriseMaze_roll_gold + (rollsUsed - GameConfigManager.gameConfig.surpriseMaze_roll_gold_freeTime) / GameConfigManager.gameConfig.surpriseMaze_roll_gold_step * GameConfigManager.gameConfig.surpriseMaze_roll_gold_addGold;
			// At or over the cap, every one of the ten rolls costs the cap.
			if (unitPrice >= GameConfigManager.gameConfig.surpriseMaze_roll_gold_max)
			{
				unitPrice = GameConfigManager.gameConfig.surpriseMaze_roll_gold_max;
				uPrice = (int)unitPrice;
				sPrice = GameConfigManager.gameConfig.surpriseMaze_roll_gold_max * 10;
				unitPriceText.text = unitPrice.ToString();
				tenPriceText.text = sPrice.ToString();
			}
			else
			{
				uPrice = (int)unitPrice;
				sPrice = 0L;
				// Roll i is priced as if i more rolls were already used, each capped. With the
				// numbers above, (12..21)/5 gives 2,2,2,3,3,3,3,3,4,4, so prices 14×3 + 16×5 +
				// 18×2 = 158.
				for (int i = 0; i < 10; i++)
				{
					long rollPrice = GameConfigManager.gameConfig.surpriseMaze_roll_gold + (rollsUsed - GameConfigManager.gameConfig.surpriseMaze_roll_gold_freeTime + i) / GameConfigManager.gameConfig.surpriseMaze_roll_gold_step * GameConfigManager.gameConfig.surpriseMaze_roll_gold_addGold;
					if (rollPrice >= GameConfigManager.gameConfig.surpriseMaze_roll_gold_max)
					{
						rollPrice = GameConfigManager.gameConfig.surpriseMaze_roll_gold_max;
					}
					sPrice += rollPrice;
				}
				unitPriceText.text = unitPrice.ToString();
				tenPriceText.text = sPrice.ToString();
			}
		}
		// Prices and award state change together, so the award flag is refreshed here too.
		UpdateAwardFlag();
	}

	/// <summary>
	/// These client checks only stop the request early; the reply result decides the roll.
	/// </summary>
	public void RollOneTimes()
	{
		if (Player.Instance.BagFull())
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905));
			return;
		}
		if (Player.Instance.GOLD < uPrice)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
			return;
		}
		SurpriseMazeRollOneMsg message = new SurpriseMazeRollOneMsg();
		NetworkManager.Instance.surpriseMazeRollOne.SendMessage(message);
	}

	public void RollOneTimesReply(SurpriseMazeRollOneMsgReply reply)
	{
		// activeBC stays active until the result coroutine ends. The fields set after
		// StartCoroutine are in place before the coroutine reaches UpdateMyInfo, so new prices use
		// the server's counts.
		if (reply.result == "ok")
		{
			activeBC.SetActive(value: true);
			Player.Instance.SetGold(reply.gold);
			StartCoroutine(RollOneResult(reply.rollnum, reply.point, reply.round, reply.awarditems));
			Player.Instance.PPTL.SOMPoint = reply.point;
			Player.Instance.PPTL.SOMRound = reply.round;
			Player.Instance.PPTL.SOMNRank = reply.myIndex;
			serverTotalTimes = reply.totaltimes;
			serverFreeTimes = reply.freetimes;
		}
		else if (reply.result == "errorEnoughGold")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
			}
		}
		else if (reply.result == "isend")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81480));
			}
		}
		else if (reply.result == "notopen" && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81031));
		}
	}

	public void RollTenTimes()
	{
		if (Player.Instance.BagFull())
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905));
			return;
		}
		if (Player.Instance.GOLD < sPrice)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
			return;
		}
		SurpriseMazeRollTenMsg message = new SurpriseMazeRollTenMsg();
		NetworkManager.Instance.surpriseMazeRollTen.SendMessage(message);
	}

	public void RollTenTimesReply(SurpriseMazeRollTenMsgReply reply)
	{
		if (reply.result == "ok")
		{
			activeBC.SetActive(value: true);
			Player.Instance.SetGold(reply.gold);
			StartCoroutine(RollTenResult(reply.rollnum, reply.endposition, reply.point, reply.round, reply.awarditems, reply.showawarditems));
			Player.Instance.PPTL.SOMPoint = reply.point;
			Player.Instance.PPTL.SOMRound = reply.round;
			Player.Instance.PPTL.SOMNRank = reply.myIndex;
			serverTotalTimes = reply.totaltimes;
			serverFreeTimes = reply.freetimes;
		}
		else if (reply.result == "errorEnoughGold")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
			}
		}
		else if (reply.result == "isend")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81480));
			}
		}
		else if (reply.result == "notopen" && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81031));
		}
	}

	/// <summary>
	/// Shows one rolling die for 0.2 s, then the face cubeNum, then steps the figure cell by cell,
	/// 0.2 s per pip. Afterwards it grants and shows the reward for the landing cell and refreshes
	/// the info.
	/// </summary>
	private IEnumerator RollOneResult(int cubeNum, int point, int round, string items)
	{
		if (TopPanel.Instance)
		{
			TopPanel.Instance.CantUse();
		}
		HideCube();
		cubeAnimations[2].SetActive(value: true);
		SGUIPlaySound sound = cubeAnimations[2].gameObject.GetComponent<SGUIPlaySound>();
		if (sound != null && LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null && LocalInfoManage.Instance.localInfo.SoundEffect)
		{
			sound.Play();
		}
		yield return new WaitForSeconds(0.2f);
		cubeAnimations[2].SetActive(value: false);
		cubes[2].GetComponent<UISprite>().spriteName = "Main_ShaiZi_0" + cubeNum;
		cubes[2].SetActive(value: true);
		float twSpeed = 0.2f;
		for (int i = 1; i <= cubeNum; i++)
		{
			// Start and end points follow the myPosition rule; stepping past the last cell goes to
			// cells[0].
			Vector3 startP = default(Vector3);
			if (myPosition == 0)
			{
				startP = startPosition;
			}
			else
			{
				startP = cells[myPosition - 1].transform.localPosition;
			}
			Vector3 endP = default(Vector3);
			if (myPosition >= cells.Length)
			{
				endP = cells[0].transform.localPosition;
			}
			else
			{
				endP = cells[myPosition].transform.localPosition;
			}
			personTPF.from = startP;
			personTPF.to = endP;
			personTPF.duration = twSpeed;
			personTPF.ResetToBeginning();
			personTPF.PlayForward();
			// A horizontal step plays the position tween, while a step with equal x plays the
			// scale tween instead.
			if (startP.x != endP.x)
			{
				personTP.duration = twSpeed;
				personTP.ResetToBeginning();
				personTP.PlayForward();
			}
			else
			{
				personTS.duration = twSpeed;
				personTS.ResetToBeginning();
				personTS.PlayForward();
			}
			myPosition++;
			// Wraps after 22. With 22 cells, 21 plus a roll of 3 walks to cells[21], cells[0] and
			// cells[1], ending at 2.
			if (myPosition > 22)
			{
				myPosition = 1;
			}
			yield return new WaitForSeconds(twSpeed);
		}
		SurpriseOfMazeData somData = DataTableManager.Instance.GetSurpriseOfMazeDataByID(myPosition);
		if (somData != null)
		{
			// Random.Range with ints excludes the upper bound, so the talk id is 465 to 472.
			int talkID = UnityEngine.Random.Range(465, 473);
			// For unit 8 the award panel waits in ShowGetAwardPanel until the talk finishes; other
			// cells show it at once.
			if (somData.UnitDataID == 8)
			{
				if (SceneTalkManager.instance != null)
				{
					SceneTalkManager.instance.gameObject.SetActive(value: true);
					SceneTalkManager.instance.AddChat(talkID);
					Player.Instance.TalkerNameL = Player.Instance.Name;
					Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
					Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
					StaticInstance.Instance.StartCoroutine(NewSceneTalkPanel.instance.StartTalk(talkID, false));
					Player.Instance.GetAward1(items, true);
					StartCoroutine(ShowGetAwardPanel());
				}
			}
			else
			{
				Player.Instance.GetAward1(items, true);
				GetAwardPanel.Instance.ShowAwardPanel();
			}
		}
		else
		{
			Debug.Log("Miss SurpriseOfMazeData id:" + myPosition);
		}
		if (TopPanel.Instance)
		{
			TopPanel.Instance.DoUse();
		}
		// Top panel input comes back before the prices are redrawn from the reply's point and
		// round.
		UpdateMyInfo(point, round);
		cubes[2].SetActive(value: false);
		activeBC.SetActive(value: false);
	}

	/// <summary>
	/// Shows all dice at once, one face per cube taken from cubeNums, and hides then reappears the
	/// figure at the server's end position. It then reveals the ten rewards one slot every playTime
	/// seconds. cubeNums needs one value per cube, and info and the parsed items need one entry per
	/// slot.
	/// </summary>
	private IEnumerator RollTenResult(List<byte> cubeNums, int position, int point, int round, string items, List<ItemInfo> info)
	{
		tenResult = true;
		if (TopPanel.Instance)
		{
			TopPanel.Instance.CantUse();
		}
		HideCube();
		for (int j = 0; j < cubeAnimations.Length; j++)
		{
			cubeAnimations[j].SetActive(value: true);
			SGUIPlaySound sound = cubeAnimations[j].gameObject.GetComponent<SGUIPlaySound>();
			if (sound != null && LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null && LocalInfoManage.Instance.localInfo.SoundEffect)
			{
				sound.Play();
			}
		}
		yield return new WaitForSeconds(0.2f);
		for (int k = 0; k < cubeAnimations.Length; k++)
		{
			cubeAnimations[k].SetActive(value: false);
		}
		for (int l = 0; l < cubes.Length; l++)
		{
			cubes[l].GetComponent<UISprite>().spriteName = "Main_ShaiZi_0" + cubeNums[l];
			cubes[l].SetActive(value: true);
		}
		personEffect1.Play();
		yield return new WaitForSeconds(0.5f);
		personTP.gameObject.SetActive(value: false);
		yield return new WaitForSeconds(0.5f);
		personTP.gameObject.SetActive(value: true);
		myPosition = position;
		personTPF.transform.localPosition = cells[myPosition - 1].transform.localPosition;
		personEffect2.Play();
		yield return new WaitForSeconds(1f);
		tenResultPanel.SetActive(value: true);
		float playTime = 0.2f;
		// The ten slots are created on the first ten-roll only and reused afterwards; each is
		// hidden before being refilled.
		if (itemPrefabList.Count <= 0)
		{
			for (int m = 0; m < 10; m++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(itemPrefab) as GameObject;
				itemGrid.AddChild(gameObject.transform);
				gameObject.transform.localScale = Vector3.one;
				LuckyDrawItemPrefab component = gameObject.GetComponent<LuckyDrawItemPrefab>();
				component.SetTweenTime(playTime, itemPositions[m], component.transform.localPosition, m);
				itemPrefabList.Add(component);
			}
		}
		for (int n = 0; n < itemPrefabList.Count; n++)
		{
			itemPrefabList[n].gameObject.SetActive(value: false);
		}
		TempItemInfos itemInfos = new TempItemInfos();
		// JsonFx parses the reply's item JSON, which is what actually gets added to the player.
		itemInfos = JsonReader.Deserialize<TempItemInfos>(items);
		for (int i = 0; i < itemPrefabList.Count; i++)
		{
			itemPrefabList[i].SetItem(GetItemID(info[i].id), info[i].num);
			// Slot i displays info[i] but adds items[count-1-i], so items are added in the reverse
			// order of the list.
			Player.Instance.AddItem(itemInfos.items[itemPrefabList.Count - 1 - i]);
			itemPrefabList[i].gameObject.SetActive(value: true);
			itemPrefabList[i].HideAll();
			itemPrefabList[i].PlayAll();
			yield return new WaitForSeconds(playTime);
		}
		tenResult = false;
		if (TopPanel.Instance)
		{
			TopPanel.Instance.DoUse();
		}
		UpdateMyInfo(point, round);
		HideCube();
		activeBC.SetActive(value: false);
	}

	/// <summary>
	/// Ids 1–8 are mapped to the CommonItemID currency items; any other id is returned unchanged.
	/// </summary>
	public int GetItemID(int id)
	{
		switch (id)
		{
		case 1:
			return CommonItemID.money;
		case 2:
			return CommonItemID.gold;
		case 3:
			return CommonItemID.jjcMoney;
		case 4:
			return CommonItemID.bountyMoney;
		case 5:
			return CommonItemID.lkkitousenPoint;
		case 6:
			return CommonItemID.luckydrawPoint;
		case 7:
			return CommonItemID.armyPoint;
		case 8:
			return CommonItemID.silvernote;
		default:
			return id;
		}
	}

	/// <summary>
	/// Ignored while the ten-roll animation is running.
	/// </summary>
	public void HideTenResult()
	{
		if (!tenResult)
		{
			tenResultPanel.SetActive(value: false);
		}
	}

	private void HideCube()
	{
		for (int i = 0; i < cubeAnimations.Length; i++)
		{
			cubeAnimations[i].SetActive(value: false);
		}
		for (int j = 0; j < cubes.Length; j++)
		{
			cubes[j].SetActive(value: false);
		}
	}

	/// <summary>
	/// Only opens the rank view when the event state is not 0.
	/// </summary>
	public void ShowRank()
	{
		if (Player.Instance.GetSurpriseOfMazeState() != 0 && ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowRankAndAwardPanel(RANKANDAWARDTYPE.SOMRank);
		}
	}

	/// <summary>
	/// With state 0 the ended notice appears only if this panel is showing.
	/// </summary>
	public void ShowAward()
	{
		if (Player.Instance.GetSurpriseOfMazeState() != 0)
		{
			if (ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowRankAndAwardPanel(RANKANDAWARDTYPE.SOMPointAward);
			}
		}
		else if (instance.IsShow() && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131));
		}
	}

	/// <summary>
	/// Toggles the record panel with a 0.2 s slide between x 1200 and x 0. Only the first open
	/// requests notices. Once isOpenNoticePanel is set, every toggle redraws from the stored list.
	/// </summary>
	public void Record()
	{
		if (!recordState)
		{
			recordState = true;
			recordBC.SetActive(value: true);
			recordTp.from = new Vector3(1200f, -194f, 0f);
			recordTp.to = new Vector3(0f, -194f, 0f);
			recordTp.duration = 0.2f;
			recordTp.ResetToBeginning();
			recordTp.PlayForward();
			if (!Player.Instance.PPTL.isOpenNoticePanel)
			{
				SendNoticeMsg();
			}
		}
		else
		{
			recordState = false;
			recordBC.SetActive(value: false);
			recordTp.from = new Vector3(0f, -194f, 0f);
			recordTp.to = new Vector3(1200f, -194f, 0f);
			recordTp.duration = 0.2f;
			recordTp.ResetToBeginning();
			recordTp.PlayForward();
		}
		if (Player.Instance.PPTL.isOpenNoticePanel)
		{
			UpdateNoticeInfo();
		}
		view.ResetPosition();
	}

	/// <summary>
	/// Always slides the panel out, whatever recordState says.
	/// </summary>
	public void HideRecord()
	{
		recordState = false;
		recordBC.SetActive(value: false);
		recordTp.from = new Vector3(0f, -194f, 0f);
		recordTp.to = new Vector3(1200f, -194f, 0f);
		recordTp.duration = 0.2f;
		recordTp.ResetToBeginning();
		recordTp.PlayForward();
		view.ResetPosition();
	}

	public void ShowRule()
	{
		if (RuleTextPanel.Instance != null)
		{
			RuleTextPanel.Instance.Show(156);
		}
	}

	/// <summary>
	/// Rebuilt on each Show so the texts follow the current tables.
	/// </summary>
	public void InitDesInfo()
	{
		des.Clear();
		for (int i = 0; i < cells.Length; i++)
		{
			SurpriseOfMazeData surpriseOfMazeDataByID = DataTableManager.Instance.GetSurpriseOfMazeDataByID(i + 1);
			if (surpriseOfMazeDataByID != null)
			{
				SurpriseOfMazeUnitData surpriseOfMazeUnitDataByID = DataTableManager.Instance.GetSurpriseOfMazeUnitDataByID(surpriseOfMazeDataByID.UnitDataID);
				if (surpriseOfMazeUnitDataByID != null)
				{
					des.Add(DataTableManager.Instance.GetTxtDataByID(surpriseOfMazeUnitDataByID.des));
				}
			}
		}
	}

	/// <summary>
	/// Yields until the talk coroutine reports finished. Time.timeScale is set back to 1 if it is
	/// still 0 before the award panel opens.
	/// </summary>
	private IEnumerator ShowGetAwardPanel()
	{
		yield return StartCoroutine(NewSceneTalkPanel.instance.IsFinish());
		if (Time.timeScale == 0f)
		{
			Time.timeScale = 1f;
		}
		GetAwardPanel.Instance.ShowAwardPanel();
	}

	public void SendNoticeMsg()
	{
		GetNotic message = new GetNotic();
		NetworkManager.Instance.getNotic.SendMessage(message);
	}

	public void OnGetNoticReply(GetNoticReply reply)
	{
		if (reply.result == "ok")
		{
			// The list is stored before drawing; UpdateNoticeInfo reverses it in place on this
			// first draw.
			Player.Instance.PPTL.SOMPNoticeInfo = reply.noticlist;
			UpdateNoticeInfo();
		}
		else if (reply.result == "isend")
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81480));
			}
		}
		else if (reply.result == "notopen" && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81031));
		}
	}

	/// <summary>
	/// Draws one formatted line per notice with the item name coloured by star. Runs from the reply
	/// or from Record, and sets isOpenNoticePanel so later calls skip both the reverse and the
	/// fetch.
	/// </summary>
	public void UpdateNoticeInfo()
	{
		List<NoticInfo> sOMPNoticeInfo = Player.Instance.PPTL.SOMPNoticeInfo;
		string recordText = string.Empty;
		string itemName = string.Empty;
		sOMPNoticeInfo = Player.Instance.PPTL.SOMPNoticeInfo;
		if (!Player.Instance.PPTL.isOpenNoticePanel)
		{
			sOMPNoticeInfo.Reverse();
		}
		for (int i = 0; i < sOMPNoticeInfo.Count; i++)
		{
			NoticInfo noticInfo = sOMPNoticeInfo[i];
			int itemExcelid = noticInfo.itemExcelid;
			string colorTag = "";
			// Same mapping as GetItemID, but written back into the stored entry, so later redraws
			// already see the mapped id.
			switch (itemExcelid)
			{
			case 1:
				noticInfo.itemExcelid = CommonItemID.money;
				break;
			case 2:
				noticInfo.itemExcelid = CommonItemID.gold;
				break;
			case 3:
				noticInfo.itemExcelid = CommonItemID.jjcMoney;
				break;
			case 4:
				noticInfo.itemExcelid = CommonItemID.bountyMoney;
				break;
			case 5:
				noticInfo.itemExcelid = CommonItemID.lkkitousenPoint;
				break;
			case 6:
				noticInfo.itemExcelid = CommonItemID.luckydrawPoint;
				break;
			case 7:
				noticInfo.itemExcelid = CommonItemID.armyPoint;
				break;
			case 8:
				noticInfo.itemExcelid = CommonItemID.silvernote;
				break;
			}
			int star = DataTableManager.Instance.GetItemDataByID(noticInfo.itemExcelid).star;
			Color itemNameColorByStar = FontColorManager.instance.GetItemNameColorByStar(star);
			colorTag = GetColorString(itemNameColorByStar);
			itemName = DataTableManager.Instance.GetTxtDataByID(DataTableManager.Instance.GetItemDataByID(noticInfo.itemExcelid).name);
			recordText += string.Format(DataTableManager.Instance.GetTxtDataByID(81481), noticInfo.rolename, colorTag + itemName, noticInfo.itemnum);
		}
		record.text = recordText;
		Player.Instance.PPTL.isOpenNoticePanel = true;
		view.ResetPosition();
	}

	/// <summary>
	/// Each channel is truncated to 0–255 and written as two hex digits; r 1, g 0.5, b 0 gives 255,
	/// 127, 0, so "[FF7F00]".
	/// </summary>
	private string GetColorString(Color color)
	{
		int r = (int)(color.r * 255f);
		int g = (int)(color.g * 255f);
		int b = (int)(color.b * 255f);
		return $"[{r:X2}{g:X2}{b:X2}]";
	}

	/// <summary>
	/// Index 1 to 5 maps to star 8 down to 4; any other index uses star 2.
	/// </summary>
	public Color GetColorByIndex(int index)
	{
		switch (index)
		{
		case 1:
			return FontColorManager.instance.GetItemNameColorByStar(8);
		case 2:
			return FontColorManager.instance.GetItemNameColorByStar(7);
		case 3:
			return FontColorManager.instance.GetItemNameColorByStar(6);
		case 4:
			return FontColorManager.instance.GetItemNameColorByStar(5);
		case 5:
			return FontColorManager.instance.GetItemNameColorByStar(4);
		default:
			return FontColorManager.instance.GetItemNameColorByStar(2);
		}
	}

	/// <summary>
	/// The flag shows only while the event state is not 0 and a point or rank award can be claimed.
	/// </summary>
	public void UpdateAwardFlag()
	{
		if (Player.Instance.GetSurpriseOfMazeState() != 0)
		{
			if (Player.Instance.CanGetSOMPAward() || Player.Instance.CanGetSOMRAward())
			{
				awardFlag.SetActive(value: true);
			}
			else
			{
				awardFlag.SetActive(value: false);
			}
		}
		else
		{
			awardFlag.SetActive(value: false);
		}
	}
}
