/*
 * Defines Memberinfo, a per-member row that GetSomeMemberInfoReply also uses, and
 * GetArmyInfoMsgReply, which holds army-level fields plus a memberinfo list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Messages
{
    public class Memberinfo
    {
        public string name;
        public string id;
        public int vip;
        public long battleSC;
        public int gongxian;
        public int onlintState;
        public int logofftime;
        public int classtype;
        public int sex;
        public int fasionid;
        public int level;
    }

    public class GetArmyInfoMsgReply
    {
        public string result;
        public string id;
        public int level;
        public int iconid;
        public int exp;
        public string gonggao;
        /// <summary>
        /// Created empty, so readers can iterate it without a null check unless it is reassigned.
        /// </summary>
        public List<Memberinfo> memberinfo = new List<Memberinfo>();
        public int isKickMaster;
        public string name;
        public int membernum;
        public int classtype;
        public int isauto;
    }
}
