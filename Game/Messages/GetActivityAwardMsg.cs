/*
 * Carries an activityname string and an int condition value.
 */
using UnityEngine;

namespace Messages
{
	public class GetActivityAwardMsg
	{
        public string activityname;
        public int condition;
	}
}
