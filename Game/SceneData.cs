/// <summary>
/// 主线关卡表.
/// </summary>
public class SceneData : BaseData
{
    public int chapterType;
    public int sceneType;
    public string sceneName;
    public int postName;
    public int postBk;
    public int miniMap;
    public int star0;
    public int star1;
    public int star2;
}

/// <summary>
/// 关卡进入条件表（体力、等级、每日次数）.
/// </summary>
public class SceneInfoData : BaseData
{
    /// <summary>
    /// Per the summary, these are the energy cost, the level required and the daily count.
    /// </summary>
    public int energy;
    public int limitLevel;
    public int passtimes;
}

/// <summary>
/// 关卡奖励表.
/// </summary>
public class SceneAwardData : BaseData
{
    public int gold;
    public int money;
}

/// <summary>
/// 场景怪物池：序号 0-9 对应的怪物 excelid.
/// </summary>
public class SceneEnemyPoolData : BaseData
{
    public int enemyid0;
    public int enemyid1;
    public int enemyid2;
    public int enemyid3;
    public int enemyid4;
    public int enemyid5;
    public int enemyid6;
    public int enemyid7;
    public int enemyid8;
    public int enemyid9;

    public int GetEnemyID(int index)
    {
        // Reads the field named "enemyid" plus the index through reflection, so index 3 reads
        // enemyid3. Indexes outside 0-9 have no such field, GetField returns null, and the call
        // throws.
        return (int)GetType().GetField("enemyid" + index).GetValue(this);
    }
}
