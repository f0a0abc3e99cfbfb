/*
 * Empty sign-in request; the reply gives sign-in and group ids, granted items as text and a last
 * time.
 */
using ProtoBuf;

namespace Messages
{
	public class GetSigninMsg{

	}
	
	[ProtoContract]
	public class GetSigninMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int signinid;
		[ProtoMember(3)]
		public int signingroupid;
		[ProtoMember(4)]
		public string getitems;
		[ProtoMember(5)]
		public long lasttime;
	}
}
