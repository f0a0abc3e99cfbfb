/*
 * Reply giving an army's armyPoint, exp and level, along with the result string.
 */
namespace Messages
{
	public class GetArmypartInfoReply
	{
		public string result;

		public int armyPoint;

		public int exp;

		public int level;
	}
}
