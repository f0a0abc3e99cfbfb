/*
 * Cross-server KOF messages: info, matching, begin/end of a fight, buying fight counts and exchange
 * items, rankings and awards.
 */
using System.Collections.Generic;

namespace Messages
{
	public class GetMultiserverKofAwardMsg
	{
		public int dataId;
	}

	public class GetMultiserverKofAwardMsgReply
	{
		public string result;
		public int dataId;
		public string items;
		public int kofPoint;
	}

	public class BeginMultiserverKofMsg
	{
		/// <summary>
		/// The token field also appears in RequestMultiserverKofMsgReply,
		/// BeginMultiserverKofMsgReply and EndMultiserverKofMsg.
		/// </summary>
		public int token;
	}

	public class BeginMultiserverKofMsgReply
	{
		public string result;
		public int token;
	}

	public class BuyMultiserverKofNumMsg
	{
	}

	public class BuyMultiserverKofNumMsgReply
	{
		public string result;
		public int newGold;
	}

	public class GetMultiserverKofInfoMsg
	{
	}

	public class GetMultiserverKofInfoMsgReply
	{
		public string result;
		public int point;
		public int pointRank;
		public int teamKillNum;
	}

	public class RequestMultiserverKofMsg
	{
	}

	public class RequestMultiserverKofMsgReply
	{
		public string result;
		/// <summary>
		/// Both team lists have no initializer, so they are null when the server omits them.
		/// </summary>
		public List<MultiserverKofPlayerInfo> myTeam;
		public List<MultiserverKofPlayerInfo> otherTeam;
		public int token;
	}

	public class EndMultiserverKofMsg
	{
		/// <summary>
		/// The three counts and isVictory are ints, so they go out as numbers.
		/// </summary>
		public int isVictory;
		public int playerKillNum;
		public int teamKillNum;
		public int token;
	}

	public class EndMultiserverKofMsgReply
	{
		public string result;
		public OpenEmailGetItem award;
		public int isVictory;
		public int point;
	}

	public class BuyMultiserverKofItemMsg
	{
		public int buyNum;
		public int dataId;
	}

	/// <summary>
	/// buyNum, costNum and costStuff have the same names as columns of MultiserverKofShopData.
	/// </summary>
	public class BuyMultiserverKofItemMsgReply
	{
		public string result;
		public int buyNum;
		public int costNum;
		public int costStuff;
		public int dataId;
		public string items;
		public int newPoint;
	}

	public class GetMultiserverKofListMsg
	{
		public int page;
	}

	public class GetMultiserverKofListMsgReply
	{
		public string result;
		public int page;
		public int pointRank;
		/// <summary>
		/// Null when the key is absent; page and pointRank then read 0.
		/// </summary>
		public List<MultiserverKofRankInfo> rankList;
		public int rankTime;
	}
}
