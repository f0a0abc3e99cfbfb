/*
 * Drives the daily-scene difficulty picker. Show reads the scene type held in LogicManage, fills
 * the four reward slots and the four battle-point digit rows from that type's DailySceneData, and
 * turns each difficulty button on or marks it locked by the player's level. The difficulty buttons
 * write a value from 1 to 4 into LogicManage, and SendDailySceneEnterMsg sends that value with the
 * type to the server. The reply reaches OnDailySceneEnterMsgReply through the callback set in
 * Start. It either shows an error notice, or copies the confirmed type and difficylty back,
 * switches logic to the daily scene and keeps the token.
 */
using UnityEngine;
using Messages;

public class SelectDailyHardPanel	: PanelCommon
{
	/// <summary>
	/// Four reward slots in difficulty order, 0 normal, 1 hard, 2 hero, 3 epic, filled by SetIcon.
	/// </summary>
	public ShowItemInfo[] showItemInfo;
	/// <summary>
	/// One digit-row parent per difficulty, in the same order. Each one is shifted left as unused
	/// digits are hidden, so the shown number stays aligned.
	/// </summary>
	public GameObject[] battlePointNumPosition;
	/// <summary>
	/// One marker per difficulty, shown only when that row's battle point was divided by 10000 to
	/// fit six digits.
	/// </summary>
	public GameObject[] battlePointWan;
	/// <summary>
	/// Twenty-four digit sprites, six per difficulty: 0-5 normal, 6-11 hard, 12-17 hero, 18-23
	/// epic. Inside a group the lowest index holds the ones digit.
	/// </summary>
	public UISprite[] battlePointNum;
	public UILabel normalNum;
	public UILabel hardNum;
	public UILabel heroNum;
	public UILabel epicNum;

	public UILabel normalLevelNum;
	public UILabel hardLevelNum;
	public UILabel heroLevelNum;
	public UILabel epicLevelNum;

	public GameObject NormalBN;
	public GameObject HardBN;
	public GameObject HeroBN;
	public GameObject EpicBN;

	public GameObject hardNotOpen;
	public GameObject heroNotOpen;
	public GameObject epicNotOpen;

	/// <summary>
	/// Copied from a successful enter reply, and only after ChangeLogic has already run.
	/// </summary>
	public int token;
	public int num=0;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public UILabel txtLabel5;
	public UILabel txtLabel6;
	public UILabel txtLabel7;
	public UILabel txtLabel8;
	public UILabel txtLabel9;

	private static SelectDailyHardPanel instance;
	/// <summary>
	/// Indexed by digit value, so numberSprite[d] is the sprite that draws digit d.
	/// </summary>
	private string[] numberSprite = new string[]{
		"Main_ZhanLi_0",
		"Main_ZhanLi_1",
		"Main_ZhanLi_2",
		"Main_ZhanLi_3",
		"Main_ZhanLi_4",
		"Main_ZhanLi_5",
		"Main_ZhanLi_6",
		"Main_ZhanLi_7",
		"Main_ZhanLi_8",
		"Main_ZhanLi_9"
	};
	public static SelectDailyHardPanel Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		// Registers the singleton and hides the panel until Show is called.
		instance = this;
		Hide();
	}

	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81583);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80701);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80224);
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80701);
		txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80224);
		txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80701);
		txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80224);
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80701);
		txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80224);

		// Routes enter replies to this panel, so SendDailySceneEnterMsg gets its result through
		// OnDailySceneEnterMsgReply.
		NetworkManager.Instance.dailySceneEnterMsg.OnTRCallBack = OnDailySceneEnterMsgReply;
	}

	public override void Show()
	{
		// The type comes from LogicManage and is not passed in, so the caller must set
		// DailySceneType before calling Show.
		int type = LogicManage.Instance.DailySceneType;
		ShowSelectHardPanel(type);
		ShowLevelState();
		base.Show();
		gameObject.transform.localPosition = new Vector3(0.0f,35.0f,0.0f);
	}

	/// <summary>
	/// Sends the type and difficulty currently held in LogicManage, so a difficulty button must
	/// have set DailySceneDifficylty first. A full bag opens the bag-full panel and sends nothing.
	/// </summary>
	public void SendDailySceneEnterMsg()
	{
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
		}
		else
		{
			DailySceneEnterMsg msg = new DailySceneEnterMsg();
			msg.type = LogicManage.Instance.DailySceneType;
			msg.difficylty = LogicManage.Instance.DailySceneDifficylty;
			NetworkManager.Instance.dailySceneEnterMsg.SendMessage(msg);
		}

	}
	
	public void OnDailySceneEnterMsgReply( DailySceneEnterMsgReply reply ) 
	{
		// Each known failure string maps to one notice text. Any other failure string returns
		// without showing anything.
		if (reply.result != "ok")
		{
			if (reply.result == "errortype")
			{
				if (NoticePanel.Instance)
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80140),0);
			}

			else if (reply.result == "errortime")
			{
				if (NoticePanel.Instance)
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80130),0);
			}

			else if (reply.result == "errorlevel")
			{
				if (NoticePanel.Instance)
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129),0);
			}

			else if (reply.result == "errorenter")
			{
				if (NoticePanel.Instance)
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81121),0);
			}

			else if (NoticePanel.Instance)
				return;
		}
		else
		{
			// The reply's values replace the local ones, so the scene that is entered is the one
			// the server confirmed, not the one that was requested.
			LogicManage.Instance.DailySceneType = reply.type;
			LogicManage.Instance.DailySceneDifficylty = reply.difficylty;

			LogicManage.Instance.ChangeLogic(LOGICMODE.DailyScene);
			token = reply.token;
		}
	}

	public void ShowSelectHardPanel(int type)
	{
		SetIcon(type);
	}

	/// <summary>
	/// Types 1 and 3 show a fixed item, money or luckydraw points, with each difficulty's AN
	/// amount. Types 2 and 4 show the item whose ID is in each AD field and skip any slot whose ID
	/// has no ItemData, so that slot keeps its earlier contents. Any other type changes nothing and
	/// never reaches SetPanelInfo. Missing table data logs an error and also skips it.
	/// </summary>
	private void SetIcon(int type)
	{
		if (type == 1)
		{
			DailySceneData dataByID = DataTableManager.Instance.GetDailySceneDataByID(type);
			if (dataByID != null)
			{
				showItemInfo[0].Init(CommonItemID.money, dataByID.normalAN);
				showItemInfo[1].Init(CommonItemID.money, dataByID.hardAN);
				showItemInfo[2].Init(CommonItemID.money, dataByID.heroAN);
				showItemInfo[3].Init(CommonItemID.money, dataByID.epicAN);

				SetPanelInfo(type);
			}
			else
			{
				Debug.LogError("数据错误！！！");
			}
		}

		if (type == 2)
		{
			DailySceneData dataByID = DataTableManager.Instance.GetDailySceneDataByID(type);
			if (dataByID != null)
			{
				ItemData item1 = DataTableManager.Instance.GetItemDataByID(dataByID.normalAD);
				ItemData item2 = DataTableManager.Instance.GetItemDataByID(dataByID.hardAD);
				ItemData item3 = DataTableManager.Instance.GetItemDataByID(dataByID.heroAD);
				ItemData item4 = DataTableManager.Instance.GetItemDataByID(dataByID.epicAD);
				if (item1 != null)
					showItemInfo[0].Init(dataByID.normalAD,dataByID.normalAN);
				if (item2 != null)
					showItemInfo[1].Init(dataByID.hardAD,dataByID.hardAN);
				if (item3 != null)
					showItemInfo[2].Init(dataByID.heroAD,dataByID.heroAN);
				if (item4 != null)
					showItemInfo[3].Init(dataByID.epicAD,dataByID.epicAN);

				SetPanelInfo(type);
			}
			else
			{
				Debug.LogError("数据错误！！！");
			}
		}

		if (type == 3)
		{
			DailySceneData dataByID = DataTableManager.Instance.GetDailySceneDataByID(type);
			if (dataByID != null)
			{
				showItemInfo[0].Init(CommonItemID.luckydrawPoint, dataByID.normalAN);
				showItemInfo[1].Init(CommonItemID.luckydrawPoint, dataByID.hardAN);
				showItemInfo[2].Init(CommonItemID.luckydrawPoint, dataByID.heroAN);
				showItemInfo[3].Init(CommonItemID.luckydrawPoint, dataByID.epicAN);

				SetPanelInfo(type);
			}
			else
			{
				Debug.LogError("数据错误！！！");
			}
		}

		if (type == 4)
		{
			DailySceneData dataByID = DataTableManager.Instance.GetDailySceneDataByID(type);
			if (dataByID != null)
			{
				ItemData item1 = DataTableManager.Instance.GetItemDataByID(dataByID.normalAD);
				ItemData item2 = DataTableManager.Instance.GetItemDataByID(dataByID.hardAD);
				ItemData item3 = DataTableManager.Instance.GetItemDataByID(dataByID.heroAD);
				ItemData item4 = DataTableManager.Instance.GetItemDataByID(dataByID.epicAD);
				if (item1 != null)
					showItemInfo[0].Init(dataByID.normalAD,dataByID.normalAN);
				if (item2 != null)
					showItemInfo[1].Init(dataByID.hardAD,dataByID.hardAN);
				if (item3 != null)
					showItemInfo[2].Init(dataByID.heroAD,dataByID.heroAN);
				if (item4 != null)
					showItemInfo[3].Init(dataByID.epicAD,dataByID.epicAN);

				SetPanelInfo(type);
			}
			else
			{
				Debug.LogError("数据错误！！！");
			}
		}

	}
	
	/// <summary>
	/// Writes the value into sprites 0-5, ones digit first. Each unused sprite is hidden and moves
	/// the row 20 further left of x=60. For example, 1234 fills sprites 0-3 with 4, 3, 2, 1, hides
	/// sprites 4 and 5, and ends at x=20.
	/// </summary>
	private void normalBattlePoint(long battlePoint)
	{
		Vector3 pos = new Vector3(60.0f, -33.0f, 0.0f);

		// Values above 999999 are divided by 10000 and the marker is shown. For example, 12345678
		// is drawn as 1234.
		if(battlePoint>999999)
		{
			battlePoint=battlePoint/10000;
			battlePointWan[0].SetActive(true);
		}
		else
		{
			battlePointWan[0].SetActive(false);
		}

		// A value that still has more than six digits after the division shows only its lowest
		// six.
		for(int i=0;i<6;i++)
		{
			if(battlePoint>0)
			{
				battlePointNum[i].gameObject.SetActive(true);
				
				battlePointNum[i].spriteName = numberSprite[battlePoint%10];
				
				battlePointNum[i].MakePixelPerfect();
				
				battlePoint=battlePoint/10;
			}
			else
			{
				// Zero or a negative value still shows a single 0 in the first sprite and hides
				// the other five, leaving the row at x=-40.
				if(i==0)
				{
					battlePointNum[i].gameObject.SetActive(true);
					
					battlePointNum[i].spriteName = numberSprite[0];
					
					battlePointNum[i].MakePixelPerfect();
				}
				else
				{
					battlePointNum[i].gameObject.SetActive(false);
					
					pos.x-=20;
				}
			}
		}
		battlePointNumPosition[0].transform.localPosition = pos;
	}

	/// <summary>
	/// Works the same way as normalBattlePoint, but for the hard row: sprites 6-11, marker 1 and
	/// position 1.
	/// </summary>
	private void hardBattlePoint(long battlePoint)
	{
		Vector3 pos = new Vector3(60.0f, -33.0f, 0.0f);
		
		if(battlePoint>999999)
		{
			battlePoint=battlePoint/10000;
			battlePointWan[1].SetActive(true);
		}
		else
		{
			battlePointWan[1].SetActive(false);
		}
		
		for(int i=6;i<12;i++)
		{
			if(battlePoint>0)
			{
				battlePointNum[i].gameObject.SetActive(true);
				
				battlePointNum[i].spriteName = numberSprite[battlePoint%10];
				
				battlePointNum[i].MakePixelPerfect();
				
				battlePoint=battlePoint/10;
			}
			else
			{
				if(i==6)
				{
					battlePointNum[i].gameObject.SetActive(true);
					
					battlePointNum[i].spriteName = numberSprite[0];
					
					battlePointNum[i].MakePixelPerfect();
				}
				else
				{
					battlePointNum[i].gameObject.SetActive(false);
					
					pos.x-=20;
				}
			}
		}
		battlePointNumPosition[1].transform.localPosition = pos;
	}


	/// <summary>
	/// Works the same way as normalBattlePoint, but for the hero row: sprites 12-17, marker 2 and
	/// position 2.
	/// </summary>
	private void heroBattlePoint(long battlePoint)
	{
		Vector3 pos = new Vector3(60.0f, -33.0f, 0.0f);
		
		if(battlePoint>999999)
		{
			battlePoint=battlePoint/10000;
			battlePointWan[2].SetActive(true);
		}
		else
		{
			battlePointWan[2].SetActive(false);
		}
		
		for(int i=12;i<18;i++)
		{
			if(battlePoint>0)
			{
				battlePointNum[i].gameObject.SetActive(true);
				
				battlePointNum[i].spriteName = numberSprite[battlePoint%10];
				
				battlePointNum[i].MakePixelPerfect();
				
				battlePoint=battlePoint/10;
			}
			else
			{
				if(i==12)
				{
					battlePointNum[i].gameObject.SetActive(true);
					
					battlePointNum[i].spriteName = numberSprite[0];
					
					battlePointNum[i].MakePixelPerfect();
				}
				else
				{
					battlePointNum[i].gameObject.SetActive(false);
					
					pos.x-=20;
				}
			}
		}
		battlePointNumPosition[2].transform.localPosition = pos;
	}

	/// <summary>
	/// Works the same way as normalBattlePoint, but for the epic row: sprites 18-23, marker 3 and
	/// position 3.
	/// </summary>
	private void epicBattlePoint(long battlePoint)
	{
		Vector3 pos = new Vector3(60.0f, -33.0f, 0.0f);
		
		if(battlePoint>999999)
		{
			battlePoint=battlePoint/10000;
			battlePointWan[3].SetActive(true);
		}
		else
		{
			battlePointWan[3].SetActive(false);
		}
		
		for(int i=18;i<24;i++)
		{
			if(battlePoint>0)
			{
				battlePointNum[i].gameObject.SetActive(true);
				
				battlePointNum[i].spriteName = numberSprite[battlePoint%10];
				
				battlePointNum[i].MakePixelPerfect();
				
				battlePoint=battlePoint/10;
			}
			else
			{
				if(i==18)
				{
					battlePointNum[i].gameObject.SetActive(true);
					
					battlePointNum[i].spriteName = numberSprite[0];
					
					battlePointNum[i].MakePixelPerfect();
				}
				else
				{
					battlePointNum[i].gameObject.SetActive(false);
					
					pos.x-=20;
				}
			}
		}
		battlePointNumPosition[3].transform.localPosition = pos;
	}
	/// <summary>
	/// Looks the row up again by type, draws the four battle-point rows, then writes each amount
	/// label.
	/// </summary>
	private void SetPanelInfo(int type)
	{
		DailySceneData dataByID = DataTableManager.Instance.GetDailySceneDataByID(type);
		int res = 0;
		if (dataByID != null)
		{
			normalBattlePoint(dataByID.normalBP);
			hardBattlePoint(dataByID.hardBP);
			heroBattlePoint(dataByID.heroBP);
			epicBattlePoint(dataByID.epicBP);

			// Amounts above 10000 are shown as whole units of 10000 followed by a suffix text,
			// truncated: 25000 shows 2 plus the suffix. Exactly 10000 is not above the limit and
			// shows as 10000.
			if(dataByID.normalAN>10000)
			{
				res = dataByID.normalAN/10000;
				normalNum.text = res.ToString() + DataTableManager.Instance.GetTxtDataByID(81202);
			}
			else
				normalNum.text = dataByID.normalAN.ToString();

			if(dataByID.hardAN>10000)
			{
				res = dataByID.hardAN/10000;
				hardNum.text = res.ToString()+ DataTableManager.Instance.GetTxtDataByID(81202);
			}
			else
				hardNum.text = dataByID.hardAN.ToString();

			if(dataByID.heroAN>10000)
			{
				res = dataByID.heroAN/10000;
				heroNum.text = res.ToString()+ DataTableManager.Instance.GetTxtDataByID(81202);
			}
			else
				heroNum.text = dataByID.heroAN.ToString();

			if(dataByID.epicAN>10000)
			{
				res = dataByID.epicAN/10000;
				epicNum.text = res.ToString()+ DataTableManager.Instance.GetTxtDataByID(81202);
			}
			else
				epicNum.text = dataByID.epicAN.ToString();

		}

	}

	/// <summary>
	/// The four level buttons only record the choice, 1 normal through 4 epic. Entering happens
	/// later in SendDailySceneEnterMsg.
	/// </summary>
	public void NormalLevel()
	{
		LogicManage.Instance.DailySceneDifficylty = 1;
	}

	public void HardLevel()
	{
		LogicManage.Instance.DailySceneDifficylty = 2;
	}

	public void HeroLevel()
	{
		LogicManage.Instance.DailySceneDifficylty = 3;
	}

	public void EpicLevel()
	{
		LogicManage.Instance.DailySceneDifficylty = 4;
	}

	/// <summary>
	/// Places the player's level in bands set by the four NL thresholds, tested in the order
	/// normal, hard, hero, epic, so the thresholds are expected to ascend. Unlocked difficulties
	/// show their BN button, the next locked one shows its required level, and any after that show
	/// their not-open marker. For example, with thresholds 10, 20, 30, 40 and level 25, normal and
	/// hard show buttons, hero shows 30 and epic shows not-open. Missing data leaves every object
	/// as it was.
	/// </summary>
	private void ShowLevelState()
	{
		int type = LogicManage.Instance.DailySceneType;
		DailySceneData dataByID = DataTableManager.Instance.GetDailySceneDataByID(type);
		if (dataByID != null)
		{
			// Below the first threshold, normal has no not-open marker, so only its required-level
			// label is shown.
			if (Player.Instance.LEVEL < dataByID.normalNL)
			{
				NormalBN.SetActive(false);
				normalLevelNum.gameObject.SetActive(true);
				normalLevelNum.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),dataByID.normalNL.ToString());

				HardBN.SetActive(false);
				hardLevelNum.gameObject.SetActive(false);
				hardNotOpen.SetActive(true);

				HeroBN.SetActive(false);
				heroLevelNum.gameObject.SetActive(false);
				heroNotOpen.SetActive(true);

				EpicBN.SetActive(false);
				epicLevelNum.gameObject.SetActive(false);
				epicNotOpen.SetActive(true);
			}
			else if (Player.Instance.LEVEL >= dataByID.normalNL && Player.Instance.LEVEL < dataByID.hardNL)
			{
				NormalBN.SetActive(true);
				normalLevelNum.gameObject.SetActive(false);

				HardBN.SetActive(false);
				hardLevelNum.gameObject.SetActive(true);
				hardLevelNum.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),dataByID.hardNL.ToString());
				hardNotOpen.SetActive(false);
				
				HeroBN.SetActive(false);
				heroLevelNum.gameObject.SetActive(false);
				heroNotOpen.SetActive(true);

				EpicBN.SetActive(false);
				epicLevelNum.gameObject.SetActive(false);
				epicNotOpen.SetActive(true);
			}
			else if (Player.Instance.LEVEL >= dataByID.hardNL && Player.Instance.LEVEL < dataByID.heroNL)
			{
				NormalBN.SetActive(true);
				normalLevelNum.gameObject.SetActive(false);

				HardBN.SetActive(true);
				hardLevelNum.gameObject.SetActive(false);
				hardNotOpen.SetActive(false);
				
				HeroBN.SetActive(false);
				heroLevelNum.gameObject.SetActive(true);
				heroLevelNum.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),dataByID.heroNL.ToString());
				heroNotOpen.SetActive(false);

				EpicBN.SetActive(false);
				epicLevelNum.gameObject.SetActive(false);
				epicNotOpen.SetActive(true);
			}
			else if (Player.Instance.LEVEL >= dataByID.heroNL && Player.Instance.LEVEL < dataByID.epicNL)
			{
				NormalBN.SetActive(true);
				normalLevelNum.gameObject.SetActive(false);

				HardBN.SetActive(true);
				hardLevelNum.gameObject.SetActive(false);
				hardNotOpen.SetActive(false);

				HeroBN.SetActive(true);
				heroLevelNum.gameObject.SetActive(false);
				heroNotOpen.SetActive(false);

				EpicBN.SetActive(false);
				epicLevelNum.gameObject.SetActive(true);
				epicLevelNum.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80731),dataByID.epicNL.ToString());
				epicNotOpen.SetActive(false);
			}
			else 
			{
				NormalBN.SetActive(true);
				normalLevelNum.gameObject.SetActive(false);
				
				HardBN.SetActive(true);
				hardLevelNum.gameObject.SetActive(false);
				hardNotOpen.SetActive(false);
				
				HeroBN.SetActive(true);
				heroLevelNum.gameObject.SetActive(false);
				heroNotOpen.SetActive(false);

				EpicBN.SetActive(true);
				epicLevelNum.gameObject.SetActive(false);
				epicNotOpen.SetActive(false);
			}
		}
	}
}
