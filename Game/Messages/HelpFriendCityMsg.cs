/*
 * Starts the help of a friend's plundered city (OtherSiegePanel.StartHelpFriend): the server counts one of the day's
 * helps and keeps the fight, whose end comes as FinishPlunderCityMsg.
 */
namespace Messages
{
	public class HelpFriendCityMsg
	{
		public string friendRoleID;
		public int cityType;
	}

	public class HelpFriendCityMsgReply
	{
		public string result;
	}
}
