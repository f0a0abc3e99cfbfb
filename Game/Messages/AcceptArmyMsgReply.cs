/*
 * Pairs a result string with an armyinfo that starts as a new ArmyInfo, so it is non-null unless
 * reassigned.
 */
using UnityEngine;

namespace Messages
{
    public class AcceptArmyMsgReply
    {
        public string result;
        public ArmyInfo armyinfo = new ArmyInfo();
    }
}
