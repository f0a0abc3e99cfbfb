/*
 * Bounty task messages: accepting and refreshing a task and reading the bounty brand count.
 */
namespace Messages
{
	public class AcceptBountyMsg
	{
	}

	public class AcceptBountyMsgReply
	{
		public string result;
		public int bountyBrandCount;
		public int bountyMoney;
		public string getitems;
		public string holidaitems;
		public int money;
		public int newTaskID;
		public int refreshStartcostCount;
	}

	public class GetBountyBrandMsg
	{
	}

	public class GetBountyBrandMsgReply
	{
		public string result;
		public int bountyBrandCount;
		public int refreshStartCostCount;
	}

	public class RefreshBountyMsg
	{
	}

	public class RefreshBountyMsgReply
	{
		public string result;
		public int bountyID;
		public int gold;
		public int refreshStartcostCount;
	}
}
