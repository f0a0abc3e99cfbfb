/*
 * Boss hunting messages: the player's hunting info, starting a hunt and the boss come-on list.
 */
using System.Collections.Generic;

namespace Messages
{
	public class RequestBossHuntingMsg
	{
	}

	/// <summary>
	/// Besides the result, the reply carries the award as an OpenEmailGetItem and a token number.
	/// </summary>
	public class RequestBossHuntingMsgReply
	{
		public string result;
		public OpenEmailGetItem award;
		public int token;
	}

	public class GetBossHuntingInfoMsg
	{
	}

	/// <summary>
	/// levelaward and pointaward start as empty lists when the object is constructed.
	/// </summary>
	public class GetBossHuntingInfoMsgReply
	{
		public string result;
		public int armyBossRank;
		public int costhp;
		public List<int> levelaward = new List<int> ();
		public int levelmax;
		public int levelrank;
		public List<int> pointaward = new List<int> ();
		public int pointmax;
		public int pointrank;
		public int serverlevelmax;
	}

	/// <summary>
	/// Neither list has an initialiser, so both are null until they are assigned.
	/// </summary>
	public class RequestBossComeonInfoReply
	{
		public List<int> bossComeonKilledList;
		public List<int> bossComeonList;
	}
}
