/*
 * Reply to a card advance level-up, giving the new advLevel and remaining money, stone and stuff
 * counts.
 */
namespace Messages
{
	public class CardAdvLevelUpMsgReply
	{
		public string result;

		public string mongodbID;

		public int advLevel;

		public int money;

		public int stoneNum;

		public int stuffNum;

		/// <summary>
		/// Keeps -1 when the reply leaves it unset.
		/// </summary>
		public int battlePpint = -1;
	}

	public class CardAdvLevelUpMsg
	{
		public string mongoID;
	}
}
