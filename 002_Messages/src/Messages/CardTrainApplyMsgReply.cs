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
}
