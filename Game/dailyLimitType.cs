// 每日次数限制的名字(Player.GetdailyLimitTimes/SetdailyLimitTimes 用其 ToString())
public enum dailyLimitType
{
	pvp,
}
