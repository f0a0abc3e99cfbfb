/*
 * Reply to role creation, giving rolename and sex plus an int-keyed testitem dictionary that
 * starts empty.
 */
using System.Collections.Generic;
namespace Messages
{
	public class CreateRoleMsgReply
	{
		public string result;

		public string rolename;

		public string sex;

		public Dictionary<int, testitem> items = new Dictionary<int, testitem>();
	}

	public class testitem
	{
	}
}
