/*
 * Holds result plus the level, exp, process and member-count ints; the getawardlevel list is left
 * null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class GetSacrificeInfoMsgReply
    {
        public string result;
        public int level;
        public int exp;
        public int process;
        public List<int> getawardlevel;
        public int sacrifcemembernum;
        public int membernum;
        public int sacrificeLevel;
    }

	
}
