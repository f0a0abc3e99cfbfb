/*
 * Carries a single int, dataId, with no quantity field.
 */
using UnityEngine;

namespace Messages
{
	public class BuyArmyDiscountItemMsg
	{
        public int dataId;      
	}
}
