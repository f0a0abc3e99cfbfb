/*
 * Equips a title by id; the reply returns the equipped title ids and the battle point afterwards.
 */
using System.Collections.Generic;
using ProtoBuf;



namespace Messages
{
	public class UseTitleMsg{
		public int id;
	}
	
	[ProtoContract]
	public class UseTitleMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<int> equiptitleIDs;
        [ProtoMember(3)]
        public long battlePoint;
	}
}
