/*
 * Holds result, awardId, money and gold ints; items defaults to an empty string.
 */
using UnityEngine;

namespace Messages
{    
    public class GetFinishEnemyAwardMsgReply
    {
        public string result;
        public int awardId;

        public int money;
        public int gold;
        public string items = string.Empty;
    }
}
