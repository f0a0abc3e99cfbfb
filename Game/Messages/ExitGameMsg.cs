/*
 * Exit request with no fields; its protobuf reply carries only a result string.
 */
using ProtoBuf;

namespace Messages
{
	public class ExitGameMsg{}
	
	[ProtoContract]
	public class ExitGameMsgReply
	{
		[ProtoMember(1)]
		public string result;
	}
}
