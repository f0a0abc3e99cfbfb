/*
 * Cross-server JJC ranking messages: status, rank list, start/end of a challenge, buying challenge
 * counts and history rank awards.
 */
using System.Collections.Generic;

namespace Messages
{
	/// <summary>
	/// An empty class still goes out as a frame with an empty data object, so only its class name
	/// tells the server what is being asked.
	/// </summary>
	public class RequestBuyMultiserverJJCPKcount
	{
	}

	public class RequestBuyMultiserverJJCPKcountReply
	{
		public string result;
		public int gold;
		public int multiserver_jjc_count;
	}

	/// <summary>
	/// Dispatch looks up this exact spelling of the class name, so a handler has to be registered
	/// under the same name.
	/// </summary>
	public class RequsetGetMultiServerJJCRecoverTimeAndCountReply
	{
		public string result;
		public int multiserver_jjc_Count;
		public int multiserver_jjc_lastTime;
	}

	public class RequstRankListInfoMsg
	{
	}

	public class RequstRankListInfoMsgReply
	{
		public string result;
		public int multiserver_jjc_lastTime;
	}

	/// <summary>
	/// The same pair, beAttackIndex and beAttackType, appears again in RequstEndMultiserverJjcMsg.
	/// </summary>
	public class RequstStartMultiserverJjcMsg
	{
		public int beAttackIndex;
		public int beAttackType;
	}

	public class RequstStartMultiserverJjcMsgReply
	{
		public string result;
		public int beattackEnityType;
		public string beattackroleinfo;
		public int multiserver_jjc_lastTime;
		public string myroleinfo;
	}

	public class RequstEndMultiserverJjcMsg
	{
		/// <summary>
		/// battleResult is an int, so the result goes out as a number, not a bool.
		/// </summary>
		public int battleResult;
		public int beattackEntiyType;
		public int beAttackIndex;
		public string beattackName;
		public string beattackRoleID;
		public int beAttackType;
	}

	public class RequstEndMultiserverJjcMsgReply
	{
		public string result;
		public OpenEmailGetItem award;
		public int histroygoldnum;
		public int jjccount;
		public int jjcMoney;
		public int money;
		public int multiserver_jjc_lastTime;
	}

	public class RequstMultiserverJjcStatusMsg
	{
	}

	public class RequstMultiserverJjcStatusMsgReply
	{
		public string result;
		public int endTime;
		public int isRealyGo;
		public int jjchistroyindex;
		public int jjchistroyindexType;
		/// <summary>
		/// Null, not an empty list, when the reply omits the key.
		/// </summary>
		public List<int> jjcRankAwardList;
		public int multiserver_jjc_Count;
		public string opstatus;
		public int showState;
		public int startTime;
	}

	public class RequestGetRankShowInfoReply
	{
		public string result;
		public int multiserver_jjc_lastTime;
		/// <summary>
		/// Null when the reply has no rankings key.
		/// </summary>
		public List<RankInfo> rankings;
	}

	public class RequsetGetMultiServerJJCHistoryRankingAward
	{
		public int awardIndex;
	}

	public class RequsetGetMultiServerJJCHistoryRankingAwardReply
	{
		public string result;
		/// <summary>
		/// Null when absent; gold reads 0 in that case.
		/// </summary>
		public List<int> awardlist;
		public int gold;
	}
}
