/*
 * Reply shapes for strengthening, refining, equipping and unequipping gear. Each one carries a
 * result string, names the item by its string id and adds the new levels, money or material counts
 * the client refreshes from.
 */
using UnityEngine;

namespace Messages
{
    public class EpuipIntensifyMsgReply
    {
        public string result;
        public string mongodbID;
        public int baseLevelNum;
        public int money;
        /// <summary>
        /// Starts at -1, not the int default of 0, so an unset value stays distinct from a real 0;
        /// every reply here shares this default.
        /// </summary>
        public int battlePpint = -1;
    }
    public class EquipSequenceIntensifyMsgReply
    {
        public string result;
        public string mongodbID;
        public int num;
        public int crit;
        public int baseLevelNum;
        public int money;
        public int battlePpint = -1;
    }
    public class EpuipRefineMsgReply
    {
        public string result;
        public string mongodbID;
        public int advLevelNum;
        public int money;
        public int stuffNum;
        public int stuffExcelID;
        public int battlePpint = -1;
    }
    public class PlayerChangeEquipMsgReply
    {
        public string result;
        public string putOnEquipMoneodbID;
        public int putOnEquippanelPos;
        public string tackOffEquipMongodbID;
        public int battlePpint = -1;
    }
    public class PlayerTackOffEquipMsgReply
    {
        public string result;
        public string tackOffEquipMongodbID;
        public int battlePpint = -1;
    }

    public class EpuipIntensifyMsg
    {
        public string bagname;
        public string mongodbID;
    }

    public class EquipSequenceIntensifyMsg
    {
        public string bagname;
        public string mongodbID;
    }

    public class EpuipRefineMsg
    {
        public string bagname;
        public string mongodbID;
    }

    public class PlayerChangeEquipMsg
    {
        public string putOnEquipMoneodbID;
        public int putOnEquippanelPos;
        public string tackOffEquipMongodbID;
    }

    public class PlayerTackOffEquipMsg
    {
        public string tackOffEquipMongodbID;
    }
}
