/*
 * Reply to card awakening, giving the new skillLevel and remaining resources; battlePpint stays -1
 * unless set.
 */
namespace Messages
{
	public class CardAwakeMsgReply
	{
		public string result;

		public string mongodbID;

		public int skillLevel;

		public int money;

		public int stoneNum;

		public int stuffNum;

		public int battlePpint = -1;
	}

	public class CardAwakeMsg
	{
		public string mongoID;
	}
}
