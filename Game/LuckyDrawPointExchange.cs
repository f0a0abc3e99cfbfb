/*
 * Table row pairing a luckydrawpoint cost with an item count.
 */
using UnityEngine;

public class LuckyDrawPointExchange : BaseData
{
		public int luckydrawpoint;
		public int itemnum;
}
