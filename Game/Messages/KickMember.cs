/*
 * Carries a roleid string and an armyid string.
 */
using UnityEngine;

namespace Messages
{
	public class KickMember
	{
        public string roleid;
        public string armyid;
	}
}
