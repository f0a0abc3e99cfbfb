/*
 * Carries a single armyid string.
 */
using UnityEngine;

namespace Messages
{
	public class GetSacrificeInfoMsg
	{
		public string armyid;
	}
}
