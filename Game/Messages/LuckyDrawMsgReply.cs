/*
 * Lucky draw and lucky turntable messages.
 */
using System.Collections.Generic;

namespace Messages
{
	/// <summary>
	/// Public fields go out as JSON keys under their own names, so renaming type here changes the
	/// wire format.
	/// </summary>
	public class LuckyDrawMessage
	{
		public int type;
	}

	/// <summary>
	/// Its name ends in "Reply", so its arrival also notifies WaitMsgPanel. Any key the server
	/// leaves out reads as false, 0 or null.
	/// </summary>
	public class LuckyDrawMessageReply
	{
		public string result;
		public string awards;
		public bool free;
		public int freeCount;
		public string items;
		public int lastFreeTime;
		public int luckyDrawPoint;
		public int money;
		public int type;
	}

	public class GetLuckyTurnDataMsg
	{
	}

	public class GetLuckyTurnDataMsgReply
	{
		public string result;
		/// <summary>
		/// This list has no initializer, so it is null rather than empty when the JSON has no
		/// dataInfo key.
		/// </summary>
		public List<LuckyTurntableData> dataInfo;
	}

	public class GetLuckyTurnEndShowMsg
	{
	}

	public class GetLuckyTurnEndShowMsgReply
	{
		public string result;
		/// <summary>
		/// It has the same element type as rankOneToFivelist in GetLuckyTurnRankMsgReply.
		/// </summary>
		public List<LuckTurnParticularRoleInfo> rankOneToFivelist;
	}

	public class GetLuckyTurnInfoMsg
	{
	}

	public class GetLuckyTurnInfoMsgReply
	{
		public string result;
		public int jackpot;
		public int luckyNum;
		public int luckyNumFree;
		public int luxuryJackpot;
		public int luxuryNum;
		public int luxuryNumFree;
		public int point;
		public int pointRank;
	}

	public class GetLuckyTurnNoticReply
	{
		public string result;
		public List<TurnTableLog> noticlist;
	}

	public class LuckyTurntableMsg
	{
		public int type;
	}

	public class LuckyTurntableMsgReply
	{
		public string result;
		public int gold;
		public string items;
		public int jackpot;
		public int luxuryJackpot;
		public int money;
		public int point;
		public int pointRank;
		/// <summary>
		/// Null when the key is absent. The items string next to it is a separate field.
		/// </summary>
		public List<ItemInfo> showItem;
		public int type;
	}

	public class GetLuckyTurnRankMsg
	{
		public int pagenum;
		public int type;
	}

	public class GetLuckyTurnRankMsgReply
	{
		public string result;
		public int myRank;
		public List<LuckTurnSimpleRoleInfo> ranklist;
		public List<LuckTurnParticularRoleInfo> rankOneToFivelist;
		public int type;
	}

	public class GetLuckyTurnTimeMsg
	{
	}

	public class GetLuckyTurnTimeMsgReply
	{
		public string result;
		public int beginTime;
		public int endTime;
	}
}
