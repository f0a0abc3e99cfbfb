/*
 * Holds the result string and a gold int.
 */
using UnityEngine;

namespace Messages
{
    public class UpdateNoticeReply
    {
        public string result;
        public int gold;
    }
}
