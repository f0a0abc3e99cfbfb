/*
 * Carries a single id string.
 */
using UnityEngine;

namespace Messages
{
	public class GetMemberBehivour
	{
        public string id;
	}
}
