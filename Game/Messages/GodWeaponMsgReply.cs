/*
 * Divine weapon actions (info, activate, strengthen, up-star, reborn and ReSolve), each naming the
 * weapon by a godweaponid and cardid pair. Every action reply after the info one has the same
 * shape: the updated GodWeaponSaveInfo, a CastInfo list and battlePoint.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Messages
{
    public class RequestGetWeaponInfoMsg
    {
        public int godweaponid;
        public int cardid;
    }

    public class RequestGetWeaponInfoMsgReply
    {
        public string result;
        public GodWeaponSaveInfo godWeaponinfo;
    }

    public class RequsetActiveGodWeaponMsg
    {
        public int godweaponid;
        public int cardid;
    }
    public class RequsetActiveGodWeaponMsgReply
    {
        public string result;
        public GodWeaponSaveInfo godWeaponinfo;
        /// <summary>
        /// Starts empty, so a reply with no casts still gives a list instead of null.
        /// </summary>
        public List<CastInfo> castinfo = new List<CastInfo>();
        /// <summary>
        /// Starts at -1 rather than 0, so an unset value stays distinct from a real 0.
        /// </summary>
        public int battlePoint =-1;
    }

    public class RequsetIntensifyGodWeaponMsg
    {
        public int godweaponid;
        public int cardid;
        /// <summary>
        /// Only the strengthen request carries material counts, one for each of stuffLowNum,
        /// stuffMidNum and stuffhighNum.
        /// </summary>
        public int stuffLowNum;
        public int stuffMidNum;
        public int stuffhighNum;
    }
    public class RequsetIntensifyGodWeaponMsgReply
    {
        public string result;
        public GodWeaponSaveInfo godWeaponinfo;
        public List<CastInfo> castinfo = new List<CastInfo>();
        public int battlePoint =-1;
    }


    /// <summary>
    /// Has the same fields as the other action requests; only the message type tells them apart.
    /// </summary>
    public class RequsetUpStarGodWeaponMsg
    {
        public int godweaponid;
        public int cardid;
    }

    public class RequsetUpStarGodWeaponMsgReply
    {
        public string result;
        public GodWeaponSaveInfo godWeaponinfo;
        public List<CastInfo> castinfo = new List<CastInfo>();
        public int battlePoint =-1;
    }

    public class RequsetRebornGodWeaponMsg
    {
        public int godweaponid;
        public int cardid;
    }

    public class RequsetRebornGodWeaponMsgReply
    {
        public string result;
        public GodWeaponSaveInfo godWeaponinfo;
        public List<CastInfo> castinfo = new List<CastInfo>();
        public int battlePoint =-1;
    }

    public class RequsetReSolveGodWeaponMsg
    {
        public int godweaponid;
        public int cardid;
    }

    public class RequsetReSolveGodWeaponMsgReply
    {
        public string result;
        public GodWeaponSaveInfo godWeaponinfo;
        public List<CastInfo> castinfo = new List<CastInfo>();
        public int battlePoint =-1;
    }
}
