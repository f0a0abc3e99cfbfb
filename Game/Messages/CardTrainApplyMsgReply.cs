/*
 * Reply to applying card training, giving the card's new hp, atk, pdef and mdef.
 */
namespace Messages
{
	public class CardTrainApplyMsgReply
	{
		public string result;

		public string mongodbID;

		public int hp;

		public int atk;

		public int pdef;

		public int mdef;

		public int battlePpint = -1;
	}

	public class CardTrainApplyMsg
	{
	}

	public class CardTrainMsg
	{
		public string mongodbID;
		public int type;
	}

	public class CardTrainMsgReply
	{
		public string result;
		public int atk;
		public int hp;
		public int mdef;
		public int pdef;
		public int stoneNum;
		public int stuffNum;
	}
}
