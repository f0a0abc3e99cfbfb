/*
 * Carries a dataId plus a buyNum quantity, both plain ints.
 */
using UnityEngine;

namespace Messages
{
	public class BuyArmyPointItemMsg
	{
        public int dataId;
        public int buyNum;
	}
}
