/*
 * One scene ranking row holding role identity, points, battle power, levels and appearance.
 */
using ProtoBuf;
[ProtoContract]
public class SceneRankingInfo
{
    [ProtoMember(1)]
    public string roleId;
    [ProtoMember(2)]
    public string roleName;
    [ProtoMember(3)]
    public int point;
    [ProtoMember(4)]
    public long battlePoint;
    [ProtoMember(5)]
    public int level;
    [ProtoMember(6)]
    public int viplevel;
    /// <summary>
    /// The initializer value remains when a reply omits the field.
    /// </summary>
    [ProtoMember(7)]
    public int fashion_id = -1;
    [ProtoMember(8)]
    public string pro = "0";
}
