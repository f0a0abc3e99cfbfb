/*
 * Fills one row of the general ranking list, which serves several ranking types. UpdateInfo stores
 * the player's id, index and player type for ShowOtherInfo. It then branches on the ranking type
 * to pick the label texts, decide whether the upper row shows a digit number, a chapter text or
 * the kill-level object, and set where the upper digits start. Two six-slot digit rows follow: the
 * upper one for otherNum1 and the lower one for otherNum2, which always restarts from x = 98.
 * SetNotInfo shows the empty page with a fixed icon and hides the VIP frame.
 */
using UnityEngine;

public class BountyRankingInfoPrefab : MonoBehaviour
{
	public GameObject		haveInfo;
	public GameObject		nothaveInfo;
	public UISprite			myIcon;
	public UILabel			indexLabel;
	public UILabel			playerName;

	public UILabel			rankingText;
	public GameObject		upInfo;
	public GameObject		finishNumPosition;
	/// <summary>
	/// Upper-row digit slots, least significant first; six are used.
	/// </summary>
	public UISprite[]		finishNum;

	public UILabel			teamName;
	public GameObject		downInfo;
	public UILabel			battlePointText;
	public GameObject		battlePointNumPosition;
	/// <summary>
	/// Lower-row digit slots in the same order; six are used.
	/// </summary>
	public UISprite[]		battlePointNum;
	public GameObject		battlePointWan;
	public GameObject		killLevel;
	public UILabel			ChapterInfo;

	public UISprite			vipLevel;

	private RANKINGTYPE		myType;
	private int				myIndex;
	/// <summary>
	/// Sent by ShowOtherInfo together with myIndex and myPlayerType.
	/// </summary>
	private string			myId;
	private string			myName;
	private int				myVipLevel;
	private int				myPlayerType	=	1;				// 1是战功排行、2是富甲、3是英豪


	private string[]		numberSprite = {"Main_ZhanLi_0",
		"Main_ZhanLi_1",
		"Main_ZhanLi_2",
		"Main_ZhanLi_3",
		"Main_ZhanLi_4",
		"Main_ZhanLi_5",
		"Main_ZhanLi_6",
		"Main_ZhanLi_7",
		"Main_ZhanLi_8",
		"Main_ZhanLi_9"};

	private string	vipLevelName = "UI_Common_VIP_Kuang_";

	/// <summary>
	/// otherNum1 feeds the upper row and otherNum2 the lower score row, and their meaning depends
	/// on type. A type that matches none of the branches leaves both numbers at 0 and keeps the
	/// previous label texts and visibility.
	/// </summary>
	public void UpdateInfo(RANKINGTYPE type, int index, string id, string name, int curVipLevel, int otherNum1, long otherNum2, 
	                       string tName = "", ENUM_PROFESSION pro = ENUM_PROFESSION.Pro_Pro0, int fashionID = 40000, int playertype = 1)
	{
		haveInfo.SetActive(true);
		nothaveInfo.SetActive(false);
		//设置时装头像
		myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(fashionID, pro);

		// These values are kept so that ShowOtherInfo can send them when the row is pressed.
		myType = type;
		myIndex = index;
		myPlayerType = playertype;
		myId = id;
		myName = name;
		myVipLevel = curVipLevel;
		//显示前三的标志
		indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + myIndex.ToString();
		indexLabel.color = GetColorByIndex(index);
		playerName.text = myName;

		// The default empty team name hides the team label.
		if(tName != string.Empty)
		{
			teamName.gameObject.SetActive(true);
			teamName.text = tName;
		}
		else
		{
			teamName.gameObject.SetActive(false);
		}

		int numberOne = 0;
		long numberScore = 0;
		// Both row positions are reset on every call because the JJc branch swaps them; without
		// this, a reused row would keep the swapped layout.
		Vector3 vecup = new Vector3(-60, 5, 0);
		Vector3 vecdown = new Vector3(-60, -30, 0);
		upInfo.transform.localPosition = vecup;
		downInfo.transform.localPosition = vecdown; 
		// Default start of the upper digit group. SceneStartRanking and BossHuntKillRanking move
		// it further right.
		Vector3 pointvec = new Vector3(98, 1, 0);
		// BountyRanking, StarRanking, GrabGrain and BossHuntRenownRanking differ only in the upper
		// label text. Each shows the upper digits and hides the chapter text and kill level.
		if(myType == RANKINGTYPE.BountyRanking)
		{
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(80770)+":";
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(true);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.StarRanking)
		{
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(80999)+":";
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(true);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.SceneProgressRanking)
		{
			numberOne = otherNum1;
			numberScore = otherNum2;
			// Turns a scene count into a chapter and node, with 32 nodes per chapter. E.g. 33
			// gives chapter 2 node 1, 64 gives chapter 2 node 32, and 0 gives chapter 0 node 0.
			int chapterint = 0;
			int nodeint = 0;
			int scenenumber = numberOne;
			chapterint = scenenumber/32 + 1;
			nodeint = scenenumber%32;
			if(scenenumber%32 == 0)
			{
				chapterint--;
			}
			if(scenenumber > 0 && nodeint == 0)
			{
				nodeint = 32;
			}
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(80266)+":";
			ChapterInfo.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81000),staticFun.PostNum(chapterint),nodeint);
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":";
			ChapterInfo.gameObject.SetActive(true);
			finishNumPosition.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.CampaignRanking)
		{
			numberOne = otherNum1;
			numberScore = otherNum2;
			int campaignID = 0;
			// Here otherNum1 is a campaign scene ID. The label shows chapterType plus 1, then text
			// 81040, then the scene's post name text.
			CampaignSceneData campaignSceneData = DataTableManager.Instance.GetCampaignSceneData(numberOne);
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(80266)+":";
			ChapterInfo.text = DataTableManager.Instance.GetTxtDataByID(80413) + 
				(campaignSceneData.chapterType+1).ToString() + DataTableManager.Instance.GetTxtDataByID(81040) +
					DataTableManager.Instance.GetTxtDataByID(campaignSceneData.postName);
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":";
			ChapterInfo.gameObject.SetActive(true);
			finishNumPosition.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.SceneStartRanking)
		{
			pointvec = new Vector3(130, 6, 0);
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(80702)+":";
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(true);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.GrabGrain)
		{
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(80774)+":";
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(true);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.JJcRanking)
		{
			// Swaps the two rows' positions and hides the upper digits, so the score row takes the
			// upper place.
			upInfo.transform.localPosition = vecdown;
			downInfo.transform.localPosition = vecup;
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(70552)+":";
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(false);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.BossHuntRenownRanking)
		{
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(70760)+":";
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(true);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(false);
		}
		else if(myType == RANKINGTYPE.BossHuntKillRanking)
		{
			// Shows the kill-level object and starts the upper digits at x = 220.
			pointvec = new Vector3(220, 6, 0);
			rankingText.text = DataTableManager.Instance.GetTxtDataByID(81003) + ": " + 
							DataTableManager.Instance.GetTxtDataByID(80990);
			battlePointText.text = DataTableManager.Instance.GetTxtDataByID(80242)+":"; 
			numberOne = otherNum1;
			numberScore = otherNum2;
			finishNumPosition.SetActive(true);
			ChapterInfo.gameObject.SetActive(false);
			killLevel.SetActive(true);
		}

		// Each hidden slot moves the upper group 20 left. E.g. 305 from the default x = 98 fills
		// three slots (5, 0, 3) and ends at x = 38. Zero or negative values show one "0".
		for(int i=0; i<6; i++)
		{
				//显示该位数
				if(numberOne > 0)
				{
					finishNum[i].gameObject.SetActive(true);
					finishNum[i].spriteName = numberSprite[numberOne%10];
					finishNum[i].MakePixelPerfect();

					numberOne /= 10;
				}
				else if(i == 0)
				{
					finishNum[i].gameObject.SetActive(true);
					finishNum[i].spriteName = numberSprite[0];
					finishNum[i].MakePixelPerfect();
				}
				else
				{
					finishNum[i].gameObject.SetActive(false);
					pointvec.x -= 20;
				}
		}
		finishNumPosition.transform.localPosition = pointvec;
		//显示积分
		if(numberScore > 999999)
		{
			numberScore /= 10000;
			//显示万
			battlePointWan.SetActive(true);
		}
		else
		{
			battlePointWan.SetActive(false);
		}
		// The lower row always starts from x = 98, y = 1, whatever start the type chose for the
		// upper row.
		pointvec.x = 98;
		pointvec.y = 1;
		for(int i=0; i<6; i++)
		{
				//显示该位数
				if(numberScore > 0)
				{
					battlePointNum[i].gameObject.SetActive(true);
					battlePointNum[i].spriteName = numberSprite[numberScore%10];
					battlePointNum[i].MakePixelPerfect();
					
					numberScore /= 10;
				}
				else if(i == 0)
				{
					battlePointNum[i].gameObject.SetActive(true);
					battlePointNum[i].spriteName = numberSprite[0];
					battlePointNum[i].MakePixelPerfect();
				}
				else
				{
					battlePointNum[i].gameObject.SetActive(false);
					pointvec.x -= 20;
				}
		}
		battlePointNumPosition.transform.localPosition = pointvec;
		//显示vip
		Player.Instance.VipIcon(myVipLevel, vipLevel);

	}

	/// <summary>
	/// Row for a rank with no player: shows the empty page and loads the fixed icon 20177 through a
	/// coroutine started on StaticInstance. It hides the VIP frame by disabling its sprite and
	/// still labels and colours the index.
	/// </summary>
	public void SetNotInfo(int index)
	{
		haveInfo.SetActive(false);
		nothaveInfo.SetActive(true);
		//显示传奇将领
		IconData iconData = DataTableManager.Instance.GetIconDataByID(20177);
		StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, myIcon, iconData.name, null));
		vipLevel.enabled = false;
		myIndex = index;
		indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + myIndex.ToString();
		indexLabel.color = GetColorByIndex(index);
	}

	/// <summary>
	/// Ranks 1 to 5 get star colours 8 down to 4; all other ranks get star 2.
	/// </summary>
	private Color GetColorByIndex(int index)
	{
		Color color;
		
		if(index == 1)
		{
			color = FontColorManager.instance.GetItemNameColorByStar(8);
		}
		else if(index == 2)
		{
			color = FontColorManager.instance.GetItemNameColorByStar(7);
		}
		else if(index == 3)
		{
			color = FontColorManager.instance.GetItemNameColorByStar(6);
		}
		else if(index == 4)	
		{
			color = FontColorManager.instance.GetItemNameColorByStar(5);
		}
		else if(index == 5)	
		{
			color = FontColorManager.instance.GetItemNameColorByStar(4);
		}
		else
		{
			color = FontColorManager.instance.GetItemNameColorByStar(2);
		}
		
		
		return color;
	}

	/// <summary>
	/// The id and player type come from the last UpdateInfo call. The index comes from the last
	/// UpdateInfo or SetNotInfo call.
	/// </summary>
	public void ShowOtherInfo()
	{
		Messages.RequestOtherInfoMsg requestOtherInfo = new Messages.RequestOtherInfoMsg();
		requestOtherInfo.otherMongoID = myId;
		requestOtherInfo.index = myIndex;
		requestOtherInfo.myType = myPlayerType;
		NetworkManager.Instance.requestOtherInfo.SendMessage(requestOtherInfo);
	}

	/// <summary>
	/// When a press on the row is released, asks the ranking panel to change page, but only if the
	/// panel has an instance.
	/// </summary>
	void OnPress(bool isDown)
	{
		if(!isDown)
		{
			if(BountyRankingPanel.Instance != null)
			{
				BountyRankingPanel.Instance.TestChangePage();
			}
		}
	}

}
