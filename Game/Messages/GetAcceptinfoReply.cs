/*
 * Holds result, an accepterCount int and an acceptmemberlist created empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class GetAcceptinfoReply
    {
        public string result;
        public int accepterCount;
        public List<AcceptMemberinfo> acceptmemberlist = new List<AcceptMemberinfo>();
    }
}
