/*
 * Carries the content string and the armyid it belongs to.
 */
using UnityEngine;

namespace Messages
{
	public class UpdateNotice
	{
        public string content;
        public string armyid;
	}
}
