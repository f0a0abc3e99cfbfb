/*
 * Holds only a result string.
 */
using UnityEngine;

namespace Messages
{
    public class SetAutoAcceptReply
    {
        public string result;
    }
}
