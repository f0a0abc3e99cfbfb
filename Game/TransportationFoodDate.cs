/*
 * Food-transport player row holding identity, battle point, level, current and constant food
 * counts, VIP level, pro string and fashion id.
 */
using ProtoBuf;
public class TransportationFoodDate
{
	[ProtoMember(1)]
	public string rolemongoid;
	[ProtoMember(2)]
	public string name;
	[ProtoMember(3)]
	public long battlepoint;
	[ProtoMember(4)]
	public int level;
	[ProtoMember(5)]
	public int foodnum;
	[ProtoMember(6)]
	public int constfoodnum;
	[ProtoMember(7)]
	public int viplevel;
	[ProtoMember(8)]
	public string pro;
	[ProtoMember(9)]
	public int fashion_id;
}
