/*
 * Messages for fetching star-rating state, opening the rating panel, finishing a rating and
 * claiming rating awards. Requests are plain classes with no protobuf attributes. Each reply is a
 * protobuf contract whose first member is a result string. Its member numbers must stay stable to
 * match the wire format.
 */
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

namespace Messages
{
	public class GetRateInfoMsg{
		public int minorVersion;
	}
	
	[ProtoContract]
	public class GetRateInfoMsgReply
	{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int openRataPanelTimes;
		[ProtoMember(3)]
		public int rateState;
		[ProtoMember(4)]
		public int rateAwardState;
		[ProtoMember(5)]
		public string txt;
	}
	
	public class OpenStarRatePanelMsg{
		
	}
	
	[ProtoContract]
	public class OpenStarRatePanelMsgReply{
		[ProtoMember(1)]
		public string result;
	}
	
	public class FinishRateMsg{
		
	}
	
	[ProtoContract]
	public class FinishRateMsgReply{
		[ProtoMember(1)]
		public string result;
	}
	
	public class GetRateAwardMsg{
	public int minorVersion;
	}
	
	[ProtoContract]
	public class GetRateAwardMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public List<StarRateAward> awards;
	}
	
	[ProtoContract]
	public class StarRateAward{
		[ProtoMember(1)]
		public int itemtype;
		[ProtoMember(2)]
		public int itemID;
		[ProtoMember(3)]
		public int itemNum;
	}
}
