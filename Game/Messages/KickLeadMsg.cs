/*
 * Carries a single armyid string.
 */
using UnityEngine;

namespace Messages
{
	public class KickLeadMsg
	{
        public string armyid;
	}
}
