/*
 * Item record whose CompareTo orders by num descending, so a list sorted with it puts num 5 before
 * num 3.
 */
using System;

public class SpecialUseItem : BaseData, IComparable<SpecialUseItem>
	{
		public int type;
		public int num;
		public int maxnum;
		public int CompareTo(SpecialUseItem other)
		{
			int result;
			if (this.num > other.num)
			{
				result = -1;
			}
			else
			{
				if (this.num < other.num)
				{
					result = 1;
				}
				else
				{
					result = 0;
				}
			}
			return result;
		}
}
