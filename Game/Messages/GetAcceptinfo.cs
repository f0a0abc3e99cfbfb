/*
 * Defines AcceptMemberinfo, a member row used in the lists of two reply types, and GetAcceptinfo,
 * which carries a page int and an armyid string.
 */
using UnityEngine;

namespace Messages
{
    public class AcceptMemberinfo
    {
        public string name;
        public string id;
        public int vip;
        public long battleSC;
        public int sex;
        public int fasionid;
        public int level;
    }

	
	public class GetAcceptinfo
	{
		public int page;
		public string armyid;
	}
}
