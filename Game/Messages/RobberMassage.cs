/*
 * Food-transport raiding messages cover listing transport targets together with the player's own
 * row and fetching a target's full PlayerSaveInfo. They also cover reporting a plunder result,
 * listing enemies, paging the ranking, and buying plunder or revenge attempts for gold. List rows
 * are TransportationFoodDate entries. The plunder result reply returns food counts for both sides
 * and awards as OpenEmailGetItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Messages
{
	public class RequestTFListMsg{
		
	}
	
	[ProtoContract]
	public class RequestTFListMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<TransportationFoodDate> selectlist;
		/// <summary>
		/// The player's own row arrives apart from selectlist, with index as a separate int.
		/// </summary>
		[ProtoMember(3)]
		public TransportationFoodDate myinfo;
		[ProtoMember(4)]
		public int index;
	}
	
	public class RequestBePlunderRoleInfoMsg{
		public string otherRoleID;
		public int type;
	}
	
	[ProtoContract]
	public class RequestBePlunderRoleInfoMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public PlayerSaveInfo otherplayer;
	}
	
	public class SendPlunderResultMsg{
		public string plunderroleid;
		public int win;
		public int type;
	}
	
	[ProtoContract]
	public class SendPlunderResultMsgReply{
		[ProtoMember(1)]
		public string result;
		/// <summary>
		/// After a result, the reply gives the player's food and constant food counts, the target's
		/// food count and the plundered amount.
		/// </summary>
		[ProtoMember(2)]
		public int selffoodnum;
		[ProtoMember(3)]
		public int selfconstfoodnum;
		[ProtoMember(4)]
		public int beplunderfoodnum;
		[ProtoMember(5)]
		public List<OpenEmailGetItem> award;
		[ProtoMember(6)]
		public int plunderfoodnum;
		[ProtoMember(7)]
		public int gold;
	}
	
	public class RequestTFEnemyInfoMsg{
	}
	
	[ProtoContract]
	public class RequestTFEnemyInfoMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<TransportationFoodDate> enemylist;
	}
	
	public class RequestTFRankingListMsg{
		public int pagenum;
	}
	
	[ProtoContract]
	public class RequestTFRankingListMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<TransportationFoodDate> rankinglist;
		/// <summary>
		/// pageStartNum and myIndex place the page and the player within the ranking; a page is
		/// requested by pagenum.
		/// </summary>
		[ProtoMember(3)]
		public int pageStartNum;
		[ProtoMember(4)]
		public int myIndex;
	}
	
	public class BuytransportationfoodplundernumMsg{
	}
	
	/// <summary>
	/// Both purchase requests are empty, and each reply returns only a result and a gold value.
	/// </summary>
	[ProtoContract]
	public class BuytransportationfoodplundernumMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int gold;
	}
	
	public class BuytransportationfoodrevengenumMsg{
	}
	
	[ProtoContract]
	public class BuytransportationfoodrevengenumMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int gold;
	}
	
	public class RequestMyInfo{}
	
	[ProtoContract]
	public class UseSpecialuseitemMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public string newValue;
		[ProtoMember(3)]
		public int type;
		[ProtoMember(4)]
		public int num;
		/// <summary>
		/// Defaults to -1 like QuickPassSceneReply.battlePpint, so a reply without member 5 reads
		/// -1 rather than 0.
		/// </summary>
		[ProtoMember(5)]
		public int battlePpint = -1;
	}

	[ProtoContract]
	public class RequestMyInfoReply
	{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<TransportationFoodDate> cacheinfos;
		[ProtoMember(3)]
		public int index;
		[ProtoMember(4)]
		public TransportationFoodDate info;
	}

	public class UseSpecialuseitemMsg
	{
		public Dictionary<string, string> param;
	}
}
