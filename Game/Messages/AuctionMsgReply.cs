/*
 * Auction messages: listing shelved items, the player's own items, shelving, taking off and buying.
 */
namespace Messages
{
	/// <summary>
	/// The item to buy is named by its mongo id string.
	/// </summary>
	public class BuyItemMsg
	{
		public string itemmongoid;
	}

	public class BuyItemMsgReply
	{
		public string result;
		public int silvernote;
	}

	public class OffShelveItemMsg
	{
		public string itemmongoid;
	}

	/// <summary>
	/// The result, infos and items all come back as plain strings, not typed lists.
	/// </summary>
	public class OffShelveItemMsgReply
	{
		public string result;
		public string infos;
		public string items;
	}

	/// <summary>
	/// Asks for one page of shelved items by page index and type. The reply adds page and total
	/// next to infos, which is a single string.
	/// </summary>
	public class RequestShelveitemMsg
	{
		public int pageindex;
		public int type;
	}

	public class RequestShelveitemMsgReply
	{
		public string result;
		public string infos;
		public int page;
		public int total;
	}

	public class RequsetMeItemMsg
	{
	}

	public class RequsetMeItemMsgReply
	{
		public string result;
		public string infos;
	}

	/// <summary>
	/// Shelves an item by id with a money amount and a count. The reply gives a deleted item id,
	/// the shelved entry as a ShealveItemInfo, and a number.
	/// </summary>
	public class ShelveitemMsg
	{
		public string itemmongoid;
		public int sellmoney;
		public int sellnum;
	}

	public class ShelveitemMsgReply
	{
		public string result;
		public string deleteitemid;
		public ShealveItemInfo info;
		public int num;
	}
}
