/*
 * Plain data holder carrying an armyid string and an int isaccept field.
 */
using UnityEngine;

namespace Messages
{
	public class AcceptArmyMsg
	{
        public string armyid;
        public int isaccept;
	}
}
