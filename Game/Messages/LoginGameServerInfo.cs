/*
 * Carries a login request as string key-value pairs and its protobuf reply with result, info and
 * ban state.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

namespace Messages
{
	public class LoginGameServerInfo
	{
		public Dictionary<string,string> info = new Dictionary<string, string> ();
	}
	[ProtoContract]
	public class LoginGameServerInfoReply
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
