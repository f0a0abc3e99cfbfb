/*
 * Carries a single awardId int, the same shape as GetFinishEnemyAwardMsg.
 */
using UnityEngine;

namespace Messages
{
    public class GetFinishWarAwardMsg
    {
        public int awardId;
    }
}
