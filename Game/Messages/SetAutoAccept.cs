/*
 * Carries an isAuto int and the armyid string it applies to.
 */
using UnityEngine;

namespace Messages
{
	public class SetAutoAccept
	{
        public int isAuto;
        public string armyid;
	}
}
