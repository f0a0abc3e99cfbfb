/*
 * Empty request for player server information; the reply returns result and info strings.
 */
using ProtoBuf;


namespace Messages
{
	public class RequestPlayerServerInfo{}
	
	[ProtoContract]
	public class RequestPlayerServerInfoReply
	{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public string info;
	}
}
