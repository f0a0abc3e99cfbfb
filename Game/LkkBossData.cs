/*
 * Table row of scene, trigger and display IDs for a boss stage, with first and pass reward item ID
 * and count pairs and birth animation settings.
 */
using UnityEngine;

public class LkkBossData : BaseData
{
		public string sceneName;
		public string triggerName;
		public int sceneShowName;
		public int bossPic;
		public int firstItemID;
		public int firstItemNum;
		public int passItemID;
		public int passItemNum;
		public int iconID;
		public int miniMap;
		public int playerhaveBirthAni;
		public int playerBirthAniID;
}
