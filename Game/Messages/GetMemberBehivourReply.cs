/*
 * Defines MemberBehivour, an event row of eventname, an int time, two string values and two int
 * values, and a reply holding a list of those rows, created empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class MemberBehivour
    {
        public string eventname;
        public int time;
        public string value1;
        public string value2;
        public int value3;
        public int value4;
    }

    public class GetMemberBehivourReply
    {
        public string result;
        public List<MemberBehivour> behivour = new List<MemberBehivour>();
    }
}
