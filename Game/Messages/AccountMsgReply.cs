/*
 * Account messages: registering, changing the password, device activation, server version and the
 * server list entry.
 */
using System.Collections.Generic;

namespace Messages
{
	public class ActivationDeviceMsgReply
	{
	}

	public class RequestServerVersionReply
	{
		public int minorVersion;
	}

	public class ChangePassword
	{
		public Dictionary<string, string> info = new Dictionary<string, string> ();
	}

	public class ChangePasswordReply
	{
		public string result;
	}

	public class RegUserMsg
	{
		public Dictionary<string, string> info = new Dictionary<string, string> ();
		public string type;
	}

	public class ServerInfo
	{
		public string maintenanceInstructions;
		public int runState;
		public int serverID;
		public string serverName;
	}
}
