/*
 * Request naming the armyid whose armyPoint, exp and level the reply returns.
 */
namespace Messages
{
	public class GetArmypartInfo
	{
		public string armyid;
	}
}
