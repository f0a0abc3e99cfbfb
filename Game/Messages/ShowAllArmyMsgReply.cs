/*
 * Defines ShowArmyInfo, a row of name, id, level, iconid and num, and a reply holding armynum plus
 * a list of such rows created empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class ShowArmyInfo
    {
        public string name;
        public string id;
        public int level;
        public int iconid;
        public int num;
    }

    public class ShowAllArmyMsgReply
    {
        public string result;
        public int armynum;
        public List<ShowArmyInfo> armyinfo = new List<ShowArmyInfo>();
    }
}
