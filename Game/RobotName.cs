/*
 * Loads the robot name table on the first call to IsRobotName and reports whether a name exactly
 * matches an entry.
 */
using JsonFx.Json;

/// <summary>
/// 机器人(竞技场等)使用的名字, 来自数据表 RobotName(名字数组); 创建角色时玩家不能使用这些名字。
/// </summary>
public class RobotName
{
	public static RobotName Instance = new RobotName();

	string[] names;

	public bool IsRobotName(string name)
	{
		if (names == null)
		{
			// If deserialising returns null, the field holds an empty array instead. The table is
			// then not read again, and every check returns false.
			names = JsonReader.Deserialize<string[]>(VersionUpdater.Instance.FileMap.GetTable("RobotName")) ?? new string[0];
		}
		// Array.IndexOf compares with string equality, so the match is exact and case-sensitive.
		return System.Array.IndexOf(names, name) >= 0;
	}
}
