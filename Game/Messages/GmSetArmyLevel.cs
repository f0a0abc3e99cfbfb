/*
 * Admin request that sets the army with the given id to level.
 */
namespace Messages
{
	public class GmSetArmyLevel
	{
		public string id;

		public int level;
	}
}
