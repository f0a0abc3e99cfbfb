/*
 * Drives the one-versus-thousand panel: four stage cells in a scroll view, the player's current
 * and best win counts, a server-wide best, a buff list and a refresh button whose price comes from
 * VIP purchase costs. Awake stores the singleton and hides the panel, and Start fills the static
 * labels and points five network reply callbacks at this class. Show requests the buff list and
 * server best when they are not cached, then UpdatePanelToLastCity picks the first visible stage
 * from lkkitousenProcess and UpdataPanelInfo redraws everything. curFirstIndex, oldCityNum and
 * refreshPlay carry state between redraws so the arrival effect plays once per newly reached
 * stage.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using Messages;

public class OneVSThousandPanel : PanelCommon {
    /// <summary>
    /// Set in Awake, so the most recently awoken panel wins.
    /// </summary>
    private static OneVSThousandPanel instance;
    public static OneVSThousandPanel Instance {
        get { return instance; }
    }

    public GameObject cellPrefab;
    public UIScrollView infoView;

    public UILabel maxWin;
    public UILabel curWin;
    public UILabel refreshCost;
    public GameObject refreshFree;
    public UILabel curlkkitousenPoint;
    public GameObject refreshBN;
    public UISprite refreshFlag;
    public UIScrollBar infoBar;
    public GameObject oneChallenge;

    public UISprite lkkBossFlag;

    /// <summary>
    /// Fixed pool of labels; buffs beyond its length are not displayed.
    /// </summary>
    public UILabel[] buffLabel;
    public GameObject buffListpanel;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;

    /// <summary>
    /// Read by OnBeginMsgReply to initialise the scene and set LogicManage.SceneNum.
    /// </summary>
    public int curSceneID;
    /// <summary>
    /// Holds at most four cells, created lazily by the first UpdateCityInfo pass and reused after
    /// that.
    /// </summary>
    private List<OneVSThousandPrefab> cellList = new List<OneVSThousandPrefab>();
    /// <summary>
    /// One-based stage number shown in the first of the four slots.
    /// </summary>
    private int curFirstIndex;
    /// <summary>
    /// Y offset picked by (stage - 1) % 4, so a stage keeps the same height whichever slot shows
    /// it; stage 5 gives index 0, i.e. -88.
    /// </summary>
    private int[] positionY = new int[] { -88, 21, -121, 44 };
    /// <summary>
    /// Highest stage whose arrival effect has been handled; an effect plays only when the current
    /// stage exceeds it.
    /// </summary>
    private int oldCityNum;
    private List<GameObject> cityEffect = new List<GameObject>();
    private List<GameObject> l2CityEffect = new List<GameObject>();

    /// <summary>
    /// Forces the effect check to pass on every slot in the next UpdateCityInfo call; cleared at
    /// the end of that call.
    /// </summary>
    private bool refreshPlay;

    public UILabel servermaxWin;
    /// <summary>
    /// Zero means "not fetched yet", so Show requests it again; a real server best of zero is
    /// re-requested on every Show.
    /// </summary>
    [HideInInspector]
    public int serverMaxwinNum = 0;

    void Awake() {
        instance = this;
        // The panel starts hidden and is opened later through Show.
        this.Hide();
        refreshFlag.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start() {
        // Static captions come from the text table by ID; labels five to eight get a trailing
        // colon.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80722);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80425);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80478);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80723) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80724) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80725) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80624) + ":";

        // Plain assignment replaces whatever handler these network objects held before, so replies
        // route to this instance only after Start has run.
        NetworkManager.Instance.startOneVSThousand.OnTRCallBack = OnBeginMsgReply;
        NetworkManager.Instance.refreshOneVSThousand.OnTRCallBack = OnRefreshMsgReply;
        NetworkManager.Instance.quickpassOneVSThousand.OnTRCallBack = OnQuickPassMsgReply;
        NetworkManager.Instance.getLkkBuff.OnTRCallBack = RequestLkkBuffListReply;
        NetworkManager.Instance.getLkkMaxpass.OnTRCallBack = RequestServerMaxwinReply;
    }

    public override void Show() {
        if (MainMenuPanel.Instance != null) {
            MainMenuPanel.Instance.panelType = PANELTYPE.OneVSThousandPanel;
        }

        base.Show();

        // Kept hidden until UpdateLkkBuffList decides there is something to show; a cached list in
        // PPTL skips the network request.
        buffListpanel.SetActive(false);
        if (Player.Instance.PPTL.lkkBuffList == null || Player.Instance.PPTL.lkkBuffList.Count <= 0) {
            RequestLkkBuffList();
        } else {
            UpdateLkkBuffList();
        }

        oneChallenge.SetActive(false);

        // A cached server best is shown straight away; otherwise the label stays hidden until
        // RequestServerMaxwinReply fills it.
        if (serverMaxwinNum == 0) {
            servermaxWin.gameObject.SetActive(false);
            RequestServerMaxwin();
        } else {
            if (servermaxWin) {
                servermaxWin.gameObject.SetActive(true);
                servermaxWin.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80996), serverMaxwinNum);
            }
        }

        // Every Show ends by recentering the stage window and redrawing all counters.
        UpdatePanelToLastCity();
    }

    private void RequestServerMaxwin() {
        GetLkkServerMaxpassMsg requestMsg = new GetLkkServerMaxpassMsg();
        NetworkManager.Instance.getLkkMaxpass.SendMessage(requestMsg);
    }

    /// <summary>
    /// Only an "ok" reply caches the value; on failure the label is hidden and serverMaxwinNum
    /// stays zero, so the next Show asks again.
    /// </summary>
    private void RequestServerMaxwinReply(GetLkkServerMaxpassMsgReply reply) {
        if (reply.result == "ok") {
            serverMaxwinNum = reply.maxpass;
            if (servermaxWin) {
                servermaxWin.gameObject.SetActive(true);
                servermaxWin.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80996), serverMaxwinNum);
            }
        } else {
            servermaxWin.gameObject.SetActive(false);
        }
    }

    private void RequestLkkBuffList() {
        GetLkkBuffListMsg requestMsg = new GetLkkBuffListMsg();
        NetworkManager.Instance.getLkkBuff.SendMessage(requestMsg);
    }

    /// <summary>
    /// On success the list is stored through PPTL.ShowInitOVTP before redrawing, because
    /// UpdateLkkBuffList reads it back from PPTL; any other result string is shown raw as a notice.
    /// </summary>
    private void RequestLkkBuffListReply(GetLkkBuffListMsgReply reply) {
        if (reply.result == "ok") {
            Player.Instance.PPTL.ShowInitOVTP(reply.buffList);
            UpdateLkkBuffList();
        } else {
            if (NoticePanel.Instance) {
                NoticePanel.Instance.ShowNotice(reply.result.ToString());
            }
        }
    }

    /// <summary>
    /// Shows up to buffLabel.Length buffs. Names come from the tooltip table's prefix text; values
    /// get an NGUI colour tag, red for negative and green otherwise, and are either flat numbers or
    /// hundredths shown as percent. Example: a flat buff of 150 reads "+150", a percent buff of
    /// -250 reads "-2.5%".
    /// </summary>
    public void UpdateLkkBuffList() {
        if (Player.Instance.PPTL.lkkBuffList != null && Player.Instance.PPTL.lkkBuffList.Count > 0) {
            buffListpanel.SetActive(true);
            int num = 0;
            if (Player.Instance.PPTL.lkkBuffList.Count <= buffLabel.Length) {
                num = Player.Instance.PPTL.lkkBuffList.Count;
            } else {
                num = buffLabel.Length;
            }
            for (int i = 0; i < num; i++) {
                AttrData attr = Player.Instance.PPTL.lkkBuffList[i];
                // Hidden first, so a buff whose type has no tooltip data leaves its label hidden.
                buffLabel[i].gameObject.SetActive(false);
                EffectTootipsData TootipsEffectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)attr.type);
                if (TootipsEffectData != null) {
                    bool addEffect;
                    EffectTootipsData TootipsData = DataTableManager.Instance.GetEffectTootipsDataByID((int)attr.type);
                    if (TootipsData != null) {
                        // addEffect false means the value is always shown as a percentage; true
                        // means flat unless the type is in the list below.
                        GetBuffInfo(attr.type, out addEffect);
                        if (addEffect) {
                            // These types get addEffect true from GetBuffInfo yet are still shown
                            // as percentages, divided by 100.
                            if (attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754 ||
                                attr.type == ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755) {
                                if (attr.value < 0) {
                                    buffLabel[i].text = "[DC4E4E]" + DataTableManager.Instance.GetTxtDataByID(TootipsData.prefixid) + "  -" + (-attr.value / 100f).ToString();
                                    buffLabel[i].text += "%";
                                } else {
                                    buffLabel[i].text = "[4DDF58]" + DataTableManager.Instance.GetTxtDataByID(TootipsData.prefixid) + "  +" + (attr.value / 100f).ToString();
                                    buffLabel[i].text += "%";
                                }
                            } else {
                                if (attr.value < 0) {
                                    buffLabel[i].text = "[DC4E4E]" + DataTableManager.Instance.GetTxtDataByID(TootipsData.prefixid) + "  -" + (-attr.value).ToString();
                                } else {
                                    buffLabel[i].text = "[4DDF58]" + DataTableManager.Instance.GetTxtDataByID(TootipsData.prefixid) + "  +" + attr.value.ToString();
                                }
                            }
                        } else {
                            // Types such as EFFECTTYPE_HPMax_M_1 land here, so a value of 500
                            // reads "+5%".
                            if (attr.value < 0) {
                                buffLabel[i].text = "[DC4E4E]" + DataTableManager.Instance.GetTxtDataByID(TootipsData.prefixid) + "  -" + (-attr.value / 100f).ToString();
                                buffLabel[i].text += "%";
                            } else {
                                buffLabel[i].text = "[4DDF58]" + DataTableManager.Instance.GetTxtDataByID(TootipsData.prefixid) + "  +" + (attr.value / 100f).ToString();
                                buffLabel[i].text += "%";
                            }
                        }
                        buffLabel[i].gameObject.SetActive(true);
                    }
                }
            }
            // Hides labels left over from a longer earlier list.
            for (int i = num; i < buffLabel.Length; i++) {
                buffLabel[i].gameObject.SetActive(false);
            }
        } else {
            buffListpanel.SetActive(false);
        }
    }

    /// <summary>
    /// lkkitousenProcess % 100 is the stage count. Below 20 the next stage (+1) is the current one;
    /// at 20 or more the remainder itself is used. The window then ends on the current stage:
    /// progress 7 gives stage 8 and a first index of 5 (stages 5–8); progress 2 gives stage 3 and
    /// first index 1; progress 120 gives 20 and first index 17.
    /// </summary>
    public void UpdatePanelToLastCity() {
        int nowCityNum = 0;
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 20) {
            nowCityNum = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100;
        } else {
            nowCityNum = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1;
        }

        if (nowCityNum >= 4) {
            curFirstIndex = nowCityNum - 3;
        } else {
            curFirstIndex = 1;
        }

        UpdataPanelInfo();
    }

    /// <summary>
    /// Rebuilds the cells, the boss flag, the win counters, the refresh button and the point total
    /// from player save data.
    /// </summary>
    public void UpdataPanelInfo() {
        UpdateCityInfo();

        UpdataLkkBossFlag();

        maxWin.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80996), Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess);
        // Once the best reaches 100, the current count shows the remainder minus one; progress 105
        // then reads 4.
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess >= 100) {
            curWin.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80996), Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 - 1);
        } else {
            curWin.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80996), Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100);
        }
        // The refresh button appears from progress 20; a cost of 0 from the VIP cost table for the
        // current refresh count shows the "free" marker instead of a price.
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 20) {
            refreshBN.SetActive(true);
            int needAddGold = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.ovst, Player.Instance.PLAYERSAVEINFO.lkkitousenRefreshCount);
            if (needAddGold == 0) {
                refreshFree.SetActive(true);
                refreshCost.gameObject.SetActive(false);
				// The free-refresh guide starts only at progress 100 or more when that step is not
				// yet recorded. The current guide step is saved as LastPlayerGuide only if it does
				// not come after this one, and both steps are sent to the server. The guide then
				// points at refreshBN; SendRefreshMsg later restores the saved step.
				if(Player.Instance.PLAYERSAVEINFO.lkkitousenProcess >= 100 && !Player.Instance.SearchPlayerGuideInfo(GuideStep.Step_LKKFreeRefresh)) {
					if( (int)Player.Instance.NewPlayerGuide <= (int)GuideStep.Step_LKKFreeRefresh ) {
						Player.Instance.LastPlayerGuide = Player.Instance.NewPlayerGuide;
						LastPlayerGuideMsg lastMsg = new LastPlayerGuideMsg();
						lastMsg.guideID = (int)Player.Instance.LastPlayerGuide;
						NetworkManager.Instance.lastPlayerGuid.SendMessage(lastMsg);
					}	
					Player.Instance.NewPlayerGuide = GuideStep.Step_LKKFreeRefresh;
					NewPlayerGuideMsg guideMsg = new NewPlayerGuideMsg();
					guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
					NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);
					
					GuidePanel.Instance.ResetGuideGO(false);
					GuidePanel.Instance.SetGuideGO(refreshBN, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1569), new Vector3(-120, 100), 145);
					GuidePanel.Instance.Show();
				}
            } else {
                refreshFree.SetActive(false);
                refreshCost.gameObject.SetActive(true);
                refreshCost.text = needAddGold.ToString();
            }
        } else {
            refreshBN.SetActive(false);
        }

        // The button is also shown, even below progress 20, when the current run equals a positive
        // best. The cost is worked out the same way as above.
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess == Player.Instance.PLAYERSAVEINFO.lkkitousenProcess && Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess > 0) {
            refreshBN.SetActive(true);
            int needAddGold = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.ovst, Player.Instance.PLAYERSAVEINFO.lkkitousenRefreshCount);
            if (needAddGold == 0) {
                refreshFree.SetActive(true);
                refreshCost.gameObject.SetActive(false);
            } else {
                refreshFree.SetActive(false);
                refreshCost.gameObject.SetActive(true);
                refreshCost.text = needAddGold.ToString();
            }
        }
        curlkkitousenPoint.text = Player.Instance.LkkitousenPoint.ToString();
    }

    /// <summary>
    /// Recomputes the current stage with the same % 100 rule, but uses a strict &gt; 20, so
    /// progress 20 gives 21 here.
    /// </summary>
    private void UpdateCityInfo() {
        int nowCityNum = 0;
        if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess > 20) {
            nowCityNum = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100;
        } else {
            nowCityNum = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess % 100 + 1;
        }

        // On the first pass the four cells are created and oldCityNum tracks the cell count; on
        // later passes each slot is moved and rebound to stage curFirstIndex + i.
        for (int i = 0; i < 4; i++) {
            if (cellList.Count < i + 1) {
                this.AddOneCityCell(i);
                oldCityNum = cellList.Count;
            } else {
                // Slot x positions are -408, -136, 136 and 408, spaced 272 apart.
                cellList[i].gameObject.transform.localPosition = new Vector3(-408 + 272 * i, positionY[(curFirstIndex - 1 + i) % 4], 0);
                if (i == 0) {
                    // Only the first slot is flagged true.
                    cellList[i].SetSceneID(curFirstIndex + i, true);
                } else {
                    cellList[i].SetSceneID(curFirstIndex + i, false);
                }
                cellList[i].UpdataMySceneInfo();
            }
            // Plays the effect on the slot showing a newly reached stage, or on every slot when
            // refreshPlay is set. Only runs below progress 20; oldCityNum is updated either way so
            // the same stage does not trigger again.
            if (((nowCityNum > oldCityNum) && (curFirstIndex + i == nowCityNum)) || refreshPlay == true) {
                if (Player.Instance.PLAYERSAVEINFO.lkkitousenProcess < 20) {
                    cellList[i].PlayEffect();
                }
                oldCityNum = nowCityNum;
            }
        }
        refreshPlay = false;
        // Below stage 4 the scroll view snaps to its start, otherwise to its end.
        if (nowCityNum < 4) {
            infoView.SetDragAmount(0, 0, true);
        } else {
            infoView.SetDragAmount(1, 0, true);
        }
    }

    /// <summary>
    /// Uses the current cell count as the slot, so the stage is count + curFirstIndex. Panel depth
    /// 12 + slot draws later cells over earlier ones. The cell's effect objects are collected here
    /// for SetCityEffectState and SetL2PanelCityEffectState. A prefab instance without
    /// OneVSThousandPrefab is left as a child but not added to the list.
    /// </summary>
    private void AddOneCityCell(int i) {
        GameObject go = NGUITools.AddChild(infoView.gameObject, cellPrefab);
        int num = cellList.Count;
        int nowCityNum = num + curFirstIndex;
        if (go != null) {
            go.GetComponent<UIPanel>().depth = 12 + num;

            Transform myTrans = go.transform;
            myTrans.localPosition = new Vector3(-408 + 272 * num, positionY[(nowCityNum - 1) % 4], 0);

            //	obj data
            OneVSThousandPrefab cityCell = go.GetComponent<OneVSThousandPrefab>();
            if (cityCell != null) {
                cityEffect.Add(cityCell.cityeffect);
                l2CityEffect.Add(cityCell.l2CityEffect);
                cellList.Add(cityCell);
                if (num == 0) {
                    cellList[num].SetSceneID(nowCityNum, true);
                } else {
                    cellList[num].SetSceneID(nowCityNum, false);
                }
                cellList[num].UpdataMySceneInfo();
            }
        }
    }

    public void UpdateCurPoint() {
        curlkkitousenPoint.text = Player.Instance.LkkitousenPoint.ToString();
    }

    /// <summary>
    /// Non-"ok" replies are ignored. On success the scene is initialised for curSceneID, the
    /// reply's buffs replace Player.lkkBuffs, and the game switches to the OneVSThousand logic mode
    /// with SceneNum set.
    /// </summary>
    public void OnBeginMsgReply(BeginLkkitousenReply reply) {
        if (reply.result == "ok") {
            // read data
            SceneInfoManage.Instance.Init(curSceneID);
            // Cleared first so buffs from an earlier run do not pile up.
            Player.Instance.lkkBuffs.Clear();
            for (int i = 0; i < reply.buffList.Count; i++) {
                Player.Instance.lkkBuffs.Add(reply.buffList[i]);
            }

            Player.Instance.PPTL.ShowReleaseOVTP();
            // change logic
            LogicManage.Instance.ChangeLogic(LOGICMODE.OneVSThousand);
            LogicManage.Instance.SceneNum = curSceneID;
        }
    }

    /// <summary>
    /// Once the refresh count reaches the VIP allowance, it scans VIP levels above the player's, up
    /// to 15, for the first with a larger allowance. It then offers the top-up prompt with that
    /// level, the missing VIP exp and the new allowance, or shows a notice if no such level exists.
    /// Example: VIP 3 allows 2, 2 are used, and VIP 5 is the first to allow 3, so the prompt names
    /// level 5 and 3. Otherwise it checks gold, then asks to confirm the cost and the remaining
    /// count.
    /// </summary>
    public void ShowBuyPanel() {
        int nowTiems = Player.Instance.PLAYERSAVEINFO.lkkitousenRefreshCount;
        VIPAward vipInfo = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        int maxTiems = vipInfo.thousandKillTime;
        if (nowTiems >= maxTiems) {
            int vipLevel = -1;
            int vipTiems = 0;
            int needExp = 0;
            for (int i = Player.Instance.VipLevel + 1; i <= 15; i++) {
                VIPAward upVipAward = DataTableManager.Instance.GetVipDataByLevel(i);
                if (upVipAward.thousandKillTime > vipInfo.thousandKillTime) {
                    vipLevel = i;
                    vipTiems = upVipAward.thousandKillTime;
                    needExp = upVipAward.needExp - Player.Instance.VipExp;
                    break;
                }
            }
            if (vipLevel != -1) {
                if (ShowPanel.Inst) {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81394), vipLevel, needExp, vipTiems));
                }
            } else {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81395));
            }
            return;
        }

        int costGold = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.ovst, nowTiems);
        if (Player.Instance.GOLD < costGold) {
            if (ShowPanel.Inst) {
                ShowPanel.Inst.ShowGoToPayPanel();
            }
            return;
        }
        ShowPanel.Inst.ShowBuyOneVSThousandMakeSurePanel(costGold, maxTiems - nowTiems);
    }

    /// <summary>
    /// If the free-refresh guide is active, it closes the guide, records the step locally and on
    /// the server, and restores the guide step saved in UpdataPanelInfo. The refresh request is
    /// sent in every case.
    /// </summary>
    public void SendRefreshMsg() {
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_LKKFreeRefresh && GuidePanel.Instance != null) {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.Hide();
            // Hidden until the refresh reply redraws the panel, which decides visibility again.
            refreshBN.SetActive(false);

            Player.Instance.AddGuideStep(GuideStep.Step_LKKFreeRefresh);
            AddGuideInfoMsg infoMsg = new AddGuideInfoMsg();
            infoMsg.guideID = 112;
            NetworkManager.Instance.addGuidInfo.SendMessage(infoMsg);

			Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
			NewPlayerGuideMsg guideMsg = new NewPlayerGuideMsg();
			guideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage(guideMsg);

        }

        RefreshlkkitousenMsg req = new RefreshlkkitousenMsg();
        NetworkManager.Instance.refreshOneVSThousand.SendMessage(req);
    }

    /// <summary>
    /// On success, progress is reset to 0, the refresh count is raised locally and gold comes from
    /// the reply. oldCityNum = 4 keeps the "new stage" test false, so refreshPlay alone replays the
    /// effect on all four cells; with progress 0 the window starts at stage 1.
    /// </summary>
    public void OnRefreshMsgReply(RefreshlkkitousenMsgReply reply) {
        if (reply.result == "ok") {
            Player.Instance.PLAYERSAVEINFO.lkkitousenProcess = 0;
            Player.Instance.PLAYERSAVEINFO.lkkitousenRefreshCount += 1;
            Player.Instance.SetGold(reply.gold);

            oldCityNum = 4;
            refreshPlay = true;
            UpdatePanelToLastCity();
            Player.Instance.PPTL.ShowReleaseOVTP();
            // Redraws from whatever buff list PPTL holds after ShowReleaseOVTP.
            UpdateLkkBuffList();
        }
    }

    /// <summary>
    /// The money and point deltas for the result panel are the reply's totals minus the player's
    /// current values.
    /// </summary>
    public void OnQuickPassMsgReply(QuickLkkitousenReply reply) {
        if (reply.result == "ok") {
            int moneyChanges = reply.money - Player.Instance.MONEY;
            int lkkitousenPointChanges = reply.lkkitousenPoint - Player.Instance.LkkitousenPoint;

            Player.Instance.PLAYERSAVEINFO.lkkitousenProcess = reply.lkkitousenProcess;
            TempItemInfos itemChanges = new TempItemInfos();
            // Item changes arrive as a JSON string; a null result skips all item handling.
            itemChanges = JsonReader.Deserialize<TempItemInfos>(reply.items);

            List<ItemSaveInfo> tempSaveInfoList = new List<ItemSaveInfo>();
            // For holiday drop items, lkkGetItemNum becomes the new count minus the held count.
            // Example: holding 3, with curNum 7, gives 4. If several items match, the last one
            // wins.
            HolidayDateData holidayData = DataTableManager.Instance.GetHolidayDateDataByID(Player.Instance.PPTL.actholidayid);
            for (int i = 0; itemChanges != null && i < itemChanges.items.Length; i++) {
                if (holidayData != null) {
                    if (itemChanges.items[i].id == holidayData.dropitem1ID || itemChanges.items[i].id == holidayData.dropitem2ID) {
                        // Must be read before AddItem below changes the held count.
                        int itemNum = Player.Instance.GetItemNumByExcelID(itemChanges.items[i].id);
                        Player.Instance.PPTL.lkkGetItemNum = itemChanges.items[i].curNum - itemNum;
                        tempSaveInfoList.Add(itemChanges.items[i]);
                    }
                }
            }

            if (itemChanges != null) {
                foreach (ItemSaveInfo itemChange in itemChanges.items) {
                    Player.Instance.AddItem(itemChange);
                }
            }

            // The buff list is re-initialised from the reply after the result panel opens;
            // "insuffcientBattlePoint" gets a notice, and any other failure is silent.
            ShowPanel.Inst.ShowQuickPassOneVSThousandResultPanel(moneyChanges, lkkitousenPointChanges, itemChanges);
            Player.Instance.PPTL.ShowInitOVTP(reply.buffList);
        } else if (reply.result == "insuffcientBattlePoint") {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81396));
        }
    }

    public void ShowAward() {
        if (ShowPanel.Inst) {
            ShowPanel.Inst.ShowActiveGetAwardPanel(ENUM_ACTIVEAWARD_TYPE.lkkAward);
        }
    }

    public void ShowRule() {
        if (RuleTextPanel.Instance != null) {
            RuleTextPanel.Instance.Show(114);
        }
    }

    public void Exchange() {
        ShowPanel.Inst.SetHideFunc(Hide);
        ShowPanel.Inst.ShowAnyExchangePanel(ExchangePanel.OneVSThousand);
    }

    public void ShowFastRank() {
        if (BountyRankingPanel.Instance) {
            BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.OneVsThousandRanking);
        }
    }

    public void ShowOneChallenge() {
        if (MainMenuPanel.Instance) {
            MainMenuPanel.Instance.ShowOneChallengePanel();
        }
    }

    /// <summary>
    /// Toggles every effect object collected from the cells in AddOneCityCell.
    /// </summary>
    public void SetCityEffectState(bool b) {
        for (int i = 0; i < cityEffect.Count; i++) {
            cityEffect[i].SetActive(b);
        }
    }

    public void SetL2PanelCityEffectState(bool b) {
        for (int i = 0; i < l2CityEffect.Count; i++) {
            l2CityEffect[i].SetActive(b);
        }
    }

    /// <summary>
    /// Returns false only for the four _M_ types (HPMax, ATK, PDEF, MDEF); every other case,
    /// including default, returns true. UpdateLkkBuffList uses this to pick flat or percentage
    /// display.
    /// </summary>
    public void GetBuffInfo(ENUM_EFFECTTYPE type, out bool addEffect) {
        switch (type) {
            case ENUM_EFFECTTYPE.EFFECTTYPE_BEGIN:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_M_1:
                addEffect = false;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_ATK_A_2:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_ATK_M_3:
                addEffect = false;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_A_4:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_PDEF_M_5:
                addEffect = false;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_A_6:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_MDEF_M_7:
                addEffect = false;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEHIT_A_16:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_RATEDOG_A_18:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_A_20:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_LUCKRATE_S_30:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEDEEPEN_MUL_752:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGEREDUCTION_MUL_753:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_TO_PERSON_ENHANCE_MUL_754:
                addEffect = true;
                break;
            case ENUM_EFFECTTYPE.EFFECTTYPE_DAMAGE_FROM_PERSON_REDUCE_MUL_755:
                addEffect = true;
                break;
            default:
                addEffect = true;
                break;
        }
    }

    /// <summary>
    /// Hidden below the configured opening level. Otherwise the daily allowance plus bought uses,
    /// minus the "lkkBossNum" daily value, must be positive to show the flag. Example: 3 daily, 1
    /// bought and a value of 2 gives 2, so the flag shows.
    /// </summary>
    public void UpdataLkkBossFlag() {
        if (Player.Instance.LEVEL < GameConfigManager.gameConfig.openLkkBossLevel) {
            lkkBossFlag.gameObject.SetActive(false);
        } else {
            long maxTimes = GameConfigManager.gameConfig.dailyLkkBossNum + Player.Instance.GetdailyLimitTimes("buyLkkBossNum");
            long usedTimes = maxTimes - Player.Instance.GetdailyLimitTimes("lkkBossNum");
            if (usedTimes > 0) {
                lkkBossFlag.gameObject.SetActive(true);
            } else {
                lkkBossFlag.gameObject.SetActive(false);
            }
        }
    }
}
