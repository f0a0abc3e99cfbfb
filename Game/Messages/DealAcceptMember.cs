/*
 * Carries roleid, armyid, page and the isAccept int value.
 */
using UnityEngine;

namespace Messages
{
	public class DealAcceptMember
	{
        public string roleid;
        public string armyid;
        public int isAccept;
        public int page;
		//0拦截,1准许
	}
}
