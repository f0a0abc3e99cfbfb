/// <summary>
/// 活动时间信息
/// </summary>
class ActivityTimeData : BaseData {
    public string name;  // 名字 对应EN_ActList
    public int startweek;  // 开启时的星期数 1-7 0表示到结束的天数都开启
    public int starthour;  // 开启的时间 （现在精确到小时，可能需要到小时以下）小时 0-23
    public int continuousday;  // 持续天数
    public int firsttime;  // 第一次开始时间 秒(只用于倒计时提示第一次开始之前时间)
    public int intervaltime;  // 间隔时间 天数
}
