/*
 * Carries a single awardId int.
 */
using UnityEngine;

namespace Messages
{
    public class GetFinishEnemyAwardMsg
    {
        public int awardId;
    }
}
