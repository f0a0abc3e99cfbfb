/*
 * Reply to a destiny reset, giving gold and items; battlePpint stays -1 unless set.
 */
namespace Messages
{
	public class DestinyResetMsgReply
	{
		public string result;

		public int gold;

		public string items;

		public int battlePpint = -1;
	}

	public class DestinyResetMsg
	{
	}
}
