/*
 * Requests and replies of NetworkManager channels whose other side is sent or handled by code
 * outside the first commit: plunder/token/help-times purchases, VIP welfare, player advance,
 * push registration, boss-come-on info, card decompose/rebirth and item smelting.
 */
using System.Collections.Generic;

namespace Messages
{
	public class BuyHelpFriendTimesReply
	{
		public string result;
	}

	public class BuyPlunderNumReply
	{
		public string result;
	}

	public class BuyTokenReply
	{
		public string result;
	}

	public class GetVIPWelfareMsgReply
	{
		public string result;
	}

	public class PlayerAdvLevelMsgReply
	{
		public string result;
		public int advlevel;
		public int money;
	}

	public class PushRegistrationID
	{
	}

	public class RequestBossComeonInfo
	{
	}

	public class CardDecomposeMessage
	{
		public List<string> cardmongoids;
	}

	public class CardRebirthMessage
	{
		public string cardmongoid;
	}

	public class SmeltItemMessage
	{
		public List<string> itemmongoids;
	}
}
