/*
 * Reply to a sacrifice award claim, giving updated currencies, army points and the award levels
 * already claimed.
 */
using System.Collections.Generic;
namespace Messages
{
	public class GetSacrificeAwardMsgReply
	{
		public string result;

		public int money;

		public int gold;

		public int myarmypt;

		public int armypt;

		public List<int> getAwardLevelList;

		/// <summary>
		/// Starts as an empty string rather than null when the reply leaves it unset.
		/// </summary>
		public string awards = string.Empty;
	}
}
