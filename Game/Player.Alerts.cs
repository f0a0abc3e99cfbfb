/*
 * Player-side checks that decide whether alert flags should show for guild rewards, guild and
 * discount shops, the maze event, cross-server rank rewards and holidays, plus handlers for
 * several server replies. Each Send method sends a request, and its matching On or Reply handler
 * copies the result into PPTL or into fields on this class. The Is and Can checks read those
 * values later, together with data tables and the current server time. UI panels are singletons
 * that may not exist, so nearly every call on them first checks that the instance is present. The
 * handlers then show or hide menu flags.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;

public partial class Player : SGPerson
{
	/// <summary>
	/// Returns true whenever the locally stored stop date differs from the current flash sale's
	/// stop date. The alert therefore stays on for a new sale until lastTreasureShopTime is updated
	/// to match.
	/// </summary>
	public bool IsNewTreasureShopActive()
	{
		if(PLAYERLOCALINFO.lastTreasureShopTime != PPTL.tempFlashSale.stopdate)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns true when there are more discount groups than saved purchase flags, meaning at least
	/// one group has never been bought. Otherwise it looks for a group that has a flag, still has
	/// exchanges left and costs no more gold than the player holds.
	/// </summary>
	public bool IsCanBuyDiscountShop()
	{
		DiscountSale discountGroupList = PPTL.tempDiscountSale;
		int tempCount = 0;
		List<DiscountSaleFlag> discountSaleList = PLAYERSAVEINFO.discountSaleFlagList;
		if(discountGroupList != null && discountGroupList.grouplist.Count > (discountSaleList == null ? 0 : discountSaleList.Count))
		{
			return true;
		}
		if(discountGroupList != null && discountSaleList != null)
		{
			for(int i = 0; i < discountGroupList.grouplist.Count; i++)
			{
				foreach(DiscountSaleFlag item in discountSaleList)
				{
					if(item.index == discountGroupList.grouplist[i].id)
					{
						tempCount = item.count;
						// Remaining exchanges equal exchangecount minus the saved count. For
						// example, a limit of 3 with 3 already bought gives 0, so that group
						// cannot trigger the alert.
						if(discountGroupList.grouplist[i].exchangecount - tempCount > 0)
						{
							if(discountGroupList.grouplist[i].costgold <= GOLD)
							{
								return true;
							}
						}
					}
				}
				
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same stop-date comparison as the treasure shop check, but against the discount sale and
	/// lastDiscountShopTime.
	/// </summary>
	public bool IsNewDiscountShopActive()
	{
		if(PLAYERLOCALINFO.lastDiscountShopTime != PPTL.tempDiscountSale.stopdate)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The request is skipped when armyId is the string "0", so OnGetRedInfoReply only runs for
	/// other army IDs.
	/// </summary>
	public void SendgetRedInfoMsg()
	{
		if(PLAYERSAVEINFO.armyinfo.armyId != "0")
		{
			GetRedInfo request = new GetRedInfo();
			NetworkManager.Instance.getRedInfo.SendMessage(request);
		}
	}
	
	/// <summary>
	/// Stores guild state in PPTL, refreshes open guild panels, then decides whether the sacrifice
	/// reward flag should show. Any result other than "ok" is shown as a notice.
	/// </summary>
	public void OnGetRedInfoReply(GetRedInfoReply reply)
	{
		if(reply.result == "ok")
		{
			List<int> getAward = null;
			int sacrifice = 0;
			int curLevel = reply.sacrificeLevel;
			sacrifice = reply.sacrificeprocess;
			getAward = reply.getAward;
			List<JisiAwardData> allList = new List<JisiAwardData>();
			JisiAwardData lvData = DataTableManager.Instance.GetJisiAwardDataByLv(curLevel);
			// The level's row gives the first of four consecutive award IDs, awardID through
			// awardID+3, read below.
			int awardID = lvData.id;
			PPTL.isSacrifice = reply.isSacrifice;
			PPTL.armyLevel = reply.armylevel;
			PPTL.acceptNum = reply.accepterCount;
			PPTL.finishArmyWarType = reply.finishEnemyList;
			// finishLevel is only written when nowId is above 1, so with nowId 1 the previous
			// finishLevel is kept.
			if(reply.nowId > 1)
			{
				PPTL.finishLevel = reply.nowId - 1;
			}
			PPTL.requestLevel = reply.nowId;
			if (ArmyMainPanel.Instance)
			{
				ArmyMainPanel.Instance.UpdateNewFlag();
			}
			if (ArmyMemberManagePanel.instance)
			{
				ArmyMemberManagePanel.instance.UpdateManageFlag();
			}
			if(ArmyRequestInfopanel.instance)
			{
				ArmyRequestInfopanel.instance.SendGetAcceptinfo();
			}
			for(int i = 0; i < 4; i++)
			{
				JisiAwardData tempData = new JisiAwardData();
				tempData = DataTableManager.Instance.GetJisiAwardDataByID(awardID + i);
				allList.Add(tempData);
			}
			List<int> canGetList = new List<int>();
			// Collects every threshold the current progress has reached. For example, progress 250
			// with thresholds 100, 200, 300 and 400 gives {100, 200}.
			for(int i = 0; i < allList.Count; i++)
			{
				if(sacrifice >= allList[i].jisiProcess)
				{
					canGetList.Add(allList[i].jisiProcess);
				}
			}
			// With no claimed list from the server and at least one threshold reached, isGetAward
			// is set to 1 and the method returns before any menu or guild flag is changed.
			if(getAward == null && (canGetList.Count > 0))
			{
				PPTL.isGetAward = 1;
				return;
			}
			// A nonzero isSacrifice shows the flags on its own and skips the claimed-award
			// comparison.
			if(reply.isSacrifice != 0)
			{
				if (MainMenuPanel.Instance)
				{
					MainMenuPanel.Instance.SetNewArmyFlagShow();
				}	
				if (ArmyMainPanel.Instance)
				{
					ArmyMainPanel.Instance.SetArmyHeavenFlagShow();
				}	
				return;
			}
			if(getAward != null)
			{
				// Any reached threshold missing from getAward marks an unclaimed reward. List.Find
				// returns 0 on a miss, so the value differs from the threshold. With reached {100,
				// 200} and claimed {100}, 200 is missing and the flag shows.
				for(int i = 0; i < canGetList.Count; i++)
				{
					int tempInt = getAward.Find(delegate(int x){return x == canGetList[i];});
					if(tempInt != canGetList[i])
					{
						PPTL.isGetAward = 1;
					    if (MainMenuPanel.Instance)
						{
							MainMenuPanel.Instance.SetNewArmyFlagShow();
						}
						if (ArmyMainPanel.Instance)
						{
							ArmyMainPanel.Instance.SetArmyHeavenFlagShow();
						}	
					    return;
					}
				}
				// Only reached when every reached threshold is already claimed, so the flags are
				// hidden.
				PPTL.isGetAward = 0;
				if (MainMenuPanel.Instance)
				{
					MainMenuPanel.Instance.SetNewArmyFlagHide();
				}
				if (ArmyMainPanel.Instance)
				{
					ArmyMainPanel.Instance.SetArmyHeavenFlagHide();
				}
			}
		}
		else
		{
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(reply.result);                
            }
		}
	}
	
	/// <summary>
	/// True when the server hour is in the half-open range [army_war_begin_time,
	/// army_war_end_time), so the end hour itself is excluded.
	/// </summary>
	public bool IsArmyWar()
	{
		if(ServersTimeManage.Instance.GetCurServersTime().Hour >= GameConfigManager.gameConfig.army_war_begin_time)
		{
			if(ServersTimeManage.Instance.GetCurServersTime().Hour < GameConfigManager.gameConfig.army_war_end_time)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Counts the attacks available today. The base is army_war_num, plus one for each full
	/// recovery period that has passed since the begin hour, plus purchases, minus uses. The result
	/// also needs the guild level and the war window to hold.
	/// </summary>
	public bool CanArmyWar()
	{
		PPTL.armyWarAttackTime = GameConfigManager.gameConfig.army_war_num;
		DateTime serverTime = ServersTimeManage.Instance.GetCurServersTime();
		DateTime beginTime = new DateTime(serverTime.Year,serverTime.Month,serverTime.Day,GameConfigManager.gameConfig.army_war_begin_time,0,0);
		// army_war_recover_time is scaled by 60 here and again by 60 in the countdown, so one
		// period lasts army_war_recover_time*3600 seconds.
		int recoverTime = GameConfigManager.gameConfig.army_war_recover_time * 60;
		TimeSpan serversTimeSpan = serverTime - beginTime;
		int countDown = recoverTime * 60	-(int)serversTimeSpan.TotalSeconds;
		// Each pass adds one attack and one period until the countdown is positive. For example, a
		// value of 2, begin hour 12 and server time 16:30 give elapsed 16200 s and countDown
		// 7200-16200=-9000, then -1800, then 5400. Two attacks are added. Before the begin hour
		// the elapsed time is negative, so nothing is added.
		while(countDown <= 0)
		{
			PPTL.armyWarAttackTime ++;
			countDown += recoverTime * 60;
			if(beginTime.Minute + recoverTime >= 120)
			{
				beginTime = new DateTime(serverTime.Year,serverTime.Month,serverTime.Day,beginTime.Hour,0,0) + new TimeSpan(2,0,0);
			}
			else
			{
				beginTime = new DateTime(serverTime.Year,serverTime.Month,serverTime.Day,beginTime.Hour,beginTime.Minute,0) + new TimeSpan(0,recoverTime,0);
			}
		}
		// Combines the recovered base with today's bought count and used count, both read from the
		// daily limit records.
		long countTime = PPTL.armyWarAttackTime 
			+ GetdailyLimitTimes("buyArmyWarNum") 
			- GetdailyLimitTimes("armyWarNum");
		if(PPTL.armyLevel >= GameConfigManager.gameConfig.army_war_open_level && IsArmyWar() && countTime > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True if the server reported pending applicants or the cached applicant list is non-empty.
	/// </summary>
	public bool IsArmyHaveRequestInfo()
	{
		if(PPTL.acceptNum > 0 || PPTL.acceptMemberinfo.Count > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True if either a sacrifice reward is unclaimed or the sacrifice action is still available,
	/// as set by OnGetRedInfoReply.
	/// </summary>
	public bool IsSacrifice()
	{
		if(PPTL.isGetAward != 0 || PPTL.isSacrifice != 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Checks the five enemy award IDs for the current requestLevel, which are requestLevel*10+1
	/// through requestLevel*10+5. For example, requestLevel 3 gives 31 to 35. It then checks the
	/// stage awards.
	/// </summary>
	public bool IsCanGetArmyWarAward()
	{
		int awardID = 0;
		for(int i = 0 ;i < 5; i++)
		{
			awardID = i + PPTL.requestLevel * 10 + 1;
			if(!GetArmyWarAwardState(awardID))
			{
				return true;
			}
		}
		if(IsCanGetArmyBrokenAward())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Walks award IDs 1 to the row count of the army war table and returns true as soon as one is
	/// claimable (state 0).
	/// </summary>
	public bool IsCanGetArmyBrokenAward()
	{
		List<ArmyWarData> armyWarRows = new List<ArmyWarData>();
		armyWarRows = DataTableManager.Instance.armyWarData;
		for(int i = 0; i < armyWarRows.Count; i++)
		{
			if(JudgeAwardState(i+1) == 0)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// The order matters: a stage not yet passed (finishLevel below the ID) returns 1 before the
	/// claimed check, so only passed and unclaimed stages return 0.
	/// </summary>
	public int JudgeAwardState(int awardID)
	{
		if(PPTL.finishLevel < awardID)
		{
			//为领取
			return 1;
		}
		if(HaveGetState(awardID) == awardID)
		{
			//已领取
			return 2;
		}
		//可领取
		return 0;
	}
	
	/// <summary>
	/// Returns type when the saved armyWarAward list contains it, otherwise -1. List.Find gives 0
	/// on a miss, so the equality test works as a presence check.
	/// </summary>
	public int HaveGetState(int type)
	{
		List<int> tempList = PLAYERSAVEINFO.armyWarAward;
		int  tempInt = tempList.Find(delegate(int step){return step == type;});		
		if(tempInt == type)
		{
			return tempInt;
		}
		return -1;
	}
	
	/// <summary>
	/// True if type is in today's "finishEnemyAward" daily limit content, meaning it was already
	/// claimed today. Returns false when that daily record is absent.
	/// </summary>
	private bool GetFinishEnemyAward(int type)
	{
		DailyLimitAtom dailyLimit = GetDailyLimitData("finishEnemyAward");
		if(dailyLimit != null)
		{
			int foundType = dailyLimit.content.Find(delegate(int num){return num == type;});
			if(foundType == type)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True if type is among the enemies the server reported as finished. A null list counts as not
	/// finished.
	/// </summary>
	private bool GetFinishEnemyList(int type)
	{
		List<int> tempList = PPTL.finishArmyWarType;
		if(tempList != null)
		{
			int tempInt = tempList.Find(delegate(int num){return num == type;});
			if(tempInt == type)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true for awards that should not alert, either already claimed today or not yet
	/// finished. A false result means finished but unclaimed.
	/// </summary>
	public bool GetArmyWarAwardState(int type)
	{
		if(GetFinishEnemyAward(type) 
			|| !GetFinishEnemyList(type))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// lastGoArmyDShopTime is compared as an hour, with refreshes at 9, 12 and 18. A stored hour
	/// later than now means a new day has started. For example, a last visit at 10 with the time
	/// now 13 returns true through the 12 o'clock check, while a last visit at 13 with the time now
	/// 17 returns false.
	/// </summary>
	public bool IsCanArmyDiscountShop()
	{
		if(PPTL.armyLevel < GameConfigManager.gameConfig.army_shop_open_level)
		{
			return false;
		}
		DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
		if(PLAYERLOCALINFO.lastGoArmyDShopTime > curTime.Hour)
		{
			return true;
		}
		if(PLAYERLOCALINFO.lastGoArmyDShopTime < 9 && curTime.Hour >= 9)
		{
			return true;
		}
		if(PLAYERLOCALINFO.lastGoArmyDShopTime < 12 && curTime.Hour >= 12)
		{
			return true;
		}
		if(PLAYERLOCALINFO.lastGoArmyDShopTime < 18 && curTime.Hour >= 18)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Builds the IDs unlocked at the current guild level, removes the ones already bought, and
	/// returns true if any remaining item is affordable in both gold and army points. With no saved
	/// purchase list, any unlocked item returns true.
	/// </summary>
	public bool IsCanArmyForeverShop()
	{
		int armyLV = PPTL.armyLevel;
		if(PPTL.armyLevel < GameConfigManager.gameConfig.army_shop_open_level)
		{
			return false;
		}
		List<int> tempList = PLAYERSAVEINFO.armyForeverItem;
		List<int> canBuyList = new List<int>();
		List<ArmyForeverShopData> foreverList = DataTableManager.Instance.GetAllArmyForeverShopData();
		if(foreverList == null)
		{
			return false;
		}
		List<int> canArmyForeverList = new List<int>();
		for(int i = 0; i < foreverList.Count; i++)
		{
			if (foreverList[i].needLevel <= armyLV)
			{
				canArmyForeverList.Add(foreverList[i].id);
				canBuyList.Add(foreverList[i].id);
			}
		}
		if(tempList == null && (canArmyForeverList.Count > 0))
		{
			return true;
		}
		for(int i = 0; i < canArmyForeverList.Count; i++)
		{
			// A miss makes Find return 0, so Remove(0) only matters if an item ID is 0. Otherwise
			// only bought IDs are removed.
			int tempInt = tempList.Find(delegate(int x){return x == canArmyForeverList[i];});	
			canBuyList.Remove(tempInt);
		}
		for(int i = 0; i < canBuyList.Count; i++)
		{
			if(DataTableManager.Instance.GetArmyForeverShopDataTableByID(canBuyList[i]).costGold <= PLAYERSAVEINFO.gold
				&& DataTableManager.Instance.GetArmyForeverShopDataTableByID(canBuyList[i]).cost <= PLAYERSAVEINFO.armyPoint)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same algorithm as IsCanArmyForeverShop, but unlocked IDs come from the fashion shop table.
	/// Prices are still looked up through GetArmyForeverShopDataTableByID.
	/// </summary>
	public bool IsCanArmyForeverFashionShop()
	{
		int armyLV = PPTL.armyLevel;
		if(PPTL.armyLevel < GameConfigManager.gameConfig.army_shop_open_level)
		{
			return false;
		}
		List<int> tempList = PLAYERSAVEINFO.armyForeverItem;
		List<int> canBuyList = new List<int>();
		List<ArmyForeverShopData> foreverList = DataTableManager.Instance.GetAllArmyForeverFashionShopData();
		if(foreverList == null)
		{
			return false;
		}
		List<int> canArmyForeverList = new List<int>();
		for(int i = 0; i < foreverList.Count; i++)
		{
			if (foreverList[i].needLevel <= armyLV)
			{
				canArmyForeverList.Add(foreverList[i].id);
				canBuyList.Add(foreverList[i].id);
			}
		}
		if(tempList == null && (canArmyForeverList.Count > 0))
		{
			return true;
		}
		for(int i = 0; i < canArmyForeverList.Count; i++)
		{
			int tempInt = tempList.Find(delegate(int x){return x == canArmyForeverList[i];});	
			canBuyList.Remove(tempInt);
		}
		for(int i = 0; i < canBuyList.Count; i++)
		{
			if(DataTableManager.Instance.GetArmyForeverShopDataTableByID(canBuyList[i]).costGold <= PLAYERSAVEINFO.gold
				&& DataTableManager.Instance.GetArmyForeverShopDataTableByID(canBuyList[i]).cost <= PLAYERSAVEINFO.armyPoint)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// In the Windows or macOS editor, a testPaySuccess message carrying payid is dispatched
	/// locally. On devices the Google Play purchase flow starts for productId, with payid passed
	/// alongside. The top and VIP panels refresh either way, before the purchase finishes.
	/// </summary>
	public void OnPayMsgReply(PayMsgReply reply)
	{
		if(Application.platform ==  RuntimePlatform.WindowsEditor || Application.platform ==  RuntimePlatform.OSXEditor)
		{
			testPaySuccess l=new testPaySuccess();
			l.payid=reply.payid;
			MessageDispatcher.instance.SendMessage<testPaySuccess>(l);
		}
		else
		{
			GoogleIAB.purchaseProduct(reply.productId, reply.payid);
		}
		if(TopPanel.Instance != null)
		{
			TopPanel.Instance.UpdateButtonState();
		}
		if(VIPPanel.instance != null)
		{
			VIPPanel.instance.UpdatePlayerInfo();
			VIPPanel.instance.UpdateVipInfo();
		}
	}
	
	public void OnPaySucessMsgReply(testPaySuccessReply reply)
	{
		if(MoneyBuyGoldPanel.Instance)
		{
			MoneyBuyGoldPanel.Instance.UpdatePrefabList();
		}
	}

    /// <summary>
    /// Returns the selected server's ID as text, or "-1" when there is no ConnectTool or no server
    /// info.
    /// </summary>
    string GetServerID()
    {
        if (ConnectTool.Instance && ConnectTool.Instance.serverInfo != null)
        {
            return ConnectTool.Instance.GetSelectServer().serverID.ToString();
        }
        else
        {
            return "-1";
        }
    }  
	
	/// <summary>
	/// Starts the coroutine below with the saved sex cast to a profession and the currently
	/// equipped fashion ID.
	/// </summary>
	public void LoadMyShape()
	{
		StartCoroutine(LoadShapeBySexAndFashionID((ENUM_PROFESSION)PLAYERSAVEINFO.sex, GetCurEquipFashionID()));
	}
	
	/// <summary>
	/// Loads the outfit model for a profession and caches it in that profession's dictionary, keyed
	/// by fashion ID. Any profession other than Pro_Pro0 or Pro_Pro1 logs an error and stops.
	/// </summary>
	public IEnumerator LoadShapeBySexAndFashionID(ENUM_PROFESSION pro, int fashionEquipID)
	{ 
		Dictionary<int, PlayerShapeInfo> zhuJueShape;
		
		if(pro == ENUM_PROFESSION.Pro_Pro0)
		{ 
			zhuJueShape = zhuJueShape0;
		}
		else if(pro == ENUM_PROFESSION.Pro_Pro1)
		{ 
			zhuJueShape = zhuJueShape1;
		}
		else
		{ 
			Debug.LogError("LoadShapeBySexAndFashionID pro error:" + pro);
			yield break;
		}

		// A fashion ID of zero or below falls back to the fixed ID 40000.
		if(fashionEquipID <= 0)
			fashionEquipID = 40000;
		
		ProFashionMapData mapData = DataTableManager.Instance.GetproFashionMapDataByID(fashionEquipID);
		
		// Stays -1 when the fashion ID has no mapping row, and the shape lookup below then decides
		// whether loading continues.
		int shapeID = -1;
		if(mapData != null)
		{ 
			if(pro == ENUM_PROFESSION.Pro_Pro0)
			{ 
				shapeID = mapData.proShapeID0;
			}
			else if(pro == ENUM_PROFESSION.Pro_Pro1)
			{ 
				shapeID = mapData.proShapeID1;
			}
		}
		
		FashionEquipShapeData fashionData = DataTableManager.Instance.GetFashionShapeDataByID(shapeID);
		if(fashionData == null)
		    yield break;

		UnityEngine.Object prefab = null;
		
		// prefab was just set to null, so this branch always runs.
		if(prefab == null)
		{
			LoadResState state;
			prefab = AssetBundleLoadManage.instance.GetLoadedAssetbundle(fashionData.skinnedname, LoadResType.Type_StaticObj, out state);
			// If the bundle is still loading, the coroutine waits for FinishLoadRes and reads it
			// again. An error state ends the coroutine without caching anything.
			if (state == LoadResState.State_Loading)
			{
				yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(fashionData.skinnedname, LoadResType.Type_StaticObj));
				prefab = AssetBundleLoadManage.instance.GetLoadedAssetbundle(fashionData.skinnedname, LoadResType.Type_StaticObj, out state);
				if (state == LoadResState.State_Error)
				{
					yield break;
				}
			}
		}
		
		if(prefab == null)
		    yield break;
		
		PlayerShapeInfo nowShape;
		// An existing entry only has its usedNum raised, and its stored prefab is kept. A new
		// entry stores the prefab, and usedNum is left at the PlayerShapeInfo default.
		if(zhuJueShape.TryGetValue(fashionEquipID, out nowShape))
		{ 
			nowShape.usedNum ++;
		}
		else
		{	 
			nowShape = new PlayerShapeInfo();  
		    nowShape.playerShape = prefab;
			zhuJueShape.Add(fashionEquipID, nowShape);
		}
	}
	
	public void RequestSOMPanelInfo()
	{
		SurpriseMazeOpenMsg request = new SurpriseMazeOpenMsg();		
		NetworkManager.Instance.requestSOMPanelInfo.SendMessage(request);
	}
	
	/// <summary>
	/// On "ok", opens the maze panel in mode 1 with the player's points, round and position, and
	/// stores the player's rank. "isend" and "notopen" each show a table text notice. Other results
	/// are ignored.
	/// </summary>
	public void RequestSOMPanelInfoReply(SurpriseMazeOpenMsgReply reply)
	{
		if(reply.result == "ok")
		{
			MainMenuPanel.Instance.OpenSurprisePanel(1,reply.point,reply.round,reply.position, null);
			PPTL.SOMNRank = reply.myIndex; 
		}
		else if(reply.result == "isend")
		{
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131));                
            }
		}
		else if(reply.result == "notopen")
		{
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132));                
            }
		}
	}
	
	/// <summary>
	/// rankType 2 is the value sent for the maze ranking request.
	/// </summary>
	public void RequestSOMPanelRank()
	{
		GetEndShowInfo request = new GetEndShowInfo();
		request.rankType = 2;
		NetworkManager.Instance.getEndShowInfo.SendMessage(request);
	}
	
	/// <summary>
	/// On "ok", opens the maze panel in mode 2 with the player's points and round, position 0 and
	/// the server's top-five list. The error results are handled as in RequestSOMPanelInfoReply.
	/// </summary>
	public void RequestSOMPanelRankReply(GetEndShowInfoReply reply)
	{
		if(reply.result == "ok")
		{
			MainMenuPanel.Instance.OpenSurprisePanel(2,reply.mypoint,reply.myround,0,reply.rankOneToFivelist);
		}
		else if(reply.result == "isend")
		{
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80131));                
            }
		}
		else if(reply.result == "notopen")
		{
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80132));                
            }
		}
	}
	
	/// <summary>
	/// Dates are packed as year*10000+month*100+day so that later days compare larger. Returns true
	/// if the gift was never taken, or if the stored date plus 1 exceeds today, which only holds on
	/// or before the stored day.
	/// </summary>
	public bool BegingThirtyTime()
	{
		DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
		int nowDate = curTime.Year * 10000 + curTime.Month * 100 + curTime.Day;
		if(PLAYERSAVEINFO.getfirstpaygiftDate == 0)
		{
			return true;
		}
		if(PLAYERSAVEINFO.getfirstpaygiftDate + 1 > nowDate)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True once any first-pay gift date has been stored.
	/// </summary>
	public bool HaveGetFirstpaygift()
	{
		if(PLAYERSAVEINFO.getfirstpaygiftDate > 0)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only a firstpaygift value of exactly 1 counts as bought.
	/// </summary>
	public bool IsBuyBegingThirtyAward()
	{
		if(PLAYERSAVEINFO.firstpaygift != 1)
		{
			return false;
		}
		return true;
	}
	
	#region 迷宫红点处理
	public void SendGetSurpriseMazeTimeMsg()
	{
		GetSurpriseMazeTimeMsg request = new GetSurpriseMazeTimeMsg();
		NetworkManager.Instance.getSurpriseMazeTime.SendMessage(request);
	}
	
	/// <summary>
	/// Caches the maze open-day threshold, start and end dates, close timestamp and award flag read
	/// by GetSurpriseOfMazeState.
	/// </summary>
	private void OnGetGetSurpriseMazeTimeMsgReply(GetSurpriseMazeTimeMsgReply reply)
	{
		if(reply.result == "ok")
		{
			surpriseMazeOpendateAfterDay = reply.afterOpenDay;
            surpriseMazeStartTime = reply.startTime;
            surpriseMazeEndTime = reply.endTime;
			surprisemazeend = reply.surprisemazeend;
			surprisemazeaward = reply.surprisemazeaward;
		}
	}

    /// <summary>
    /// 获取迷宫活动状态 
	/// 增加迷宫领取时间24小时后不显示迷宫红点
    /// 0 未开启
    /// 1 被开启
    /// 2 可领取
    /// </summary>
    /// <returns></returns>
    public int GetSurpriseOfMazeState()
    {
        // Returns 0 until the server has been open for more days than
        // surpriseMazeOpendateAfterDay.
        if (ServersTimeManage.Instance.OpenServerDay <= surpriseMazeOpendateAfterDay)
            return 0;
        DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();		
		DateTime startTime,endTime;
		DateTime UnixEpoch = new DateTime(1970, 1, 1);
		// surprisemazeend is read as Unix seconds. Multiplying by 10,000,000 converts it to ticks,
		// which are then offset from the Unix epoch.
		DateTime closeMazeTime = new DateTime(surprisemazeend * TimeSpan.TicksPerSecond + UnixEpoch.Ticks);
		int curDate = curTime.Year * 10000 + curTime.Month * 100 + curTime.Day;
		int closeMazeDate = closeMazeTime.Year * 10000 + closeMazeTime.Month * 100 + closeMazeTime.Day;
		DateTime dayAfter = new DateTime(closeMazeTime.Year, closeMazeTime.Month, closeMazeTime.Day) + new TimeSpan(1, 0, 0, 0);		//迷宫关闭后一天
		int dateDayAfter = dayAfter.Year * 10000 + dayAfter.Month * 100 + dayAfter.Day;			//迷宫关闭后一天
		// Once the award flag is 1, the maze state drops to 0 from the calendar day after the
		// close day onward.
		if(surprisemazeaward == 1 && curDate >= dateDayAfter)
		{
			return 0;
		}
        if (surpriseMazeStartTime != -1 && surpriseMazeEndTime != -1)
        {
            // Start and end are packed yyyymmdd integers, split as /10000 for the year, %10000/100
            // for the month and %100 for the day. Both must differ from -1 to be decoded.
            startTime = new DateTime(surpriseMazeStartTime / 10000, surpriseMazeStartTime % 10000 / 100, surpriseMazeStartTime % 100);
            endTime = new DateTime(surpriseMazeEndTime / 10000, surpriseMazeEndTime % 10000 / 100, surpriseMazeEndTime % 100);
            // State 1 needs the current time inside [start, end) with the award flag 0, and it
            // publishes the window to PPTL. State 2 needs the award flag 1 and a date before the
            // day after close.
            if (curTime >= startTime && curTime < endTime && surprisemazeaward == 0)
            {
				PPTL.SOMSTime = startTime;
				PPTL.SOMETime = endTime;
                return 1;
            }
			if(curDate < dateDayAfter && surprisemazeaward == 1)
			{
				return 2;
			}
        }
        return 0;
    }
	
	public void SendSurpirseMazeGetRedMsg()
	{
		SurpirseMazeGetRedMsg request = new SurpirseMazeGetRedMsg();
		NetworkManager.Instance.surpirseMazeGetRedMsg.SendMessage(request);
	}
	
	/// <summary>
	/// Stores the claimed point and round lists and the player's point and round totals used by the
	/// two maze award checks.
	/// </summary>
	public void OnSurpirseMazeGetRedMsgReply(SurpirseMazeGetRedMsgReply reply)
	{
		if(reply.result == "ok")
		{
			PPTL.awardPointlist = reply.awardPointlist;
			PPTL.awardRoundlist = reply.awardRoundlist;
			PPTL.SOMPoint = reply.mypoint;
			PPTL.SOMRound = reply.myround;
		}
	}
	
	/// <summary>
	/// True when some row's point threshold is reached and not yet in awardPointlist. Rows with
	/// awardpointIndex -1 are skipped.
	/// </summary>
	public bool CanGetSOMPAward()
	{
		List<SurpriseOfMazeAward> awardList = DataTableManager.Instance.surpriseMazeAwardList;
		for(int i = 0; i < awardList.Count; i ++)
		{
            if (Instance.PPTL.SOMPoint >= awardList[i].awardpointIndex && !PPTL.awardPointlist.Contains(awardList[i].awardpointIndex) && awardList[i].awardpointIndex != -1)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same check as CanGetSOMPAward, but on rounds, awardRoundlist and awardRoundIndex.
	/// </summary>
	public bool CanGetSOMRAward()
	{
		List<SurpriseOfMazeAward> awardList = DataTableManager.Instance.surpriseMazeAwardList;
        for(int i = 0; i < awardList.Count; i ++)
		{
            if (Instance.PPTL.SOMRound >= awardList[i].awardRoundIndex && !Instance.PPTL.awardRoundlist.Contains(awardList[i].awardRoundIndex) && awardList[i].awardRoundIndex != -1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A row qualifies when the player's history rank type is higher than the row's, or equal with
	/// a rank number at or below the row's index. For example, type 2 rank 5 qualifies for a type 2
	/// row with index 10. The row must also not be claimed yet and must not have type -1.
	/// </summary>
	public bool CanGetCrossRankAward()
	{
		List<MultiserverJJCAward> awardList = DataTableManager.Instance.crossRankAwardList;
		for(int i = 0; i < awardList.Count; i ++)
		{
			if (PPTL.crossRankHistoryType > awardList[i].historyRankType || PPTL.crossRankHistoryType == awardList[i].historyRankType && PPTL.crossRankHistory <= awardList[i].historyRankIndex)
			{
				if(!PPTL.CrossRankHistoryAwardList.Contains(awardList[i].id) && awardList[i].historyRankType != -1)
				{
					return true;
				}
			}
		}
		return false;
	}
	#endregion
	
	#region 跨服抢购	
	public void SendGetMultiServerPurchaseTimeMsg()
	{
		GetMultiServerPurchaseTimeMsg request = new GetMultiServerPurchaseTimeMsg();
		NetworkManager.Instance.getMultiServerPurchaseTime.SendMessage(request);
	}
	
	/// <summary>
	/// Caches the cross-server purchase start day and times from an "ok" reply. Other results leave
	/// the previous values.
	/// </summary>
	private void OnGetMultiServerPurchaseTimeMsgReply(GetMultiServerPurchaseTimeMsgReply reply)
	{
		if(reply.result == "ok")
		{
			multiServerPurchaseStartDay = reply.startDay;
            multiServerPurchaseStartTime = reply.startTime;
            multiServerPurchaseEndTime = reply.endTime;
		}
	}
	#endregion
	
	#region 限时PK
	//限时PK
	public bool LimitPKTime(int time)
	{
		DateTime curTime = ServersTimeManage.Instance.GetCurServersTime();
		DateTime startTime = new DateTime();
		DateTime endTime = new DateTime();
		switch(time)
		{
		case 1:
			startTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, 23, 59, 0);
            endTime = startTime + new TimeSpan(0, 1, 0);
			break;
		case 5:
			startTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, 23, 55, 0);
            endTime = startTime + new TimeSpan(0, 5, 0);
			break;
		default:
			startTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, 23, 59, 0);
            endTime = startTime + new TimeSpan(0, 1, 0);
			break;
		}
		if(curTime >= startTime && curTime <= endTime)
		{
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80133));                
            }
			return false;
		}
		return true;
	}	
	#endregion
	
	#region VIP图片显示
	// 通用等级显示
	/// <summary>
	/// VIPs the icon.
	/// </summary>
	/// <param name='vipLevel'>
	/// VIP等级
	/// </param>
	/// <param name='us'>
	/// 图片显示控件
	/// </param>
	public void VipIcon(int vipLevel,UISprite us)
	{
		string prefixName = "UI_Common_VIP_Kuang_";
		if(vipLevel < 1)
		{
			us.enabled = false;
		}
		else
		{
			us.enabled = true;
			if(vipLevel < 5)
			{
				us.spriteName = prefixName + 1;
			}
			else if(vipLevel < 8)
			{
				us.spriteName = prefixName + 3;
			}
			else if(vipLevel < 12)
			{
				us.spriteName = prefixName + 4;
			}
			else
			{
				us.spriteName = prefixName + 12;
			}
			us.MakePixelPerfect();
		}
	}
	#endregion
	
	#region 红包活动
	//红包活动
	public void SendGetRedPacketTimeMsg()
	{
		GetRedPacketTimeMsg request = new GetRedPacketTimeMsg();
		NetworkManager.Instance.getRedPacketTimeMsg.SendMessage(request);
	}
	
	/// <summary>
	/// Stores the red packet window and lists. Opened counts come from the list lengths, and reset
	/// counts come from today's daily limits.
	/// </summary>
	public void OnGetRedPacketTimeReplyMsg(GetRedPacketTimeMsgReply reply)
	{
        if (reply.result == "ok")
        {
            PPTL.redPacketStartTime = reply.beginTime;
            PPTL.redPacketEndTime = reply.endTime;
            PPTL.packetPoint = reply.packetPoint;
            PPTL.RedluckyPacketList = reply.luckyPacketList;
            PPTL.RedluxuryPacketList = reply.luxuryPacketList;
            PPTL.haveOpenNormalPacketNum = reply.luckyPacketList.Count;
            PPTL.haveOpenLuxuryPacketNum = reply.luxuryPacketList.Count;
            PPTL.resetNormalPacketNum = GetdailyLimitTimes("resetRedPacket");
            PPTL.resetLuxuryPacketNum = GetdailyLimitTimes("resetLuxuryPacket");
			PPTL.GetRedPacketState();
			// If the red packet panel is showing and the state is -1, the panel closes and the
			// main menu returns.
			if(RedBagPanel.Instance && RedBagPanel.Instance.IsShow() && PPTL.GetRedPacketState() == -1)
			{
				RedBagPanel.Instance.Hide();
				if(MainMenuPanel.Instance)
				{
					MainMenuPanel.Instance.ShowMain();
				}
			}
        }
	}	
	#endregion
	
	#region 添加好友
	//添加好友
	public void OnRespondFriendRequestReply(RespondFriendRequestMsgReply reply)
	{
		if(reply.result == "ok")
		{
			if(reply.friendInfo != null)
			{
				FriendList.Add(reply.friendInfo);
				if(FriendPanel.instance && FriendPanel.instance.IsShow())
				{
					FriendPanel.instance.UpdateFriendList();
				}
			}	
		}
		else if(reply.result == "norequest")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80134));
		}
		else if(reply.result == "isfriend")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80119));
		}
		else if(reply.result == "refuseok")
		{
			//已拒绝
		}
		else if(reply.result == "noInfo")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80117));
		}
		else if(reply.result == "friendmax")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80121));
		}
		else if(reply.result == "otherfriendmax")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80135));
		}
	}
	#endregion
	
	#region  全服节日红点
	public void SendGetNowHolidayIDMsg()
	{
		GetNowHolidayIDMsg request = new GetNowHolidayIDMsg();
		NetworkManager.Instance.getNowHolidayIDMsg.SendMessage(request);
	}
	
	/// <summary>
	/// Stores the holiday fields and refreshes the main menu head buttons. If the holiday is no
	/// longer active, it closes the welfare panel and any open exchange panel, then shows the main
	/// menu.
	/// </summary>
	public void OnGetNowHolidayIDMsgReply(GetNowHolidayIDMsgReply reply)
	{
		if(reply.result == "ok")
		{
			PPTL.actholidayid = reply.actholidayid;
			PPTL.holidayStartTime = reply.startDate;
			PPTL.holidayEndTime = reply.endDate;
			PPTL.holidayGetDate = reply.getDate;
			PPTL.holidayOpenState = reply.openState;
			PPTL.holidayGetState = reply.getState;
			if(MainMenuPanel.Instance)
			{
				MainMenuPanel.Instance.InitHeadBNState();
		    }
			if(HolidayWelfarePanel.instance && HolidayWelfarePanel.instance.IsShow() && GetHolidayState() == -1)
			{
				HolidayWelfarePanel.instance.Hide();
				if(HolidayExchangePanel.instance && HolidayExchangePanel.instance.IsShow())
				{
					HolidayExchangePanel.instance.Hide();
				}
				if(MainMenuPanel.Instance)
				{
					MainMenuPanel.Instance.ShowMain();
				}
			}
		}
	}
	
	/// <summary>
	/// Returns 1 only when holidayGetState is exactly the string "True", which is case-sensitive.
	/// Any other value gives -1.
	/// </summary>
	public int GetHolidayState()
	{
		if(PPTL.holidayGetState == "True")
		{
			return 1;
		}
		return -1;
	}
	
	/// <summary>
	/// The holiday flag shows only while the holiday is active and at least one of the four checks
	/// passes. The checks run in order and stop at the first true result.
	/// </summary>
	public void HolidayFlag()
	{
		if(GetHolidayState() == 1)
		{
			if(CanGetHolidayWelfare() || CanGetHolidayTaskAward() || CanGetHolidayDiscount() || CanGetHolidayExchange())
			{
				if(MainMenuPanel.Instance)
				{
					MainMenuPanel.Instance.SetHolidayFlagShow();
				}
			}
			else
			{
				if(MainMenuPanel.Instance)
				{
					MainMenuPanel.Instance.SetHolidayFlagHide();
				}
			}
		}
		else
		{
			if(MainMenuPanel.Instance)
			{
				MainMenuPanel.Instance.SetHolidayFlagHide();
			}
		}
	}
	
	/// <summary>
	/// Gathers the type 1 award rows for the current holiday ID, then returns true if any of them
	/// gets 0 from JudgeWelfareState.
	/// </summary>
	public bool CanGetHolidayWelfare()
	{
		List<HolidayAwardData> welfareList = new List<HolidayAwardData>();
		for(int i = 0; i < DataTableManager.Instance.holidayAwardDataList.Count; i ++)
		{
			if(DataTableManager.Instance.holidayAwardDataList[i].type == 1 && DataTableManager.Instance.holidayAwardDataList[i].holidayId == PPTL.actholidayid)
			{
				welfareList.Add(DataTableManager.Instance.holidayAwardDataList[i]);
			}
		}
		for(int i = 0; i < welfareList.Count; i ++)
		{
			if(JudgeWelfareState(welfareList[i]) == 0)
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
