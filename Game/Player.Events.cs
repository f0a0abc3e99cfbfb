/*
 * Works out whether holiday-event rewards can be claimed, using the data tables and the player's
 * saved records, and runs server request/reply pairs for star rating, cross-server ranking, the
 * download guide, the gift box, activity info and a weapon red-dot flag. Each Send method builds a
 * message and hands it to NetworkManager. The matching reply handler writes the result into PPTL
 * or PLAYERSAVEINFO, where the Can checks and panels read it later. The rating and download-guide
 * prompts use a once-per-second InvokeRepeating timer that a reply starts; when the configured
 * span has passed, the timer either opens the prompt or sets a deferral flag. Google Play
 * inventory and purchase events become IABSuccessMsg messages sent to the server for verification.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using Messages;
using UnityEngine;

public partial class Player : SGPerson
{
	private class MyVipInfo
	{
		public int viplevel;

		public int vipexp;

		public int ordertype;

		public int tableid;

		public List<MonthCardInfo> monthCard;
	}

	/// <summary>
	/// Collects the HolidayTasks rows for the current holiday, PPTL.actholidayid. Returns true as
	/// soon as one row scores 0 (claimable) in JudgeWelfareState. If no row matches, the list is
	/// empty and the result is false.
	/// </summary>
	public bool CanGetHolidayTaskAward()
	{
		List<HolidayAwardData> templist = new List<HolidayAwardData>();
		for (int i = 0; i < DataTableManager.Instance.holidayAwardDataList.Count; i++)
		{
			if (DataTableManager.Instance.holidayAwardDataList[i].type == HolidayAwardType.HolidayTasks)
			{
				if (DataTableManager.Instance.holidayAwardDataList[i].holidayId == PPTL.actholidayid)
				{
					templist.Add(DataTableManager.Instance.holidayAwardDataList[i]);
				}
			}
		}
		for (int i = 0; i < templist.Count; i++)
		{
			if (JudgeWelfareState(templist[i]) == 0)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Uses the same filter as the task check, but over exchange rows of type Discount. True when
	/// any row gets 1 (exchangeable) from JudgeExchangeState.
	/// </summary>
	public bool CanGetHolidayDiscount()
	{
		List<HolidayExchangeAwardData> templist = new List<HolidayExchangeAwardData>();
		for (int i = 0; i < DataTableManager.Instance.holidayExchangeAwardData.Count; i++)
		{
			if (DataTableManager.Instance.holidayExchangeAwardData[i].type == HolidayType.Discount)
			{
				if (DataTableManager.Instance.holidayExchangeAwardData[i].holidayId == PPTL.actholidayid)
				{
					templist.Add(DataTableManager.Instance.holidayExchangeAwardData[i]);
				}
			}
		}
		for (int i = 0; i < templist.Count; i++)
		{
			if (JudgeExchangeState(templist[i]) == 1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same as CanGetHolidayDiscount, but for rows of type Welfare.
	/// </summary>
	public bool CanGetHolidayExchange()
	{
		List<HolidayExchangeAwardData> templist = new List<HolidayExchangeAwardData>();
		for (int i = 0; i < DataTableManager.Instance.holidayExchangeAwardData.Count; i++)
		{
			if (DataTableManager.Instance.holidayExchangeAwardData[i].type == HolidayType.Welfare)
			{
				if (DataTableManager.Instance.holidayExchangeAwardData[i].holidayId == PPTL.actholidayid)
				{
					templist.Add(DataTableManager.Instance.holidayExchangeAwardData[i]);
				}
			}
		}
		for (int i = 0; i < templist.Count; i++)
		{
			if (JudgeExchangeState(templist[i]) == 1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns 0 when claimable and 2 when already claimed obtainTime times. Returns 1 when there
	/// is no behavior record, or when no content entry qualifies. AwardType indexes behavior from
	/// 1, so it must be at least 1 and within behavior's length.
	/// </summary>
	public int JudgeWelfareState(HolidayAwardData data)
	{
		// For AwardType 3 and holiday id 5, the name is "holiday" + behavior[2] + "5".
		string behaviorName = "holiday" + behavior[data.AwardType - 1] + PPTL.actholidayid.ToString();
		PlayerDateBehavior playerDateBehavior = PLAYERSAVEINFO.datebehaviorList.Find(x => x.behaviorName == behaviorName);
		// Records of type 1 are task claims; exchange claims use type 2.
		PlayerHolidayInfo playerHolidayInfo = PLAYERSAVEINFO.holidayinfo.Find(x => x.type == 1 && x.id == data.id);
		DateTime now = ServersTimeManage.Instance.GetCurServersTime();
		if (playerDateBehavior != null)
		{
			// For AwardType 12, only an exact match with necessaryNum qualifies, and the first
			// match decides the result.
			if (data.AwardType == 12)
			{
				for (int i = 0; i < playerDateBehavior.content.Length; i++)
				{
					if (data.necessaryNum == playerDateBehavior.content[i])
					{
						if (playerHolidayInfo != null && playerHolidayInfo.id == data.id && playerHolidayInfo.getTimes >= data.obtainTime)
						{
							return 2;
						}
						else
						{
							return 0;
						}
					}
				}
			}
			else if (data.AwardType == 1)
			{
				// For AwardType 1, temp counts matching entries seen so far. With an existing
				// record, the reward is claimable only while getTimes is below that count.
				// Example: getTimes 1 with two matches. The first match gives count 1, so nothing
				// returns and the scan goes on. The second gives count 2 and returns 0. If no
				// match returns, the method falls through to 1.
				List<int> temp = new List<int>();
				for (int i = 0; i < playerDateBehavior.content.Length; i++)
				{
					if (playerDateBehavior.content[i] == data.necessaryNum)
					{
						temp.Add(playerDateBehavior.content[i]);
						if (playerHolidayInfo != null && playerHolidayInfo.id == data.id && playerHolidayInfo.getTimes >= data.obtainTime)
						{
							return 2;
						}
						else if (playerHolidayInfo != null && playerHolidayInfo.id == data.id && playerHolidayInfo.getTimes < temp.Count)
						{
							return 0;
						}
						else if (playerHolidayInfo == null)
						{
							return 0;
						}
					}
				}
			}
			else
			{
				// For other award types, any value at or above necessaryNum qualifies. Example:
				// necessaryNum 10 with content {4, 12}. The second entry qualifies, so the method
				// returns 0 unless getTimes has reached obtainTime.
				for (int i = 0; i < playerDateBehavior.content.Length; i++)
				{
					if (playerDateBehavior.content[i] >= data.necessaryNum)
					{
						if (playerHolidayInfo != null && playerHolidayInfo.id == data.id && playerHolidayInfo.getTimes >= data.obtainTime)
						{
							return 2;
						}
						else
						{
							return 0;
						}
					}
				}
			}
		}
		return 1;
	}

	/// <summary>
	/// Returns 1 when the exchange is possible and -1 otherwise. Required IDs 1 to 10 are read as
	/// currency through GetMoneyNum. Other IDs are mapped through FakeItem.GetTrueItemID to an
	/// inventory count.
	/// </summary>
	public int JudgeExchangeState(HolidayExchangeAwardData data)
	{
		PlayerHolidayInfo playerHolidayInfo = PLAYERSAVEINFO.holidayinfo.Find(x => x.type == 2 && x.id == data.id);
		int itemNum = 0;
		if (data.NeedawardID1 > 0 && data.NeedawardID1 <= 10)
		{
			itemNum = GetMoneyNum(data.NeedawardID1);
		}
		else
		{
			itemNum = GetItemNumByExcelID(FakeItem.GetTrueItemID(data.NeedawardID1));
		}
		// With no claim record yet, only the amount held matters.
		if (playerHolidayInfo == null)
		{
			if (itemNum >= data.NeedawardNum1)
			{
				//可兑换
				return 1;
			}
			else
			{
				//不可兑换
				return -1;
			}
		}
		else if (playerHolidayInfo != null && playerHolidayInfo.id == data.id)
		{
			// With a record, the exchange is refused once claims reach obtainTime, or when
			// holdings fall short. Example: obtainTime 3 and getTimes 3 gives -1 even with enough
			// items.
			if (playerHolidayInfo.getTimes >= data.obtainTime | itemNum < data.NeedawardNum1)
			{
				return -1;
			}
			else
			{
				//可兑换
				return 1;
			}
		}
		return -1;
	}

	public void GetBossComeOneMsg(bool openPanel = false)
	{
		// Opens the campaign panel whatever value openPanel has.
		MainMenuPanel.Instance.OpenCampaignPanel();
	}

	public void GetBossComeOneReply(RequestBossComeonInfoReply reply)
	{
		// Both boss lists are stored first, so the panel opened below shows the reply's data.
		instance.PPTL.ShowInitBCOP(reply.bossComeonList, reply.bossComeonKilledList);
		if (PPTL.openBCOPanel)
		{
			MainMenuPanel.Instance.OpenCampaignPanel();
		}
	}

	/// <summary>
	/// The rate award is claimable once the player has rated (SRPRate 1) and has not yet taken the
	/// award (SRPAward 0).
	/// </summary>
	public bool CanGetRateAward()
	{
		if (instance.PPTL.SRPRate == 1 && instance.PPTL.SRPAward == 0)
		{
			return true;
		}
		return false;
	}

	public void SendRequestRateInfoMsg()
	{
		// Sends only after local version info is loaded, because the request carries its minor
		// version.
		if (VersionUpdater.Instance.LocalVersionInfo != null)
		{
			GetRateInfoMsg rim = new GetRateInfoMsg();
			rim.minorVersion = VersionUpdater.Instance.LocalVersionInfo.version.minor;
			NetworkManager.Instance.getRateInfo.SendMessage(rim);
		}
	}

	public void OnRequestRateInfoMsgReply(GetRateInfoMsgReply reply)
	{
		// Only an "ok" reply starts the prompt timer; the text and the counters are stored either
		// way.
		if (reply.result == "ok")
		{
			StartRatePanelTime();
		}
		PPTL.fivestarTxt = reply.txt;
		PPTL.ShowInitSRP(reply.openRataPanelTimes, reply.rateState, reply.rateAwardState);
	}

	public void SendOpenRatePanelMsg()
	{
		OpenStarRatePanelMsg orm = new OpenStarRatePanelMsg();
		NetworkManager.Instance.openStarRatePanel.SendMessage(orm);
	}

	/// <summary>
	/// Server approval to show the prompt. Clearing openStarRatePanel drops any deferred request,
	/// so the prompt is not shown a second time.
	/// </summary>
	public void OnOpenRatePanelMsgReply(OpenStarRatePanelMsgReply reply)
	{
		if (reply.result == "ok")
		{
			if (GuidePanel.Instance && !GuidePanel.Instance.IsShow() || DownloadGuidePanel.instance && !DownloadGuidePanel.instance.IsShow())
			{
				openStarRatePanel = false;
				StartCoroutine(CheckStarRating());
			}
		}
	}

	/// <summary>
	/// Polled every second. It measures with the local clock, while StarDGPTime uses server time.
	/// Once ratepanelopentime minutes have passed, it asks the server when the main menu is NORMAL
	/// and otherwise defers through openStarRatePanel. It then cancels itself, so it acts once per
	/// start.
	/// </summary>
	void StarRatePanelTime()
	{
		if ((DateTime.Now - rateStartTime).TotalMinutes >= GameConfigManager.gameConfig.ratepanelopentime)
		{
			if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
			{
				SendOpenRatePanelMsg();

			}
			else
			{
				openStarRatePanel = true;
			}
			CancelInvoke("StarRatePanelTime");
		}
	}

	public void StartRatePanelTime()
	{
		// Calling this again resets the start time. CancelInvoke by name stops every pending
		// repeat of this method.
		rateStartTime = DateTime.Now;
		InvokeRepeating("StarRatePanelTime", 0, 1);
	}

	IEnumerator CheckStarRating()
	{
		//建议不要直接调用ShowPanel，将其放入队列，这可以确定 不会出现多个弹框概率性同时出现
		yield return new WaitForSeconds(0.1f);
		// Opens through ShowPanel's queue after a 0.1 second delay.
		ShowPanel.Inst.OpenPanel<StarRatingPanel>(() => StarRatingPanel.instance, null);
	}

	/// <summary>
	/// Sets SRPRate locally, so CanGetRateAward becomes true without another fetch, and refreshes
	/// the award panel if it is visible.
	/// </summary>
	public void FinishRateReply(FinishRateMsgReply reply)
	{
		if (reply.result == "ok")
		{
			PPTL.SRPRate = 1;
			if (StarRateAwardPanel.Instance && StarRateAwardPanel.Instance.IsShow())
			{
				StarRateAwardPanel.Instance.UpdateButtonState();
			}
		}
	}

	public void SendCrossStateMsg()
	{
		// When the CrossRankPanel switch is off, no request goes out and the stored cross-rank
		// values stay as they were.
		bool open = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.CrossRankPanel);
		if (!open)
			return;
		RequstMultiserverJjcStatusMsg rm = new RequstMultiserverJjcStatusMsg();
		NetworkManager.Instance.crossRankState.SendMessage(rm);
	}

	/// <summary>
	/// Copies status, the time window, the count and the history into PPTL and PLAYERSAVEINFO. A
	/// reply that is not "ok" leaves the previous values.
	/// </summary>
	public void OnCrossRankState(RequstMultiserverJjcStatusMsgReply reply)
	{
		if (reply.result == "ok")
		{
			PPTL.crossRankOpstatus = reply.opstatus;
			PPTL.crossRankShowStatus = reply.showState;
			PPTL.crossRankStartTime = reply.startTime;
			PPTL.crossRankEndTime = reply.endTime;
			PLAYERSAVEINFO.multiserver_jjc_Count = reply.multiserver_jjc_Count;
			PPTL.crossRankHistoryType = reply.jjchistroyindexType;
			PPTL.crossRankHistory = reply.jjchistroyindex;
			PPTL.CrossRankHistoryAwardList = reply.jjcRankAwardList;
			PPTL.crossRankIsRealyGo = reply.isRealyGo;
		}
	}
	public void SendVieWweaponFlagMsg()
	{
		RequestMVRRedInfo rm = new RequestMVRRedInfo();
		NetworkManager.Instance.requestMVRRedInfo.SendMessage(rm);
	}

	public void OnVieWeaponFlagReply(RequestMVRRedInfoReply reply)
	{
		if (reply.result == "ok")
		{
			PPTL.vieWeaponRed = reply.isred;
		}
	}

	/// <summary>
	/// Claimable after the download is done and before the award is taken.
	/// </summary>
	public bool CanGetDGPAward()
	{
		if (PPTL.DGPAward == 0 && PPTL.DGPDownload == 1)
		{
			return true;
		}
		return false;
	}

	public void SendGetGuideDownloadInfoMsg()
	{
		GetGuideDownloadInfoMsg ggdi = new GetGuideDownloadInfoMsg();
		// The channel name is a fixed literal that this request and the gift-box request share.
		ggdi.channelname = "9377";
		NetworkManager.Instance.getGuideDownloadInfoMsg.SendMessage(ggdi);
	}

	public void OnGetGuideDownloadInfoMsgReply(GetGuideDownloadInfoMsgReply reply)
	{
		// Needs a non-empty URL. Without one, no state is set and the timer never starts, so the
		// guide prompt is not scheduled. The two flags are rebuilt from achievement counts.
		if (reply.result == "ok" && reply.downloadUrl != null && reply.downloadUrl != string.Empty)
		{
			PPTL.downloadAwardList = reply.awardList;
			PPTL.downloadTipText = reply.tipText;
			PPTL.downloadUrl = reply.downloadUrl;
			PPTL.DGPAward = GetAchieveTimes("guideDownloadAward");
			PPTL.DGPDownload = GetAchieveTimes("guideDownloadFinish");
			StartDGPTime();
		}
	}

	public void SendGetGiftBoxMsg()
	{
		GetGiftBoxMsg giftBoxMsg = new GetGiftBoxMsg();
		giftBoxMsg.channelname = "9377";
		NetworkManager.Instance.getGiftBox.SendMessage(giftBoxMsg);
	}

	public void OnGetGiftBoxMsgReply(GetGiftBoxMsgReply reply)
	{
		if (reply.result == "ok")
		{
			PPTL.giftboxTipText = reply.tipText;
			PPTL.giftboxWechatText = reply.wechatText;
		}
	}
	public void OpenDownloadGuidePane()
	{
		// Clears isOpenDGP so a deferred request is used up, then shows the guide.
		if (ShowPanel.Inst)
		{
			if (GuidePanel.Instance && !GuidePanel.Instance.IsShow() || StarRatingPanel.instance && !StarRatingPanel.instance.IsShow())
			{
				isOpenDGP = false;
				ShowPanel.Inst.ShowDownloadGuidePanel();
			}
		}
	}

	/// <summary>
	/// Polled every second using server time. It acts only while DGPDownload is not 1. It opens the
	/// guide or defers through isOpenDGP, then cancels its own repeat.
	/// </summary>
	void StarDGPTime()
	{
		if ((ServersTimeManage.Instance.GetCurServersTime() - startDGPTime).TotalMinutes >= GameConfigManager.gameConfig.downloadSpanTime && PPTL.DGPDownload != 1)
		{
			if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
			{
				OpenDownloadGuidePane();
			}
			else
			{
				isOpenDGP = true;
			}
			CancelInvoke("StarDGPTime");
		}
	}

	public void StartDGPTime()
	{
		startDGPTime = ServersTimeManage.Instance.GetCurServersTime();
		InvokeRepeating("StarDGPTime", 0, 1);
	}

	/// <summary>
	/// Records the achievement, so GetAchieveTimes("guideDownloadFinish") returns 1 after the next
	/// info fetch. It then refreshes any open panels and the main menu buttons.
	/// </summary>
	public void FinishGuideDownloadMsgReply(FinishGuideDownloadMsgReply reply)
	{
		if (reply.result == "ok")
		{
			PPTL.DGPDownload = 1;
			UpdateAchieveInfo("guideDownloadFinish", 1, 0);
			if (DownloadGuideAwardPanel.Instance && DownloadGuideAwardPanel.Instance.IsShow())
			{
				DownloadGuideAwardPanel.Instance.UpdateButtonState();
			}
			if (BoonActivePanel.Instance)
			{
				BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
			}
			MainMenuPanel.Instance.UpdateButtonState();
		}
	}

	/// <summary>
	/// Linear scan by table id. AddFirstPayFlag appends without checking, so duplicates can exist,
	/// and this still returns true for them.
	/// </summary>
	public bool ContainsFirstPayFlag(int tableID)
	{
		for (int i = 0; i < PLAYERSAVEINFO.newFirstPayFlagList.Count; i++)
		{
			if (PLAYERSAVEINFO.newFirstPayFlagList[i].id == tableID)
			{
				return true;
			}
		}
		return false;
	}
	public void AddFirstPayFlag(int tableID)
	{
		FirstPayInfo temp = new FirstPayInfo();
		temp.id = tableID;
		PLAYERSAVEINFO.newFirstPayFlagList.Add(temp);
	}
	/// <summary>
	/// Clears every flag and rebuilds the purchase list if it is showing.
	/// </summary>
	public void ResetFirstPay()
	{
		PLAYERSAVEINFO.newFirstPayFlagList.Clear();
		if (MoneyBuyGoldPanel.Instance != null && MoneyBuyGoldPanel.Instance.IsShow())
		{
			MoneyBuyGoldPanel.Instance.UpdatePrefabList();
		}
	}

	public void SendGetActivityInfoMsg()
    {
        GetActivityInfoMsg gaim = new GetActivityInfoMsg();
        NetworkManager.Instance.getActivityInfoMsg.SendMessage(gaim);
    }

    public void OnGetActivityInfoMsgReply(GetActivityInfoMsgReply reply)
    {
        if (reply.result == "ok")
        {
			// Any nonzero value turns treble charge on.
			if (reply.isTrebleCharge == 0)
			{
				isTrebleCharge = false;
			}
			else
			{
				isTrebleCharge = true;
			}
			if (MoneyBuyGoldPanel.Instance != null && MoneyBuyGoldPanel.Instance.IsShow())
			{
				MoneyBuyGoldPanel.Instance.UpdatePrefabList();
			}
		}
    }

	void RequestGoogleSkus()
	{
		// Results arrive in QueryInventorySucceededEvent or QueryInventoryFailedEvent.
		GoogleIAB.queryInventory(GameConfigManager.gameConfig.lannevikGoogleSkus);
	}

	/// <summary>
	/// Every owned purchase is sent to the server for verification, with the same fields that
	/// PurchaseSucceededEvent sends. SKU prices are then cached by productId.
	/// </summary>
	void QueryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		for (int i = 0; i < purchases.Count; i++)
		{
			IABSuccessMsg ism = new IABSuccessMsg();
			ism.packageName = purchases[i].packageName;
			ism.orderId = purchases[i].orderId;
			ism.productId = purchases[i].productId;
			ism.developerPayload = purchases[i].developerPayload;
			ism.type = purchases[i].type;
			ism.purchaseTime = purchases[i].purchaseTime;
			ism.purchaseState = (int)purchases[i].purchaseState;
			ism.purchaseToken = purchases[i].purchaseToken;
			ism.signature = purchases[i].signature;
			ism.originalJson = purchases[i].originalJson;
			ism.msgString = purchases[i].ToString();
			NetworkManager.Instance.IABSuccess.SendMessage(ism);
		}
		for (int i = 0; i < skus.Count; i++)
		{
			GPSkuInfo skuInfo = new GPSkuInfo();
			skuInfo.title = skus[i].title;
			// Keeps the text after the last '$': "US$4.99" gives "4.99", which parses to 4.99f. A
			// price with no '$' is parsed whole.
			string[] priceTemp = skus[i].price.Split('$');
			if (priceTemp.Length > 0)
			{
				float parsedPrice;
				if (float.TryParse(priceTemp[priceTemp.Length - 1], out parsedPrice))
				{
					skuInfo.price = parsedPrice;
				}
			}
			// Only TWD display strings get a currency prefix.
			if (skus[i].priceCurrencyCode == "TWD")
				skuInfo.priceString = "TWD" + skus[i].price;
			else
				skuInfo.priceString = skus[i].price;
			skuInfo.priceCurrency = skus[i].priceCurrencyCode;
			// The indexer overwrites any earlier entry for the same productId.
			PPTL.lannevikGoogleSkus[skus[i].productId] = skuInfo;
		}
	}

	void QueryInventoryFailedEvent(string error)
	{
		Debug.LogError("queryInventoryFailedEvent: " + error);
		// Retries after 10 seconds, and again after each failure.
		Invoke("RequestGoogleSkus", 10f);
	}

	void PurchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	}

	void PurchaseSucceededEvent(GooglePurchase purchase)
	{
		IABSuccessMsg ism = new IABSuccessMsg();
		ism.packageName = purchase.packageName;
		ism.orderId = purchase.orderId;
		ism.productId = purchase.productId;
		ism.developerPayload = purchase.developerPayload;
		ism.type = purchase.type;
		ism.purchaseTime = purchase.purchaseTime;
		ism.purchaseState = (int)purchase.purchaseState;
		ism.purchaseToken = purchase.purchaseToken;
		ism.signature = purchase.signature;
		ism.originalJson = purchase.originalJson;
		ism.msgString = purchase.ToString();
		NetworkManager.Instance.IABSuccess.SendMessage(ism);
    }

	/// <summary>
	/// An "uncheck" reply consumes the product by id. "ok" and any other result take no client
	/// action.
	/// </summary>
	public void OnIABSuccessMsgReply(IABSuccessMsgReply reply)
	{
		if (reply.result == "ok")
		{
		}
		else if (reply.result == "uncheck")
		{
			GoogleIAB.consumeProduct(reply.productId);
		}
	}

	void PurchaseFailedEvent(string error, int response)
	{
	}

	void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
	{
	}

	void ConsumePurchaseFailedEvent(string error)
	{
	}
}
