/*
 * Carries an exchange id and an exchangenum count as two plain ints.
 */
using UnityEngine;

namespace Messages
{
	public class AnyExchangeMsg
	{
		public int id;
		public int exchangenum;
	}
}
