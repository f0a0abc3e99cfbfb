/*
 * War-contribution shop messages: listing, refreshing and buying goods.
 */
using System.Collections.Generic;

namespace Messages
{
	public class RequestBuyItemInWarcontributionShop
	{
		public int id;
	}

	public class RequestBuyItemInWarcontributionShopReply
	{
		public string result;
		/// <summary>
		/// Null when the key is absent.
		/// </summary>
		public List<CastInfo> updateInfo;
	}

	public class RequestManualRefreshWarcontributionShop
	{
	}

	public class RequestManualRefreshWarcontributionShopReply
	{
		public string result;
		public int count;
		/// <summary>
		/// Both lists are null when absent; count then reads 0.
		/// </summary>
		public List<WarcontributionShopData> shopdatas;
		public List<CastInfo> updateInfo;
	}

	public class RequestRefreshWarcontributionShop
	{
	}

	public class RequestRefreshWarcontributionShopReply
	{
		public string result;
		public List<WarcontributionShopData> shopdatas;
	}

	/// <summary>
	/// Sorts by id ascending in the same way as WanderShopList.
	/// </summary>
	public class WarcontributionShopData : System.IComparable
	{
		public int buyflag;
		public int castId;
		public int castNum;
		public int id;
		public int itemId;
		public int itemNum;

		public int CompareTo(object other)
		{
			// With ids 4 and 9, 4.CompareTo(9) is -1, so 4 comes first. A
			// non-WarcontributionShopData argument, null included, makes this instance compare as
			// greater.
			return other is WarcontributionShopData o ? id.CompareTo(o.id) : 1;
		}
	}
}
