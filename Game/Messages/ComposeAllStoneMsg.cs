/*
 * Request to compose all of a stone; recipemongoid holds "-1" unless it is assigned.
 */
namespace Messages
{
	public class ComposeAllStoneMsg
	{
		public string stonemongoid;

		public string recipemongoid = "-1";
	}

	public class ComposeAllStoneMsgReply
	{
		public string result;
		public int composeNum;
		public string items;
		public int lkkitousenPoint;
		public int money;
		public ItemSaveInfo stone;
	}
}
