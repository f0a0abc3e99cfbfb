/*
 * Sends requestId, requestType, token and a long killEnemy count.
 */
using UnityEngine;

namespace Messages
{
    public class EndArmyWarMsg
    {
        public int requestId;
        public int requestType;
        public int token;
        public long killEnemy;
    }
}
