/*
 * Holds result plus an ArmyInfo created at construction, so it starts non-null.
 */
using UnityEngine;

namespace Messages
{
    public class ExitarmyReply
    {
        public string result;
        public ArmyInfo armyinfo = new ArmyInfo();
    }
}
