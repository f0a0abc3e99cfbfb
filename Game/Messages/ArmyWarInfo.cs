/*
 * Row type used by GetArmyWarPlayerMsgReply.infoList; killEnemy is a long, unlike the int counters
 * beside it.
 */
using UnityEngine;

namespace Messages
{
    public class ArmyWarInfo 
    {
        public string mongoId;
        public string playerName;
        public int armyWarNum;
        public long killEnemy;
        public int level;
        public int viplevel;
        public int fashion_id;
        public int pro;
    }
}
