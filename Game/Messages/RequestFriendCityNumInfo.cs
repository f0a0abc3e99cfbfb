/*
 * Asks for the friends' city list (援助好友); the reply is RequestFriendCityNumInfoReply.
 */
namespace Messages
{
	public class RequestFriendCityNumInfo
	{
	}
}
