/*
 * Table row holding begin and stop dates and seven group IDs.
 */
using UnityEngine;

public class LoopSignData : BaseData
{
		public int begindate;
		public int stopdate;
		public int groupid0;
		public int groupid1;
		public int groupid2;
		public int groupid3;
		public int groupid4;
		public int groupid5;
		public int groupid6;
}
