/*
 * Result of an exchange with currency and item fields; conchType is a byte (0 to 255), whereas
 * conchType2 is a full int.
 */
using UnityEngine;

namespace Messages
{
    public class AnyExchangeMsgReply
    {
        public string result;
        public byte conchType;
        public int conchNum;
        public string items;
		public int itemindex;
        public int exchangetime;

        //拥有活动
        public int conchType2;//活动使用的货币类型 
        public int conchNum2;//活动货币使用量
        
    }
}
