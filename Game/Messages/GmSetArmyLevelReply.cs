/*
 * Reply to an admin army level change, carrying only the result string.
 */
namespace Messages
{
	public class GmSetArmyLevelReply
	{
		public string result;
	}
}
