/*
 * Carries a single dataId int with no quantity, unlike BuyArmyPointItemMsg.
 */
using UnityEngine;

namespace Messages
{
	public class BuyArmyForeverItemMsg
	{
        public int dataId;
	}
}
