/*
 * Protobuf payload of deleted title ids, an updated battle point and behavior strings.
 */
using System.Collections.Generic;

using ProtoBuf;

[ProtoContract]
public class DeleteTitleInfo
{
    [ProtoMember(1)]
	public List<int> deleteid;
    [ProtoMember(2)]
	public long battlepoint;
    [ProtoMember(3)]
	public List<string> deleteDataBehavior;
}
