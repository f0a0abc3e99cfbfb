/*
 * Holds result and the requestId, requestType, token, nowId and finishId ints; its two int lists
 * are left null until assigned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class RequestArmyWarMsgReply
    {
        public string result;
        public int requestId;	//请求id
        public int requestType;
        public int token;	//令牌
        public int nowId;
        public int finishId;
        public List<int> enemyList;
        public List<int> finishEnemyList;
    }
}
