/*
 * Carries an id string and a page number int.
 */
using UnityEngine;

namespace Messages
{
	public class GetArmyInfoMsg
	{
        public string id;
        public int page;
	}
}
