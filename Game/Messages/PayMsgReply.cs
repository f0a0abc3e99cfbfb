/*
 * Payment messages: creating an order, store purchase reports, pay success pushes, silver-note
 * exchange and the first-pay gift.
 */
using System.Collections.Generic;

namespace Messages
{
	public class PayMsg
	{
		public int id;
		public string type;
	}

	/// <summary>
	/// Unlike most replies in these files it has no result field, so a handler cannot read a status
	/// string from it.
	/// </summary>
	public class PayMsgReply
	{
		public int cost;
		public string payid;
		public string productId;
	}

	public class testPaySuccess
	{
		public string payid;
	}

	/// <summary>
	/// Has no fields; the instance that ToObject builds carries no data, and its "Reply" suffix
	/// still clears the wait panel.
	/// </summary>
	public class testPaySuccessReply
	{
	}

	/// <summary>
	/// Without a "Reply" suffix, Dispatch leaves WaitMsgPanel alone when this arrives. monthCard is
	/// null when the key is missing.
	/// </summary>
	public class PaySuccessMsg
	{
		public int fristpaygift;
		public int givejssgmoney;
		public List<MonthCardInfo> monthCard;
		public int num;
		public int ordertype;
		public int redPacketPoint;
		public int silvernum;
		public int tableid;
		public int vipexp;
		public int viplevel;
	}

	public class Paysilvernote2goldmsg
	{
		public int id;
	}

	public class Paysilvernote2goldmsgReply
	{
		public string result;
		public int gold;
		public int silvernote;
		public int vipexp;
		public int vipLevel;
	}

	public class IABSuccessMsg
	{
		public string developerPayload;
		public string msgString;
		public string orderId;
		public string originalJson;
		public string packageName;
		public string productId;
		public int purchaseState;
		/// <summary>
		/// purchaseTime is the only long field here, so it can hold values beyond int range.
		/// </summary>
		public long purchaseTime;
		public string purchaseToken;
		public string signature;
		public string type;
	}

	public class IABSuccessMsgReply
	{
		public string result;
		public string productId;
	}

	public class GetFirstPayGift
	{
	}

	public class GetFirstPayGiftReply
	{
		public string result;
		public int day;
		public int gold;
		public int month;
		public int year;
	}
}
