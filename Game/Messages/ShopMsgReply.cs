/*
 * Shop messages: discount and flash sales, the wander shop and lucky-draw point exchange.
 */
using System.Collections.Generic;

namespace Messages
{
	public class BuyIteminDiscountSaltMsg
	{
		public int groupid;
		public int itemindex;
	}

	public class BuyIteminDiscountSaltMsgReply
	{
		public string result;
		public string getitems;
		public int gold;
	}

	public class RequesetDiscountSaltMsg
	{
	}

	public class RequesetDiscountSaltMsgReply
	{
		public string result;
		/// <summary>
		/// Null when absent; isNewData then reads false.
		/// </summary>
		public DiscountSale data;
		public bool isNewData;
	}

	public class RequesetFlashSaltMsg
	{
	}

	public class RequesetFlashSaltMsgReply
	{
		public string result;
		/// <summary>
		/// Null when absent; isNewData then reads false.
		/// </summary>
		public FlashSale data;
		public bool isNewData;
	}

	public class BuyWanderShopItem
	{
		public int id;
	}

	public class BuyWanderShopItemReply
	{
		public string result;
		/// <summary>
		/// Null when the key is absent; money and type then read 0.
		/// </summary>
		public List<ItemSaveInfo> items;
		public int money;
		public int type;
	}

	public class ManualRefreshWanderShopList
	{
	}

	public class ManualRefreshWanderShopListReply
	{
		public string result;
		public int count;
		public int gold;
		/// <summary>
		/// Null when absent; count and gold then read 0.
		/// </summary>
		public List<WanderShopList> infos;
	}

	public class RequestWanderShopList
	{
	}

	public class RequestWanderShopListReply
	{
		public string result;
		public List<WanderShopList> infos;
	}

	// WanderShopPanel sorts the goods (Array.Sort): by id
	public class WanderShopList : System.IComparable
	{
		public int buyflag;
		public int id;

		/// <summary>
		/// This is the non-generic IComparable, which Array.Sort reaches through Comparer.Default.
		/// </summary>
		public int CompareTo(object other)
		{
			// With ids 7 and 3, 7.CompareTo(3) is 1, so 3 comes first. Anything that is not a
			// WanderShopList, null included, makes this instance compare as greater.
			return other is WanderShopList o ? id.CompareTo(o.id) : 1;
		}
	}

	public class ExchangeLuckyDrawPoint
	{
		public int itemid;
	}

	public class ExchangeLuckyDrawPointReply
	{
		public string result;
		public string items;
		public int luckydrawpoint;
	}
}
