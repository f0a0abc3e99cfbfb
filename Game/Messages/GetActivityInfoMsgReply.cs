/*
 * Holds the result string and an int named isTrebleCharge.
 */
using UnityEngine;

namespace Messages
{
    public class GetActivityInfoMsgReply {
        public string result;
		public int isTrebleCharge;
    }
}
