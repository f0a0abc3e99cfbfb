/*
 * Reply to a war-count purchase, giving the result and the player's gold total afterwards in
 * newGold.
 */
namespace Messages
{
	public class BuyArmyWarNumMsgReply
	{
		public string result;

		public int newGold;
	}
}
