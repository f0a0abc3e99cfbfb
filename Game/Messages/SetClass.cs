/*
 * Carries roleid, an upclass int and the armyid.
 */
using UnityEngine;

namespace Messages
{
	public class SetClass
	{
        public string roleid;
        public int upclass;
        public string armyid;
	}
}
