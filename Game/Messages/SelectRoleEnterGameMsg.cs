/*
 * Selects a role to enter the game by user and role id; the reply mirrors the login reply's
 * fields.
 */
using ProtoBuf;

namespace Messages
{
	public class SelectRoleEnterGameMsg{
		public string userMongoid;
		public string roleMongoid;
	}
	
	
	[ProtoContract]
	public class SelectRoleEnterGameMsgReply
	{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public string info;
		[ProtoMember(3)]
		public int banstate;
		[ProtoMember(4)]
		public long bandata=-1;
	}
}
