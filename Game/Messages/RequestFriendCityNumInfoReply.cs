/*
 * Reply holding FriendCityNumInfo entries in a list that starts empty rather than null.
 */
using System.Collections.Generic;
namespace Messages
{
	public class RequestFriendCityNumInfoReply
	{
		public string result;

		public List<FriendCityNumInfo> infolist = new List<FriendCityNumInfo>();
	}
}
