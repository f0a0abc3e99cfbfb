/*
 * Request to perform a sacrifice of the given jisitype for the army named by armyid.
 */
namespace Messages
{
	public class SacrificeMsg
	{
		public int jisitype;

		public string armyid;
	}
}
