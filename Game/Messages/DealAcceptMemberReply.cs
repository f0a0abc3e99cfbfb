/*
 * Holds result and an acceptmemberlist of AcceptMemberinfo rows, created empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class DealAcceptMemberReply
    {
        public string result;
        public List<AcceptMemberinfo> acceptmemberlist = new List<AcceptMemberinfo>();
    }
}
