/*
 * Holds nowId, finishId and two lists left null; enemyList holds longs, unlike the int list in
 * RequestArmyWarMsgReply.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{    
    public class GetArmyWarInfoMsgReply
    {
        public string result;
        public int nowId;
        public int finishId;
        public List<long> enemyList;
        public List<int> finishEnemyList;
    }
}
