/*
 * Welfare activity messages: beginning awards, buy/cost gold awards, loop sign-in, buns, red
 * packets and the battle point race.
 */
using System.Collections.Generic;

namespace Messages
{
	/// <summary>
	/// getDay, groupId and selectIndex go out as three int keys of the data object.
	/// </summary>
	public class GetBeginningAwardMsg
	{
		public int getDay;
		public int groupId;
		public int selectIndex;
	}

	public class GetBeginningAwardMsgReply
	{
		public string result;
		public string awards;
		public int gold;
		public int lkkPoint;
		public int luckyPoint;
		public int money;
		/// <summary>
		/// awards and showItems are two separate strings.
		/// </summary>
		public string showItems;
	}

	public class GetBeginningTimeMsg
	{
	}

	public class GetBeginningTimeMsgReply
	{
		public string result;
		public int awardMax;
		public int awardTime;
	}

	/// <summary>
	/// The four Get...AwardMsg requests share awardID and index, so the class name alone tells the
	/// server which award kind is meant.
	/// </summary>
	public class GetBuyGoldAccumulateAwardMsg
	{
		public int awardID;
		public int index;
	}

	public class GetBuyGoldAccumulateAwardMsgReply
	{
		public string result;
		/// <summary>
		/// Each of the four Get replies names its flag field differently, so a handler has to read
		/// the field of its own class.
		/// </summary>
		public int buygoldaccumulateawardgetflag;
		public string getitems;
		public int gold;
	}

	public class GetBuyGoldSingleAwardMsg
	{
		public int awardID;
		public int index;
	}

	public class GetBuyGoldSingleAwardMsgReply
	{
		public string result;
		public int buygoldsingleawardgetflag;
		public string getitems;
		public int gold;
	}

	public class GetCostGoldAccumulateAwardMsg
	{
		public int awardID;
		public int index;
	}

	public class GetCostGoldAccumulateAwardMsgReply
	{
		public string result;
		public int costgoldaccumulateawardgetflag;
		public string getitems;
		public int gold;
	}

	public class GetCostGoldDailyAwardMsg
	{
		public int awardID;
		public int index;
	}

	public class GetCostGoldDailyAwardMsgReply
	{
		public string result;
		public int costgolddailyawardgetflag;
		public string getitems;
		public int gold;
	}

	public class RequestBuyGoldAccumulateAwardMsg
	{
	}

	/// <summary>
	/// The four Request...AwardMsgReply classes have identical fields and differ only by name,
	/// which routes each to its own handler.
	/// </summary>
	public class RequestBuyGoldAccumulateAwardMsgReply
	{
		public string result;
		public int awardgroup;
		public int enddate;
		public int finishFlag;
		/// <summary>
		/// getFlag and finishFlag are plain ints and read 0 when absent.
		/// </summary>
		public int getFlag;
		public int startdate;
	}

	public class RequestBuyGoldSingleAwardMsg
	{
	}

	public class RequestBuyGoldSingleAwardMsgReply
	{
		public string result;
		public int awardgroup;
		public int enddate;
		public int finishFlag;
		public int getFlag;
		public int startdate;
	}

	public class RequestCostGoldAccumulateAwardMsg
	{
	}

	public class RequestCostGoldAccumulateAwardMsgReply
	{
		public string result;
		public int awardgroup;
		public int enddate;
		public int finishFlag;
		public int getFlag;
		public int startdate;
	}

	public class RequestCostGoldDailyAwardMsg
	{
	}

	public class RequestCostGoldDailyAwardMsgReply
	{
		public string result;
		public int awardgroup;
		public int enddate;
		public int finishFlag;
		public int getFlag;
		public int startdate;
	}

	public class GetLoopSignAwardMsg
	{
		public int groupid;
		public int itemindex;
	}

	public class GetLoopSignAwardMsgReply
	{
		public string result;
		public int getdays;
		public string getitems;
		public int gold;
	}

	public class RequestLoopSignAwardMsg
	{
	}

	public class RequestLoopSignAwardMsgReply
	{
		public string result;
		/// <summary>
		/// Null when the key is absent; the day counts then read 0.
		/// </summary>
		public LoopSingDataT data;
		public int enddate;
		public int getdays;
		public int signdays;
		public int startdate;
	}

	public class EatBunsMsg
	{
	}

	public class EatBunsMsgReply
	{
		public string result;
		/// <summary>
		/// eatbunsflag is an int, and a missing key reads as 0.
		/// </summary>
		public int eatbunsflag;
		public int energy;
		public int gold;
	}

	public class GetRedPacketTimeMsg
	{
	}

	public class GetRedPacketTimeMsgReply
	{
		public string result;
		public int beginTime;
		public int endTime;
		/// <summary>
		/// Both packet lists have no initializer, so they are null when the server omits them.
		/// </summary>
		public List<RedPacketInfo> luckyPacketList;
		public List<RedPacketInfo> luxuryPacketList;
		public int packetPoint;
	}

	public class GetBattlePointRaceMsg
	{
	}

	public class GetBattlePointRaceMsgReply
	{
		public string result;
		/// <summary>
		/// myRank and serverBeginDay read 0 when absent.
		/// </summary>
		public int myRank;
		public int serverBeginDay;
	}
}
