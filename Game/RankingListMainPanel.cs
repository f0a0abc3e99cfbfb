/*
 * Runs the ranking main screen, which shows portraits of the top five players and the player's
 * daily praise count. Every leaderboard request in the game goes out through
 * SendRequestPlayerLeaderBoardMsg, and every reply comes back to OnRankingListMsgReply. That
 * handler updates the portraits for page 1 of type 1 and passes every successful reply on to
 * RankingListPanel while that panel is shown. Praise replies update money, the daily count and the
 * praised entry. While the panel is shown, a random portrait speaks every 5 seconds.
 */
using UnityEngine;
using Messages;
using System.Collections.Generic;

public class RankingListMainPanel : PanelCommon
{

	private static RankingListMainPanel instance;
	public static RankingListMainPanel Instance { get { return instance; } }
	public GameObject rankingPlayerShow;
	public UIScrollView rankingSV;
	
	public UILabel praiseNum;
	
	public GameObject newFlag;
	
	public UILabel txtLabel1;
	
	
	private List<PlayerLeaderBoardInfo> infoList = new List<PlayerLeaderBoardInfo>();
	/// <summary>
	/// The five portrait views, created once by InitPrefab at the matching entries of position.
	/// </summary>
	private RankingPlayerShow[] cellList=	new RankingPlayerShow[5];
	
	/// <summary>
	/// The type of the last request sent. Replies are judged against this value rather than against
	/// the request they answer.
	/// </summary>
	private int sendMsgType;
	
	private Vector3[] position = new Vector3[] {
		new Vector3 ( 2, 69, 0 ),
		new Vector3 ( -363, -30, 0 ),
		new Vector3 ( -135, -88, 0 ),
		new Vector3 ( 123, -131, 0 ),
		new Vector3 ( 369, -150, 0 ),
	};

	private void Awake() {
		instance = this;
		Hide();
	}
	
	private bool initPrefab=false;
	/// <summary>
	/// Builds the portraits only on the first call. The first one is made big, and all start hidden
	/// until data arrives.
	/// </summary>
	private void InitPrefab()
	{
		if(initPrefab ==false)
		{
			for ( int i = 0; i < 5; i ++ ) {
				GameObject go = NGUITools.AddChild ( rankingSV.gameObject , rankingPlayerShow );
				if(go!=null)
				{
					Transform trans=go.transform;
					trans.localPosition=position[i] ;
					RankingPlayerShow shower=go.transform.FindChild("PlayerIcon").GetComponent<RankingPlayerShow>();

					if(shower!=null )
					{
						if(i==0)
							shower.SetBig();
						
						cellList[i] = shower;
						cellList[i].gameObject.SetActive(false);
					}
				}
				
			}
			initPrefab=true;
		}
		
	}
	
	// Use this for initialization
	void Start () {
		NetworkManager.Instance.rankingListMsg.OnTRCallBack = this.OnRankingListMsgReply;
		NetworkManager.Instance.rankingPraiseMsg.OnTRCallBack = this.OnRankingPraiseMsgReply;
		
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID( 80601 ) + ":";
	}
	
	public override void Show()
	{
		InitPrefab();
		
		// When the guide is at the ranking step, the step is recorded and reported with guide ID
		// 105. The guide then returns to its last step, and that step is sent too.
		if ( Player.Instance.NewPlayerGuide == GuideStep.Step_RankingList && GuidePanel.Instance != null ) {
			GuidePanel.Instance.ResetGuideGO ( false );
			GuidePanel.Instance.Hide();
			Player.Instance.AddGuideStep(GuideStep.Step_RankingList);
			AddGuideInfoMsg msg = new AddGuideInfoMsg();
			msg.guideID = 105;
			NetworkManager.Instance.addGuidInfo.SendMessage(msg);
			Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
			NewPlayerGuideMsg newGuideMsg = new NewPlayerGuideMsg();
			newGuideMsg.guideID = (int)Player.Instance.NewPlayerGuide;
			NetworkManager.Instance.newPlayerGuid.SendMessage(newGuideMsg);
		}

		MainMenuPanel mainPanel = MainMenuPanel.Instance;
		if ( mainPanel != null) 
		{
			mainPanel.panelType = PANELTYPE.RankingListMainPanel;
		}
		base.Show();
		// Requests page 1 of type 1 for the portraits and starts the repeating talk, which Hide
		// cancels.
		SendRequestPlayerLeaderBoardMsg ( 1 , 1);
		
		this.InvokeRepeating("ShowOneTalk", 0f , 5f);
	}
	
	public override void Hide()
	{
		CancelInvoke("ShowOneTalk");
		base.Hide();
	}
	
	
	public void SendRequestPlayerLeaderBoardMsg( int type ,int pageNum)
	{
		RequestPlayerLeaderBoardMsg msg = new RequestPlayerLeaderBoardMsg();
		msg.type = type;
		msg.pagenum = pageNum;
		NetworkManager.Instance.rankingListMsg.SendMessage(msg);
		sendMsgType = type;
	}
	private void OnRankingListMsgReply( RequestPlayerLeaderBoardMsgReply reply )
	{
		if ( reply.result == "ok" )
		{
            // A firstindex of -1 ends handling, so neither this panel nor RankingListPanel
            // updates.
            if (reply.firstindex == -1) return;
			
			//只更具战力排行的前五名来显示头像
			if ( sendMsgType == 1 && reply.firstindex == 1 ) {
				infoList.Clear();
				for ( int i = 0; i < reply.leaderboardlist.Count; i ++ ) {
					PlayerLeaderBoardInfo info = new PlayerLeaderBoardInfo ();
					info = reply.leaderboardlist [ i ];
					infoList.Add ( info );
				}
				UpdatePanelInfo ();

			}
			
			//如果僦彇信息界面存在并显示则执行colo
			if ( null != RankingListPanel.Instance && RankingListPanel.Instance.IsShow()) 
			{
				RankingListPanel.Instance.UpdatePanelInfo ( reply.firstindex, reply.leaderboardlist, reply.myIndex );
			}
			
			
		}
	}
	
	
	//点赞
	public void SendRankingPraiseMsg( string roleid)
	{
		LeaderBoardPraiseMsg msg = new LeaderBoardPraiseMsg();
		msg.praiseroleid = roleid;
		NetworkManager.Instance.rankingPraiseMsg.SendMessage(msg);
	}
	private void OnRankingPraiseMsgReply( LeaderBoardPraiseMsgReply reply )
	{
		if ( reply.result == "ok" )
		{
			// The gain is the new total minus the current money. For example, 150 - 100 = 50 is
			// queued for the exchange effect before the money is set.
			int itemNum = reply.money - Player.Instance.MONEY ;
			Player.Instance.PPTL.SetItemToList(CommonItemID.money,itemNum);
			ShowPanel.Inst.ShowExchangeItemEffectPanel(Player.Instance.PPTL.ShowEndEIEP);
			Player.Instance.SetMoney(reply.money);
			
			// Raises the daily praise count locally by one, which lowers the remaining count that
			// UpdatePanelInfo shows.
			long num = Player.Instance.GetdailyLimitTimes("leaderboardpraise") + 1;
			Player.Instance.SetdailyLimitTimes("leaderboardpraise", num);
			
			UpdateOneInfo(reply.info);
			UpdatePanelInfo();
		}
	}
	
	
	/// <summary>
	/// Shows a portrait for each list entry up to five and hides the rest. Remaining praises are
	/// the daily maximum minus those used (for example 5 - 2 = 3), and newFlag shows while any
	/// remain.
	/// </summary>
	private void UpdatePanelInfo()
	{
		for ( int i = 0; i < cellList.Length; i ++ ) {
			
			if ( i < infoList.Count && infoList[i] != null && null != cellList[i]) 
			{
				cellList[i].UpdateInfo ( i , infoList[i] );
				cellList[i].gameObject.SetActive(true);
			}
			else
			{
				cellList[i].gameObject.SetActive(false);
			}
		}

		long times = GameConfigManager.gameConfig.onedaypraisemaxnum - Player.Instance.GetdailyLimitTimes("leaderboardpraise") ;
		praiseNum.text = times.ToString();
		if(times > 0)
		{
			newFlag.SetActive(true);	
		}
		else
		{
			newFlag.SetActive(false);	
		}
	}
	
	//判断是否有点赞次数
	public bool HavePraiseNum()
	{
		if( GameConfigManager.gameConfig.onedaypraisemaxnum - Player.Instance.GetdailyLimitTimes("leaderboardpraise") > 0)
			return true;
		
		return false;
	}
	
	void ShowOneTalk()
	{
		// With int bounds, Random.Range excludes the upper bound, so index runs from 0 to 4.
		int index = Random.Range( 0, cellList.Length );
		if ( null != cellList[index])
		{
			cellList[index].StartTalk();
		}
	}
	
	
	public void ShowRankingListPanel()
	{
		if ( null != RankingListPanel.Instance) 
		{
			RankingListPanel.Instance.Show();
		}
	}


	/// <summary>
	/// Replaces the first entry with the same rolemongoid. An info that matches no entry is
	/// dropped.
	/// </summary>
	private void UpdateOneInfo(PlayerLeaderBoardInfo info)
	{
		for(int i=0;i<infoList.Count;i++)
		{
			if(infoList[i]!=null && infoList[i].rolemongoid ==info.rolemongoid)
			{
				infoList[i]=info;
				break;
			}
		}
	}
}
