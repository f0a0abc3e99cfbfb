using System.IO;
using JsonFx.Json;

/// <summary>
/// 游戏常量配置：启动时（StaticInstance.Awake）从随包的 Tables/GameConfig.json 读入 GameConfig.
/// </summary>
public class GameConfigManager
{
    public static GameConfig gameConfig;

    public static void Init()
    {
        gameConfig = JsonReader.Deserialize<GameConfig>(File.ReadAllText(Path.Combine(VersionFilePath.TableSourcePath, "GameConfig.json")));
    }
}

/// <summary>
/// 卡牌进阶消耗系数（按星级）.
/// </summary>
public class Card_adv_factor
{
    public int star;
    public double factor;
}

/// <summary>
/// 卡牌觉醒消耗系数（按星级）.
/// </summary>
public class Card_awake_factor
{
    public int star;
    public double factor;
}

/// <summary>
/// 装备合成幸运值（按星级）.
/// </summary>
public class Equipcompose_luckpoint
{
    public int star;
    public int luckpoint;
}
