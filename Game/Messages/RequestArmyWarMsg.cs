/*
 * Carries requestId and requestType as ints; the reply type has fields with the same names.
 */
using UnityEngine;

namespace Messages
{
    public class RequestArmyWarMsg
    {
        public int requestId;	//要请求的威名,0表示取下一个,必须大于now
        public int requestType;
    }
}
