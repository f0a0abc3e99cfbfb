/*
 * VIP and month card gift messages.
 */
namespace Messages
{
	public class GetVipGift
	{
		public int type;
	}

	public class GetVipGiftReply
	{
		public string result;
		public string awarditems;
		public int vipGiftSate;
	}

	/// <summary>
	/// Same fields as GetVipGiftReply; only the class name in the frame sends it to a different
	/// handler.
	/// </summary>
	public class GetVip3GiftReply
	{
		public string result;
		public string awarditems;
		public int vipGiftSate;
	}

	public class GetVIPAwardMsg
	{
		public int vipLevel;
	}

	public class GetVIPAwardMsgReply
	{
		public string result;
		public string getitems;
		public int vipAward;
	}

	public class GetVIPWelfareMsg
	{
	}

	public class GetMonthCardAwardMsg
	{
		/// <summary>
		/// The key goes out spelled as the field is, montycardtype.
		/// </summary>
		public int montycardtype;
	}

	public class GetMonthCardAwardMsgReply
	{
		public string result;
		public int gold;
		public int type;
	}
}
