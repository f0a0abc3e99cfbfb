/*
 * Protobuf list of temporary items as id and count pairs; quick-pass results reuse the nested
 * TempItem.
 */
using ProtoBuf;

namespace Messages
{
	[ProtoContract]
	public class TempItems
	{
		[ProtoContract]
		public class TempItem
		{
			[ProtoMember(1)]
			public int id;
			[ProtoMember(2)]
			public int num;
		}
		[ProtoMember(1)]
		public TempItem[] items;
	}
}
