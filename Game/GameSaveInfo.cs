/*
 * Plain data classes for save records, server replies and message payloads, mostly public fields
 * with no logic of their own. Every list field starts as an empty list, so a newly built object
 * never holds a null list. The classes named Temp* wrap one array or one object. The only
 * behaviour is in the lookups on DailyLimitAtom, the position ordering on
 * MultiserverVieRewardEnemyInfo and the append in TalkInfoList.
 */
using System.Collections.Generic;

//神兵存档
public class GodWeaponSaveInfo
{
    public int id;
    public int activeState;         //GodweaponAcitveState
    public int quality;
    public int starLevel;
    public int intensifyExp;
    /// <summary>
    /// Starts empty and uses the CastInfo_Adv layout, which adds a use count to the cast id and
    /// amount.
    /// </summary>
    public List<CastInfo_Adv> consumeStuffs = new List<CastInfo_Adv>();
}

//消耗/返还：castID 1 钱 2 元宝 11 战争贡献，其余为物品ID
public class CastInfo
{
    public int castID;
    public int castNum;
}

/// <summary>
/// Same castID and castNum pair as CastInfo, plus an extra int named use.
/// </summary>
public class CastInfo_Adv
{
    public int castID;
    public int castNum;
    public int use;
}

public class ArmyInfo
{
    public string armyId = "0";   //"0": 没有军团
    public string armname;
    public long armyexittime;
    public List<string> applist = new List<string>();
}

//成就
public class AchievementAtom
{
    public string behaviorName;
    public long time;
    public int award;
}

public class TempAchievementAtom
{
    /// <summary>
    /// Holds an array rather than a list, so it stays null unless it is assigned.
    /// </summary>
    public AchievementAtom[] lists;
}

//每日限定行为
public class DailyLimitAtom
{
    public string behaviorName;
    public long time;
    public int award;
    public List<int> content = new List<int>();
    public List<List<int>> content2 = new List<List<int>>();

    /// <summary>
    /// Linear membership test on content, and false when content is empty.
    /// </summary>
    public bool FindContent(int num)
    {
        return content.Contains(num);
    }

    //content2 为 [name, value] 对，返回 name 对应的 value
    public int GetContent2(int name)
    {
        // Takes the first pair whose first element equals name, and skips lists shorter than two
        // so pair[1] stays in range. For example, content2 [[3,10],[5,20]] with name 5 gives 20
        // and name 7 gives 0, so a missing name reads the same as a stored 0.
        List<int> pair = content2.Find(list => list.Count > 1 && list[0] == name);
        return pair != null ? pair[1] : 0;
    }
}

public class TempDailyLimitAtom
{
    public DailyLimitAtom[] lists;
}

//开服活动每日数据
public class BeginningDaysInfo
{
    public int day;
    public int online;
    public int chargeMoney;
    public int playerLevel;
    public long playerBP;
    public int equipLevel;
    public int equipAdvLevel;
    public int equipAdvMax;
    public int passScene;
    public int passCampaign;
    public int passLkk;
    public int jjcRank;
    public int shopRefresh;
}

//攻城
public class CitySiegeInfo
{
    public int citytype;
    public int money;
    public int scrap;
    public int plunderState;
    public int awardItemTimes;
    public int victorytimeType;
    public long tooccupybegintime;
}

public class TempCitySiegeInfo
{
    public CitySiegeInfo city;
}

public class CastellanRobberyInfo
{
    public CitySiegeInfo city;
    public string rolemongodbid;
    public string rolename;
    public long rolebattlepoint;
}

//天命
public class DestinyInfo
{
    public int destinyId;
    public int destinyLevel;
}

public class DestinyTypeInfo
{
    public int destinyType;
    public List<DestinyInfo> destinyInfoList = new List<DestinyInfo>();
}

public class PassivitySkillInfo
{
    public int id;
    public int level;
    public int probability;
}

//节日行为
public class PlayerDateBehavior
{
    public int id;
    public string type;
    public string behaviorName;
    public int[] content;
    public long enddate;
}

public class PlayerHolidayInfo
{
    public int id;
    public int type;
    public int getTimes;
}

//关卡信息
public class PostInfo
{
    public int id;
    public int passNum;
    public int starIndex;
    public int intraday_buy_count;
}

//跨服竞技玩家
public class MultiserverKofPlayerInfo
{
    public string roleMongoId;
    public string roleName;
    public string roleSex;
    public int roleLevel;
    public int weaponType;
    public long battlePoint;
    public string serverID;
    /// <summary>
    /// Like the other list fields here, it starts empty rather than null.
    /// </summary>
    public List<ItemSaveInfo> equipItems = new List<ItemSaveInfo>();
    public List<DestinyTypeInfo> destinyList = new List<DestinyTypeInfo>();
    public List<int> titleList = new List<int>();
}

//跨服夺兵对手
public class MultiserverVieRewardEnemyInfo : System.IComparable<MultiserverVieRewardEnemyInfo>
{
    public string mongoid;
    public string name;
    public int sex;
    public int level;
    public int fashionid;
    public long battlePoint;
    public int hpPrec;
    public int pos;
    public int serverid;

    //按位置(轮次、层、格)排序
    public int CompareTo(MultiserverVieRewardEnemyInfo other)
    {
        // Ascending pos, so 2 sorts before 5. Equal positions compare as 0, and other must not be
        // null because its pos is read.
        return pos.CompareTo(other.pos);
    }
}

//转盘记录
public class TurnTableLog
{
    public int type;
    public string info0;
    public List<LKKGetAwardItem> info1 = new List<LKKGetAwardItem>();
}

//剧情对话
public class TalkInfoList
{
    public int type;
    public List<TalkInfo> infos = new List<TalkInfo>();

    /// <summary>
    /// Appends without checking for duplicates, so the same info can appear twice.
    /// </summary>
    public void Add(TalkInfo info)
    {
        infos.Add(info);
    }
}

//限时红包通知
public class Addredpacketnotice
{
}

public class RequestServerTime
{
    public long time;
    public int openServerDay;
}

//星级事件中的宝箱
public class Baoxiang
{
    public bool isOpen;
}
