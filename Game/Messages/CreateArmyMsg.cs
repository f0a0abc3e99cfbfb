/*
 * Carries the chosen name string and an iconid int.
 */
using UnityEngine;

namespace Messages
{
	public class CreateArmyMsg
	{
        public string name;
		public int iconid;
	}
}
