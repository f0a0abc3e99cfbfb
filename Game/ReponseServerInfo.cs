/*
 * Receives server push messages of type ReponseServerInfoMsg and routes each one by its msg string
 * into player state and into whichever UI panel singletons exist. Awake fills the city name table
 * from text data, and Start then registers ReceiveServerInfoMsg with MessageDispatcher, so the
 * table is ready before any message can arrive. Most cases deserialize msg.data with JsonFx into a
 * case-specific type, write it into Player.Instance (PLAYERSAVEINFO or PPTL), and then refresh the
 * related panels when they are present or shown. Payment results go through OnPaySuccess, which
 * updates first-pay flags, currency and VIP data before the panels refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using Messages;
using JsonFx.Json;
using System;
public class ReponseServerInfo : MonoBehaviour
{

    /// <summary>
    /// Four localized city names indexed by the citytype of a finished siege; only indices 0 to 3
    /// are read, and any other type falls back to the raw message text.
    /// </summary>
    private string[] cityName = new string[4];        //主城名字


    /// <summary>
    /// Runs before Start, so the names are filled before the handler that reads them is registered.
    /// </summary>
    void Awake()
    {
        //翻译城市名字
        cityName[0] = DataTableManager.Instance.GetTxtDataByID(72017);
        cityName[1] = DataTableManager.Instance.GetTxtDataByID(72016);
        cityName[2] = DataTableManager.Instance.GetTxtDataByID(72034);
        cityName[3] = DataTableManager.Instance.GetTxtDataByID(72035);
    }

    void Start()
    {
        // This registration is the only link between the dispatcher and this component; without it
        // none of the cases below run.
        MessageDispatcher.Instance.RegisterHandler<ReponseServerInfoMsg>(ReceiveServerInfoMsg);
    }

	/// <summary>
	/// Dispatches on msg.msg; a string that matches no case is ignored. Cases that use
	/// Player.Instance without a null check require a player to exist when their message arrives.
	/// Two cases return early with an error log when their manager singleton is missing.
	/// </summary>
	public void ReceiveServerInfoMsg(ReponseServerInfoMsg msg)
	{
        switch (msg.msg)
        {
            // Another device logged in: the chat list is cleared when chat exists, player data is
            // saved before the player prefab is deleted, and only then does logic switch to login
            // mode.
            case "otherdevicelogin":
                if (ChatNetwork.Instance)
                    ChatNetwork.Instance.DeleteTalkList();
                PlayerDataManage.Instance.SavePlayerData();
                PlayerManager.instance.DeletePlayerPrefab();
                LogicManage.Instance.ChangeLogic(LOGICMODE.Login);

                break;
            case "paysuccess":
                // OnPaySuccess runs first, so the buy-gold and first-thirty panels, when shown,
                // refresh after currency and VIP values are updated.
                OnPaySuccess(msg.data);
                if (MoneyBuyGoldPanel.Instance && MoneyBuyGoldPanel.Instance.IsShow())
                    MoneyBuyGoldPanel.Instance.ReponsePayInfo(msg.data);
                if (BeginThirtyPanel.instance && BeginThirtyPanel.instance.IsShow())
                    BeginThirtyPanel.instance.ReponsePayInfo(msg.data);
                break;
            case "updatecardsuit":
                if (Player.Instance != null)
                {
                    Player.Instance.ReponseCardSuit(msg.data);
                }
                break;
            case "onPassDay":
                if (Player.Instance != null)
                {
                    Player.Instance.OnPassDay();
                }
                break;
            case "resetFirstPay":
                if (Player.Instance != null)
                {
                    Player.Instance.ResetFirstPay();
                }
                break;
            // The new-mail flag is stored on the player whether or not the main menu exists; the
            // menu marker is set only when the menu is present.
            case "neweamil":
                if (null != Player.Instance)
                {
                    Player.Instance.PLAYERSAVEINFO.haveNewEmail = true;
                }
                if (MainMenuPanel.Instance)
                {
                    MainMenuPanel.Instance.SetNewEmailFlagShow();
                }
                break;
            case "jjclog":
                UnityEngine.Debug.Log(msg.data);
                break;
            case "haveoccupycity":
                if (null != Player.Instance)
                {
                    Player.Instance.PLAYERSAVEINFO.haveNewOccupycity = true;
                }
                if (MainMenuPanel.Instance)
                {
                    MainMenuPanel.Instance.SetNewActiveFlagShow();
                }
                break;
            // The robbery info on the siege panel is refreshed only when the main menu also
            // exists.
            case "haveNewRobberyInfo":
                if (null != Player.Instance)
                {
                    Player.Instance.PLAYERSAVEINFO.haveNewRobberyInfo = true;
                }
                if (MainMenuPanel.Instance)
                {
                    MainMenuPanel.Instance.SetNewActiveFlagShow();
                    if (SiegePanel.Instance)
                        SiegePanel.Instance.ShowSiegeRobberyInfo();
                }
                break;
            // data is parsed into TempCitySiegeInfo; nothing happens when it carries no city.
            case "citysiegefinish": //占领地图完成
                string str = msg.data;
                TempCitySiegeInfo tmpCitySiege = new TempCitySiegeInfo();
                tmpCitySiege = JsonReader.Deserialize<TempCitySiegeInfo>(str);
                if (tmpCitySiege.city != null)
                {
                    // Example: citytype 2 shows cityName[2] followed by text 80186; citytype 7
                    // shows the whole msg.data text followed by the same text.
                    int cityType = tmpCitySiege.city.citytype;
                    if (NoticePanel.Instance)
                    {
                        if (cityType >= 0 && cityType < 4)
                        {
                            NoticePanel.Instance.ShowNotice(cityName[cityType] + DataTableManager.Instance.GetTxtDataByID(80186), 0);
                        }
                        else
                        {
                            NoticePanel.Instance.ShowNotice(msg.data + DataTableManager.Instance.GetTxtDataByID(80186), 0);
                        }
                    }

                    // The siege panel is told about the finished city only while the main menu's
                    // current panel type is SIEGE.
                    if (SiegePanel.Instance && tmpCitySiege.city != null && MainMenuPanel.Instance.panelType == PANELTYPE.SIEGE)
                        SiegePanel.Instance.FinishOneCity(tmpCitySiege.city);
                }
                break;
            // The item is deserialized and added only when a player exists.
            case "additem":
                if (Player.Instance != null)
                {
                    ItemSaveInfo item = JsonFx.Json.JsonReader.Deserialize<ItemSaveInfo>(msg.data);
                    Player.Instance.AddItem(item);
                }
                break;
            case "announcement":
                if (AnnouncementPanel.Instance != null)
                {
                    SingleAnnouncement announcement = JsonFx.Json.JsonReader.Deserialize<SingleAnnouncement>(msg.data);
                    Player.Instance.PPTL.AddAnnouncementDataToList(announcement);
                }
                break;
            case "servertime":
                if (ServersTimeManage.Instance)
                {
                    RequestServerTime requestServerTime = JsonFx.Json.JsonReader.Deserialize<RequestServerTime>(msg.data);
                    // Passes both the server time and the server opening day count on to
                    // ServersTimeManage.
                    ServersTimeManage.Instance.UpdateServersTime(requestServerTime.time, requestServerTime.openServerDay);
                }
                break;
            // The request is appended to FriendRequestList. If the friend info panel is shown, it
            // is redrawn at once and a ReadFriendNoticeMsg is sent through NetworkManager;
            // otherwise HaveFriendNotice is set and the main menu button state is updated.
            case "request_friend":
                FriendRequestSaveInfo requestInfo = new FriendRequestSaveInfo();
                requestInfo = JsonFx.Json.JsonReader.Deserialize<FriendRequestSaveInfo>(msg.data);
                if (requestInfo != null && Player.Instance != null)
                {
                    Player.Instance.FriendRequestList.Add(requestInfo);
                    if (FriendInfoPanel.instance != null && FriendInfoPanel.instance.IsShow())
                    {
                        FriendInfoPanel.instance.UpdateInfo();
                        ReadFriendNoticeMsg readFriendNoticeMsg = new ReadFriendNoticeMsg();
                        NetworkManager.Instance.readFriendNotice.SendMessage(readFriendNoticeMsg);
                    }
                    else
                    {
                        Player.Instance.HaveFriendNotice = true;
                        if (MainMenuPanel.Instance != null)
                        {
                            MainMenuPanel.Instance.UpdateButtonState();
                        }
                    }
                }
                break;
            case "respond_friend":
                FriendSaveInfo respondFriend = new FriendSaveInfo();
                respondFriend = JsonFx.Json.JsonReader.Deserialize<FriendSaveInfo>(msg.data);
                if (respondFriend != null && Player.Instance != null)
                {
                    Player.Instance.FriendList.Add(respondFriend);
                    if (FriendPanel.instance != null)
                    {
                        FriendPanel.instance.UpdateFriendList();
                    }
                }
                break;
            case "delete_friend":
                // data is a JSON string holding the removed friend's mongoID; only the first
                // matching entry is removed, and the loop stops there.
                string mongoID = JsonFx.Json.JsonReader.Deserialize<string>(msg.data);
                for (int i = 0; i < Player.Instance.FriendList.Count; i++)
                {
                    if (Player.Instance.FriendList[i].mongoID.Equals(mongoID))
                    {
                        Player.Instance.FriendList.Remove(Player.Instance.FriendList[i]);
                        break;
                    }
                }
                if (FriendPanel.instance != null)
                {
                    // If the removed friend is the one selected in the panel, the selection is
                    // cleared and the talk view hidden before the list is rebuilt, so the panel
                    // holds no selection for a friend no longer listed.
                    if (FriendPanel.instance.selectFriendPrefab != null && 
                        FriendPanel.instance.selectFriendPrefab.RoleID.Equals(mongoID))
                    {
                        FriendPanel.instance.selectFriendPrefab.UnSelectMe();
                        FriendPanel.instance.selectFriendPrefab = null;
                        FriendPanel.instance.HideFriendTalk();
                    }
                    FriendPanel.instance.UpdateFriendList();
                }
                break;
            case "send_friend_talk":
                FriendTalkInfo friendTalk = new FriendTalkInfo();
                friendTalk = JsonFx.Json.JsonReader.Deserialize<FriendTalkInfo>(msg.data);
                if (friendTalk != null && FriendManager.instance != null)
                {
                    // The talk is filed by the sender's userID and roleID.
                    FriendManager.instance.AddFriendTalk(friendTalk.userID, friendTalk.roleID, friendTalk);
                }
                break;
            // Same flow as request_friend, but the notice is stored through AddFriendNotice
            // instead of the request list.
            case "friend_notice":
                FriendNoticeInfo friendNotice = new FriendNoticeInfo();
                friendNotice = JsonFx.Json.JsonReader.Deserialize<FriendNoticeInfo>(msg.data);
                if (friendNotice != null && Player.Instance != null)
                {
                    Player.Instance.AddFriendNotice(friendNotice);
                    if (FriendInfoPanel.instance != null && FriendInfoPanel.instance.IsShow())
                    {
                        FriendInfoPanel.instance.UpdateInfo();
                        ReadFriendNoticeMsg readFriendNoticeMsg = new ReadFriendNoticeMsg();
                        NetworkManager.Instance.readFriendNotice.SendMessage(readFriendNoticeMsg);
                    }
                    else
                    {
                        Player.Instance.HaveFriendNotice = true;
                        if (MainMenuPanel.Instance != null)
                        {
                            MainMenuPanel.Instance.UpdateButtonState();
                        }
                    }
                }
                break;
            case "present_gift":
                FriendSaveInfo resultFriend = new FriendSaveInfo();
                resultFriend = JsonFx.Json.JsonReader.Deserialize<FriendSaveInfo>(msg.data);
                if (resultFriend != null && Player.Instance != null)
                {
                    for (int i = 0; i < Player.Instance.FriendList.Count; i++)
                    {
                        // The updated record replaces the entry with the same mongoID; when no
                        // entry matches, the record is not added.
                        if (Player.Instance.FriendList[i].mongoID == resultFriend.mongoID)
                        {
                            Player.Instance.FriendList[i] = resultFriend;
                            break;
                        }
                    }
                    if (FriendPanel.instance != null && FriendPanel.instance.IsShow())
                    {
                        FriendPanel.instance.UpdateFriendList();
                    }
                }
                break;
            case "send_beginningaward_info":
                BeginningDaysInfo info = new BeginningDaysInfo();
                info = JsonFx.Json.JsonReader.Deserialize<BeginningDaysInfo>(msg.data);
                if (info != null)
                {
                    Player.Instance.SetBeginningDaysInfo(info);
                    if (BeginningAwardPanel.instance != null)
                    {
                        // day counts from 1 while flags are indexed from 0: day 3 updates flag 2,
                        // and day 0 skips the flag update.
                        if (info.day > 0)
                        {
                            BeginningAwardPanel.instance.UpdateFlag(info.day - 1);
                        }
                        // The award group is redrawn when the reported day is the one selected in
                        // the panel, or when day is 0.
                        if (BeginningAwardPanel.instance.SelectDay == info.day || 
                            info.day == 0)
                        {
                            BeginningAwardPanel.instance.UpdateAwardGruop(false);
                        }
                    }
                    if (MainMenuPanel.Instance != null)
                    {
                        MainMenuPanel.Instance.UpdateButtonState();
                    }
                }
                break;

            //收到掠夺通告
            case "plunder_notice":
                PlunderNoticeInfo plunderNotice = new PlunderNoticeInfo();
                plunderNotice = JsonFx.Json.JsonReader.Deserialize<PlunderNoticeInfo>(msg.data);
                if (plunderNotice != null)
                {
                    // Each notice is appended to plunderNoticeList, the grab-grain revenge flag is
                    // lit when that panel exists, and the revenge panel gets one more record when
                    // it exists.
                    Player.Instance.PLAYERSAVEINFO.plunderNoticeList.Add(plunderNotice);
                    if(GrabGrainPanel.Instance)
                        GrabGrainPanel.Instance.RevengeFlag.SetActive(true);
                    if (GrabGrainRevengePanel.Instance)
                    {
                        GrabGrainRevengePanel.Instance.AddOneRecord();
                    }
                    // When the revenge panel is missing or hidden, grabNewRecord is set and
                    // markers are lit on the main menu, activity and grab-grain panels so the new
                    // record is flagged outside that panel.
                    if (GrabGrainRevengePanel.Instance == null || !GrabGrainRevengePanel.Instance.IsShow())
                    {
                        //否则主界面显示血色小红点并显示所有新闻
                        Player.Instance.PPTL.grabNewRecord = true;
                        if (MainMenuPanel.Instance)
                        {
                            MainMenuPanel.Instance.SetNewActiveFlagShow();
                        }
                        if (ActivityPanel.Instance && ActivityPanel.Instance.IsShow())
                        {
                            ActivityPanel.Instance.SetGrabBrainFlagState(true);
                        }
                        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
                        {
                            GrabGrainPanel.Instance.RevengeFlag.SetActive(true);
                        }

                    }
                }
                break;
            case "role_armyinfo":
                ArmyInfo armyinfo = new ArmyInfo();
                armyinfo = JsonFx.Json.JsonReader.Deserialize<ArmyInfo>(msg.data);
                if (armyinfo != null)
                {
                    Player.Instance.PLAYERSAVEINFO.armyinfo = armyinfo;
                    Player.Instance.PPTL.applist = armyinfo.applist;
                    // armyId "0" marks no army in these checks: a nonzero id while the join-team
                    // panel is open switches to the army main panel.
                    if (armyinfo.armyId != "0" && MainMenuPanel.Instance &&
                        MainMenuPanel.Instance.panelType == PANELTYPE.JoinTeamPanel)
                    {
                        MainMenuPanel.Instance.ShowArmyMainPanel();
                    }
                    // Relies on enum order: every panel type from TeamMain to TeamMainEquipment
                    // counts as a team panel, and with armyId "0" the menu updates its buttons and
                    // returns to the main view.
                    if (armyinfo.armyId == "0" && MainMenuPanel.Instance && (int)MainMenuPanel.Instance.panelType >= (int)PANELTYPE.TeamMain &&
                        (int)MainMenuPanel.Instance.panelType <= (int)PANELTYPE.TeamMainEquipment)
                    {
                        MainMenuPanel.Instance.UpdateButtonState();
                        MainMenuPanel.Instance.ShowMain();
                    }
                }
                break;
            case "turntable_log":
                if (Player.Instance != null && Player.Instance.PPTL != null)
                {
                    TurnTableLog turnTableLog = new TurnTableLog();
                    turnTableLog = JsonFx.Json.JsonReader.Deserialize<TurnTableLog>(msg.data);
                    Player.Instance.PPTL.turnTableLogList.Add(turnTableLog);

                    // Keeps at most 100 entries by dropping the oldest from the front; the while
                    // covers any excess, not just one extra entry.
                    while (Player.Instance.PPTL.turnTableLogList.Count > 100)
                    {
                        Player.Instance.PPTL.turnTableLogList.RemoveAt(0);
                    }
                }
                break;
            case "addnoticeinfo":
                NoticInfo noticInfo = new NoticInfo();
                noticInfo = JsonFx.Json.JsonReader.Deserialize<NoticInfo>(msg.data);

                // Notices are stored only while isOpenNoticePanel is true; otherwise the parsed
                // notice is discarded.
                if (Player.Instance.PPTL.isOpenNoticePanel)
                {
                    // The list is kept newest first. Reversing lets Add append the new notice and
                    // RemoveAt(0) drop the oldest, then a second Reverse restores the order:
                    // [n1..n100] becomes [n100..n1,new], loses n100, and ends as [new,n1..n99].
                    Player.Instance.PPTL.SOMPNoticeInfo.Reverse();
                    Player.Instance.PPTL.SOMPNoticeInfo.Add(noticInfo);//加入最上面

                    //保留100条数据
                    if (Player.Instance.PPTL.SOMPNoticeInfo.Count > 100)
                    {
                        Player.Instance.PPTL.SOMPNoticeInfo.RemoveAt(0);
                    }
                    Player.Instance.PPTL.SOMPNoticeInfo.Reverse();
                }
                break;
            case "delete_titleInfo":
                DeleteTitleInfo Info = new DeleteTitleInfo();
                Info = JsonFx.Json.JsonReader.Deserialize<DeleteTitleInfo>(msg.data);
                // deleteDataBehavior is indexed with the same i as deleteid, so it must have at
                // least as many entries.
                for (int i = 0; i < Info.deleteid.Count; i++)
                {
                    // List<int>.Find returns 0 when nothing matches, so each result is compared
                    // with the id to learn whether the title is in that list.
                    int ownedTitle = Player.Instance.PLAYERSAVEINFO.titlelist.Find((s) => { return s == Info.deleteid[i]; });
                    int equippedTitle = Player.Instance.PLAYERSAVEINFO.titleEquipList.Find((s) => { return s == Info.deleteid[i]; });
                    if (ownedTitle == Info.deleteid[i])
                    {
                        Player.Instance.PLAYERSAVEINFO.titlelist.Remove(Info.deleteid[i]);
                    }
                    if (equippedTitle == Info.deleteid[i])
                    {
                        // Title attributes are cleared before the equipped title is removed and
                        // rebuilt after, so the bonuses come from the reduced equip list.
                        Player.Instance.ClearTitleAttr();
                        Player.Instance.PLAYERSAVEINFO.titleEquipList.Remove(Info.deleteid[i]);
                        Player.Instance.RefreshTitleAttr();
                    }

                    List<PlayerDateBehavior> dateBehaviors = new List<PlayerDateBehavior>();
                    // dateBehaviors refers to the same list as datebehaviorList, replacing the new
                    // list at once; the backward loop keeps removals from shifting entries not yet
                    // visited.
                    dateBehaviors = Player.Instance.PLAYERSAVEINFO.datebehaviorList;
                    for (int k = dateBehaviors.Count - 1; k >= 0; k--)
                    {
                        if (dateBehaviors[k].behaviorName == Info.deleteDataBehavior[i])
                        {
                            Player.Instance.PLAYERSAVEINFO.datebehaviorList.Remove(dateBehaviors[k]);
                        }
                    }
                }
                // The battle score from the message replaces the local value after all removals,
                // then the equip and title panels refresh.
                Player.Instance.BATTLESCROE = Info.battlepoint;
                if (NewEquipPanel.instance && NewEquipPanel.instance.IsShow())
                    NewEquipPanel.instance.RefreshInfo();
                if (TitlePanel.Instance)
                    TitlePanel.Instance.UpdateTitleInfoListCell();
                break;
            case "delete_databehavior":
                DeleteDateBehaviorNameInfo Info1 = new DeleteDateBehaviorNameInfo();
                Info1 = JsonFx.Json.JsonReader.Deserialize<DeleteDateBehaviorNameInfo>(msg.data);
                List<PlayerDateBehavior> datebehavior = new List<PlayerDateBehavior>();
                datebehavior = Player.Instance.PLAYERSAVEINFO.datebehaviorList;
                List<PlayerDateBehavior> deleteName = new List<PlayerDateBehavior>();
                // Matches are collected first and removed after this loop, so the list is not
                // changed while j walks it.
                for (int j = 0; j < datebehavior.Count; j++)
                {
                    for (int h = 0; h < Info1.names.Count; h++)
                    {
                        if (datebehavior[j].behaviorName == Info1.names[h])
                        {
                            deleteName.Add(datebehavior[j]);
                        }
                    }
                }
                for (int m = 0; m < deleteName.Count; m++)
                {
                    datebehavior.Remove(deleteName[m]);
                }
                break;
            case "clear_Holidayinfo":
                // Holiday info is reset to an empty list, then for each listed excel id the whole
                // held count, read from GetItemNumByExcelID, is subtracted.
                Player.Instance.PLAYERSAVEINFO.holidayinfo = new List<PlayerHolidayInfo>();
                DeleteHolidayItem holidayInfo = new DeleteHolidayItem();
                holidayInfo = JsonFx.Json.JsonReader.Deserialize<DeleteHolidayItem>(msg.data);
                foreach (var i in holidayInfo.deleteids)
                {
                    int haveCount = Player.Instance.GetItemNumByExcelID(i);
                    Player.Instance.MinusItemNum(i, haveCount);
                }
                break;
            case "update_DataBehavior":
                PlayerDateBehavior dateBehavior = new PlayerDateBehavior();
                dateBehavior = JsonFx.Json.JsonReader.Deserialize<PlayerDateBehavior>(msg.data);
                List<PlayerDateBehavior> allDateBehavior = new List<PlayerDateBehavior>();
                allDateBehavior = Player.Instance.PLAYERSAVEINFO.datebehaviorList;
                bool change = false;
                // Every entry with the same behaviorName is replaced; the behavior is appended
                // only when none matched.
                for (int j = 0; j < allDateBehavior.Count; j++)
                {
                    if (allDateBehavior[j].behaviorName == dateBehavior.behaviorName)
                    {
                        Player.Instance.PLAYERSAVEINFO.datebehaviorList[j] = dateBehavior;
                        change = true;
                    }
                }
                if (!change)
                {
                    Player.Instance.PLAYERSAVEINFO.datebehaviorList.Add(dateBehavior);
                }
                if (NewEquipPanel.instance && NewEquipPanel.instance.IsShow())
                    NewEquipPanel.instance.RefreshInfo();
                if (TitlePanel.Instance)
                    TitlePanel.Instance.UpdateTitleInfoListCell();
                break;
            case "addredpacketnotice":
                Addredpacketnotice addredpacketnotice = new Addredpacketnotice();
                addredpacketnotice = JsonFx.Json.JsonReader.Deserialize<Addredpacketnotice>(msg.data);
                Player.Instance.PPTL.addredpacketnotice.Add(addredpacketnotice);
                // Red packet notices are capped at 100; each addition over the cap drops the entry
                // at index 0.
                if (Player.Instance.PPTL.addredpacketnotice.Count > 100)
                {
                    Player.Instance.PPTL.addredpacketnotice.RemoveAt(0);
                }
                break;
            case "replay_jjcranking_list":
                if(CrossRankManage.instance == null)
                {
                    UnityEngine.Debug.LogError("CrossRankManage Missing!");
                    // Returning leaves the method, so nothing from this message is stored when the
                    // manager is missing.
                    return;
                }
                RequestGetRankShowInfoReply getJjcRankInfo = new RequestGetRankShowInfoReply();
                getJjcRankInfo = JsonFx.Json.JsonReader.Deserialize<RequestGetRankShowInfoReply>(msg.data);
                Player.Instance.PPTL.CrossRankList = getJjcRankInfo.rankings;
                // flag 1 and the receive time stamp mark that a cross-server ranking reply has
                // arrived.
                Player.Instance.PPTL.flag = 1;
                Player.Instance.PPTL.receiveMsgTime = Time.time;
                Player.Instance.PLAYERSAVEINFO.last_multiserver_jjc_recoverTime = getJjcRankInfo.multiserver_jjc_lastTime;

                if (CrossRankPanel.Instance != null && Player.Instance.PPTL.CrossRankList != null)
                {
                    CrossRankPanel.Instance.UpdateCrossJcRankingList(Player.Instance.PPTL.CrossRankList);
                }
                break;
            case "replay_jjcrankInfo_list":
                RequestGetRankShowInfoReply getrankingsinfo = new RequestGetRankShowInfoReply();
                getrankingsinfo = JsonFx.Json.JsonReader.Deserialize<RequestGetRankShowInfoReply>(msg.data);
                // Unlike the case above, this list is stored without a manager check; the panel is
                // updated only when it exists and the list is not null.
                Player.Instance.PPTL.CRankList = getrankingsinfo.rankings;
                if (RankAndAwardPanel.Instance != null && Player.Instance.PPTL.CRankList != null)
                {
                    RankAndAwardPanel.Instance.UpdateCrossRankPanelInfo(Player.Instance.PPTL.CRankList);
                }
                break;
            case "replay_get_MulVieReawardRoleInfo":
                if(VieWeaponManage.instance == null)
                {
                    UnityEngine.Debug.LogError("VieWeaponManage Missing!");
                    // Returns before storing anything, as the ranking case does.
                    return;
                }
                Messages.ReplayGetMulVieReawardRoleInfo ReplayGetMulVieReawardRoleInfo = new Messages.ReplayGetMulVieReawardRoleInfo(); ;
                ReplayGetMulVieReawardRoleInfo = JsonFx.Json.JsonReader.Deserialize<ReplayGetMulVieReawardRoleInfo>(msg.data);
                Player.Instance.PPTL.vieWeaponInfo = ReplayGetMulVieReawardRoleInfo.mulVR_RoleData;
                // vieWeaponflag and receiveVieMsgTime mark that the reply has arrived.
                Player.Instance.PPTL.vieWeaponflag = 1;
                Player.Instance.PPTL.receiveVieMsgTime = Time.time;
                if (VieWeaponPanel.Instance != null && Player.Instance.PPTL.vieWeaponInfo!=null)
                {
                    VieWeaponPanel.Instance.UpdateVieWeaponInfoList(Player.Instance.PPTL.vieWeaponInfo);
                }
                break;
        }
	}

    /// <summary>
    /// 更新
    /// </summary>
    private void UpdateFirstPayList(int id)
    {
        // A flag is added only for ids listed in firstpayawardids and not yet flagged, so a
        // repeated payment with the same table id records one flag.
        if (GameConfigManager.gameConfig.firstpayawardids.Contains(id) && !Player.Instance.ContainsFirstPayFlag(id))
        {
            Player.Instance.AddFirstPayFlag(id);
        }
    }

    private void OnPaySuccess(string value)
    {
        // tableid selects the PayData row whose product identifier is used for consumption and
        // payment reporting.
        PaySuccessMsg paySuccessMsg = JsonFx.Json.JsonReader.Deserialize<PaySuccessMsg>(value);
        PayData payData = DataTableManager.Instance.GetPayDataByID(paySuccessMsg.tableid);

        //支付平台消耗
        if (payData != null)
        {
            // The product is consumed whenever pay data is found, before the num check, so this
            // also happens on the error result.
            GoogleIAB.consumeProduct(payData.productIdentifier);
        }
        //消耗出错，返回
        if (paySuccessMsg.num == -1)
        {
            // num -1 marks an error; returning here also skips the first-pay update, the currency
            // changes and the TopPanel and VIP panel refresh at the end.
            return;
        }

        UpdateFirstPayList(paySuccessMsg.tableid);

        // Only order types 1, 4 and 5 apply currency, awards and VIP; other types go straight to
        // the panel refresh.
        if (paySuccessMsg.ordertype == 1 || paySuccessMsg.ordertype == 4 || paySuccessMsg.ordertype == 5)
        //1, null, 优惠大礼包, 月度奖励
        {

            //有赢得数量，显示奖励窗口，有道具显示道具窗口，最后升级VIP

            int goldnum = paySuccessMsg.num - Player.Instance.GOLD;
            // num is the new gold total, so the gain is the difference from the old total taken
            // above: gold 100 and num 160 give goldnum 60. SetGold must stay after that
            // subtraction.
            Player.Instance.SetGold(paySuccessMsg.num);

            // silvernum is likewise taken from the old total, before SetSilver runs.
            int silvernum = paySuccessMsg.silvernum - Player.Instance.SILVER;

            //支付统计请求
            GPSkuInfo skuInfo = new GPSkuInfo();
            // A payment event is reported only when the product id has an entry in
            // lannevikGoogleSkus; the sku title, price and currency are passed with quantity 1.
            if (payData != null && Player.Instance.PPTL.lannevikGoogleSkus.TryGetValue(payData.productIdentifier, out skuInfo))
            {
                PartytrackManager.Payment(skuInfo.title, skuInfo.price, skuInfo.priceCurrency, 1);
            }

            Player.Instance.SetSilver(paySuccessMsg.silvernum);
            // Only positive gains are added to the award panel; a total at or below the old value
            // adds no item.
            if (goldnum > 0)
            {
                GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold, goldnum, false, false, false, false, false);
            }
            if (silvernum > 0)
            {
                GetAwardPanel.Instance.SetItemToPanel(CommonItemID.silvernote, silvernum, false, false, false, false, false);
            }
            // -1 leaves the first-pay gift and red packet point unchanged, while givejssgmoney is
            // stored only when above 0.
            if (paySuccessMsg.fristpaygift != -1)
            {
                Player.Instance.PLAYERSAVEINFO.firstpaygift = paySuccessMsg.fristpaygift;
            }
            if (paySuccessMsg.givejssgmoney > 0)
            {
                Player.Instance.PLAYERSAVEINFO.giveJssgMoney = paySuccessMsg.givejssgmoney;
            }
            if (paySuccessMsg.redPacketPoint != -1)
            {
                Player.Instance.PPTL.packetPoint = paySuccessMsg.redPacketPoint;
            }
            // The award panel is shown after its items are set, with the title item hidden.
            GetAwardPanel.Instance.ShowAwardPanel();
            GetAwardPanel.Instance.titleItem.SetActive(false);
            // The old VIP level is read before SetVIPLevel, so the notice appears only on a rise,
            // such as 3 to 4.
            int oldvip = Player.Instance.VipLevel;
            if (oldvip < paySuccessMsg.viplevel)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80187), 0);
            }
            Player.Instance.SetVIPLevel(paySuccessMsg.viplevel);
            Player.Instance.SetVipExp(paySuccessMsg.vipexp);//发送获得vip经验道具
            //通行证信息
            if (paySuccessMsg.monthCard != null)
            {
                Player.Instance.PLAYERSAVEINFO.monthcardlist = paySuccessMsg.monthCard;
            }

            // Each gold award request is sent only while its event has started.
            if (Player.Instance.IsBuyGoldSingleAwardStart())
            {
                Player.Instance.RequestBuyGoldSingleAwardMsg();
            }
            if (Player.Instance.IsBuyGoldAccumulateAwardStart())
            {
                Player.Instance.RequestBuyGoldAccumulateAwardMsg();
            }
        }

        // Runs for every order type that passed the num check.
        TopPanel.Instance.UpdateButtonState();
        if (VIPPanel.instance != null)
        {
            VIPPanel.instance.UpdatePlayerInfo();
            VIPPanel.instance.UpdateVipInfo();
        }
    }
}
