/*
 * Holds only a result string.
 */
using UnityEngine;

namespace Messages
{
    public class KickMemberReply
    {
        public string result;
    }
}
