/*
 * Table row tying an item ID and count to a jjcPoint cost, with an exchangeTime field.
 */
using UnityEngine;

public class JjcPointExchange : BaseData
{
		public int itemId;
		public int jjcPoint;
		public int itemnum;
		public int exchangeTime;
}
