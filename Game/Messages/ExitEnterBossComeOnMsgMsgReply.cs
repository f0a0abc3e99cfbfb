/*
 * Reply on entering or leaving the boss event, giving sceneID, money, items and both boss lists.
 */
using System.Collections.Generic;
namespace Messages
{
	public class ExitEnterBossComeOnMsgMsgReply
	{
		public string result;

		public int sceneID;

		public int money;

		public string items;

		/// <summary>
		/// Both boss lists start empty rather than null when the reply leaves them unset.
		/// </summary>
		public List<int> bossComeonList = new List<int>();

		public List<int> bossComeonKilledList = new List<int>();
	}
}
