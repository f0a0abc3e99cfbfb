/*
 * A battle clock drawn as four digit sprites, each named timeSpriteName plus a digit. When
 * countType is 0 it counts up from beginTime. For any other countType it counts down from sumTime,
 * plays the timeEffect tween once when ten seconds or fewer remain, and calls TimeOver on the
 * controller matching countType 1 to 8 whenever the remaining whole seconds are zero or less.
 * InitTimePanel sets the start time, duration, effect flag and mode for a new count. The static
 * timer flag, toggled by StopTime and StartTime, is shared by every TimePanel.
 */
using UnityEngine;

public class TimePanel : MonoBehaviour
{

	public static TimePanel instance;
	/// <summary>
	/// These hold the last digit shown on each sprite; starting at -1 forces the first UpdateSprite
	/// call to set all four.
	/// </summary>
	int min0 = -1;
	int min1 = -1;
	int sec0 = -1;
	int sec1 = -1;
	//倒计数 1 ,普通计时0 pk场景计时 3 黑暗料峭寒风1 kill all  4  boss hunting   5 每日副本结束倒计时  6 军团战结束倒计时 2 Siege Battle
	public int countType = 0;
	// 播放结束特效的bool值
	private bool playEffect;
	public float sumTime = 0;
	public float leftTime = 0;
	public GameObject timeBG;
	public TweenScale timeEffect;
	public UISprite minSprite1;
	public UISprite minSprite2;
	public UISprite secSprite1;
	public UISprite secSprite2;
	string timeSpriteName = "Battle_Time_";
	int min = 0;
	int sec = 0;
	[HideInInspector]
	public static float lkkMaxTime = 180;
	public int totalsec; 
	// 时间初始值
	float beginTime;
	// 时间的运作开关
	static bool timer;
	void Awake()
	{
		instance = this;
		countType = 0;
		timer = true;
	}
	void Start()
	{
		playEffect = true;
		min = 0;
		sec = 0;
		beginTime = Time.time;
	}
	/// <summary>
	/// Splits values into tens and units: min 3 and sec 7 give the digits 0, 3, 0 and 7. Only
	/// sprites whose digit changed are reassigned.
	/// </summary>
	void UpdateSprite(int min,int sec)
	{
		if (min0 != (min / 10))
		{
			minSprite1.spriteName = timeSpriteName + (min / 10);
			min0 = min / 10;
		}
		if (min1 != (min % 10))
		{
			minSprite2.spriteName = timeSpriteName + (min % 10);
			min1 = min % 10;
		}
		if (sec0 != (sec / 10))
		{
			secSprite1.spriteName = timeSpriteName + (sec / 10);
			sec0 = sec / 10;
		}
		if (sec1 != (sec % 10))
		{
			secSprite2.spriteName = timeSpriteName + (sec % 10);
			sec1 = sec % 10;
		}
	}
	// Update is called once per frame
	void Update()
	{
		if (countType == 0)
		{
			if (timer)
			{
				// Elapsed time is truncated to whole seconds: 125.8 s gives sec 5 and min 2.
				sec = (int)(Time.time - beginTime) % 60;
				min = (int)(Time.time - beginTime) / 60;
				if (min >= 60)
				{
					sec = min % 60;
					min = min / 60;
				}
				UpdateSprite(min, sec);
			}
		}
		else
		{
			// 计时
			if (timer)
			{
				sec = (int)(sumTime - (Time.time - beginTime)) % 60;
				min = (int)(sumTime - (Time.time - beginTime)) / 60;
				if (min >= 60)
				{
					sec = min % 60;
					min = min / 60;
				}
				// 播放结束特效
				if (min <= 0)
					if ((int)(sumTime - (Time.time - beginTime)) % 60 <= 10 && playEffect == true)
					{
						StartEffect();
						playEffect = false;
					}
				if (min < 0)
					min = 0;
				if (sec < 0)
					sec = 0;
				// Both parts are zero or less only when the truncated remaining time is at most 0,
				// so 0.6 s left already counts as zero.
				if ((int)(sumTime - (Time.time - beginTime)) % 60 <= 0 && (int)(sumTime - (Time.time - beginTime)) / 60 <= 0)
				{
					if (countType == 1)//主场景倒计时
						PKController.instance.TimeOver();
					else if (countType == 2)
						SiegePKController.instance.TimeOver();
					else if (countType == 3)//通灵之烛刷新界面
						GrabGrainPKController.instance.TimeOver();
					else if (countType == 4)
						BossHuntingPKController.instance.TimeOver();
					else if (countType == 5)
						DailySceneController.instance.TimeOver();
					else if (countType == 6)
						ArmyWarController.instance.TimeOver();
					else if (countType == 7)
						PlayerBuffPanel.Instance.TimeOver();
					else if (countType == 8)
						CrossPKController.instance.TimeOver();
				}
				leftTime = sumTime - (Time.time - beginTime);
				UpdateSprite(min, sec);
			}
		} 
		// Subtracts the displayed time from lkkMaxTime: with 180 and a display of 2:30, totalsec
		// is 30.
		totalsec = (int)lkkMaxTime - (min * 60 + sec);
	}
	public void InitTimePanel(float sumtime, int countdowm)
	{
		min = 0;
		sec = 0;
		timer = true;
		playEffect = true;
		beginTime = Time.time;
		sumTime = sumtime;
		countType = countdowm;
	}
	public void StartTime()
	{
		timer = true;
	}
	public void StopTime()
	{
		timer = false;
	}
	public void StartEffect()
	{
		timeEffect.ResetToBeginning();
		timeEffect.PlayForward();
	}
}
