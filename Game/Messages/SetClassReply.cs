/*
 * Holds result and kickState, which defaults to -1 rather than 0.
 */
using UnityEngine;

namespace Messages
{
    public class SetClassReply
    {
        public string result;
        public int kickState = -1;
    }
}
