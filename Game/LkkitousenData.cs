/*
 * Table row for a stage: scene and trigger names, display and minimap IDs, money and point values,
 * a recommended battle point, three drop bags, five item IDs and three boss name IDs.
 */
using UnityEngine;

public class LkkitousenData : BaseData
{
		public string scenename;
		public string triggerName;
		public int sceneshowname;
		public int miniMap;
		public int money;
		public int lkkitousenpoint;
		public int recommendbattlepoint;
		public int dropbag0;
		public int dropbag1;
		public int dropbag2;
		public int itemID0;
		public int itemID1;
		public int itemID2;
		public int itemID3;
		public int itemID4;
		public int bossName0;
		public int bossName1;
		public int bossName2;
}
