/*
 * Mail messages: listing mails and opening one.
 */
namespace Messages
{
	public class OpenEmailMsg
	{
		public string emailid;
	}

	public class OpenEmailMsgReply
	{
		public string result;
		public string getitems;
	}

	/// <summary>
	/// The request and its reply both carry a version number; the mails arrive as one string.
	/// </summary>
	public class RequestEmailListMsg
	{
		public int version;
	}

	public class RequestEmailListMsgReply
	{
		public string result;
		public string emails;
		public int version;
	}
}
