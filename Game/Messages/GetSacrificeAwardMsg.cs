/*
 * Request to claim the award at awardlevel for the army named by armyId.
 */
namespace Messages
{
	public class GetSacrificeAwardMsg
	{
		public int awardlevel;

		public string armyId;
	}
}
