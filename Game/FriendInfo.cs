/*
 * Plain data records for the friend features: friend saves, notices, private talk lines,
 * siege-friend rows, plunder notices, chat broadcasts, and a static list of friends already
 * sparred today. Two of the records implement IComparable so that lists of them can be sorted
 * directly.
 */
using System.Collections.Generic;

//好友存档
public class FriendSaveInfo
{
    public string mongoID;
    public string name;
    public string pro;
    public int fashion_id;
    public int level;
    public int vipLevel;
    public long battleScore;
    public bool onLine;
    public string armyid;
    public string armyname;
}

//好友通知，contentInt 为通知附带的数值
public class FriendNoticeInfo
{
    public int noticeType;
    public string userName;
    public long noticeTime;
    /// <summary>
    /// Starts empty, so callers can add values without a null check.
    /// </summary>
    public List<int> contentInt = new List<int>();
}

/// <summary>
/// One private talk line. FriendPanel fills roleID, talkName and talkInfo for the player's own
/// lines, and pro on outgoing messages.
/// </summary>
public class FriendTalkInfo
{
    public string userID;
    public string roleID;
    public string talkName;
    public string talkInfo;
    public string pro;
    public int fashion_id;
}

// 列表排序(CitySiegeFriendInfoPanel): 城池被掠夺的好友在前, 其次城池多的
public class FriendCityNumInfo : System.IComparable<FriendCityNumInfo>
{
    public string roleID;
    public string name;
    public string pro;
    public int fashion_id;
    public int level;
    public int vipLevel;
    public long battleScore;
    public int citySiegeProgerss;
    public int cityNum;
    public int plundercityNum;
    public List<CastellanRobberyInfo> plunderInfoList = new List<CastellanRobberyInfo>();   //被掠夺的城池及占据者
    public bool onLine;
    public long lastsavetime;

    /// <summary>
    /// Sorts in descending order: more plundered cities come first, and ties go to more cities. For
    /// example, (plundered 2, cities 1) comes before (0, 5), which comes before (0, 3).
    /// </summary>
    public int CompareTo(FriendCityNumInfo other)
    {
        return plundercityNum != other.plundercityNum ? other.plundercityNum.CompareTo(plundercityNum) : other.cityNum.CompareTo(cityNum);
    }
}

//运粮被抢记录 (按时间排序)
public class PlunderNoticeInfo : System.IComparable<PlunderNoticeInfo>
{
    public int noticeType;
    public string userName;
    public int contentInt;
    public long noticeTime;

    public int CompareTo(PlunderNoticeInfo other)
    {
        // Sorts by noticeTime in ascending order, so the oldest notice comes first.
        return noticeTime.CompareTo(other.noticeTime);
    }
}

//聊天广播
public class BroadcaseInfo
{
    public int type;
    public string sendid;
    public string sendname;
    public string info;
    public string pro;
    public int fashion_id;
    public int viplevel;
}

//今日已切磋的好友
public static class FriendPKList
{
    /// <summary>
    /// Holds friend role ID strings. Nothing here stops duplicates, and the list empties only when
    /// Clear is called.
    /// </summary>
    public static List<string> list = new List<string>();

    public static void Clear()
    {
        list.Clear();
    }
}
