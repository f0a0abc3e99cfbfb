/*
 * Reply to a sacrifice request, giving its result and the player's updated resources, progress and
 * member counts.
 */
namespace Messages
{
	public class SacrificeMsgReply
	{
		public string result;

		public int money;

		public int exp;

		public int level;

		public int gold;

		public int type;

		public int process;

		public int armyPoint;

		public int sacrifcemembernum;

		public int membernum;

		public string items;
	}
}
