/*
 * Dice maze event messages cover querying the event window, opening the board and rolling once or
 * ten times. They also cover reading notices, claiming point and round awards, and paging
 * rankings. Top-five and ordinary rank rows implement IComparable, so their lists sort by
 * rankIndex ascending with the larger pointTime first on ties. Replies are protobuf contracts
 * whose member 1 is a result string.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Plain id and count pair used as the element type of both roll replies' showawarditems.
/// </summary>
public class ItemInfo{
	public int id;
	public int num;
}

/// <summary>
/// Notice entry of role name, item excel id, quantity and an int time, returned in
/// GetNoticReply.noticlist.
/// </summary>
[ProtoContract]
public class NoticInfo{
	[ProtoMember(1)]
	public string rolename;
	[ProtoMember(2)]
	public int itemExcelid;
	[ProtoMember(3)]
	public int itemnum;
	[ProtoMember(4)]
	public int time;
}

[ProtoContract]
public class SurpriseMazeOneToFiveRoleInfo:IComparable<SurpriseMazeOneToFiveRoleInfo>{
	[ProtoMember(1)]
	public int rankIndex;
	[ProtoMember(2)]
	public string id;
	[ProtoMember(3)]
	public int viplevel;
	[ProtoMember(4)]
	public string rolename;
	[ProtoMember(5)]
	public int point;
	[ProtoMember(6)]
	public int sex;
	[ProtoMember(7)]
	public int level;
	[ProtoMember(8)]
	public int fashion;
	[ProtoMember(9)]
	public int pointTime;
	/// <summary>
	/// Orders by rankIndex ascending, and on equal rankIndex puts the larger pointTime first. It
	/// returns 0 when both rankIndex and pointTime match. Example: rankIndex 2
	/// against 5 returns -1. With rankIndex 3 on both sides, pointTime 100 against 80 returns -1,
	/// and the swapped call returns 1. A null other throws when its fields are read.
	/// </summary>
	public int CompareTo(SurpriseMazeOneToFiveRoleInfo other)
	{
		if(rankIndex<other.rankIndex)
		{
			return -1;
		}
		// The tie-break applies only when ranks match; equal pointTime returns 0.
		if(rankIndex==other.rankIndex&&pointTime>other.pointTime)
		{
			return -1;
		}
		if(rankIndex==other.rankIndex&&pointTime==other.pointTime)
		{
			return 0;
		}
		return 1;
	}
}

[ProtoContract]
public class SurpriseMazeRoleInfo:IComparable<SurpriseMazeRoleInfo>{
	[ProtoMember(1)]
	public int rankIndex;
	[ProtoMember(2)]
	public string rolename;
	[ProtoMember(3)]
	public int point;
	[ProtoMember(4)]
	public int pointTime;
	/// <summary>
	/// Same ordering as the top-five rows: rankIndex ascending, then larger pointTime first, and 0
	/// is returned only when both fields match.
	/// </summary>
	public int CompareTo(SurpriseMazeRoleInfo other)
	{
		if(rankIndex<other.rankIndex)
		{
			return -1;
		}
		if(rankIndex==other.rankIndex&&pointTime>other.pointTime)
		{
			return -1;
		}
		if(rankIndex==other.rankIndex&&pointTime==other.pointTime)
		{
			return 0;
		}
		return 1;
	}
}

namespace Messages
{
	public class GetSurpriseMazeTimeMsg{
	}
	
	[ProtoContract]
	public class GetSurpriseMazeTimeMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int afterOpenDay;
		[ProtoMember(3)]
		public int startTime;
		[ProtoMember(4)]
		public int endTime;
		[ProtoMember(5)]
		public long surprisemazeend;
		[ProtoMember(6)]
		public int surprisemazeaward;
	}
	
	public class SurpriseMazeOpenMsg{
	}
	
	[ProtoContract]
	public class SurpriseMazeOpenMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int point;
		[ProtoMember(3)]
		public int round;
		[ProtoMember(4)]
		public int position;
		[ProtoMember(5)]
		public int myIndex;
	}
	
	public class SurpriseMazeRollOneMsg{
	}
	
	[ProtoContract]
	public class SurpriseMazeRollOneMsgReply{
		[ProtoMember(1)]
		public string result;
		/// <summary>
		/// Roll value and end position are single bytes, so each holds 0 to 255.
		/// </summary>
		[ProtoMember(2)]
		public byte rollnum;
		[ProtoMember(3)]
		public byte endposition;
		[ProtoMember(4)]
		public int point;
		[ProtoMember(5)]
		public int round;
		[ProtoMember(6)]
		public int myIndex;
		[ProtoMember(7)]
		public int freetimes;
		[ProtoMember(8)]
		public int totaltimes;
		/// <summary>
		/// Member numbers jump from 8 to 10, and the sender must use the same numbers.
		/// </summary>
		[ProtoMember(10)]
		public List<ItemInfo> showawarditems;
		[ProtoMember(11)]
		public string awarditems;
		[ProtoMember(12)]
		public int gold;
	}
	
	public class SurpriseMazeRollTenMsg{
	}
	
	[ProtoContract]
	public class SurpriseMazeRollTenMsgReply{
		[ProtoMember(1)]
		public string result;
		/// <summary>
		/// The ten-roll reply holds its roll values as a byte list but keeps one endposition byte
		/// for the position after all rolls.
		/// </summary>
		[ProtoMember(2)]
		public List<byte> rollnum;
		[ProtoMember(3)]
		public byte endposition;
		[ProtoMember(4)]
		public int point;
		[ProtoMember(5)]
		public int round;
		[ProtoMember(6)]
		public int myIndex;
		[ProtoMember(7)]
		public int freetimes;
		[ProtoMember(8)]
		public int totaltimes;
		[ProtoMember(10)]
		public List<ItemInfo> showawarditems;
		[ProtoMember(11)]
		public string awarditems;
		[ProtoMember(12)]
		public int gold;
	}

      
	public class SurpriseMazeNoticeMsg{
		
	}
	
	public class SurpriseMazeNotice{
		public string rolename;
		public int itemexcelid;
		public int itemnum;
	}
	
	[ProtoContract]
	public class SurpriseMazeNoticeMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(10)]
		public List<SurpriseMazeNotice> noticelist;
	}
	
	public class SurpriseMazeGetAwardInfoMsg{
	}
	
	[ProtoContract]
	public class SurpriseMazeGetAwardInfoMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<int> awardPointlist;
		[ProtoMember(3)]
		public List<int> awardRoundlist;
	}
	
	public class SurpirseMazeGetAwardMsg{
		public int type;
		public int point;
	}
	
	[ProtoContract]
	public class SurpirseMazeGetAwardMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int type;
		[ProtoMember(3)]
		public List<int> awardlist;
		[ProtoMember(4)]
		public string awarditems;
	}
	
	public class GetSurpriseMazeByRank{
		/// <summary>
		/// Selects which ranking to read; the two fields below bound the requested rank range.
		/// </summary>
		public int rankType;
		//start
		public int needRankStart;
		//end
		public int needRankend;
	}
	
	[ProtoContract]
	public class GetSurpriseMazeByRankReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(9)]
		public int rankType;
		/// <summary>
		/// Results split into top-five rows with profile details and ordinary rows with name and
		/// points. Both row types sort by rankIndex through CompareTo.
		/// </summary>
		[ProtoMember(10)]
		public List<SurpriseMazeOneToFiveRoleInfo> rankOneToFivelist;
		[ProtoMember(11)]
		public List<SurpriseMazeRoleInfo> ranklist;
		[ProtoMember(12)]
		public int myindex;
	}
	
	public class GetNotic{
	}
	
	[ProtoContract]
	public class GetNoticReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<NoticInfo> noticlist;
	}
	
	public class GetEndShowInfo{
		public int rankType;
	}
	
	[ProtoContract]
	public class GetEndShowInfoReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int myindex;
		[ProtoMember(3)]
		public int mypoint;
		[ProtoMember(4)]
		public int myround;
		[ProtoMember(5)]
		public int rankType;
		[ProtoMember(6)]
		public List<SurpriseMazeOneToFiveRoleInfo> rankOneToFivelist;
	}
	
	
	public class SurpirseMazeGetRedMsg{
		/// <summary>
		/// Explicit empty constructor, equivalent to the default one.
		/// </summary>
		public SurpirseMazeGetRedMsg()
		{
		}
	}
	
	[ProtoContract]
	public class SurpirseMazeGetRedMsgReply{
		[ProtoMember(1)]
		public string result;
		/// <summary>
		/// Same award lists as SurpriseMazeGetAwardInfoMsgReply, plus the player's point and round
		/// totals.
		/// </summary>
		[ProtoMember(2)]
		public List<int> awardPointlist;
		[ProtoMember(3)]
		public List<int> awardRoundlist;
		[ProtoMember(4)]
		public int mypoint;
		[ProtoMember(5)]
		public int myround;
	}
}
