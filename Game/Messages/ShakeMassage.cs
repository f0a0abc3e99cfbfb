/*
 * Money-tree messages cover starting a shake, ending it with the collected money and count, and
 * levelling the tree up. The replies report whether the shake was free, gold figures, the tree
 * level and shake counters. SignInAward sits outside the namespace as a plain award and count
 * pair.
 */
using ProtoBuf;


public class SignInAward{
	public int award;
	public int num;
}

namespace Messages
{
	#region Sign
	public class BeginShakeMoneyTreeMsg{
		
	}
	
	[ProtoContract]
	public class BeginShakeMoneyTreeMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public bool free;
		[ProtoMember(3)]
		public int goldNum;
	}
	
	public class EndShakeMoneyTreeMsg{
		public int money;
		public int nums;
	}
	
	[ProtoContract]
	public class EndShakeMoneyTreeMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int money;
		[ProtoMember(3)]
		public int addGold;
		[ProtoMember(4)]
		public int gold;

		[ProtoMember(5)]
		public long lastfreetime;
		[ProtoMember(6)]
		public int shakenum;
		[ProtoMember(7)]
		public int tollshakenum;
	}
	
	public class ShakeMoneyLevelUp{
		
	}
	
	[ProtoContract]
	public class ShakeMoneyLevelUpReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int shakeLevel;
		[ProtoMember(3)]
		public int gold;
	}
	
	#endregion
	
}
