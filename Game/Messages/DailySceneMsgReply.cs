/*
 * Daily scene messages: entering a daily scene and reporting its end.
 */
namespace Messages
{
	public class DailySceneEnterMsg
	{
		public int difficylty;
		public int type;
	}

	public class DailySceneEnterMsgReply
	{
		public string result;
		public int difficylty;
		public int token;
		public int type;
	}

	/// <summary>
	/// Carries the same difficylty, type and token fields as DailySceneEnterMsgReply, plus victory
	/// as an integer.
	/// </summary>
	public class DailySceneEndMsg
	{
		public int difficylty;
		public int token;
		public int type;
		public int victory;
	}

	/// <summary>
	/// Items arrive as a string next to a separate itemNum count.
	/// </summary>
	public class DailySceneEndMsgReply
	{
		public string result;
		public int battlePpint;
		public int itemNum;
		public string items;
		public int luckydrawPoint;
		public int money;
		public int type;
	}
}
