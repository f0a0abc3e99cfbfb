/*
 * Reply to a card summon, giving cards, stoneNum and battlePpint, which stays -1 unless set.
 */
namespace Messages
{
	public class CardSummonMsgReply
	{
		public string result;

		public string cards;

		public int stoneNum;

		public int battlePpint = -1;
	}

	public class CardSummonMsg
	{
		public int excelID;
	}
}
