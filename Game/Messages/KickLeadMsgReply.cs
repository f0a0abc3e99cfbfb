/*
 * Holds the result string and a gold int.
 */
using UnityEngine;

namespace Messages
{
    public class KickLeadMsgReply
    {
        public string result;
        public int gold;
    }
}
