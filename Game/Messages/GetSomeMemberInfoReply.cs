/*
 * Holds result, a memberCount int and an infoList of Memberinfo rows created empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class GetSomeMemberInfoReply
    {
        public string result;
        public int memberCount;
        public List<Memberinfo> infoList = new List<Memberinfo>();
    }
}
