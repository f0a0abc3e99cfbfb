/*
 * Reply to a bounty star award claim, giving currencies and bounty; awards and showItems start as
 * empty strings.
 */
namespace Messages
{
	public class GetBountyStarAwardReply
	{
		public string result;

		public int awardIndex;

		public int money;

		public int gold;

		public int bounty;

		public string awards = string.Empty;

		public string showItems = string.Empty;
	}

	public class GetBountyStarAward
	{
		public int awardIndex;
	}
}
