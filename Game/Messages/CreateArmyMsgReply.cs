/*
 * Holds result and gold, with an armyinfo field left null until assigned.
 */
using UnityEngine;

namespace Messages
{
    public class CreateArmyMsgReply
    {
        public string result;
        public int gold;
        public ArmyInfo armyinfo;
    }
}
