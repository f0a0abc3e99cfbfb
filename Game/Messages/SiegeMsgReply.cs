/*
 * City siege messages: ending a city fight, finishing a plunder and exchanging siege points.
 */
namespace Messages
{
	/// <summary>
	/// cityType and FinishPlunderCityMsg.win are ints, so they go out as numbers.
	/// </summary>
	public class EndFightCityMsg
	{
		public int cityType;
	}

	public class EndFightCityMsgReply
	{
		public string result;
		public string items;
		public int newGold;
		public int newMoney;
		public int newprogerss;
	}

	public class FinishPlunderCityMsg
	{
		public int win;
	}

	public class FinishPlunderCityMsgReply
	{
		public string result;
		public string getitems;
		public string holidaitems;
		public int jjcPoint;
		public int money;
		public int plunderjjcpoint;
		/// <summary>
		/// Two int pairs, money/plundermoney and jjcPoint/plunderjjcpoint, plus two item strings. A
		/// missing key reads as 0 or null.
		/// </summary>
		public int plundermoney;
	}

	public class ExchangeCitySiegePointMsg
	{
		public int itemid;
	}

	public class ExchangeCitySiegePointMsgReply
	{
		public string result;
		/// <summary>
		/// Reads 0 when the key is absent.
		/// </summary>
		public int citysiegepoint;
		public string items;
	}
}
