/*
 * Holds myRank, myWarNum and a long myKillEnemy, plus an infoList of ArmyWarInfo rows created
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{    
    public class GetArmyWarPlayerMsgReply
    {
        public string result;

        public int myRank;
        public int myWarNum;
        public long myKillEnemy;

        public List<ArmyWarInfo> infoList = new List<ArmyWarInfo>();
    }
}
