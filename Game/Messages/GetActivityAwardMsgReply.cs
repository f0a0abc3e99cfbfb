/*
 * Holds the result string and a getitems string, nothing else.
 */
using UnityEngine;

namespace Messages
{
    public class GetActivityAwardMsgReply {
        public string result;
        public string getitems;
    }
}
