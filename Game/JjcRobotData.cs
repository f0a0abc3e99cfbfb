/*
 * Table row describing a robot: name, sex, level and combat stats, plus four card slots (id,
 * level, advance level) and six equipment slots (id, advance level, base level). Each slot is
 * numbered by its field suffix.
 */
using UnityEngine;

public class JjcRobotData : BaseData
{
		public string name;
		public byte sex;
		public int level;
		public int advlevel;
		public int weapontype;
		public int battlepoint;
		public int hp;
		public int atk;
		public int def;
		public int mdf;
		public int cardid0;
		public int cardlevel0;
		public int cardadvlevel0;
		public int cardid1;
		public int cardlevel1;
		public int cardadvlevel1;
		public int cardid2;
		public int cardlevel2;
		public int cardadvlevel2;
		public int cardid3;
		public int cardlevel3;
		public int cardadvlevel3;
		public int equip0;
		public int equipadvlevel0;
		public int equipbaselevel0;
		public int equip1;
		public int equipadvlevel1;
		public int equipbaselevel1;
		public int equip2;
		public int equipadvlevel2;
		public int equipbaselevel2;
		public int equip3;
		public int equipadvlevel3;
		public int equipbaselevel3;
		public int equip4;
		public int equipadvlevel4;
		public int equipbaselevel4;
		public int equip5;
		public int equipadvlevel5;
		public int equipbaselevel5;
}
