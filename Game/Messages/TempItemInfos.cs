/*
 * Protobuf wrapper holding an array of ItemSaveInfo entries.
 */
using ProtoBuf;

namespace Messages
{
	[ProtoContract]
	public class TempItemInfos
	{
		[ProtoMember(1)]
		public ItemSaveInfo[] items;
	}
}
