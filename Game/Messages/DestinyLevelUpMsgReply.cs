/*
 * Reply to a destiny level-up, giving destinyLevel and costStuffNum; battlePpint stays -1 unless
 * set.
 */
namespace Messages
{
	public class DestinyLevelUpMsgReply
	{
		public string result;

		public int destinyId;

		public int destinyLevel;

		public int costStuffNum;

		public int battlePpint = -1;
	}

	public class DestinyLevelUpMsg
	{
		public int destinyId;
		public int destinyType;
	}
}
