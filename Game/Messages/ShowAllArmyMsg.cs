/*
 * Carries an autotype int and a page int.
 */
using UnityEngine;

namespace Messages
{
	public class ShowAllArmyMsg
	{
        public int autotype;
        public int page;
	}
}
