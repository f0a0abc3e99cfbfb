/*
 * Character creation request as string key-value pairs; the reply returns a result and info
 * string.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

namespace Messages
{
	public class CreatePlayer
	{
		public Dictionary<string,string> info = new Dictionary<string, string> ();
	}
	[ProtoContract]
	public class CreatePlayerReply
	{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public string info;
	}
}
