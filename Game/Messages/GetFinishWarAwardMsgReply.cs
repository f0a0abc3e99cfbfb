/*
 * Holds result, awardId, armyPoint, money and items; items starts null, unlike in
 * GetFinishEnemyAwardMsgReply.
 */
using UnityEngine;

namespace Messages
{    
    public class GetFinishWarAwardMsgReply
    {
        public string result;
        public int awardId;

        public int armyPoint;
        public int money;
        public string items;
    }
}
