/*
 * Holds the result string and a single armyPoint int.
 */
using UnityEngine;

namespace Messages
{    
    public class EndArmyWarMsgReply
    {
        public string result;
        public int armyPoint;
    }
}
