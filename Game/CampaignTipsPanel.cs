/*
 * Shows a confirmation panel for one campaign stage and decides what happens when the player tries
 * to enter it. Show reads the pending stage from Player.Instance.PPTL.ctippData and fills the
 * description, energy cost, reward slots and pass counter. It also keeps the stage and its cost in
 * fields for the later calls. GoCampaign relies on those fields and checks energy, bag space, the
 * daily campaign allowance and the stage's own passes, in that order. It then either enters the
 * stage or routes the player to a purchase, pay or notice panel. Buying extra passes goes through
 * BuySceneCount, and the server's answer lands in OnBuySceneCountMsgReply, which Start registers.
 */
using UnityEngine;

public class CampaignTipsPanel : PanelCommon {
	public UILabel textLabel;
	public ShowItemInfo[] items;
	public UILabel ulNum;
	public UILabel energyCostLabel;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;

	/// <summary>
	/// Static handle set in Awake so other panels can reach this one; whichever instance wakes last
	/// owns it.
	/// </summary>
	public static CampaignTipsPanel instance;
	void Awake(){
		instance = this;
		// This runs the overridden Hide, so the main menu effect is also switched back on if the
		// main menu already exists and is in MAIN mode.
		Hide();
	}
	
	void Start() {
        // Routes every add-scene-count reply to this panel; the assignment replaces any handler
        // set earlier.
        NetworkManager.Instance.addSceneCount.OnTRCallBack = OnBuySceneCountMsgReply;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80699);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81580);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80700);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80701);
    }

	/// <summary>
	/// Set only by a successful Show; GoCampaign and BuySceneCount read its id, so they depend on
	/// Show having run first.
	/// </summary>
	private CampaignSceneData myCampaignData;
	/// <summary>
	/// Energy price of the shown stage, cached for GoCampaign's check; it stays 0 until Show has
	/// filled it.
	/// </summary>
	private int energyCost;
	public override void Show ()
	{
		CampaignSceneData data = Player.Instance.PPTL.ctippData;
		// With no pending stage, Show returns before base.Show, so the panel stays hidden and the
		// fields from the previous stage are kept.
		if (data == null)
		{
			return;
		}
		if (MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
		{
			// The main effect is hidden while the panel is open; Hide turns it back on under the
			// same MAIN check.
			MainMenuPanel.Instance.HideMainEffect();
		}

		myCampaignData = data;
		textLabel.text = DataTableManager.Instance.GetTxtDataByID(data.textID);	
	
		SceneInfoData sceneData = DataTableManager.Instance.GetSceneInfoData(data.id);
        energyCost = sceneData.energy;
        energyCostLabel.text = energyCost.ToString();
		// Equal energy counts as enough, matching GoCampaign's strict less-than test: cost 6 with
		// 6 energy shows green.
		if(energyCost > Player.Instance.Energy)
			energyCostLabel.color = Color.red;
		else 
			energyCostLabel.color = Color.green;

        int id;
        int showCount = 0;
		// Slot i shows the stage's i-th drop, and an id of 0 or less hides the slot. showCount
		// ends one past the highest slot still active, so with slots 0 and 1 filled and slot 2
		// hidden it is 2.
		for(int i = 0; i < items.Length; i++){
			id = data.GetItemID(i);
			if(id > 0){
				items[i].showName = false;
				items[i].Init(id);
			}else{
				items[i].gameObject.SetActive(false);
			}
            if (items[i].gameObject.activeSelf)
            {
                showCount = i + 1;
            }
		}
        //如果当前有活动（掉落书籍面板）
        if (showCount < items.Length && Player.Instance.PPTL.holidayOpenState == "True")
        {
            var _holidayDate = DataTableManager.Instance.GetHolidayDateDataByID(Player.Instance.PPTL.actholidayid);
            if (_holidayDate != null)
            {
                var _itemData = DataTableManager.Instance.GetItemDataByID(_holidayDate.dropitem1ID);
                items[showCount].showName = false;
                items[showCount].Init(_itemData.id);
                items[showCount].gameObject.SetActive(true);
            }
            
        }

        // Shows the stage's pass number over its passtimes from the scene table, for example
        // "2/5"; the step is skipped when no label is assigned.
        if (ulNum != null)
        {
            int passNum = Player.Instance.GetPassNum(data.id);
            SceneInfoData sData = DataTableManager.Instance.GetSceneInfoData(data.id);
            if (sData != null)
            {
                ulNum.text = passNum.ToString() + "/" + sData.passtimes.ToString();
            }
        }
					
		// base.Show comes last so the panel only becomes visible once every label is filled.
		base.Show();
	}
	
	public override void Hide()
	{
        // MainMenuPanel.Instance is tested first because Hide also runs from Awake, possibly
        // before the main menu exists.
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
        {
            MainMenuPanel.Instance.ShowMainEffect();
        }

        base.Hide();
	}

	public void GoCampaign(){
        
        // Short of energy: leftnum is the VIP energyTime limit minus today's energy purchases, for
        // example 5 - 3 = 2. At 0 or below a notice appears; otherwise a buy dialog opens, priced
        // by how many purchases were already made.
        if (Player.Instance.Energy < energyCost)		
		{
            long energyNum = Player.Instance.GetdailyLimitTimes("energyTime");
            VIPAward vd = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

            long leftnum = vd.energyTime - energyNum;//单日购买次数
            if (0 >= leftnum)
            {
                if (NoticePanel.Instance != null)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80164));
                }
                return;
            }
            int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.energy, energyNum);
            ShowPanel.Inst.ShowExchangeMakeSurePanel(EXCHANGEPURPOSE.energy, 0, cost, 20, leftnum);
            return;
		}	
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}

        VIPAward vipData = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        //计算当前剩余次数
        long numTrimes = vipData.dailycampaigncount + Player.Instance.GetdailyLimitTimes("dailyBuyCampaign");
        long numLeftTrimes = numTrimes - Player.Instance.GetdailyLimitTimes("passCampaign");
        if (numLeftTrimes <= 0)
        {
            //还可以购买吗
            long playerBuyNum = Player.Instance.GetdailyLimitTimes("dailyBuyCampaign");
            // Runs can still be bought while today's purchases stay under the VIP level's
            // dailybuycampaigncount.
            if (playerBuyNum < vipData.dailybuycampaigncount)
            {
                CampaignPanel.Instance.StartBuyCampaignTimes();
                return;
            }
            else
            {
                //是否有可用的上级vip
                int nNextViplevel = -1;
                int numCNext = 0;
                int nNeedVipExp = 0;
                // Scans VIP levels above the player's, up to 15, for the first one with a higher
                // purchase cap. nNeedVipExp is that level's needExp minus the player's VipExp. If
                // no level qualifies, a plain notice is shown instead of the pay panel.
                for (int i = Player.Instance.VipLevel + 1; i <= 15; i ++)
                {
                    var vipDataTmp = DataTableManager.Instance.GetVipDataByLevel(i);
                    if (vipDataTmp.dailybuycampaigncount > vipData.dailybuycampaigncount)
                    {
                        nNextViplevel = i;
                        numCNext = vipDataTmp.dailybuycampaigncount;
                        nNeedVipExp = vipDataTmp.needExp - Player.Instance.VipExp;
                        break;
                    }
                }

                if(nNextViplevel != -1)
                {
                    if (ShowPanel.Inst)
                    {
                        ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(80885), nNextViplevel, nNeedVipExp, numCNext));
                    }
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886));
                }
                return;
            }
        }

        int passNum = Player.Instance.GetPassNum(myCampaignData.id);
        // Passes left on this stage let the player enter directly; at zero, the player is offered
        // a purchase of more passes for this stage.
        if (passNum > 0)
        {
            if (CampaignManager.Instance != null)
            {
                CampaignManager.Instance.EnterCampaign(myCampaignData.id);
            }
        }
        else
        {
            BuySceneCount();
        }
	}

    /// <summary>
    /// numLeftCnt is the VIP buyscenecount minus purchases already made for this stage, for example
    /// 3 - 1 = 2. The cost is priced by the number bought so far, and the stage's passtimes goes
    /// into the dialog.
    /// </summary>
    public void BuySceneCount()
    {
        VIPAward vd = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);

        int numCnt = Player.Instance.GetHaveBuySceneTimes(myCampaignData.id);
        if (numCnt < vd.buyscenecount)
        {
            SceneInfoData sData = DataTableManager.Instance.GetSceneInfoData(myCampaignData.id);

            int numLeftCnt = vd.buyscenecount - numCnt;
            int cost = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.resetscene, numCnt);
            ShowPanel.Inst.ShowExchangeMakeSurePanel(EXCHANGEPURPOSE.scene, myCampaignData.id, cost, sData.passtimes, numLeftCnt);
        }
        else
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81054));
        }
    }

    /// <summary>
    /// On "ok", the player's pass and purchase counts and gold are replaced with the server's
    /// values and the counter label is refreshed. Result strings not listed here produce no
    /// message.
    /// </summary>
    public void OnBuySceneCountMsgReply(Messages.AddSceneCountMsgReply reply)
    {
        if ("ok" == reply.result)
        {
            Player.Instance.SetBuySceneCount(reply.sceneinfo.id, reply.sceneinfo.passNum, reply.sceneinfo.intraday_buy_count);
            // Read after SetBuySceneCount so the label shows the count the server just granted.
            int passNum = Player.Instance.GetPassNum(reply.sceneinfo.id);
            SceneInfoData sData = DataTableManager.Instance.GetSceneInfoData(reply.sceneinfo.id);
            Player.Instance.SetGold(reply.newgold);
            if (sData != null)
            {
                ulNum.text = passNum.ToString() + "/" + sData.passtimes.ToString();
            }

            if (CampaignPanel.Instance!=null)
            {
                CampaignPanel.Instance.UpdateFinishTips();
            }
            
        }
        else
        {
            if ("notscene" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81055));
            }
            else if ("notfound" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81056));
            }
            else if ("have" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81056));
            }
            else if ("insuffcientgold" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940));
            }
            else if ("MaxCount" == reply.result)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80886));
            }
        }
        
    }
}
