/*
 * Drives the bounty-task panel, where the player views the current bounty task and its rewards,
 * accepts it by spending tokens, or pays gold to reroll it. Awake registers this panel's reply
 * handlers with NetworkManager, so every refresh, accept and token-info reply comes back here.
 * Show either rebuilds the view from the stored task ID or, when that ID is -1, asks the server
 * for a task first. Accepting locks input, plays an animation and, after a delay, applies the
 * server totals and shows the next task. The gold and token costs depend on the server clock hour,
 * and a repeating one-second timer keeps the token recovery countdown current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class BountyTaskPanel : PanelCommon
{

    /// <summary>
    /// Set in Awake; the last panel instance to wake is the one other code reaches.
    /// </summary>
    public static BountyTaskPanel Instance;
    public GameObject clickBk;
  
    public UILabel ulTitleName;           
    public UISprite bakIcon;       
    public UILabel ulContext;
    public UILabel awardTimeTips;//领取时间
    public UILabel costNum;//刷新消耗
    public UILabel halfTipsLabel;
    public UILabel ulConchCount;
    public UILabel ulTaskTimesTxt;              
    public UIButton ubAccept;
    public UILabel recoverTime;
    
    //bounty ranking info 
    public UILabel curStarNum;
    public UILabel curStarIndex;
    public GameObject nostarIndex;
    public UILabel curFinishNum;
    public UILabel curFinishindex;
    public GameObject noFnishIndex;
  
    /// <summary>
    /// Instantiated once per reward entry by AddPrefabToGrid and parented under uiGrid.
    /// </summary>
    public GameObject awardPrefab;//悬赏奖励物品预制物
    public UIGrid uiGrid;                     //奖励物品 grid
    public GameObject uiRefresh;              //刷新按钮
    public GameObject newAwardFlag;
  
    public UILabel txtLabel1;                 //悬赏任务 
    public UILabel txtLabel2;                 //1.需求 

    public UILabel txtLabel3;                 //1.6-1.7 18:00 -20: 00
    public UILabel txtLabel4;                 //悬赏任务领取时间

    public UILabel txtLabel5;                 //1.需求 : 
    public UILabel txtLabel6;                 //2.满足条件

    public UILabel txtLabel7;                 //任务奖励
    public UILabel txtLabel8;                 //悬赏积分

    public UILabel txtLabel9;                 //完成悬赏活动
    public UILabel txtLabel10;                //可得

    public UILabel txtLabel11;                //刷新消耗
    public UILabel txtLabel12;                //元宝

    public UILabel txtLabel13;                //本次消耗
    public UILabel txtLabel14;                //元宝

    public UILabel txtLabel15;                //成功领取
    public UILabel txtLabel16;                //本日活动

    public  UILabel uiCostGlod;              //消耗元宝值
    public UILabel uihalfCostGlodTips;       //80782半价提示

    /// <summary>
    /// Gold price of one reroll; stays 5 until SetCastGlod sets it from the config, and RefreshTask
    /// checks the player's gold against it.
    /// </summary>
    [HideInInspector]
    public  int nCostGold = 5;

    /// <summary>
    /// Selects which of the three configured reroll prices applies; the replies keep it in 1..3 and
    /// map anything else to 3.
    /// </summary>
    [HideInInspector]
    public int nCostGlodParam_1 = 2;

    /// <summary>
    /// Last token count RecoverTimer saw; a change triggers RefreshUI.
    /// </summary>
    private int oldCount = 0;

 
    #region star ani
    /// <summary>
    /// Expects exactly five star objects, each with a UISprite and a TweenScale, because Awake and
    /// Init index slots 0 to 4.
    /// </summary>
    public GameObject[] goUsStar = new GameObject[5];
    private TweenScale[] tsUsStar = new TweenScale[5];
    private UISprite[] usStar = new UISprite[5];
    #endregion
		public GameObject shaodi, xunluo, datie, luandou;

    /// <summary>
    /// Reward entries now in the grid, kept so the next Init can destroy them.
    /// </summary>
    List<GameObject> awardItems = new List<GameObject>();
    /// <summary>
    /// Unix epoch; RecoverTimer adds the server's token timestamp, in seconds, to these ticks.
    /// </summary>
    private DateTime startTime = new DateTime(1970, 1, 1); // UTC时间	
    /// <summary>
    /// Reused by every RecoverTimer tick, which clears it first, to build the countdown text.
    /// </summary>
    private StringBuilder sbBTSpanTime = new StringBuilder();
	  	 
    #region MonoBehaviour functions

    void Awake()
    {
        Instance = this;

        // Caches each star's sprite and tween once, so Init and StarEffectPlay can work on them
        // without lookups.
        for (int i = 0; i < 5; i++)//init star
        {
            usStar[i] = goUsStar[i].GetComponent<UISprite>();
            tsUsStar[i] = usStar[i].GetComponent<TweenScale>();
        }

        // From here on, replies to these three requests reach this panel's handlers.
        NetworkManager.Instance.refreshBounty.OnTRCallBack = RefreshTaskReply;
        NetworkManager.Instance.acceptBounty.OnTRCallBack = AcceptTaskReply;
        NetworkManager.Instance.getBountyBrand.OnTRCallBack = GetBountyBrandReply;
			
			InitAni ();
            // The panel starts hidden until Show is called.
            Hide();
    }


	// Use this for initialization
	void Start () {
      // RecoverTimer runs at once and then every second while this object lives, hidden or not.
      InvokeRepeating("RecoverTimer", 0f, 1f);  
      
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80761) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80764) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80581);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80762);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80763) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80765);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80766);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80767);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80478);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80768);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80089);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80770);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80089);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80769);
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80769);
	}
    #endregion

    /// <summary>
    /// //1.6  12 ：00---14：00  号都特殊领取时间
    //   1.7	18：00-20：00      号都特殊领取时间
    /// </summary>
    /// <returns></returns>
    private bool  IsAwardTime()
    {
        // True when the server hour is in [12,14) or [18,20); for example 13:59 counts, but 14:00
        // does not.
        if ((ServersTimeManage.Instance.GetCurServersTime().Hour >= 12 && ServersTimeManage.Instance.GetCurServersTime().Hour < 14)
		    ||(ServersTimeManage.Instance.GetCurServersTime().Hour >= 18 && ServersTimeManage.Instance.GetCurServersTime().Hour < 20))
        {
            return true;
        }
        return false;
    }

		void InitAni()
		{
			shaodi.SetActive(false);
			xunluo.SetActive(false);
			datie.SetActive(false);
			luandou.SetActive(false);
		}
		void ShowAni(int type)
		{
			// Clears all four animation objects first, so at most one is active afterwards.
			InitAni ();
			switch(type)
			{
				case 0:
				shaodi.SetActive(true);
				break;
				case 1:
				xunluo.SetActive(true);
				break;
				case 2:
				datie.SetActive(true);
				break;
				case 3:
				luandou.SetActive(true);
				break;
				// Any type outside 0..3 gets the same animation as type 3.
				default:
				luandou.SetActive(true);
				break;
			}
		}

    #region function methods
    /// <summary>
    /// 初始化当前悬赏任务
    /// </summary>
    void Init(int bountyID)
    {
        // DestroyImmediate removes the old entries right away, so the Reposition later in this
        // call lays out only the new ones.
        foreach (var item in awardItems)
        {
            GameObject.DestroyImmediate(item);
        }
        awardItems.Clear();

        //悬赏任务
        var btd = DataTableManager.Instance.GetBountyTaskData(bountyID);
        var playerLevel = DataTableManager.Instance.GetPlayerLevel(Player.Instance.LEVEL);
        // The player-level row is only checked for existence; if it or the task row is missing,
        // the grid is left empty and the texts keep their old values.
        if (btd != null && playerLevel != null)
        {
            IconData iconData = DataTableManager.Instance.GetIconDataByID(btd.icon);
            if (iconData != null)
            {
             
              StaticInstance.Instance.StartCoroutine(
                        IconManage.instance.SetIcon(iconData.atlas, bakIcon, iconData.name, true, false, false));
            }//bg icon


            // Star slots 0 and 1 are never touched here; slots 2 to 4 light up at quality 3, 4 and
            // 5. Quality 4, for example, lights slots 2 and 3 and hides slot 4.
            usStar[2].enabled = false;
            usStar[3].enabled = false;
            usStar[4].enabled = false;    
            if (btd.quality >= 3)
            {
                usStar[2].enabled = true;
            }
                    
            if (btd.quality >= 4)
            {
                usStar[3].enabled = true;
            }
                
            // At top quality the reroll button is hidden.
            if (btd.quality >= 5)
            {
                usStar[4].enabled = true;
                uiRefresh.SetActive(false);
            }
            else
            {
                uiRefresh.SetActive(true);
            }
                 

           //BountyMoney
            int bountyMoney = btd.conch;
            bool showDoubleAward = false;
            AddPrefabToGrid(FakeItem.GetFakeItemByFakeType(ENUM_FAKE_ITEM.bountymoney), bountyMoney, showDoubleAward);

            //money
            float dropMoney =  Player.Instance.GetSceneDropMoney();
            // Scene drop money scaled by the task coefficient and truncated; for example 1234.5 ×
            // 1.5 = 1851.75 gives 1851.
            int money = (int)(dropMoney * btd.moneyCoefficient);
            AddPrefabToGrid(FakeItem.GetFakeItemByFakeType(ENUM_FAKE_ITEM.money), money);

            //other item
            int fakeItemId = FakeItem.GetFackItemByAwarkType((ENUM_EXCEL_AWARD_TYPE)btd.awardType);
            int itemId;
            // A fake-item ID of 0 means the award type has no such mapping, so the table's item ID
            // is used instead.
            if (fakeItemId == 0)
            {
                itemId = btd.item;
            }
            else
            {
                itemId = fakeItemId;
            }
            AddPrefabToGrid(itemId, btd.itemNum);

            // Lays out the three entries just added: bounty points, money and the item.
            uiGrid.Reposition();
      
                   
            //text
            ulTitleName.text = DataTableManager.Instance.GetTxtDataByID(btd.name);
            ulContext.text = DataTableManager.Instance.GetTxtDataByID(btd.condition);
                   

            ulConchCount.text = Player.Instance.BountyMoney.ToString();//任务积分
            UpdateNewAwardFlag();
        }
    }
    public int SetCostGlodRate()
    {
       // Besides returning the rate, this shows or hides the half-price tip; the server hour
       // [18,20) gives 2 and any other hour gives 1.
       if ((ServersTimeManage.Instance.GetCurServersTime().Hour >= 18 && ServersTimeManage.Instance.GetCurServersTime().Hour < 20))
        {
            uihalfCostGlodTips.enabled = true;
            return 2; //特殊时间段按2算
        }
        else
        { 
            uihalfCostGlodTips.enabled = false;
            return 1;
        } 
    }
    //设置消耗元宝
    public void SetCastGlod()
    {
        // Rate 2 takes the "Special" config prices and rate 1 the "Normal" ones, each indexed by
        // nCostGlodParam_1.
        if (SetCostGlodRate() == 2)
        {
            switch (nCostGlodParam_1)//这里按自动刷新 算能刷新5  10 20  目前只针对刷新按钮 接消息 请参见 刷新按钮消息返回
            {
                case 1:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldSpecialOne;
                    break;
                case 2:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldSpecialTwo;
                    break;
                case 3:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldSpecialThree;
                    break;
                default:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldSpecialThree;
                    break;
            }
        }
        else
        {
            switch (nCostGlodParam_1)//这里按自动刷新 算能刷新5  10 20  目前只针对刷新按钮 接消息 请参见 刷新按钮消息返回
            {
                case 1:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldNormalOne;
                    break;
                case 2:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldNormalTwo;
                    break;
                case 3:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldNormalThree;
                    break;
                default:
                    nCostGold = GameConfigManager.gameConfig.bountyConsumeGoldNormalThree;
                    break;
            }
        }

        uiCostGlod.text = nCostGold.ToString();
        // Red when the player cannot pay the shown price, green otherwise.
        if (Player.Instance.GOLD < nCostGold)
        {
            uiCostGlod.color = Color.red;
        }
        else
        {
            uiCostGlod.color = Color.green;
        }

    }

    /// <summary>
    /// 设置消耗悬赏令数量文本 特殊时间段减半
    /// </summary>
    /// <returns></returns>
    public int SetBountyCountCostNum()
    {

        // From 12:00 up to 14:00 server time the token cost is the daily value halved with integer
        // division; for example 5 becomes 2. This call also toggles halfTipsLabel.
        if ((ServersTimeManage.Instance.GetCurServersTime().Hour >= 12 && ServersTimeManage.Instance.GetCurServersTime().Hour < 14))
        {
            halfTipsLabel.enabled = true;
            return GameConfigManager.gameConfig.bountyTimesDaily/2;
        }
        else
        { 
            halfTipsLabel.enabled = false;
            return GameConfigManager.gameConfig.bountyTimesDaily;
        } 
    }
    public void setCostNum()
    {
        costNum.text = SetBountyCountCostNum().ToString();
        // Evaluates the cost again instead of reusing the value above; the label turns red when
        // the player holds fewer tokens than that cost.
        if (Player.Instance.BountyCount < SetBountyCountCostNum())
        {
            costNum.color = Color.red;
        }
        else
        {
            costNum.color = Color.green;
        }
    }

    public override void Show()
    {
        MainMenuPanel.Instance.panelType = PANELTYPE.BountyTaskPanel;
        // Without a player nothing is loaded and base.Show is not called, though the ranking
        // requests below still go out.
        if (Player.Instance)
        {
            GetBountyBrand();

            // 主要解决重连时，任务菜单无法弹出。
            if (Player.Instance.BountyTask == -1)
            {
                Messages.RefreshBountyMsg request = new Messages.RefreshBountyMsg();
                NetworkManager.Instance.refreshBounty.SendMessage(request);
            }
            else
            {
                Init(Player.Instance.BountyTask);
            }

            // Turns the award-time tip fully opaque each time the panel opens.
            awardTimeTips.alpha = 1.0f;
            base.Show();
        }

        if (BountyRankingPanel.Instance)
        {
            BountyRankingPanel.Instance.SendGetFinishRankingMsg(0);
            BountyRankingPanel.Instance.SendGetStarRankingMsg(0);
        }

    }

    /// <summary>
    /// 更新悬赏积分值
    /// </summary>
    public void UpdateCurPoint()
    {
        ulConchCount.text = Player.Instance.BountyMoney.ToString();
    }

    /// <summary>
    /// 更新领取奖励标签
    /// </summary>
    public void UpdateNewAwardFlag()
    {
        if (Player.Instance.CanGetBountyAward())
        {
            newAwardFlag.SetActive(true);
        }
        else
        {
            newAwardFlag.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void RefreshTask()
    {
        //玩家元宝不足则弹出充值界面
        if (Player.Instance.GOLD < nCostGold)
        {            
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowGoToPayPanel();
            }
        }
        else
        {
            Messages.RefreshBountyMsg request = new Messages.RefreshBountyMsg();
            NetworkManager.Instance.refreshBounty.SendMessage(request);
        }
    }

     /// <summary>
     /// 收到刷新悬赏任务后回掉函数
     /// </summary>
     /// <param name="reply"> 刷新悬赏任务返回值</param>
    public void RefreshTaskReply(Messages.RefreshBountyMsgReply reply)
    {
        // Unhandled result strings are ignored without a notice.
        if (reply.result == "ok")
        {
            if (Player.Instance)
            {
                Init(reply.bountyID);

                BountyTaskData taskData = DataTableManager.Instance.GetBountyTaskData(reply.bountyID);
                // Star slots are zero-based, so quality 3 replays the tween on slot 2.
                StarEffectPlay(taskData.quality-1);

                // The new ID is stored only after Init, which takes it as an argument instead of
                // reading the player.
                Player.Instance.BountyTask = reply.bountyID;
                Player.Instance.SetGold(reply.gold);
                //刷新带有玩家头像的角标数量
			          if(reply.refreshStartcostCount < 1 || reply.refreshStartcostCount > 3)
			         {
					     nCostGlodParam_1 = 3;
				       }
				     else
                   {
					    nCostGlodParam_1 = reply.refreshStartcostCount;
				      }
				     //刷新toped meun bounty 红点角标数量
				     SetCastGlod();
            }
        }
        else if (reply.result == "limitlevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
        }
        else if (reply.result == "noRandom")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81025), 0);
        }
        else if (reply.result == "nogold")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
        }
        else if (reply.result == "saveBountyTaskerror")
        {
            Debug.LogError("错误的悬赏任务ID：" + Player.Instance.BountyTask.ToString());
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81026), 0);
        }
    }
    /// <summary>
    ///购买悬赏令
    /// </summary>
     public void BuyBountyCount()
    {
         if (ExchangeOrUseMakeSurePanel.Instance != null)
        {
            ExchangeOrUseMakeSurePanel.Instance.ShowExchangePanel(2);
        }
    }
    
    /// <summary>
    /// 接取任务
    /// </summary>
    public void AcceptTask()
    {
        
        // Checked before the token cost, so a full bag blocks accepting even when the player has
        // enough tokens.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
        }else
           
        {
            //消耗令牌，玩家令牌不足则开启购买界面
            if (Player.Instance.BountyCount < SetBountyCountCostNum())
            {
                if (ExchangeOrUseMakeSurePanel.Instance != null)
                {
                    ExchangeOrUseMakeSurePanel.Instance.ShowExchangePanel(2);
                }
            }
            else
            {
                // Input is locked and the accept button hidden until AcceptTaskReply fails or
                // DelayShowAward ends.
                if (TopPanel.Instance)
                {
                    TopPanel.Instance.CantUse();
                }
                clickBk.SetActive(true);
                Messages.AcceptBountyMsg request = new Messages.AcceptBountyMsg();
                NetworkManager.Instance.acceptBounty.SendMessage(request);
							// Looks up the task that is still stored, since the new ID only
							// arrives with the reply.
							BountyTaskData curData = DataTableManager.Instance.GetBountyTaskData(Player.Instance.BountyTask);
							if (curData != null)
							{
								ShowAni (curData.ani);
								ubAccept.gameObject.SetActive (false);
							}
            }
        }
      
        
    }

    /// <summary>
    /// 领取悬赏返回调函数
    /// </summary>
    public void AcceptTaskReply(Messages.AcceptBountyMsgReply reply)
    {
        if (reply.result == "ok")
        {
            //高级悬赏任务 次数增加
            long num = Player.Instance.GetdailyLimitTimes("countBounty");
            // Adds one to the daily "countBounty" counter held on the player.
            Player.Instance.SetdailyLimitTimes("countBounty", num + 1, -1);


            // Must run before BountyTask is overwritten, because the finished task's quality goes
            // into the star total below.
            BountyTaskData curBountyTask = DataTableManager.Instance.GetBountyTaskData(Player.Instance.BountyTask);
            Player.Instance.BountyTask = reply.newTaskID;

				
            // The 1.5-second wait lets the accept animation play before the rewards appear.
            StartCoroutine(DelayShowAward(reply, 1.5f));
           
            Player.Instance.PLAYERSAVEINFO.daytotalfinishbountynum++;
            Player.Instance.PLAYERSAVEINFO.daytotalfinishbountystarnum += curBountyTask.quality;

            if (BountyRankingPanel.Instance)
            {
                BountyRankingPanel.Instance.SendGetFinishRankingMsg(0);
                BountyRankingPanel.Instance.SendGetStarRankingMsg(0);
            }
        }
        else
        {
            // On failure, undo what AcceptTask did: unlock input, clear the animation and show the
            // accept button again before the notice.
            if (TopPanel.Instance)
            {
                TopPanel.Instance.DoUse();
            }
            clickBk.SetActive(false);
            InitAni();
            ubAccept.gameObject.SetActive(true);
            if (reply.result == "limitlevel")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
            }
            else if (reply.result == "notask")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81027), 0);
            }
            else if (reply.result == "limitCount")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81028), 0);
            }
            else if (reply.result == "nodata")
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81029), 0);
            }
            else if (reply.result == "saveBountyTaskerror")
            {
                Debug.LogError("错误的悬赏任务ID：" + Player.Instance.BountyTask.ToString());
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81026), 0);
            }
        }
    }

    /// <summary>
    /// 延迟显示奖励物品界面
    /// </summary>
    /// <param name="reply">领取成功的回调信息</param>
    /// <param name="seconds">延迟多久显示</param>
    /// <returns></returns>
    IEnumerator DelayShowAward(Messages.AcceptBountyMsgReply reply, float seconds)
    {
        // The reply is checked again after the wait, but the input unlock at the end runs whatever
        // the result.
        yield return new WaitForSeconds(seconds);
        //任务领取成功
        if (reply.result == "ok")
        {
					InitAni ();
            //悬赏积分
            int oldBountyMoney = Player.Instance.BountyMoney;
            Player.Instance.SetBountyMoney(reply.bountyMoney);
            // Only the gain is shown, which is the server total minus the old value; for example
            // 120 to 150 shows 30, and no gain shows nothing.
            if (0 < reply.bountyMoney - oldBountyMoney)
            {                
                GetAwardPanel.Instance.SetItemToPanel((int)ENUM_FAKE_ITEM.bountymoney, reply.bountyMoney - oldBountyMoney,false,false,false,false,false);
            }

            //货币
            int oldMoney = Player.Instance.MONEY;
            Player.Instance.SetMoney(reply.money);
            if (0 < reply.money - oldMoney)
            {
                GetAwardPanel.Instance.SetItemToPanel((int)ENUM_FAKE_ITEM.money, reply.money - oldMoney, false, false, false, false, false);
            }

            //新任务
            Init(reply.newTaskID);

            //领取奖励
            if (reply.getitems != null)
            {
                Player.Instance.GetAward(reply.getitems, true, false);
            }
            if (reply.holidaitems != null)
            {
                Player.Instance.HolidayAward(reply.holidaitems);
            }
            //显示领取奖励界面                     
            GetAwardPanel.Instance.ShowAwardPanel();            
                   

            //悬赏令
            int nCount = reply.bountyBrandCount;
            StringBuilder sbTimesTxt = new StringBuilder();
            sbTimesTxt.Length = 0;
            // The count is shown green and the maximum white, for example "3/10".
            sbTimesTxt.AppendFormat("[00FF00]{0}/[FFFFFF]{1}", nCount, GameConfigManager.gameConfig.bountyTokenCountMax);
            ulTaskTimesTxt.text = sbTimesTxt.ToString();
            Player.Instance.SetBountyCount(nCount);
            setCostNum();

            //刷新带有玩家头像的角标数量
            if (reply.refreshStartcostCount < 1 || reply.refreshStartcostCount > 3)
            {
                nCostGlodParam_1 = 3;
            }
            else
            {
                nCostGlodParam_1 = reply.refreshStartcostCount;
            }
            //刷新toped meun bounty 红点角标数量
            SetCastGlod();

            if (ActivityPanel.Instance != null)
            {
                ActivityPanel.Instance.UpdateBountyFlag();
            }
            ubAccept.gameObject.SetActive(true);
        }
       
        if (TopPanel.Instance)
        {
            TopPanel.Instance.DoUse();
        }
        clickBk.SetActive(false);
    }

    /// <summary>
    /// 获得悬赏令的信息
    /// </summary>
    public void GetBountyBrand()
    { 
           // The reply is handled by GetBountyBrandReply, which Awake registered.
           Messages.GetBountyBrandMsg request = new Messages.GetBountyBrandMsg();
            NetworkManager.Instance.getBountyBrand.SendMessage(request);
    }
    /// <summary>
    /// On "ok" this updates the token text and count, the token cost and the reroll price; any
    /// other result changes nothing.
    /// </summary>
    public void GetBountyBrandReply(Messages.GetBountyBrandMsgReply reply)
    {
        if (reply.result == "ok")
        {
            int nCount = reply.bountyBrandCount;
            StringBuilder sbTimesTxt = new StringBuilder();
            sbTimesTxt.Length = 0;
            sbTimesTxt.AppendFormat("[00FF00]{0}/[FFFFFF]{1}", nCount, GameConfigManager.gameConfig.bountyTokenCountMax);
            ulTaskTimesTxt.text = sbTimesTxt.ToString();
            Player.Instance.SetBountyCount(nCount);

            setCostNum();

            //刷新带有玩家头像的角标数量
            if (reply.refreshStartCostCount < 1 || reply.refreshStartCostCount > 3)
            {
                nCostGlodParam_1 = 3;
            }
            else
            {
                nCostGlodParam_1 = reply.refreshStartCostCount;
            }
            //刷新toped meun bounty 红点角标数量
            SetCastGlod();  
        }
    }

    /// <summary>
    /// 点击帮助按钮
    /// </summary>
    public void Help()
    {
        RuleTextPanel.Instance.Show(113);
    }

    /// <summary>
    /// 点击兑换按钮
    /// </summary>
    public void Exchange()
    {
        // Hands this panel's Hide to ShowPanel before the exchange panel opens.
        ShowPanel.Inst.SetHideFunc(Hide, false);
        ShowPanel.Inst.ShowAnyExchangePanel(ExchangePanel.Bounty);

    }

    /// <summary>
    /// 添加奖励物品
    /// </summary>
    /// <param name="id">物品在数据表中的Id</param>
    /// <param name="num">数量</param>
    private void AddPrefabToGrid(int id, int num,bool showDA = false)
    {
        // The new entry joins awardItems, so the next Init destroys it.
        GameObject obj = Instantiate(awardPrefab) as GameObject;
        if (obj != null)
        {
            ShowItemInfo itemInfo = obj.GetComponent<ShowItemInfo>();
            // The double-award flag is set before Init is called on the entry.
            itemInfo.showDoubleAward = showDA;
            itemInfo.Init(id, num);

            uiGrid.AddChild(obj.transform);
            // Scale is reset to one after the entry is parented to the grid.
            obj.transform.localScale = Vector3.one;
            awardItems.Add(obj);
        }
        
    }
    #endregion

    public void ShowActiveGetAwardPanel()
    {
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowActiveGetAwardPanel(ENUM_ACTIVEAWARD_TYPE.bountyAward);
        }
    }

    public void OpenaBountyRankingPanel()
    {
        if (null!=BountyRankingPanel.Instance)
        {
            BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.FinishRanking);
        }
    }

    public void UpdateRankingInfo()
    {
        curStarNum.text =  Player.Instance.PLAYERSAVEINFO.daytotalfinishbountystarnum.ToString();
        // A rank shows only when it is not 0 and at most 200; for example 150 shows "150", while 0
        // or 201 shows the no-rank object.
        if (Player.Instance.bountyStarIndex <= 200 && Player.Instance.bountyStarIndex != 0)
        {
            curStarIndex.gameObject.SetActive(true);
            nostarIndex.SetActive(false);
            curStarIndex.text = Player.Instance.bountyStarIndex.ToString();
        }
        else
        {
            curStarIndex.gameObject.SetActive(false);
            nostarIndex.SetActive(true);
        }

        curFinishNum.text = Player.Instance.PLAYERSAVEINFO.daytotalfinishbountynum.ToString();
        if (Player.Instance.bountyFinishIndex <= 200 && Player.Instance.bountyFinishIndex != 0)
        {
            curFinishindex.gameObject.SetActive(true);
            noFnishIndex.SetActive(false);
            curFinishindex.text = Player.Instance.bountyFinishIndex.ToString();
        }
        else
        {
            curFinishindex.gameObject.SetActive(false);
            noFnishIndex.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新消耗次数
    /// </summary>
    public void RefreshUI()
    {
        // Uses the token count already stored on the player, while the replies use the server's
        // count.
        StringBuilder stb = new StringBuilder();
        stb.Length = 0;
        stb.AppendFormat("[00FF00]{0}/[FFFFFF]{1}", Player.Instance.BountyCount, GameConfigManager.gameConfig.bountyTokenCountMax);
        ulTaskTimesTxt.text = stb.ToString();
        setCostNum();
    }

    private void StarEffectPlay(int i)
    {
        // Activates the star and replays its scale tween from the beginning; i must be 0..4.
        goUsStar[i].SetActive(true);
        tsUsStar[i].ResetToBeginning();
        tsUsStar[i].PlayForward();
    }
    
    public void RecoverTimer()
    {
        // Number of tokens still missing; zero or less means full, and the timer shows zeros.
        int Num = GameConfigManager.gameConfig.bountyTokenCountMax - Player.Instance.BountyCount;
        sbBTSpanTime.Length = 0;
     

        if (Num <= 0)
        {
            sbBTSpanTime.Append(string.Format(DataTableManager.Instance.GetTxtDataByID(81112),"00","00","00"));
        }
        else
        {
            // The stored value counts seconds since 1970, so it is scaled to ticks and added to
            // the epoch.
            DateTime olderTime = new DateTime(Player.Instance.bountyUsdTicks * TimeSpan.TicksPerSecond + this.startTime.Ticks);
            TimeSpan TS1 = ServersTimeManage.Instance.GetCurServersTime() - olderTime;
            // Remaining seconds = recovery minutes × 60 − elapsed; for example 30 minutes with 600
            // seconds elapsed leaves 1200, shown as "00:20:00".
            int seconds = -((int)TS1.TotalSeconds - GameConfigManager.gameConfig.bountyTokenCountResumeTime * 60);
            TS1 = TimeSpan.FromSeconds(seconds);

            sbBTSpanTime.Append("00:");
            // Pads single digits, so 5 minutes prints as "05".
            if (TS1.Minutes / 10 <= 0) 
            {
               sbBTSpanTime.Append(0);
            }
            sbBTSpanTime.Append(TS1.Minutes);
            sbBTSpanTime.Append(":");
            if (TS1.Seconds / 10 <= 0)
            {
                sbBTSpanTime.Append(0);
            }
            sbBTSpanTime.Append(TS1.Seconds);

            //显示恢复悬赏令的恢复时间
            sbBTSpanTime.Append(string.Format(DataTableManager.Instance.GetTxtDataByID(81444), string.Empty, string.Empty, string.Empty));
        }

        recoverTime.text = sbBTSpanTime.ToString();
      
        // oldCount starts at 0, so the first tick with any tokens also refreshes the UI; after
        // that RefreshUI runs only when the count changes.
        if (oldCount != Player.Instance.BountyCount)
        {
            oldCount = Player.Instance.BountyCount;
            RefreshUI();
        }
    }
}
