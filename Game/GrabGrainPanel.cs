/*
 * Drives the panel for a daily timed grain-grabbing activity. Show rebuilds today's start and end
 * times from server time and config hours. It then branches on PPTL's running state: it asks for
 * the target and enemy lists, redraws cached results, or asks Player for fresh own-info. The reply
 * handlers registered in Start store the server data on Player.Instance.PPTL and call
 * UpdatePanelInfo, which picks the running view or the end view. Update runs every frame to toggle
 * the badge flags and, while the activity runs, ticks the countdowns, the periodic info request
 * and the refresh cooldown.
 */
using System;
using System.Collections.Generic;
using Messages;
using UnityEngine;

public class GrabGrainPanel : PanelCommon
{
	/// <summary>
	/// Assigned in Awake and exposed through Instance, so callers see null until this panel's Awake
	/// has run.
	/// </summary>
	private static GrabGrainPanel instance;

	public GameObject cellPrefab;

	public UIScrollView infoView;

	public GameObject runningShow;

	public UILabel activeTips;

	public UILabel leftTime;

	public UILabel myGrainNum;

	public UILabel willLossNum;

	public UILabel leftTimes;

	public UILabel nextTimesTime;

	public UILabel nextRefreshTimeLb;

	public UISprite getAwardBN;

	public GameObject newAwardFlag;

	public GameObject endShow;

	public UILabel endGrainNum;

	public UILabel endMoneyNum;

	public UILabel endRankingText;

	public GameObject RevengeFlag;

	public GameObject ChallengeNumFlag;

	public UILabel txtLabel1;

	public UILabel txtLabel2;

	public UILabel txtLabel3;

	public UILabel txtLabel4;

	public UILabel txtLabel5;

	public UILabel txtLabel6;

	public UILabel txtLabel7;

	public UILabel txtLabel8;

	public UILabel txtLabel9;

	public UILabel txtLabel10;

	public UILabel txtLabel11;

	public UILabel txtLabel12;

	public UILabel txtLabel13;

	/// <summary>
	/// Pool of spawned cells under infoView. UpdateListInfo hides every cell, then reuses them by
	/// index, and AddOneCellToList grows the pool on demand.
	/// </summary>
	private List<GameObject> cellList = new List<GameObject>();

	/// <summary>
	/// Today's activity window in server time. Awake sets it only on active days, and Show rebuilds
	/// it every time the panel opens.
	/// </summary>
	private DateTime startTime;

	private DateTime endTime;

	/// <summary>
	/// Together with couldRefresh this forms the manual-refresh cooldown. ClickReserchBN clears the
	/// flag and sets this time ahead, and Update sets the flag again once server time passes it.
	/// </summary>
	private DateTime nextRefreshTime;

	private bool couldRefresh;

	/// <summary>
	/// Set when the list reply says "notopen". While true, UpdatePanelInfo shows the end view and
	/// Update treats the activity as not running, whatever the running state.
	/// </summary>
	private bool serversEnd;

	/// <summary>
	/// Hide/show nesting key, where 0 means no hide is active. HideAllVoitureEffect keeps the first
	/// caller's lay and ignores later hides, and only ShowAllVoitureEffect with that same lay
	/// restores the effects.
	/// </summary>
	private int effectLay;

	/// <summary>
	/// Update sets this to 1 while the activity runs. When the state leaves running it sends one
	/// own-info request and drops back to 0, so the request fires once per transition, not every
	/// frame.
	/// </summary>
	private int acitiveCurType;

	/// <summary>
	/// Eight fixed slots. OnRequestTFListReply draws from a copy without replacement, so each
	/// target gets a distinct slot and at most eight positions are produced.
	/// </summary>
	private Vector3[] positionVector = new Vector3[8]
	{
		new Vector3(-360f, 48f, 0f),
		new Vector3(-272f, -123f, 0f),
		new Vector3(-130f, 53f, 0f),
		new Vector3(-42f, -150f, 0f),
		new Vector3(60f, -38f, 0f),
		new Vector3(233f, 55f, 0f),
		new Vector3(254f, -132f, 0f),
		new Vector3(420f, -37f, 0f)
	};

	/// <summary>
	/// Set by a successful list reply so the next UpdateListInfo plays the entrance effect once; it
	/// is cleared after use.
	/// </summary>
	private bool isPlayShowEffect;

	/// <summary>
	/// Minute value of the remaining time seen on the previous frame. Show sets it to -1 so the
	/// first running frame always counts as a change.
	/// </summary>
	private int lastMinute;

	public static GrabGrainPanel Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
		Hide();
		// The hour arguments must stay within 0–23, or the DateTime constructor throws. For
		// example, a begin time of 20 and a length of 2 give a window from 20:00 to 22:00 on the
		// server's current date.
		if (Player.Instance.IsActiveDay())
		{
			DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
			startTime = new DateTime(curServersTime.Year, curServersTime.Month, curServersTime.Day, GameConfigManager.gameConfig.transportationfood_begintime, 0, 0);
			endTime = new DateTime(curServersTime.Year, curServersTime.Month, curServersTime.Day, GameConfigManager.gameConfig.transportationfood_begintime + GameConfigManager.gameConfig.transportationfood_time, 0, 0);
		}
	}

	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81317);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80772) + ":";
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80773);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80774);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81581) + ":";
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80775);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80493);
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80778);
		txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80777) + ":";
		txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80779) + ":";
		txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80780);
		txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80776);
		txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80769);
		// Assigning OnTRCallBack replaces any handler already on these four request channels, so
		// their replies now land in this panel.
		NetworkManager.Instance.requestTFList.OnTRCallBack = OnRequestTFListReply;
		NetworkManager.Instance.requestPlunderRole.OnTRCallBack = OnRequestPlunderRoleInfoReply;
		NetworkManager.Instance.addGrabTimesMsg.OnTRCallBack = OnBuyGrapTimesReply;
		NetworkManager.Instance.requestTFEnemyList.OnTRCallBack = RequestTFEnemyInfoMsgReply;
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.GrabGrainPanel;
		}
		base.Show();
		// Re-arms Update's one-shot own-info request for this opening.
		acitiveCurType = 0;
		runningShow.SetActive(false);
		activeTips.gameObject.SetActive(false);
		endShow.SetActive(false);
		DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
		startTime = new DateTime(curServersTime.Year, curServersTime.Month, curServersTime.Day, GameConfigManager.gameConfig.transportationfood_begintime, 0, 0);
		endTime = new DateTime(curServersTime.Year, curServersTime.Month, curServersTime.Day, GameConfigManager.gameConfig.transportationfood_begintime + GameConfigManager.gameConfig.transportationfood_time, 0, 0);
		// State 0 requests both lists and lets the replies redraw. State 2 redraws from cached
		// data and returns early, which skips the refresh-cooldown reset and the lucky-gold popup
		// below. Any other state asks Player for its own info.
		if (Player.Instance.PPTL.GetActiveRunningState() == 0)
		{
			SendRequestTFListMsg();
			SendRequestTFEnemyListMsg();
		}
		else if (Player.Instance.PPTL.GetActiveRunningState() == 2)
		{
			UpdatePanelInfo();
			return;
		}
		else
		{
			Player.Instance.SendRequestMyTFInfoMsg();
		}
		// Forces the first running frame to register a minute change and makes the refresh button
		// usable immediately.
		lastMinute = -1;
		couldRefresh = true;
		nextRefreshTime = curServersTime;
		// Pending lucky gold is shown once as a reward popup and then zeroed, so reopening the
		// panel does not show it again.
		if (GrabGrainManage.instance.luckyGold > 0)
		{
			GetAwardPanel.Instance.SetItemToPanel(-2, GrabGrainManage.instance.luckyGold, false, false, false, false, false);
			GetAwardPanel.Instance.ShowAwardPanel();
			GrabGrainManage.instance.luckyGold = 0;
		}
	}

	public void UpdatePanelInfo()
	{
		// End view, used when the state is 3 or the server reported the activity closed.
		if (Player.Instance.PPTL.GetActiveRunningState() == 3 || serversEnd)
		{
			runningShow.SetActive(false);
			activeTips.gameObject.SetActive(false);
			if (Player.Instance.PPTL.myGrainInfo != null)
			{
				endShow.SetActive(true);
				endGrainNum.text = Player.Instance.PPTL.myGrainInfo.foodnum.ToString();
				// Money is shown as three times the grain, so 40 grain shows 120.
				endMoneyNum.text = (Player.Instance.PPTL.myGrainInfo.foodnum * 3).ToString();
				// A rank is shown only for positions 1 to 200. Zero or anything above 200 falls
				// back to text 80769.
				if (Player.Instance.PPTL.myGrabGrainIndex <= 200 && Player.Instance.PPTL.myGrabGrainIndex != 0)
				{
					endRankingText.text = DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.myGrabGrainIndex + DataTableManager.Instance.GetTxtDataByID(80089);
				}
				else
				{
					endRankingText.text = DataTableManager.Instance.GetTxtDataByID(80769);
				}
			}
			else if (Player.Instance.PPTL.myGrainInfo == null)
			{
				runningShow.SetActive(false);
				activeTips.gameObject.SetActive(false);
				endShow.SetActive(true);
				endGrainNum.text = "0";
				endMoneyNum.text = "0";
			}
			// Moves the award button for the end layout; the running layout uses -334/-244.
			getAwardBN.leftAnchor.absolute = -220;
			getAwardBN.rightAnchor.absolute = -130;
			return;
		}
		if (Player.Instance.PPTL.GetActiveRunningState() == 0)
		{
			getAwardBN.leftAnchor.absolute = -334;
			getAwardBN.rightAnchor.absolute = -244;
			runningShow.SetActive(true);
			activeTips.gameObject.SetActive(false);
			endShow.SetActive(false);
		}
		else
		{
			// Other non-ended states hide both views but leave activeTips as it was, and still
			// refresh the list and numbers below.
			runningShow.SetActive(false);
			endShow.SetActive(false);
			endShow.SetActive(false);
		}
		UpdateListInfo();
		UpdateMyGrainInfo();
		UpdateGrabNum();
	}

	private void UpdateGrabNum()
	{
		leftTimes.text = Player.Instance.PPTL.GetGrabLeftTimes().ToString();
	}

	/// <summary>
	/// The first label shows stored plus constant grain, followed by the rank text. The loss label
	/// shows only foodnum times the config rate, truncated toward zero, so a product of 12.7
	/// displays as 12.
	/// </summary>
	public void UpdateMyGrainInfo()
	{
		string rankText;
		// The same 1–200 rank rule as the end view, but any other value uses text 80488.
		if (Player.Instance.PPTL.myGrabGrainIndex <= 200 && Player.Instance.PPTL.myGrabGrainIndex != 0)
		{
			rankText = "(" + DataTableManager.Instance.GetTxtDataByID(80413) + Player.Instance.PPTL.myGrabGrainIndex + DataTableManager.Instance.GetTxtDataByID(80089) + ")";
		}
		else
		{
			rankText = DataTableManager.Instance.GetTxtDataByID(80488);
		}
		// With no own info yet, both labels fall back to zero.
		if (Player.Instance.PPTL.myGrainInfo == null)
		{
			myGrainNum.text = "0" + DataTableManager.Instance.GetTxtDataByID(80488);
			willLossNum.text = "0";
			return;
		}
		int totalGrain = Player.Instance.PPTL.myGrainInfo.foodnum + Player.Instance.PPTL.myGrainInfo.constfoodnum;
		myGrainNum.text = totalGrain + rankText;
		float plunderRate = GameConfigManager.gameConfig.transportationgetfoodnum / 1f;
		willLossNum.text = ((int)((float)Player.Instance.PPTL.myGrainInfo.foodnum * plunderRate)).ToString();
	}

	/// <summary>
	/// Badge flags update every frame whatever the state. Countdown work runs only while the state
	/// is 0 and the server has not ended the activity.
	/// </summary>
	private void Update()
	{
		if (IsHaveAwardCouldGet())
		{
			if (!newAwardFlag.activeSelf)
			{
				newAwardFlag.SetActive(true);
			}
		}
		else if (newAwardFlag.activeSelf)
		{
			newAwardFlag.SetActive(false);
		}
		UpdateRevengeFlag();
		UpdateGrabLeftTimesFlag();
		if (Player.Instance.PPTL.GetActiveRunningState() != 0 || serversEnd)
		{
			if (acitiveCurType == 1)
			{
				acitiveCurType = 0;
				Player.Instance.SendRequestMyTFInfoMsg();
			}
		}
		else
		{
			acitiveCurType = 1;
			DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
			// Strict comparisons, so exactly at start or end the labels show 00:00:00. The Hours
			// component is enough because the window lies within one day. For example, an end of
			// 22:00 and a current time of 20:14:05 give 01:45:55.
			if (curServersTime < endTime && curServersTime > startTime)
			{
				TimeSpan timeSpan = endTime - curServersTime;
				string hourText;
				if (timeSpan.Hours < 10)
				{
					hourText = "0" + timeSpan.Hours;
				}
				else
				{
					hourText = timeSpan.Hours.ToString();
				}
				string minuteText;
				if (timeSpan.Minutes < 10)
				{
					minuteText = "0" + timeSpan.Minutes;
				}
				else
				{
					minuteText = timeSpan.Minutes.ToString();
				}
				string secondText;
				if (timeSpan.Seconds < 10)
				{
					secondText = "0" + timeSpan.Seconds;
				}
				else
				{
					secondText = timeSpan.Seconds.ToString();
				}
				leftTime.text = hourText + ":" + minuteText + ":" + secondText;
				// Once per change of the remaining-minutes value, a fresh own-info request goes
				// out whenever that value ends in 9. This happens at 59, 49, …, 9 remaining,
				// roughly every ten minutes.
				if (lastMinute != timeSpan.Minutes)
				{
					lastMinute = timeSpan.Minutes;
					if (timeSpan.Minutes % 10 == 9)
					{
						Player.Instance.SendRequestMyTFInfoMsg();
					}
				}
				// Steps whole hours from startTime until it passes now, capped at 100 steps, to
				// find the next hourly boundary. For example, a start of 20:00 and a current time
				// of 21:30 reach 22:00, so the label shows 00:30:00.
				TimeSpan oneHour = new TimeSpan(0, 60, 0);
				TimeSpan nextHourOffset = oneHour;
				for (int i = 0; curServersTime > startTime + nextHourOffset && i < 100; i++)
				{
					nextHourOffset += oneHour;
				}
				TimeSpan toNextHour = startTime + nextHourOffset - curServersTime;
				if (toNextHour.Hours < 10)
				{
					hourText = "0" + toNextHour.Hours;
				}
				else
				{
					hourText = toNextHour.Hours.ToString();
				}
				if (toNextHour.Minutes < 10)
				{
					minuteText = "0" + toNextHour.Minutes;
				}
				else
				{
					minuteText = toNextHour.Minutes.ToString();
				}
				if (toNextHour.Seconds < 10)
				{
					secondText = "0" + toNextHour.Seconds;
				}
				else
				{
					secondText = toNextHour.Seconds.ToString();
				}
				nextTimesTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80324), hourText, minuteText, secondText);
				// The remaining-attempts label is re-read only while this countdown's seconds read
				// 0 or 59, that is, around each minute turnover, not on every frame.
				if (toNextHour.Seconds == 0 || toNextHour.Seconds >= 59)
				{
					long grabLeftTimes = Player.Instance.PPTL.GetGrabLeftTimes();
					leftTimes.text = grabLeftTimes.ToString();
				}
				// While cooling down, the label shows the remaining cooldown. When it expires,
				// refresh is re-enabled and the label shows the ready text.
				if (!couldRefresh)
				{
					if (curServersTime < nextRefreshTime)
					{
						TimeSpan toRefresh = nextRefreshTime - curServersTime;
						if (toRefresh.Hours < 10)
						{
							hourText = "0" + toRefresh.Hours;
						}
						else
						{
							hourText = toRefresh.Hours.ToString();
						}
						if (toRefresh.Minutes < 10)
						{
							minuteText = "0" + toRefresh.Minutes;
						}
						else
						{
							minuteText = toRefresh.Minutes.ToString();
						}
						if (toRefresh.Seconds < 10)
						{
							secondText = "0" + toRefresh.Seconds;
						}
						else
						{
							secondText = toRefresh.Seconds.ToString();
						}
						nextRefreshTimeLb.text = hourText + ":" + minuteText + ":" + secondText;
					}
					else
					{
						couldRefresh = true;
						nextRefreshTimeLb.text = DataTableManager.Instance.GetTxtDataByID(80775);
					}
				}
				else
				{
					nextRefreshTimeLb.text = DataTableManager.Instance.GetTxtDataByID(80775);
				}
			}
			else
			{
				leftTime.text = "00:00:00";
				nextTimesTime.text = "00:00:00";
			}
		}
	}

	public void UpdateRevengeFlag()
	{
		if (Player.Instance != null)
		{
			// Allowed revenges are 2 plus those bought today, minus those used. For example, 1
			// bought and 2 used leave 1. A new grab record turns the flag on regardless.
			long revengeTimesLeft = 2 + Player.Instance.GetdailyLimitTimes("buytransportationfoodrevenge") - Player.Instance.GetdailyLimitTimes("transportationfoodrevenge");
			if ((revengeTimesLeft > 0 && Player.Instance.PPTL.revengeEnemyNum > 0) || Player.Instance.PPTL.grabNewRecord)
			{
				RevengeFlag.SetActive(true);
			}
			else
			{
				RevengeFlag.SetActive(false);
			}
		}
	}

	public void UpdateGrabLeftTimesFlag()
	{
		// Shows the badge only while attempts remain, touching SetActive only when the state
		// changes.
		if (Player.Instance.PPTL != null && Player.Instance.PPTL.GetGrabLeftTimes() > 0)
		{
			if (!ChallengeNumFlag.activeSelf)
			{
				ChallengeNumFlag.SetActive(true);
			}
		}
		else if (ChallengeNumFlag.activeSelf)
		{
			ChallengeNumFlag.SetActive(false);
		}
	}

	/// <summary>
	/// Returns true when any "transportationfood" award tier is unclaimed and its condition is at
	/// or below foodnum; constfoodnum is ignored. For example, tiers of 50 and 100 with foodnum 80
	/// and tier 50 unclaimed return true.
	/// </summary>
	public bool IsHaveAwardCouldGet()
	{
		if (Player.Instance.PPTL.myGrainInfo == null)
		{
			return false;
		}
		List<ActivityAwardData> activityAwardDataByActiveName = DataTableManager.Instance.GetActivityAwardDataByActiveName("transportationfood");
		int foodnum = Player.Instance.PPTL.myGrainInfo.foodnum;
		for (int i = 0; i < activityAwardDataByActiveName.Count; i++)
		{
			if (!Player.Instance.IsHaveGetActivityAward(activityAwardDataByActiveName[i].activityname, activityAwardDataByActiveName[i].condition) && foodnum >= activityAwardDataByActiveName[i].condition)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateListInfo()
	{
		for (int i = 0; i < cellList.Count; i++)
		{
			cellList[i].SetActive(false);
		}
		for (int j = 0; j < Player.Instance.PPTL.grabGrainInfoList.Count; j++)
		{
			// Cells are created lazily. The pool only grows, so later shorter lists simply leave
			// the extra cells hidden.
			if (cellList.Count < j + 1)
			{
				AddOneCellToList();
			}
			cellList[j].SetActive(true);
			// Slot j comes from cellPositionList, which the same list reply filled in the same
			// order as grabGrainInfoList.
			cellList[j].transform.localPosition = Player.Instance.PPTL.cellPositionList[j];
			// The prefab must contain a child named "GrabGrainCell" holding GrabGrainCellPrefab.
			cellList[j].transform.FindChild("GrabGrainCell").GetComponent<GrabGrainCellPrefab>().UpdateInfo(0, Player.Instance.PPTL.grabGrainInfoList[j]);
			if (isPlayShowEffect)
			{
				cellList[j].transform.FindChild("GrabGrainCell").GetComponent<GrabGrainCellPrefab>().PlayShowEffect();
			}
		}
		isPlayShowEffect = false;
	}

	private void AddOneCellToList()
	{
		GameObject cell = NGUITools.AddChild(infoView.gameObject, cellPrefab);
		if (cell != null)
		{
			cellList.Add(cell);
		}
	}

	public void SendRequestTFListMsg()
	{
		RequestTFListMsg tmp = new RequestTFListMsg();
		NetworkManager.Instance.requestTFList.SendMessage(tmp);
	}

	public void OnRequestTFListReply(RequestTFListMsgReply reply)
	{
		if (reply.result == "ok")
		{
			// Clears the old targets first, so a successful reply with no selectlist leaves an
			// empty list.
			Player.Instance.PPTL.grabGrainInfoList.Clear();
			if (reply.selectlist != null)
			{
				Player.Instance.PPTL.grabGrainInfoList = reply.selectlist;
			}
			Player.Instance.PPTL.myGrainInfo = reply.myinfo;
			Player.Instance.PPTL.myGrabGrainIndex = reply.index;
			Player.Instance.PPTL.cellPositionList.Clear();
			// Copies all eight slots, then removes each slot as it is picked. For example, three
			// targets receive three distinct slots out of the eight.
			List<Vector3> list = new List<Vector3>();
			for (int i = 0; i < 8; i++)
			{
				list.Add(positionVector[i]);
			}
			for (int j = 0; j < Player.Instance.PPTL.grabGrainInfoList.Count; j++)
			{
				int index = UnityEngine.Random.Range(0, list.Count);
				Player.Instance.PPTL.cellPositionList.Add(list[index]);
				list.Remove(list[index]);
				if (list.Count <= 0)
				{
					break;
				}
			}
			isPlayShowEffect = true;
			UpdatePanelInfo();
		}
		else if ("insuffcientlevel" == reply.result)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
		}
		else if ("notopen" == reply.result)
		{
			// Marks the activity ended for this panel and shows the end view with whatever own
			// info came back.
			serversEnd = true;
			Player.Instance.PPTL.myGrainInfo = reply.myinfo;
			UpdatePanelInfo();
		}
		else if ("error" == reply.result)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81316), 0);
			runningShow.SetActive(false);
			activeTips.gameObject.SetActive(true);
			endShow.SetActive(false);
			DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
			// Before the start time the tip uses text 80132; at or after it, text 80131.
			if (curServersTime < startTime)
			{
				activeTips.text = DataTableManager.Instance.GetTxtDataByID(80132);
			}
			else
			{
				activeTips.text = DataTableManager.Instance.GetTxtDataByID(80131);
			}
			getAwardBN.leftAnchor.absolute = -220;
			getAwardBN.rightAnchor.absolute = -130;
		}
	}

	public void SendBuyGrabTimesMsg()
	{
		BuytransportationfoodplundernumMsg tmp = new BuytransportationfoodplundernumMsg();
		NetworkManager.Instance.addGrabTimesMsg.SendMessage(tmp);
	}

	public void OnBuyGrapTimesReply(BuytransportationfoodplundernumMsgReply reply)
	{
		if (reply.result == "ok")
		{
			// The server's gold replaces the local value, and the bought-today counter is bumped
			// locally so the attempts label updates without another request.
			Player.Instance.SetGold(reply.gold);
			Player.Instance.SetdailyLimitTimes("buytransportationfoodplunder", Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder") + 1, -1);
			UpdateGrabNum();
		}
		else if (reply.result == "insuffcientlevel")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
		}
		else if (reply.result == "maxnum")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81035), 0);
		}
		else if (reply.result == "insuffcientgold")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
		}
	}

	public void SendRequestRoleInfoMsg(string otherRoleID, int style)
	{
		RequestBePlunderRoleInfoMsg requestBePlunderRoleInfoMsg = new RequestBePlunderRoleInfoMsg();
		requestBePlunderRoleInfoMsg.otherRoleID = otherRoleID;
		// The target id and style are stored on GrabGrainManage before sending, so the reply
		// handler can reuse them.
		GrabGrainManage.instance.beGrabdbID = otherRoleID;
		requestBePlunderRoleInfoMsg.type = style;
		GrabGrainManage.instance.curGrabStyle = style;
		NetworkManager.Instance.requestPlunderRole.SendMessage(requestBePlunderRoleInfoMsg);
	}

	public void OnRequestPlunderRoleInfoReply(RequestBePlunderRoleInfoMsgReply reply)
	{
		if (reply.result == "ok")
		{
			GrabGrainManage.instance.beGrabPlayer = reply.otherplayer;
			Player.Instance.TalkerNameL = Player.Instance.Name;
			Player.Instance.TalkerProL = Player.Instance.PLAYERSAVEINFO.sex;
			Player.Instance.TalkerFashionL = Player.Instance.GetCurEquipFashionID();
			Player.Instance.TalkerNameR = reply.otherplayer.name;
			Player.Instance.TalkerProR = reply.otherplayer.sex;
			// Stays -1 unless the target has an item equipped in panel slot 10, and the first such
			// item wins.
			Player.Instance.TalkerFashionR = -1;
			for (int i = 0; i < reply.otherplayer.equipItems.Count; i++)
			{
				if (reply.otherplayer.equipItems[i].panelPos == 10)
				{
					Player.Instance.TalkerFashionR = reply.otherplayer.equipItems[i].id;
					break;
				}
			}
			GrabGrainManage.instance.beGrabPlayer.mongodbID = GrabGrainManage.instance.beGrabdbID;
			// The player counts as strong when their level is at or above the target's.
			GrabGrainManage.instance.strong = Player.Instance.LEVEL >= reply.otherplayer.level;
			// Hides this panel and any open revenge panel before switching to the grab logic.
			Hide();
			if (GrabGrainRevengePanel.Instance && GrabGrainRevengePanel.Instance.IsShow())
			{
				GrabGrainRevengePanel.Instance.Hide();
			}
			LogicManage.Instance.ChangeLogic(LOGICMODE.GrabGrain);
		}
		else if (reply.result == "notplayer")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81318), 0);
		}
		else if (reply.result == "notplunderself")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81319), 0);
		}
		else if (reply.result == "notopen")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131), 0);
		}
		else if (reply.result == "notplaytime")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81320), 0);
		}
	}

	public void ShowAllVoitureEffect(int lay)
	{
		// Only the caller that started the hide may undo it. A mismatched lay returns without
		// showing anything.
		if (lay != effectLay)
		{
			return;
		}
		effectLay = 0;
		for (int i = 0; i < cellList.Count; i++)
		{
			cellList[i].transform.FindChild("GrabGrainCell").GetComponent<GrabGrainCellPrefab>().ShowEffect();
		}
	}

	public void HideAllVoitureEffect(int lay)
	{
		if (effectLay == 0)
		{
			effectLay = lay;
		}
		else
		{
			return;
		}
		for (int i = 0; i < cellList.Count; i++)
		{
			cellList[i].transform.FindChild("GrabGrainCell").GetComponent<GrabGrainCellPrefab>().HideEffect();
		}
	}

	public void ShowRule()
	{
		if (RuleTextPanel.Instance != null)
		{
			RuleTextPanel.Instance.Show(115);
		}
	}

	public void ShowRankingListPanel()
	{
		if (null != BountyRankingPanel.Instance)
		{
			BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.GrabGrain);
		}
	}

	public void ShowActiveGetAwardPanel()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowActiveGetAwardPanel(ENUM_ACTIVEAWARD_TYPE.grabGrainAward);
		}
	}

	public void ShowRevengePanel()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowGrabGrainRevengePanel();
		}
	}

	public void ClickReserchBN()
	{
		if (!couldRefresh)
		{
			return;
		}
		SendRequestTFListMsg();
		couldRefresh = false;
		// 50,000,000 ticks of 100 ns each give a five-second cooldown.
		TimeSpan timeSpan = new TimeSpan(50000000L);
		DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
		nextRefreshTime = curServersTime + timeSpan;
	}

	public void AddGrabTimes()
	{
		VIPAward vipDataByLevel = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
		// Once today's purchases reach the current VIP cap, the loop scans higher VIP levels up to
		// LeaderVIP for the first with a larger cap. It then shows an upgrade prompt with that
		// level, the VIP exp still needed and the new cap, or a max-reached notice if no level
		// qualifies.
		if (Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder") >= vipDataByLevel.buytransportationfoodplunder)
		{
			int nextVipLevel = -1;
			for (int i = Player.Instance.VipLevel + 1; i <= (int)VIPLEVEL.LeaderVIP; i++)
			{
				if (DataTableManager.Instance.GetVipDataByLevel(i).buytransportationfoodplunder > vipDataByLevel.buytransportationfoodplunder)
				{
					nextVipLevel = i;
					break;
				}
			}
			if (nextVipLevel != -1)
			{
				if (ShowPanel.Inst)
				{
					ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), nextVipLevel, DataTableManager.Instance.GetVipDataByLevel(nextVipLevel).needExp - Player.Instance.VipExp, DataTableManager.Instance.GetVipDataByLevel(nextVipLevel).buytransportationfoodplunder));
				}
			}
			else
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886), 0);
			}
		}
		else
		{
			// Next purchase price depends on how many were bought today. If gold is short, the
			// player is sent to the pay panel instead of the confirmation.
			if (GetBuyTimesCost(Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder")) > Player.Instance.GOLD)
			{
				if (ShowPanel.Inst)
				{
					ShowPanel.Inst.ShowGoToPayPanel();
				}
				return;
			}
			// The confirmation panel receives how many purchases remain under the current VIP cap.
			long canBuyTimes = vipDataByLevel.buytransportationfoodplunder - Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder");
			ShowPanel.Inst.ShowExchangeMakeSurePanel(5, -1, GetBuyTimesCost(Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder")), 1, canBuyTimes, string.Empty, -1, -1, 1);
		}
	}

	private int GetBuyTimesCost(long times)
	{
		return Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.grabgrain, times);
	}

	private void SendRequestTFEnemyListMsg()
	{
		// Requests the enemy list only on an active day while the state is 0 or 3.
		if (Player.Instance.IsActiveDay() && (Player.Instance.PPTL.GetActiveRunningState() == 0 || Player.Instance.PPTL.GetActiveRunningState() == 3))
		{
			RequestTFEnemyInfoMsg tmp = new RequestTFEnemyInfoMsg();
			NetworkManager.Instance.requestTFEnemyList.SendMessage(tmp);
		}
	}

	private void RequestTFEnemyInfoMsgReply(RequestTFEnemyInfoMsgReply reply)
	{
		if (reply.result == "ok")
		{
			// Count and list update only when a list arrives, but an open revenge panel is
			// refreshed on any successful reply.
			if (reply.enemylist != null)
			{
				Player.Instance.PPTL.revengeEnemyNum = reply.enemylist.Count;
				Player.Instance.PPTL.enemyList = reply.enemylist;
			}
			if (GrabGrainRevengePanel.Instance)
			{
				GrabGrainRevengePanel.Instance.UpdatePanelInfo();
			}
		}
	}
}
