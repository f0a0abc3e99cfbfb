/*
 * Plain holders for leaderboard rows. RankInfo and the two luck-turn types implement IComparable,
 * so a List of them can be ordered with Sort. RankInfo sorts by rankingtype descending and then by
 * index ascending. Both luck-turn types sort by point descending.
 */
using System.Collections.Generic;

//各类排行榜条目; 排序: 段位高的在前, 同段位按名次
public class RankInfo : System.IComparable<RankInfo>
{
    /// <summary>
    /// Used as the tie-breaker among rows with the same rankingtype: a lower index sorts first.
    /// </summary>
    public int index;
    public int rankingtype;
    public int entitytype;
    public string rolemongodbid;
    public string rolename;
    public string armyname;
    public string sex;
    public int fashion_id;
    public long roleBattlePoint;
    public string serverID;
    public int cardExcelid0;
    public int cardExcelid1;
    public int cardExcelid2;
    public int cardExcelid3;
    public int jjchistroyindexType;
    public int jjchistroyindex;
    public List<int> jjcRankAwardList = new List<int>();

    /// <summary>
    /// Different rankingtype values are compared in reverse, so the larger one comes first. For
    /// example, a has type 2 and index 5, and b has type 1 and index 1: 1.CompareTo(2) is -1, so a
    /// sorts first. With equal types, index 3 sorts before index 7.
    /// </summary>
    public int CompareTo(RankInfo other)
    {
        return rankingtype != other.rankingtype ? other.rankingtype.CompareTo(rankingtype) : index.CompareTo(other.index);
    }
}

public class ArmybosshuntingInfo
{
    public string armyname;
    public int point;
}

public class BossHuntingRankInfo
{
    public string rolemongoid;
    public string rolename;
    public string pro;
    public int fashion_id;
    public int viplevel;
    public long battlepoint;
    public int levelmax;
    public int pointmax;
}

public class BoundTaskLeaderBoardInfo
{
    public string roleId;
    public string roleName;
    public string pro;
    public int fashion_id;
    public int viplevel;
    public int battlePoint;
    public int tasknum;
    public int starnum;
}

public class CampaignSceneRankingInfo
{
    public string roleId;
    public string roleName;
    public string pro;
    public int fashion_id;
    public int viplevel;
    public int battlePoint;
    public int process;
}

public class MultiserverKofRankInfo
{
    public string roleMongoId;
    public string roleName;
    public string roleSex;
    public int fashionId;
    public int vipLevel;
    public long battlePoint;
    public int point;
    public int killNum;
    public string serverID;
}

public class PlayerLeaderBoardInfo
{
    public string rolemongoid;
    public string rolename;
    /// <summary>
    /// Profession arrives as text. RankingPlayerShow.UpdateInfo runs int.Parse on it, so it must
    /// hold a numeric string.
    /// </summary>
    public string pro;
    public int fashion_id;
    public int level;
    public long battlepoint;
    public string armyid;
    public string armyname;
}

public class TurnRankingPlayer
{
    public string rolemongoid;
    public string name;
    public int pro;
    public int fashionID;
    public int viplevel;
    public long point;
    public long pointtime;
}

//转盘排行榜条目; 排序: 积分高的在前
public class LuckTurnParticularRoleInfo : System.IComparable<LuckTurnParticularRoleInfo>
{
    public string rolename;
    public int sex;
    public int fashion;
    public int viplevel;
    public int point;

    /// <summary>
    /// Comparing other against this reverses the order. Points 50 and 80 sort as 80, then 50. Equal
    /// points return 0, and List.Sort does not keep the original order of equal items.
    /// </summary>
    public int CompareTo(LuckTurnParticularRoleInfo other)
    {
        return other.point.CompareTo(point);
    }
}

public class LuckTurnSimpleRoleInfo : System.IComparable<LuckTurnSimpleRoleInfo>
{
    public string rolename;
    public int point;

    /// <summary>
    /// Same descending-by-point order as LuckTurnParticularRoleInfo.
    /// </summary>
    public int CompareTo(LuckTurnSimpleRoleInfo other)
    {
        return other.point.CompareTo(point);
    }
}
