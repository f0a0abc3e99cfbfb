/*
 * Runs a money-shaking panel that shows the daily shake count, the free-shake cooldown and the
 * gold price. It sends single or ten-shake requests to the server and applies the reply to the
 * player's money, gold and daily counters. Each reply adds results to headGetGoldList. Repeating
 * Invoke timers move results from there into tailGetGoldList, playing a drop tween and then a rise
 * tween, with a gold variant when the entry is true. Only one shake request may be outstanding,
 * tracked by isCouldSendMsg. Start must run before any reply arrives, because it registers the
 * network callbacks. A separate flow checks level requirements, opens a confirmation panel and
 * sends the tree level-up request.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Messages;

public class ShakeMoneyPanel : PanelCommon
{
    /// <summary>
    /// Singleton handle, assigned in Awake; if several panels wake, the last one wins.
    /// </summary>
    static ShakeMoneyPanel instance;
    public static ShakeMoneyPanel Instance { get { return instance; } }

    /// <summary>
    /// Unix epoch; the player's saved free-shake time is a count of seconds added to this.
    /// </summary>
    DateTime startDateTime = new DateTime(1970, 1, 1);

    public GameObject startShow;
    public UILabel leftNumLabel;
    public UILabel maxNumLabel;
    public UILabel minMoney;
    public GameObject freeTimeText;

    public GameObject freeText;
    public UILabel freeTime;
    public UILabel freeLeftTimes;
    public UILabel price;
    public UILabel free;
    /// <summary>
    /// Set by UpdateStartShow and read by StartShake and StartShakesome, so it reflects the last
    /// refresh, which repeats every second while shown.
    /// </summary>
    bool isFree = false;

    public BoxCollider shakeTenBt;
    public BoxCollider shakeBt;
    public UILabel ShaketencastGold;

    public GameObject endShow;
    public GameObject endShow_Ex;
    public UILabel[] endMoneyNum;
    public ShowItemInfo endgoldNum;
    public TweenPosition endShowUpPosition;
    public TweenPosition endShowUpPosition_Ex;
    public TweenAlpha endShowUpAlpha;
    public TweenAlpha endShowUpAlpha_Ex;
    public UILabel[] endMoneyNumUp;
    public ShowItemInfo endgoldNumUp;
    public TweenPosition endShowDownPosition;
    public TweenPosition endShowDownPosition_Ex;
    public UILabel[] endMoneyNumDown;
    public ShowItemInfo endgoldNumDown;


    /// <summary>
    /// 0 shows the start view, 1 hides both views, 2 shows the end view; UpdateInfo branches on it.
    /// </summary>
    private int curPanelState;
    /// <summary>
    /// Money per shake, computed as shakemoneygetmoney times the tree level; it is sent with each
    /// request and shown on the result labels.
    /// </summary>
    int moneyNum;
    /// <summary>
    /// Gold shown on the result view: 5 after Show, 10 for a multi-gold reply, otherwise the
    /// reply's addGold.
    /// </summary>
    int goldNum;

    /// <summary>
    /// Set false when a shake request is sent and true again on reply, on Show or via
    /// SendCouldSendMsgState, so a second click cannot send a duplicate request.
    /// </summary>
    bool isCouldSendMsg = false;


    public GameObject starEffect;


    public GameObject levelUpBn;
    public GameObject shakeLvUpMakeSurePanel;
    public TweenScale makeSurePanelTS;
    public UILabel NeedGold;
    public UILabel NeedMoney;
    public GameObject levelupEffect;



    public UILabel txtLabel1;
    public UILabel txtLabel2;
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
    public UILabel txtLabel14;
    public UILabel txtLabel15;
    public UILabel txtLabel16;

    public UILabel txtLabel17;
    public UILabel txtLabel18;
    public UILabel txtLabel19;
    public UILabel txtLabel20;

    public UILabel txtLabel21;
    public UILabel txtLabel22;
    public UILabel txtLabel23;
    public UILabel txtLabel24;

    [HideInInspector]
    public int SendNum;

    /// <summary>
    /// Queue of results waiting for their drop tween, where true means the result gave gold;
    /// StartPlayStartHide moves the front entry into tailGetGoldList, which feeds the rise tween in
    /// StartPlayEndHide.
    /// </summary>
    List<bool> headGetGoldList = new List<bool>();
    List<bool> tailGetGoldList = new List<bool>();
    /// <summary>
    /// Used both as the repeat interval of StartPlayStartHide and as the drop tween duration: 0.2 s
    /// for a multi-gold reply, otherwise 0.5 s.
    /// </summary>
    float tweenSpeed = 0.5f;

    private void Awake()
    {
        instance = this;

        // Resets the views before hiding, so the first Show starts from the start view.
        SetPanelState(0);
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80424);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80423) + ":";
        free.text = DataTableManager.Instance.GetTxtDataByID(80424);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80425);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80426);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80427);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80365);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80366);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";

        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(81655);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(81744);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";

        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(81745) + ":";
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(81745) + ":";
        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(81666);
        txtLabel20.text = DataTableManager.Instance.GetTxtDataByID(81745) + ":";
        txtLabel21.text = DataTableManager.Instance.GetTxtDataByID(81745) + ":";
        txtLabel22.text = DataTableManager.Instance.GetTxtDataByID(81745) + ":";
        txtLabel23.text = DataTableManager.Instance.GetTxtDataByID(80202);
        txtLabel24.text = DataTableManager.Instance.GetTxtDataByID(81745) + ":";

        // Reply handlers are bound here, so replies that arrive before Start are not routed to
        // this panel.
        NetworkManager.Instance.beginShakeMoney.OnTRCallBack = OnBeginShakeMoneyMsgReply;
        NetworkManager.Instance.endShakeMoney.OnTRCallBack = OnEndShakeMoneyMsgReply;
        NetworkManager.Instance.shakeMoneyLvUp.OnTRCallBack = ShakeMoneyLevelUpReply;

        headGetGoldList.Clear();
        tailGetGoldList.Clear();
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.ShakeMoneyPanel;
        }

        // Example: shakemoneygetmoney 1000 at tree level 3 gives 3000 per shake.
        moneyNum = GameConfigManager.gameConfig.shakemoneygetmoney * Player.Instance.PLAYERSAVEINFO.shakemoneylevel;
        goldNum = 5;

        headGetGoldList.Clear();
        tailGetGoldList.Clear();

        SetPanelState(0);

        // Refreshes the start view every second so the free-shake countdown ticks; Hide cancels
        // it.
        InvokeRepeating("UpdateInfo", 0, 1);

        // Reopening the panel clears a stuck send gate, for example one left by a request that got
        // no reply.
        isCouldSendMsg = true;
        base.Show();

        BoonActivePanel.Instance.SetSelectPanelState();
        IsHideLevelUpBN();
    }

    /// <summary>
    /// shakemoneylvupopenlv holds the player level needed to upgrade from each tree level, indexed
    /// by level minus 1. Example: with 4 entries, level 5 is the cap and the button hides; at level
    /// 2, entry [1] is compared with the player level.
    /// </summary>
    private void IsHideLevelUpBN()
    {
        if (Player.Instance.PLAYERSAVEINFO.shakemoneylevel >= GameConfigManager.gameConfig.shakemoneylvupopenlv.Count + 1)
        {
            levelUpBn.SetActive(false);
            return;
        }
        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.shakemoneylvupopenlv[Player.Instance.PLAYERSAVEINFO.shakemoneylevel - 1])
        {
            levelUpBn.SetActive(true);
        }
        else
        {
            levelUpBn.SetActive(false);
        }
    }


    public override void Hide()
    {
        // Stops all three repeating timers and re-enables the shake buttons, which a ten-result
        // animation disables until its queue drains.
        CancelInvoke("StartPlayEndHide");
        CancelInvoke("StartPlayStartHide");
        CancelInvoke("UpdateInfo");
        shakeBt.enabled = true;
        shakeTenBt.enabled = true;

        // Destroys every spawned level-up effect under levelupEffect, so reopening does not stack
        // old effects.
        if ((levelupEffect != null) && (ArtEffectManage.Instance))
        {
            for (int i = 0; i < levelupEffect.transform.childCount; i++)
            {
                Transform tf = levelupEffect.transform.GetChild(i);

                if (tf)
                {
                    GameObject targetGo = tf.gameObject;
                    if (targetGo)
                    {
                        ArtEffectManage.Instance.DestroyEffectObj(targetGo);
                    }
                }
            }
        }

        base.Hide();
    }

    /// <summary>
    /// States 1 and 2 leave the _Ex objects untouched; only the default branch resets them, along
    /// with both down tweens.
    /// </summary>
    private void SetPanelState(int state)
    {
        if (state == 1)
        {
            curPanelState = state;
            startShow.SetActive(false);
            endShow.gameObject.SetActive(false);

            endShowUpPosition.gameObject.SetActive(false);
            endShowDownPosition.gameObject.SetActive(false);
        }
        else if (state == 2)
        {
            curPanelState = state;
            startShow.SetActive(false);
            endShow.gameObject.SetActive(true);

            endShowUpPosition.gameObject.SetActive(false);
            endShowDownPosition.gameObject.SetActive(false);
        }
        else
        {
            curPanelState = 0;
            startShow.SetActive(true);
            endShow.SetActive(false);
            endShow_Ex.SetActive(false);
            endShowUpPosition.gameObject.SetActive(false);
            endShowUpPosition_Ex.gameObject.SetActive(false);

            endShowDownPosition.gameObject.SetActive(false);
            endShowDownPosition_Ex.gameObject.SetActive(false);

        }
        // Redraws right away instead of waiting for the next one-second tick.
        UpdateInfo();
    }

    public void UpdateInfo()
    {
        if (curPanelState == 0)
        {
            UpdateStartShow();
        }
        else if (curPanelState == 1)
        {

        }
        else if (curPanelState == 2)
        {
            UpdateEndShow();
        }
    }


    /// <summary>
    /// Sums the price of nums consecutive paid shakes, starting at purchase index times. Example:
    /// times 4 and nums 3 gives cost(4)+cost(5)+cost(6). nums below 1 gives 0, and recursion depth
    /// equals nums.
    /// </summary>
    private int GetConsumeAddGold(long times, int nums)
    {
        if (nums < 1)
        {
            return 0;
        }
        else
        {
            return GetConsumeAddGold(times) + GetConsumeAddGold(times + 1, nums - 1);
        }
    }

    private int GetConsumeAddGold(long times)
    {
        return Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.shakemoney, times);
    }
    public void UpdateStartShow()
    {
        // dailyToll counts today's paid shakes; the VIP row's moneyTree value is the daily paid
        // limit, so the difference is the shakes left.
        long dailyToll = Player.Instance.GetdailyLimitTimes("tollMoneyTree");
        VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        long leftTimes = vipdata.moneyTree - dailyToll;

        leftNumLabel.text = leftTimes.ToString();
        maxNumLabel.text = "/" + vipdata.moneyTree.ToString();

        minMoney.text = (GameConfigManager.gameConfig.shakemoneygetmoney * Player.Instance.PLAYERSAVEINFO.shakemoneylevel).ToString();

        // Time of the last free shake; for example, a saved value of 86400 gives 2 January 1970.
        DateTime dt = startDateTime + new TimeSpan(Player.Instance.PLAYERSAVEINFO.freeshakemoneytreeTime * TimeSpan.TicksPerSecond);

        // Total shakes today, so times minus dailyToll is the number of free shakes used; this
        // view caps free shakes at 3.
        long times = Player.Instance.GetdailyLimitTimes("moneyTree");

        // The ten-shake button appears from VIP 3 and shows the summed price of the next ten paid
        // shakes.
        if (Player.Instance.VipLevel >= 3)
        {
            shakeTenBt.gameObject.SetActive(true);
            ShaketencastGold.text = GetConsumeAddGold(dailyToll, 10).ToString();
        }
        else
        {
            shakeTenBt.gameObject.SetActive(false);
        }

        // Three cases. With all 3 free shakes used, only the price shows. While the cooldown runs,
        // a countdown, the remaining free count and the price show. Otherwise the shake is free.
        if ((times - dailyToll) >= 3)
        {
            isFree = false;
            freeText.SetActive(false);
            freeTimeText.SetActive(false);
            price.gameObject.SetActive(true);
            free.gameObject.SetActive(false);
            price.text = GetConsumeAddGold(dailyToll).ToString();
        }
        else if (ServersTimeManage.Instance != null && ServersTimeManage.Instance.GetCurServersTime() < dt + Player.Instance.freeCDTime)
        {
            isFree = false;
            freeText.SetActive(false);
            freeTimeText.SetActive(true);
            price.gameObject.SetActive(true);
            free.gameObject.SetActive(false);

            TimeSpan subts = (dt + Player.Instance.freeCDTime) - ServersTimeManage.Instance.GetCurServersTime();
            // Shows the Hours, Minutes and Seconds parts without zero padding, for example 1:5:9.
            freeTime.text = subts.Hours + ":" + subts.Minutes + ":" + subts.Seconds;

            // Example: times 5 and dailyToll 3 means 2 free shakes used, so it shows (1/3).
            long leftCount = 3 - (times - dailyToll);
            freeLeftTimes.text = "(" + leftCount.ToString() + "/3)";

            price.text = GetConsumeAddGold(dailyToll).ToString();
        }
        else
        {
            isFree = true;
            freeText.SetActive(true);
            freeTimeText.SetActive(false);
            price.gameObject.SetActive(false);
            free.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Shows the gold variant of the end view if any queued result still waiting for its rise tween
    /// gave gold, and the plain view otherwise.
    /// </summary>
    public void UpdateEndShow()
    {
        endShow_Ex.SetActive(false);
        endShow.SetActive(false);

        bool isNeedWarmParent = false;
        if (tailGetGoldList.Count > 0)
        {
            for (int i = 0; i < tailGetGoldList.Count; i++)
            {
                if (tailGetGoldList[i])
                {
                    isNeedWarmParent = true;
                }
            }
        }

        if (isNeedWarmParent)
        {
            endShow_Ex.SetActive(true);
        }
        else
        {
            endShow.SetActive(true);
        }
    }

    /// <summary>
    /// Writes the same money and gold values into both slots of all three result layouts (static,
    /// rising and dropping), so whichever one is visible matches.
    /// </summary>
    public void UpdateEndShowInfo()
    {
        endgoldNumDown.Init(CommonItemID.gold, goldNum);
        endgoldNum.Init(CommonItemID.gold, goldNum);
        endgoldNumUp.Init(CommonItemID.gold, goldNum);
        endMoneyNum[1].text = moneyNum.ToString();
        endMoneyNumUp[1].text = moneyNum.ToString();
        endMoneyNumDown[1].text = moneyNum.ToString();
        endMoneyNum[0].text = moneyNum.ToString();
        endMoneyNumUp[0].text = moneyNum.ToString();
        endMoneyNumDown[0].text = moneyNum.ToString();

    }

    /// <summary>
    /// A free shake skips the gold and limit checks and is sent at once. A paid shake first needs
    /// enough gold for the next price, then at least one paid shake left.
    /// </summary>
    public void StartShake()
    {

        long dailyToll = Player.Instance.GetdailyLimitTimes("tollMoneyTree");
        if (!isFree)
        {
            if (Player.Instance.GOLD < GetConsumeAddGold(dailyToll))
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                return;
            }

            VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
            long leftTimes = vipdata.moneyTree - dailyToll;

            if (leftTimes <= 0)
            {
                int nLvl = -1;
                int nTime = 0;
                int nGold = 0;
                // Looks for the lowest VIP level up to 15 whose daily limit is higher than the
                // current one. The prompt shows that level, the VIP exp still needed and its
                // limit; if no level qualifies, a plain notice is shown.
                for (int i = Player.Instance.VipLevel + 1; i <= 15; i++)
                {
                    VIPAward vipleveldata = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (vipleveldata.moneyTree > vipdata.moneyTree)
                    {
                        nLvl = i;
                        nTime = vipleveldata.moneyTree;
                        nGold = vipleveldata.needExp - Player.Instance.VipExp;

                        break;
                    }
                }

                if (nLvl != -1)
                {
                   
                    if (ShowPanel.Inst)
                    {
                        ShowPanel.Inst.ShowGoPayPanel( string.Format(DataTableManager.Instance.GetTxtDataByID(81429), nLvl, nGold, nTime));
                        
                    }
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81430), 0);
                }
                return;
                
            }
        }
        // One shake per request; the server replies with the counts and currencies.
        SendEndShakeMessage(1);
    }

    /// <summary>
    /// Ten shakes in one request. When a free shake is available, the first of the ten costs
    /// nothing, so only nine paid prices are summed.
    /// </summary>
    public void StartShakesome()
    {

        long dailyToll = Player.Instance.GetdailyLimitTimes("tollMoneyTree");
        if (isFree)
        {
            if (Player.Instance.GOLD < GetConsumeAddGold(dailyToll, 9))
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                return;
            }
        } 
        else if (Player.Instance.GOLD < GetConsumeAddGold(dailyToll, 10))
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowGoToPayPanel();
            }
            return;
        }

        VIPAward vipdata = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        long leftTimes = vipdata.moneyTree - dailyToll;

        // All ten must fit into the remaining paid limit; with 9 left, the upgrade prompt shows
        // and nothing is sent.
        if (leftTimes < 10)
        {
            int nLvl = -1;
            int nTime = 0;
            int nGold = 0;
            for (int i = Player.Instance.VipLevel + 1; i <= 15; i++)
            {
                VIPAward vipleveldata = DataTableManager.Instance.GetVipDataByLevel(i);
                if (vipleveldata.moneyTree > vipdata.moneyTree)
                {
                    nLvl = i;
                    nTime = vipleveldata.moneyTree;
                    nGold = vipleveldata.needExp - Player.Instance.VipExp;

                    break;
                }
            }

            if (nLvl != -1)
            {

                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81429), nLvl, nGold, nTime));

                }
            }
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81430), 0);
            }
            return;

        }
        SendEndShakeMessage(10);
    }



    public void SendBeginShakeMessage()
    {
        // The reply to this begin message only reaches OnBeginShakeMoneyMsgReply.
        BeginShakeMoneyTreeMsg msg = new BeginShakeMoneyTreeMsg();
        NetworkManager.Instance.beginShakeMoney.SendMessage(msg);
    }

    public void OnBeginShakeMoneyMsgReply(BeginShakeMoneyTreeMsgReply reply)
    {
        if ("ok" == reply.result)
        {
        }
    }

    /// <summary>
    /// Returns early while a request is pending; the gate stays closed until a reply, Show or
    /// SendCouldSendMsgState reopens it.
    /// </summary>
    public void SendEndShakeMessage(int _nNums)
    {
        if (!isCouldSendMsg)
        {
            return;
        }

        EndShakeMoneyTreeMsg msg = new EndShakeMoneyTreeMsg();
        msg.money = moneyNum;
        msg.nums = _nNums;
        isCouldSendMsg = false;
        NetworkManager.Instance.endShakeMoney.SendMessage(msg);
    }

    public void OnEndShakeMoneyMsgReply(EndShakeMoneyTreeMsgReply reply)
    {
        // Reopens the gate for every reply, including the failure results.
        isCouldSendMsg = true;
        if ("ok" == reply.result)
        {
            bool isHeadGold = false;

            // Recomputed so the next request carries the value for the current tree level.
            moneyNum = GameConfigManager.gameConfig.shakemoneygetmoney * Player.Instance.PLAYERSAVEINFO.shakemoneylevel;

            Player.Instance.SetMoney(reply.money);
            Player.Instance.SetGold(reply.gold);
            Player.Instance.PLAYERSAVEINFO.freeshakemoneytreeTime = reply.lastfreetime;
                            
            // The server's counters replace the local ones, and the next UpdateStartShow bases its
            // price and free state on them.
            Player.Instance.SetdailyLimitTimes("moneyTree", reply.shakenum);
            Player.Instance.SetdailyLimitTimes("tollMoneyTree", reply.tollshakenum);

            // A non-empty head queue means a StartPlayStartHide timer is still running, since it
            // cancels itself only when the queue empties, so a second timer is not started.
            bool startPlayStart = true;
            if(headGetGoldList.Count > 0)
            {
                startPlayStart = false;
            }

            // Integer division. addGold 30 gives 3, so 3 gold entries and 7 plain entries are
            // queued (ten in all) and the buttons lock at 0.2 s per step. addGold 10 or 15 gives
            // 1, which takes the else branch and shows 10 or 15 on a single gold entry. addGold 0
            // queues one plain entry.
            int nTenNum = reply.addGold / 10;
            if (nTenNum > 1)
            {
                shakeBt.enabled = false;
                shakeTenBt.enabled = false;

                tweenSpeed = 0.2f;
                goldNum = 10;
                for (int i = 0; i < nTenNum; i++)
                {
                    isHeadGold = true;
                    headGetGoldList.Add(isHeadGold);
                }
                for (int j = 0; j < 10 - nTenNum; j++)
                {
                    isHeadGold = false;
                    headGetGoldList.Add(isHeadGold);
                }
                
            }
            else
            {
                tweenSpeed = 0.5f;

                if (reply.addGold > 0)
                {
                    goldNum = reply.addGold;
                    isHeadGold = true;
                    headGetGoldList.Add(isHeadGold);
                }
                else
                {
                    isHeadGold = false;
                    headGetGoldList.Add(isHeadGold);
                }
            }

            if (startPlayStart)
            {
                // The first drop plays after 0.1 s, then one every tweenSpeed seconds.
                InvokeRepeating("StartPlayStartHide", 0.1f, tweenSpeed);
            }

            // The labels are filled before the tweens show them.
            UpdateEndShowInfo();
            UpdateInfo();

        }
        else
        {
            // Both known failures show a notice and return before the activity panel refresh; any
            // other non-ok result falls through to it.
            if ("insuffcientGold" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
                isCouldSendMsg = true;
                return;
            }
            else if ("insuffcientNum" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81431), 0);
                isCouldSendMsg = true;
                return;
            }
        }

		// Reached after a successful reply and after any unrecognised failure result.
		BoonActivePanel.Instance.UpdateChildPanelState( BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd );
    }
    
   

   

    public void SendCouldSendMsgState()
    {
        isCouldSendMsg = true;
    }



    /// <summary>
    /// Checks entries from the second one on: each true entry turns on the gold view and each false
    /// entry the plain view, so a mixed queue leaves both active.
    /// </summary>
    public void ShowEndShowPanel()
    {
        endShow_Ex.SetActive(false);
        endShow.SetActive(false);
        if (tailGetGoldList.Count > 1)
        {
            for (int i = 1; i < tailGetGoldList.Count; i++)
            {
                if (tailGetGoldList[i])
                {
                    endShow_Ex.SetActive(true);
                }
                else
                {
                    endShow.SetActive(true);
                }
            }
            
        }
    }

    /// <summary>
    /// Each tick moves one result from the head queue to the tail queue and plays its drop tween.
    /// The gold variant is used for a true entry, and the duration is set to tweenSpeed.
    /// </summary>
    public void StartPlayStartHide()
    {
        if (headGetGoldList.Count > 0)
        {
            if (headGetGoldList[0])
            {
                endShowDownPosition_Ex.gameObject.SetActive(true);
                endShowDownPosition.gameObject.SetActive(false);

                endShowDownPosition_Ex.ResetToBeginning();
               endShowDownPosition_Ex.duration = tweenSpeed;
                endShowDownPosition_Ex.PlayForward();
            }
            else
            {
                endShowDownPosition_Ex.gameObject.SetActive(false);
                endShowDownPosition.gameObject.SetActive(true);

                endShowDownPosition.ResetToBeginning();
               endShowDownPosition.duration = tweenSpeed;
                endShowDownPosition.PlayForward();
            }
            tailGetGoldList.Add(headGetGoldList[0]);
            // The first entry entering an empty tail queue starts the rise timer: 1 s delay, then
            // every 0.8 s.
            if (tailGetGoldList.Count == 1)
            {
                InvokeRepeating("StartPlayEndHide", 1, 0.8f);
            }
            // Remove takes the first element equal to the value, which is index 0 itself.
            headGetGoldList.Remove(headGetGoldList[0]);

        }
        else
        {
            // An empty head queue ends the drop sequence, unlocks both buttons and stops this
            // timer.
            shakeBt.enabled = true;
            shakeTenBt.enabled = true;
            CancelInvoke("StartPlayStartHide");
        }
    }

    /// <summary>
    /// Hides both drop tween objects and then shows the end view that matches the remaining tail
    /// queue.
    /// </summary>
    public void HideEndShowDown()
    {
        endShowDownPosition_Ex.gameObject.SetActive(false);
        endShowDownPosition.gameObject.SetActive(false);
        UpdateEndShow();
    }

    /// <summary>
    /// Each tick pops one result and plays its rise and fade tweens. Drops run every 0.2 s but
    /// rises only every 0.8 s, so after a ten-result reply the tail queue grows before it drains.
    /// </summary>
    public void StartPlayEndHide()
    {
        if (tailGetGoldList.Count > 0)
        {
            if (tailGetGoldList[0])
            {
                endShowUpPosition_Ex.gameObject.SetActive(true);
                endShowUpPosition.gameObject.SetActive(false);

                endShowUpPosition_Ex.ResetToBeginning();
                endShowUpPosition_Ex.PlayForward();
                // In both branches the fade starts from the current alpha of the plain endShow
                // sprite.
                endShowUpAlpha_Ex.from = endShow.GetComponent<UISprite>().alpha;
                endShowUpAlpha_Ex.ResetToBeginning();
                endShowUpAlpha_Ex.PlayForward();
            }
            else
            {
                endShowUpPosition_Ex.gameObject.SetActive(false);
                endShowUpPosition.gameObject.SetActive(true);

                endShowUpPosition.ResetToBeginning();
                endShowUpPosition.PlayForward();
                endShowUpAlpha.from = endShow.GetComponent<UISprite>().alpha;
                endShowUpAlpha.ResetToBeginning();
                endShowUpAlpha.PlayForward();

            }
            tailGetGoldList.Remove(tailGetGoldList[0]);
            // Refreshes the end view for the entries that remain after this pop.
            UpdateEndShow();

            // Once the last result has risen, every result view is hidden and the timer stops; a
            // later reply starts a new one.
            if(0 >= tailGetGoldList.Count)
            {
                tailGetGoldList.Clear();
                endShow.SetActive(false);
                endShow_Ex.SetActive(false);
                endShowDownPosition.gameObject.SetActive(false);
                endShowDownPosition_Ex.gameObject.SetActive(false);

                CancelInvoke("StartPlayEndHide");
            }
        }
        else
        {
            CancelInvoke("StartPlayEndHide");
        }
    }

    public void SetStarEffectState(bool state)
    {
        starEffect.SetActive(state);
    }
    #region Level up
    /// <summary>
    /// Picks the bonus text by tree level (1, 2, 3, or 4 and above); a level below 1 keeps the
    /// level-1 text.
    /// </summary>
    public void ShowLevelUpHelp()
    {
        string addExp = DataTableManager.Instance.GetTxtDataByID(81432);
        if (Player.Instance.PLAYERSAVEINFO.shakemoneylevel == 1)
        {
            addExp = DataTableManager.Instance.GetTxtDataByID(81432);
        }
        else if (Player.Instance.PLAYERSAVEINFO.shakemoneylevel == 2)
        {
            addExp = DataTableManager.Instance.GetTxtDataByID(81433);
        }
        else if (Player.Instance.PLAYERSAVEINFO.shakemoneylevel == 3)
        {
            addExp = DataTableManager.Instance.GetTxtDataByID(81434);
        }
        else if (Player.Instance.PLAYERSAVEINFO.shakemoneylevel >= 4)
        {
            addExp = DataTableManager.Instance.GetTxtDataByID(81435);
        }

        // Builds the tooltip with NGUI colour tags, where [00FF00] starts green and [-] ends the
        // colour. Money per shake is level times shakemoneygetmoney.
        string txt = "·" + DataTableManager.Instance.GetTxtDataByID(81436) + "：[00FF00]" + Player.Instance.PLAYERSAVEINFO.shakemoneylevel
            + "[-]\n·" + DataTableManager.Instance.GetTxtDataByID(81437) + "：[00FF00]" + Player.Instance.PLAYERSAVEINFO.shakemoneylevel * GameConfigManager.gameConfig.shakemoneygetmoney +
            "[-]\n·" + DataTableManager.Instance.GetTxtDataByID(81438) + "：[00FF00]" + addExp + "[-]\n" + DataTableManager.Instance.GetTxtDataByID(161);

        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.ShowStringTips(txt);
        }
    }
    public void HideLevelUpHelp()
    {
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.Hide();
        }
    }

    /// <summary>
    /// Refuses at the cap (list count plus 1) or when the player level is below the entry for the
    /// current tree level, using the same rules as IsHideLevelUpBN.
    /// </summary>
    public void ShakeMoneyLevelUp()
    {
        if (Player.Instance.PLAYERSAVEINFO.shakemoneylevel >= GameConfigManager.gameConfig.shakemoneylvupopenlv.Count+1)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81439), 0);
            }
            return;
        }
        if (Player.Instance.LEVEL < GameConfigManager.gameConfig.shakemoneylvupopenlv[Player.Instance.PLAYERSAVEINFO.shakemoneylevel - 1])
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);   
            }
            return;
        }

            

        shakeLvUpMakeSurePanel.SetActive(true);
        // The confirmation panel scales from 0 to 1 over 0.2 s.
        makeSurePanelTS.from = Vector3.zero;
        makeSurePanelTS.to = Vector3.one;
        makeSurePanelTS.duration = 0.2f;
        makeSurePanelTS.ResetToBeginning();
        makeSurePanelTS.PlayForward();
        NeedGold.text = DataTableManager.Instance.GetTxtDataByID(80428) + (Player.Instance.PLAYERSAVEINFO.shakemoneylevel + 1) + DataTableManager.Instance.GetTxtDataByID(80429);
        // Example: at tree level 2, the money line shows (2+1)*20000 = 60000.
        NeedMoney.text = DataTableManager.Instance.GetTxtDataByID(80430) + ((Player.Instance.PLAYERSAVEINFO.shakemoneylevel + 1)*20000) + "[-]";

        // The star effect stays hidden while the confirmation is open; HideMakeSurePanel turns it
        // back on.
        SetStarEffectState(false);
    }
    public void StartShakeMoneyLevelUp()
    {
        // A local check against the configured gold cost; the server still decides and can answer
        // nogold or errorlevel.
        if (Player.Instance.GOLD < GameConfigManager.gameConfig.shakemoneylvupcostgold)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);   
            }
            return;
        }
        ShakeMoneyLevelUp msg = new ShakeMoneyLevelUp();
        NetworkManager.Instance.shakeMoneyLvUp.SendMessage(msg);
    }
    /// <summary>
    /// On success, the server's gold and tree level replace the local values, the button visibility
    /// is rechecked, and the level-up effect is spawned.
    /// </summary>
    public void ShakeMoneyLevelUpReply(ShakeMoneyLevelUpReply reply)
    {
        if (reply.result == "ok")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81442), reply.shakeLevel), 0);
            }
            Player.Instance.SetGold(reply.gold);
            Player.Instance.PLAYERSAVEINFO.shakemoneylevel = reply.shakeLevel;
            IsHideLevelUpBN();
            // A new effect instance is loaded and created on every successful level-up. It is
            // parented under levelupEffect only if that object exists, and Hide later destroys
            // those children.
            UnityEngine.GameObject levelupEffectPrefab = Resources.Load("Prefabs/Effect/EF_UI_YaoQianShuShengJi_01") as UnityEngine.GameObject;
            if (levelupEffectPrefab != null)
            {
                UnityEngine.GameObject effectobj = UnityEngine.GameObject.Instantiate(levelupEffectPrefab) as UnityEngine.GameObject;
                if (effectobj != null && levelupEffect != null)
                {
                    effectobj.transform.parent = levelupEffect.transform;
                    effectobj.transform.localPosition = levelupEffect.transform.localPosition;
                    effectobj.transform.localScale = levelupEffect.transform.localScale;
                }
            }
            // Only the per-shake label updates here; moneyNum is recomputed on the next Show or
            // successful shake reply.
            minMoney.text = (GameConfigManager.gameConfig.shakemoneygetmoney * Player.Instance.PLAYERSAVEINFO.shakemoneylevel).ToString();
        }
        else if (reply.result == "errorlevel")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);   
            }
        }
        else if (reply.result == "nogold")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);   
            }
        }
    }
    /// <summary>
    /// Plays the confirmation scale back from 1 to 0, then deactivates the panel once the tween
    /// duration has passed.
    /// </summary>
    public void HideMakeSurePanel()
    {
        makeSurePanelTS.from = Vector3.one;
        makeSurePanelTS.to = Vector3.zero;
        makeSurePanelTS.duration = 0.2f;
        makeSurePanelTS.ResetToBeginning();
        makeSurePanelTS.PlayForward();
        StartCoroutine(HideMakeSure(makeSurePanelTS.duration));
        SetStarEffectState(true);
    }
    /// <summary>
    /// Waits the given seconds so the panel is deactivated only after the shrink tween finishes.
    /// </summary>
    IEnumerator HideMakeSure(float t)
    {
        yield return new WaitForSeconds(t);
        shakeLvUpMakeSurePanel.SetActive(false);
    }
    #endregion
}
