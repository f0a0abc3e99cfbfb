/*
 * Leaderboard messages: player, bounty, boss, campaign and cross-server rankings and praise.
 */
using System.Collections.Generic;

namespace Messages
{
	/// <summary>
	/// Holds the player's own point count next to a typed ranking list.
	/// </summary>
	public class GetArmybosshuntingRankReply
	{
		public int myarmypoint;
		public List<ArmybosshuntingInfo> ranklist;
	}

	/// <summary>
	/// awards and showItems come back as strings, beside integer awardindex, money and type.
	/// </summary>
	public class GetBossAwardReply
	{
		public string result;
		public int awardindex;
		public string awards;
		public int money;
		public string showItems;
		public int type;
	}

	public class GetCampaignSceneRankInfoMsg
	{
		public int pagenum;
	}

	/// <summary>
	/// firstindex and myRank are plain integers sent with the page's entries.
	/// </summary>
	public class GetCampaignSceneRankInfoMsgReply
	{
		public string result;
		public int firstindex;
		public int myRank;
		public List<CampaignSceneRankingInfo> sceneInfo;
	}

	/// <summary>
	/// pageStartNum and rank come with a typed BossHuntingRankInfo list.
	/// </summary>
	public class RequestBossRankListReply
	{
		public string result;
		public int pageStartNum;
		public int rank;
		public List<BossHuntingRankInfo> ranklist;
	}

	/// <summary>
	/// This reply and RequestTaskStarNumLeaderBoardReply have the same fields.
	/// </summary>
	public class RequestTaskNumLeaderBoardReply
	{
		public string result;
		public List<BoundTaskLeaderBoardInfo> leaderboard;
		public int myIndex;
		public int pageStartNum;
	}

	public class RequestTaskStarNumLeaderBoardReply
	{
		public string result;
		public List<BoundTaskLeaderBoardInfo> leaderboard;
		public int myIndex;
		public int pageStartNum;
	}

	/// <summary>
	/// The praise targets a role by its id string. The reply returns that player's
	/// PlayerLeaderBoardInfo together with money.
	/// </summary>
	public class LeaderBoardPraiseMsg
	{
		public string praiseroleid;
	}

	public class LeaderBoardPraiseMsgReply
	{
		public string result;
		public PlayerLeaderBoardInfo info;
		public int money;
	}

	/// <summary>
	/// pagenum and type select the page to fetch.
	/// </summary>
	public class RequestPlayerLeaderBoardMsg
	{
		public int pagenum;
		public int type;
	}

	/// <summary>
	/// firstindex and myIndex are plain integers next to a typed PlayerLeaderBoardInfo list.
	/// </summary>
	public class RequestPlayerLeaderBoardMsgReply
	{
		public string result;
		public int firstindex;
		public List<PlayerLeaderBoardInfo> leaderboardlist;
		public int myIndex;
	}
}
