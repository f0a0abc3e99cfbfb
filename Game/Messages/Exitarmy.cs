/*
 * Carries only the armyid string of the army concerned.
 */
using UnityEngine;

namespace Messages
{
	public class Exitarmy
	{
        public string armyid;
	}
}
