/*
 * Reply giving sacrifice status and progress, claimed award entries, armylevel, accepterCount,
 * nowId and finishEnemyList, along with a result string.
 */
using System.Collections.Generic;
namespace Messages
{
	public class GetRedInfoReply
	{
		public string result;

		public int isSacrifice;

		public List<int> getAward;

		public byte armylevel;

		public int accepterCount;

		public List<int> finishEnemyList;

		public int nowId;

		public byte sacrificeLevel;

		public int sacrificeprocess;
	}
}
