/*
 * Login-server messages sent by ConnectTool and RegisterNetwork: server version, server list, notice,
 * login token, device activation, and the register reply.
 */
using System.Collections.Generic;

namespace Messages
{
	public class RequestServerVersion
	{
	}

	public class RequestServerList
	{
	}

	public class RequestServerListReply
	{
		public string result;
		public List<ServerInfo> serverlist;
	}

	public class RequestServerNotice
	{
	}

	public class RequestServerNoticeReply
	{
		public string result;
		public string info;
	}

	public class RequestTonken
	{
	}

	public class RequestTonkenReply
	{
		public string result;
		public int token;
	}

	public class ActivationDeviceMsg
	{
		public Dictionary<string, string> info = new Dictionary<string, string> ();
	}

	public class RegUserMsgReply
	{
		public string result;
		public string userID;
	}
}
