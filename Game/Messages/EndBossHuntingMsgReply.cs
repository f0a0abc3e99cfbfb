/*
 * Reply ending a boss hunt with both ranks, bountymoney and items, which defaults to an empty
 * string.
 */
namespace Messages
{
	public class EndBossHuntingMsgReply
	{
		public string result;

		public int pointrank;

		public int levelrank;

		public int bountymoney;

		public string items = string.Empty;
	}

	public class EndBossHuntingMsg
	{
		public int bosslevel;
		public int costhp;
		public int token;
	}
}
