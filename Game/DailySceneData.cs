/// <summary>
/// Daily scene row: openTime, sceneName, time and monsterNum, followed by four difficulty groups.
/// </summary>
public class DailySceneData : BaseData
{
	public int openTime;
	public string sceneName;
	public int time;
	public int monsterNum;
	
	/// <summary>
	/// normal, hard, hero and epic each repeat the same NL, AD, AN and BP ints and an ST string;
	/// only the prefix differs.
	/// </summary>
	public int normalNL;
	public int normalAD;
	public int normalAN;
	public int normalBP;
	public string normalST;
	
	public int hardNL;
	public int hardAD;
	public int hardAN;
	public int hardBP;
	public string hardST;
	
	public int heroNL;
	public int heroAD;
	public int heroAN;
	public int heroBP;
	public string heroST;
	
	public int epicNL;
	public int epicAD;
	public int epicAN;
	public int epicBP;
	public string epicST;
}
