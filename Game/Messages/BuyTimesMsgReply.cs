/*
 * Requests buying energy and extra attempts with gold, and their replies.
 */
namespace Messages
{
	/// <summary>
	/// The buy requests have no fields; the request type alone selects the purchase.
	/// </summary>
	public class BuyEnergy
	{
	}

	/// <summary>
	/// Energy, gold and times are returned as plain integers next to the result.
	/// </summary>
	public class BuyEnergyReply
	{
		public string result;
		public int energy;
		public int gold;
		public int times;
	}

	public class BuyCampaignTimesMsg
	{
	}

	public class BuyCampaignTimesMsgReply
	{
		public string result;
		public int gold;
		public int times;
	}

	public class BuyHelpFriendTimes
	{
	}

	public class BuyHuntingNum
	{
	}

	public class BuyHuntingNumReply
	{
		public string result;
		public int gold;
	}

	public class BuyPlunderNum
	{
	}

	public class BuyToken
	{
	}
}
