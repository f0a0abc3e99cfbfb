/*
 * Single-field payload that holds only the exchangeType int.
 */
using UnityEngine;

namespace Messages
{
	public class AnyMoneyExchangeMessage
	{
        public int exchangeType;
    }
}
