/*
 * Achievement, daily task and daily behaviour award messages.
 */
using System.Collections.Generic;

namespace Messages
{
	public class GetAchievementMsg
	{
		public int id;
	}

	public class GetAchievementMsgReply
	{
		public string result;
		public string getitems;
	}

	public class DailyLimitAwardMsg
	{
		public int id;
	}

	public class DailyLimitAwardMsgReply
	{
		public string result;
		public string getitems;
		public int score;
	}

	public class RefreshAchievementListMsg
	{
	}

	public class RefreshAchievementListMsgReply
	{
		public string result;
		/// <summary>
		/// The list arrives as one string, not as a collection.
		/// </summary>
		public string list;
	}

	public class RefreshDailyLimitListMsg
	{
		/// <summary>
		/// Both this request and its reply carry version, and the reply's list is likewise a single
		/// string.
		/// </summary>
		public int version;
	}

	public class RefreshDailyLimitListMsgReply
	{
		public string result;
		public string list;
		public int version;
	}

	public class DailyAwardDataMsg
	{
		public int id;
	}

	public class DailyAwardDataMsgReply
	{
		public string result;
		public int bountyMoney;
		/// <summary>
		/// Null when the key is absent; the int totals next to it read 0.
		/// </summary>
		public List<DailyAwardInfo> getAward;
		public string item;
		public int jjcMoney;
		public int luckydrawPoint;
		public int money;
	}
}
