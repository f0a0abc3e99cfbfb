/*
 * Player messages: guide steps, other players' info, selling items, advancing, renaming,
 * broadcasting and server pushes.
 */
namespace Messages
{
	/// <summary>
	/// These three guide messages each carry only guideID, so the class name is all that tells them
	/// apart.
	/// </summary>
	public class AddGuideInfoMsg
	{
		public int guideID;
	}

	/// <summary>
	/// Even with no fields, this reply clears the wait panel through its "Reply" suffix.
	/// </summary>
	public class AddGuideInfoMsgReply
	{
	}

	public class NewPlayerGuideMsg
	{
		public int guideID;
	}

	public class NewPlayerGuideMsgReply
	{
	}

	public class LastPlayerGuideMsg
	{
		public int guideID;
	}

	public class LastPlayerGuideMsgReply
	{
	}

	public class RequestOtherInfoMsg
	{
		public int index;
		public int mutiserverJjcRobotid;
		public int myType;
		public string otherMongoID;
	}

	public class RequestOtherInfoMsgReply
	{
		public string result;
		public int ismutiserverjjc;
		public int isRobot;
		/// <summary>
		/// Null when the key is absent; isRobot and ismutiserverjjc are ints, not bools.
		/// </summary>
		public PlayerSaveInfo otherplayer;
		public string robotInfo;
	}

	public class PlayerSellItemMsg
	{
		public string sellItemMongodbID;
	}

	public class PlayerSellItemMsgReply
	{
		public string result;
		public int money;
		public string sellItemMongodbID;
	}

	public class PlayerAdvLevelMsg
	{
	}

	public class ChangeNameMsg
	{
		public string name;
	}

	public class ChangeNameMsgReply
	{
		public string result;
		public int changetimes;
		public string info;
		public int money;
	}

	/// <summary>
	/// Neither this nor ReponseServerInfoMsg ends in "Reply", so Dispatch does not notify
	/// WaitMsgPanel for them.
	/// </summary>
	public class BroadcastMsg
	{
		public string info;
		public int type;
	}

	public class PushRegistrationIDReply
	{
		public string result;
	}

	public class ReponseServerInfoMsg
	{
		public string data;
		public string msg;
	}
}
