/// <summary>
/// 玩家日常任务
/// </summary>
public class DailyTaskData : BaseData
{
	/// <summary>
	/// name and describe are ints, not strings, unlike behaviorName below.
	/// </summary>
	public int name;
	public int describe;
	public int level;
    public string behaviorName;
    public int times;
	public int score;
	
	/// <summary>
	/// Three award slots, 0 to 2, each an awardType, item and num sharing the digit.
	/// </summary>
	public int awardType0;
	public int item0;
	public int num0;
	
	public int awardType1;
	public int item1;
	public int num1;
	
	public int awardType2;
	public int item2;
	public int num2;

    public int finishPanel;
}
