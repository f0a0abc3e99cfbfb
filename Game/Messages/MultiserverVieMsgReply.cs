/*
 * Cross-server weapon-contest (vie) messages: role data, passes, PvP start/end, refreshes and pass
 * rewards.
 */
using System.Collections.Generic;

namespace Messages
{
	public class RequestBuyRefreshCountReply
	{
		public string result;
		public int buycount;
		public int gold;
	}

	/// <summary>
	/// Carries only the result string.
	/// </summary>
	public class RequestGetMultiserverVieReawardRoleDataReply
	{
		public string result;
	}

	public class RequestGetRoleShowInfo
	{
		public string roleid;
	}

	public class RequestGetRoleShowInfoReply
	{
		public string result;
		/// <summary>
		/// Null when the key is absent.
		/// </summary>
		public List<CastInfo> showItemInfo;
	}

	public class RequestGetStartViePVpReply
	{
		public string result;
		public string beattackroleinfo;
	}

	public class RequestGetViePassReawardReply
	{
		public string result;
		public List<int> getRewardlist;
		public List<CastInfo> updateItemInfo;
	}

	public class RequestGoNextPassReply
	{
		public string result;
	}

	public class RequestRefreshMVRReply
	{
		public string result;
		public int refreshtime;
		public int viepktime;
	}

	/// <summary>
	/// updateItemInfo is null and viepkcount is 0 when the server omits them.
	/// </summary>
	public class RequestEndViePVpReply
	{
		public string result;
		public List<CastInfo> updateItemInfo;
		public int viepkcount;
	}

	/// <summary>
	/// Its name does not end in "Reply", so Dispatch does not notify WaitMsgPanel when it arrives,
	/// and it has no result field.
	/// </summary>
	public class ReplayGetMulVieReawardRoleInfo
	{
		public MultiserverVieRewardData mulVR_RoleData;
	}

	/// <summary>
	/// isred is an int, not a bool.
	/// </summary>
	public class RequestMVRRedInfoReply
	{
		public string result;
		public int isred;
	}
}
