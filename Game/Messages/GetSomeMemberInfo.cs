/*
 * Carries a page int and an armyid string.
 */
using UnityEngine;

namespace Messages
{
	public class GetSomeMemberInfo
	{
        public int page;
        public string armyid;
	}
}
