//请求消息
public class RequestBossRankList
{
    public int type;
    public int pagenum;
}

/// <summary>
/// Carries no fields, so the class type alone makes up the request.
/// </summary>
public class GetArmybosshuntingRank
{
}

public class GetBossAward
{
    public int type;
    public int awardindex;
}

public class RequestTaskNumLeaderBoard
{
    public int pagenum;
}

public class RequestTaskStarNumLeaderBoard
{
    public int pagenum;
}

public class RequestGetRankShowInfo
{
    public int rankType;
    public int page;
}

public class GetVip3Gift
{
    public int type;
    public int itemtype;
    public int itemID;
}

/// <summary>
/// Another request with no parameters, sent as an empty object.
/// </summary>
public class GetLuckyTurnNotic
{
}

public class RequestMVRRedInfo
{
}

public class RequestBuyRefreshCount
{
}

public class RequestGetMultiserverVieReawardRoleData
{
}

public class RequestGetStartViePVp
{
    public string roleid;
}

public class RequestEndViePVp
{
    public string roleid;
    public int hpprec;
}

public class RequestGetViePassReaward
{
    public int passNum;
}

/// <summary>
/// Has no fields, so the request does not name which pass to go to.
/// </summary>
public class RequestGoNextPass
{
}

public class RequestRefreshMVR
{
}

/// <summary>
/// Empty like the other parameterless requests in this file.
/// </summary>
public class RequsetGetMultiServerJJCRecoverTimeAndCount
{
}
