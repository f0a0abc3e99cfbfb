/*
 * Fills one row of the cross-server ranking list and starts a challenge against that row.
 * UpdateInfo copies a RankInfo into myInfo and from it sets the tier backgrounds, rank text or
 * tier badge, server and player names, the battle-point digit sprites, the card icons and the
 * challenge button. GoChallenge later reads myInfo, so UpdateInfo must run first. It checks bag
 * space and the remaining challenge count, then hands the target to CrossRankPanel and
 * CrossRankManage. OnPress forwards a touch release to RankingListPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;
public class CrossRankInfoPrefab : MonoBehaviour
{
	public UILabel indexLabel;
	public UISprite rankType;
	public UILabel serverName;
	public UILabel playerName;
	public UISprite challengeButton;
	public UISprite challengeType;
	public GameObject rankingNumPosition;
	/// <summary>
	/// Index 0 shows the ones digit, and UpdateInfo writes slots 0 to 5, so at least six sprites
	/// are needed.
	/// </summary>
	public UISprite[] rankingNumSprite;
	public GameObject rankingWan;
	public UITexture myIcon;

	public UIScrollView uiSV;

	public UISprite mySprite;

	public UITexture infoBk1;
	public UITexture infoBk2;
	
	public UISprite[] cardIcons;
	public UISprite[] cardIconBks;

	public UILabel textLabel1;

	private List<GameObject> prefabList = new List<GameObject>();
	private RankInfo myInfo = new RankInfo();

	/// <summary>
	/// Indexed by digit value, so element d must be the sprite for digit d.
	/// </summary>
	private string[] numberSprite = {"Main_ZhanLi_0",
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

	private string[] rankingName = {
		"Main_BNRanking_NO1",
		"Main_BNRanking_NO2",
		"Main_BNRanking_NO3",
		"Main_BNRanking_NO4",
		"Main_BNRanking_NO5"
	};
	/// <summary>
	/// Indexed by info.rankingtype, so the shown data allows tiers 0 to 4 only.
	/// </summary>
	private string[] rankingType = {
		"Main_XinShou",
		"Main_QingTong",
		"Main_BaiYin",
		"Main_HuangJin",
		"Main_ZhuanShi"
	};

	/// <summary>
	/// Uses the same tier index as rankingType; the id goes into both background textures.
	/// </summary>
	private int[] rankingTypeTextureId ={
		1444,//新获
		1442,//青铜
		1438,//白银
		1440,//黄金
		1445//钻石
	};

	void Start ()
	{
		textLabel1.text = DataTableManager.Instance.GetTxtDataByID(80224);
	}
	/// <summary>
	/// 刷新跨服排行榜信息
	/// </summary>
	/// <param name="info"></param>
	public void UpdateInfo(RankInfo info)
	{
		if (info == null)
		{
			return;
		}

		// Kept so GoChallenge can use the last row shown.
		myInfo = info;
			
		DynamicLoadTexture dynamicTexture1 = infoBk1.GetComponent<DynamicLoadTexture>();
		UITexture texture1 = infoBk1.GetComponent<UITexture>();
		
		if(null != dynamicTexture1)
		{
			if(texture1.mainTexture != null)
			{
				// Releases the texture that is loaded before a new id is loaded, when the row is
				// reused.
				dynamicTexture1.RelTex();
			}
			
			dynamicTexture1.data.id = rankingTypeTextureId[info.rankingtype];
			
			dynamicTexture1.LoadTex();
		}
		
		DynamicLoadTexture dynamicTexture2 = infoBk2.GetComponent<DynamicLoadTexture>();
		UITexture texture2 = infoBk2.GetComponent<UITexture>();
		
		if(null != dynamicTexture2)
		{
			if(texture2.mainTexture != null)
			{
				dynamicTexture2.RelTex();
			}
			
			dynamicTexture2.data.id = rankingTypeTextureId[info.rankingtype];
			
			dynamicTexture2.LoadTex();
		}

		// 判断如果查到是自己，则直接显示自己的卡牌信息
		if (info.rolemongodbid == Player.Instance.MongodbID)
		{
			// For the local player, equipment slots 6 to 9 supply the four cards and slot 10 the
			// fashion. An empty card slot is stored as -1, which makes the card loop below hide
			// that icon.
			BaseItem[] eiqs = { Player.Instance.EquipItems[6], Player.Instance.EquipItems[7], 
				Player.Instance.EquipItems[8], Player.Instance.EquipItems[9]};

			if (eiqs[0] != null)
			{
				myInfo.cardExcelid0 = Player.Instance.EquipItems[6].ID;
			}
			else
			{
				myInfo.cardExcelid0 = -1;
			}

			if (eiqs[1] != null)
			{
				myInfo.cardExcelid1 = Player.Instance.EquipItems[7].ID;
			}
			else
			{
				myInfo.cardExcelid1 = -1;
			}

			if (eiqs[2] != null)
			{
				myInfo.cardExcelid2 = Player.Instance.EquipItems[8].ID;
			}
			else
			{
				myInfo.cardExcelid2 = -1;
			}

			if (eiqs[3] != null)
			{
				myInfo.cardExcelid3 = Player.Instance.EquipItems[9].ID;
			}
			else
			{
				myInfo.cardExcelid3 = -1;
			}

			if (Player.Instance.EquipItems[10] != null)
			{
				myInfo.fashion_id = Player.Instance.EquipItems[10].ID;
			}

			// The local player's own battle point replaces the value from the ranking data.
			myInfo.roleBattlePoint =Player.Instance.BATTLESCROE;

			mySprite.gameObject.SetActive(true);
		}
		else
		{
			mySprite.gameObject.SetActive(false);
		}

		// A tier above the player's own tier shows the tier badge instead of a number. The
		// promotion button appears only while the player's own rank is 10 or better.
		if (info.rankingtype > Player.Instance.PPTL.crossRankType)
		{
			indexLabel.gameObject.SetActive(false);
			rankType.gameObject.SetActive(true);
			rankType.spriteName = rankingType[info.rankingtype];
			rankType.MakePixelPerfect();

			if (Player.Instance.PPTL.crossRank <= 10)
			{
				challengeButton.gameObject.SetActive(true);
				challengeButton.spriteName = "Main_TianTi_AnNiu";
			    challengeType.spriteName = "Main_TianTi_JinJi_Word";
			}
			else
			{
				challengeButton.gameObject.SetActive(false);
			}
		}
		else
		{
			// Only other players ranked ahead (smaller index) can be challenged.
			if (info.rolemongodbid != Player.Instance.MongodbID && info.index < Player.Instance.PPTL.crossRank)
			{
				// 判断为荣耀赛时状态
				if (Player.Instance.PPTL.crossRankType == 4)
				{
					// 当自身排名在10名之外时：1-5名不显示按钮，其余为挑战按钮
					if (info.index <= 5 && Player.Instance.PPTL.crossRank > 10)
					{
						challengeButton.gameObject.SetActive(false);
					}
					else
					{
						challengeButton.gameObject.SetActive(true);
						challengeButton.spriteName = "Main_TianTi_AnNiu_1";
						challengeType.spriteName = "Main_TianTi_TiaoZhan_Word";
					}
				}
				else
				{
					challengeButton.gameObject.SetActive(true);
					challengeButton.spriteName = "Main_TianTi_AnNiu_1";
					challengeType.spriteName = "Main_TianTi_TiaoZhan_Word";
				}
			}
			else
			{
				challengeButton.gameObject.SetActive(false);
			}

			indexLabel.gameObject.SetActive(true);
			rankType.gameObject.SetActive(false);

			// Indices of 20001 or more all display as "20001".
			if(myInfo.index>=20001)
			{
				indexLabel.text = "20001";
			}
			else
			{
				indexLabel.text = myInfo.index.ToString();
			}
		}
		
		playerName.text = info.rolename;
		serverName.text = ServerID2Name(info.serverID);
		long battlePoint = 0;

		battlePoint = myInfo.roleBattlePoint;
		// x starts at 0 and moves left 20 for each hidden digit, so the visible digits stay
		// aligned.
		Vector3 numPosition = new Vector3(0, -35, 0);

		// Values over 999999 are divided by 10000 and the wan marker is shown. For example,
		// 12345678 becomes 1234.
		if (battlePoint > 999999)
		{
			battlePoint = battlePoint / 10000;
			rankingWan.SetActive(true);
		}
		else
		{
			rankingWan.SetActive(false);
		}

		// Writes the digits from the ones digit upward, at most six. With 1234, slots 0 to 3 show
		// 4, 3, 2, 1, and slots 4 and 5 are hidden, so x ends at -40. With 0, slot 0 shows "0" and
		// x ends at -100.
		for (int index = 0; index < 6; index++)
		{
			if (battlePoint > 0)
			{
				rankingNumSprite[index].gameObject.SetActive(true);
				rankingNumSprite[index].spriteName = numberSprite[battlePoint % 10];
				rankingNumSprite[index].MakePixelPerfect();
				battlePoint /= 10;
			}
			else
			{
				if (index == 0)
				{
					rankingNumSprite[index].gameObject.SetActive(true);
					rankingNumSprite[index].spriteName = numberSprite[0];
					rankingNumSprite[index].MakePixelPerfect();
				}
				else
				{
					rankingNumSprite[index].gameObject.SetActive(false);
					numPosition.x -= 20;
				}
			}
		}

        // info.sex must hold a numeric string; int.Parse throws otherwise.
        ENUM_PROFESSION eProfession = (ENUM_PROFESSION)(int.Parse(info.sex));

        myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fashion_id, eProfession);

		rankingNumPosition.transform.localPosition = numPosition;

		// Reads myInfo so that the local player's equipped cards are used on their own row.
		int[] cardIDs = { myInfo.cardExcelid0, myInfo.cardExcelid1, myInfo.cardExcelid2, myInfo.cardExcelid3};

		for (int k = 0; k < 4; k++)
		{
			if (cardIDs[k] < 0)
			{
				cardIcons[k].gameObject.SetActive(false);
			}
			else
			{
				cardIcons[k].gameObject.SetActive(true);
				// When no card data is found, the icon stays active but is not updated.
				CardData cData = DataTableManager.Instance.GetCardDataByID(cardIDs[k]);
				if(null != cData)
				{
					staticFun.UpdateItemIconInfo(null,cardIconBks[k],cardIcons[k],null,cData);
				}
			}
		}
		uiSV.SetDragAmount(0,0,false);

		// Runs last so the hide status overrides every earlier button decision.
		if (Player.Instance.PPTL.crossRankShowStatus==(int)CROSSRANK_SHOW.CROSSRANK_HIDE)
		{
			challengeButton.gameObject.SetActive(false);
		}

	
	}

	/// <summary>
	/// Maps 2 to orange and 3 to purple; 1 and any other index give blue.
	/// </summary>
	Color GetColorByIndex(int index)
	{
		Color retColor;

		switch (index)
		{
			case 1:
				retColor = (FontColorManager.instance.GetItemNameColorByStar((int)ENUM_QUALITY.QUALITY_BLUE));
				break;

			case 2:
				retColor = (FontColorManager.instance.GetItemNameColorByStar((int)ENUM_QUALITY.QUALITY_ORANGE));
				break;

			case 3:
				retColor = (FontColorManager.instance.GetItemNameColorByStar((int)ENUM_QUALITY.QUALITY_PURPLE));
				break;

			default:
				retColor = (FontColorManager.instance.GetItemNameColorByStar((int)ENUM_QUALITY.QUALITY_BLUE));
				break;
		}

		return retColor;
	}

	// 队伍信息被触控时操作，选中选项更换页面
	void OnPress (bool isDown)
	{
		// Acts only on release, not on press.
		if (!isDown && RankingListPanel.Instance != null)
		{
			RankingListPanel.Instance.TestChangePage();					// 根据选中页面更换到对应页面UI
		}
	}

	/// <summary>
	/// "-1" yields a single space. Any other id is parsed as an int and looked up in the login
	/// server list. If no server matches, an error is logged and an empty string is returned.
	/// </summary>
	private string ServerID2Name(string serverInfo)
	{
		ServerInfo s = new ServerInfo();
		string sName = string.Empty;
		List<ServerInfo> sinfos = Login_SelectServer.Instance.serverInfos;

		if (serverInfo != "-1")
		{
			s = sinfos.Find(si => (int.Parse(serverInfo) == si.serverID));

			if (s != null)
			{
				sName = s.serverName;
			}
			else
			{
				Debug.LogError("找不到对应的服务器名称！");
			}
		}
		else
		{
			sName = " ";
		}

		return sName;
	}
	// 挑战按钮被按下后为进攻指定人物
	public void GoChallenge()
	{
		// Several checks can stop here before any fight starts: a null row, a full bag, or no
		// challenges left.
		if (myInfo == null)
		{
			return;
		}

        // 判断是否有足够的空间使用挑战
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

		VIPAward vipInfo = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
		long crossRankVIPTimes = Player.Instance.GetdailyLimitTimes("buymultiserverJJCNum");
		// Purchases still allowed today: the VIP level's allowance minus today's buy count.
		long canBuyChallengeTimes = vipInfo.buyMultiserverjjc - crossRankVIPTimes;

		// With no challenges left, a purchase is offered if one remains, otherwise a VIP upgrade
		// hint is shown. Both paths return without starting a fight.
		if (Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count <= 0)
		{
			if (canBuyChallengeTimes > 0)
			{
				if (CrossRankPanel.Instance)
				{
					CrossRankPanel.Instance.BuyCrossRankCount();
				}
			}
			else
			{
				// 本次购买次数判定
				if (NoticePanel.Instance)
				{
					int viplevelToUpNext = -1;
					int buyTimes = 0;
					int experienceToUp = 0;
					// 找到下一等级VIP购买竞技场次数比当前等级高的级别
					for (int i = Player.Instance.VipLevel +1; i <= 15 ;i++)
					{
						// Finds the first level up to 15 with a larger allowance. For example, at
						// level 3 with allowance 2, if level 5 is the first with 4, the prompt
						// shows level 5, that level's needExp minus current VipExp, and 4.
						VIPAward youVIPAward = DataTableManager.Instance.GetVipDataByLevel(i);
						
						if (youVIPAward.buyMultiserverjjc > vipInfo.buyMultiserverjjc)
						{
							viplevelToUpNext = i;
							buyTimes = youVIPAward.buyMultiserverjjc;
							experienceToUp = youVIPAward.needExp - Player.Instance.VipExp;
							break;
						}
					}
					
					if (viplevelToUpNext != -1)
					{
						if (ShowPanel.Inst)
						{
							ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81106), viplevelToUpNext, experienceToUp, buyTimes));
						}
					}
					else
					{
						// When no higher level raises the allowance, a generic notice is shown.
						NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80145), 0);
					}
				}
			}

			return ;
		}
		
		if (CrossRankPanel.Instance != null)
		{
			// Called before RobotID and RobotName are set below.
			CrossRankPanel.Instance.BeginCrossRank(myInfo.index, myInfo.rankingtype);
		}

		// An entitytype of 0 is treated as a robot whose rolemongodbid parses as an int id.
		if (myInfo.entitytype == 0)
		{
            if (CrossRankPanel.Instance)
            {
                CrossRankPanel.Instance.RobotID = int.Parse(myInfo.rolemongodbid);
                CrossRankPanel.Instance.RobotName = myInfo.rolename;
            }
		}
		else
		{
            if (CrossRankPanel.Instance)
            {
                CrossRankPanel.Instance.RobotID = 0;    //不设置为0会出错
            }
		}

		if (CrossRankManage.instance != null)
		{
			// The effect flag is set when the target ranks ahead of the player or sits in a higher
			// tier.
			CrossRankManage.instance.attackedPlayer = myInfo;
			//如果是升级打榜 需要播放动画
			if ( myInfo.index<Player.Instance.PPTL.crossRank || myInfo.rankingtype >Player.Instance.PPTL.crossRankType)
				CrossRankManage.instance.isNeedPlayEffect = true;
            else
                CrossRankManage.instance.isNeedPlayEffect = false;	
		}
	}
}
