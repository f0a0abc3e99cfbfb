/*
 * Equipment add-star (auench) messages, once or several times.
 */
using System.Collections.Generic;

namespace Messages
{
	/// <summary>
	/// The target is a string id, and the mode is sent as seleteMod, which the reply repeats.
	/// </summary>
	public class StartAuenchStarMsg
	{
		public string id;
		public int seleteMod;
	}

	public class StartAuenchStarMsgReply
	{
		public string result;
		public int battlePoint;
		public int castcurcount;
		public int castid;
		public string castinfo;
		public int exp;
		/// <summary>
		/// isCratical is a string, not a bool.
		/// </summary>
		public string isCratical;
		public int seleteMod;
	}

	/// <summary>
	/// The repeated form sends only the id, with no seleteMod. Its reply returns a CastInfo list
	/// and hitnum instead of a single castid.
	/// </summary>
	public class StartAuenchStarSomeTimesMsg
	{
		public string id;
	}

	public class StartAuenchStarSomeTimesMsgReply
	{
		public string result;
		public int battlePoint;
		public string castinfo;
		public List<CastInfo> castlist;
		public int exp;
		public int hitnum;
	}
}
