/*
 * Drives one city slot of the siege map, filled either from the player's city data by InitOwn or
 * from a plunder target by InitRobbery. Each initializer picks a CityState; ShowFlagState then
 * toggles the slot's objects and ShowInfo sets its labels for that state. OnClickButton later
 * dispatches on the same stored state, and when showOwn is false most clicks do nothing or go to
 * OtherSiegePanel. Only in the occupy state does a repeating once-per-second InvokeOccupyTime
 * render a countdown to the endTime set by UpdateOccupyTime; both initializers cancel it in other
 * states.
 */
using UnityEngine;
using System;
using System.Text;

public class SiegeCityInfo : MonoBehaviour {

	/// <summary>
	/// InitOwn yields locking, fight, normal, occupy or award, and InitRobbery yields plunder or
	/// plunderLocking.
	/// </summary>
	public enum CityState
	{
		locking = 0,
		fight,
		normal,
		occupy,
		award,

		plunder,//掠夺
		plunderLocking,//掠夺上锁
	}
	
	[HideInInspector]
	public int index;
	public UISprite bkSprite;
	public UILabel cityRobberyName;
	public UILabel cityRobberyBattleNum;
	public UILabel cityRobberyMoney;
	public UISprite cityNameSprite;
  public DynamicLoadTexture cityPic;
	public GameObject fightState;
	public GameObject occupystate;
	public GameObject weapon;
	public GameObject heroNull;
	public GameObject award;
	public GameObject hero;
	public GameObject flag;//城池下方的带旗子的光圈
	public GameObject plunderFlag;
	public GameObject plunderIcon;
	
	public BoxCollider buttonCollider;
	public UILabel uiInfo;
	public UILabel uiInfo1;
	public UILabel uiState;
	public GameObject locking;
	
	public AddUIEffect effect;
	public AddUIEffect helpEffect;
	public UISprite cityTA;
	
	private DateTime endTime;
	private DateTime occupytime;
	private CitySiegeInfo cityInfo;
	private CastellanRobberyInfo robberyInfo;

  public bool showOwn = true;//是否可以显示自己的城
	/// <summary>
	/// Filled in Awake from the text table; ShowInfo reads the entry before index to name the city
	/// whose capture unlocks this one.
	/// </summary>
	private string[] cityName = new string[4];
	/// <summary>
	/// SpriteName and cityTextureID are indexed by city type 0 to 3, in the same order as cityName,
	/// so a type outside that range throws IndexOutOfRangeException.
	/// </summary>
	private string[] SpriteName = {"Main_XiaPi","Main_ChenLiu","Main_XuChang","Main_LuoYang"};
  private int[] cityTextureID = { 1173, 1202, 1204, 1203 };


  /// <summary>
  /// Set only when CloseFightEffect hides a visible fightState, so GoOnFightEffect re-shows it only
  /// in that case.
  /// </summary>
  private bool isStopFightState = false;

  public UISprite statebk;

	private System.Text.StringBuilder sbInfoText = new System.Text.StringBuilder();
	void Awake()
	{
		cityName [0] = DataTableManager.Instance.GetTxtDataByID (72017);//下邳
		cityName [1] = DataTableManager.Instance.GetTxtDataByID (72016);//陈留
		cityName [2] = DataTableManager.Instance.GetTxtDataByID (72034);//许昌
		cityName [3] = DataTableManager.Instance.GetTxtDataByID (72035);//洛阳
	}
	
	[HideInInspector]
	public CityState cityState;
  /// <summary>
  /// 初始化自己城池
  /// </summary>
	public void InitOwn(int i, CitySiegeInfo info, bool isSetf = true, int level = 0, int cityProgress = 0)
	{
		index = i;
		cityInfo = info;
		robberyInfo = null;
    showOwn = isSetf;
		if(cityRobberyName != null)
			cityRobberyName.enabled = false;
		if(cityRobberyBattleNum != null)
			cityRobberyBattleNum.enabled = false;

    // Without info the slot is judged by progress: below openSiegeLevel every slot locks;
    // otherwise a slot after cityProgress locks, the one at cityProgress is fight (or locking when
    // showOwn is false), and earlier ones are normal. With cityProgress 2, slot 3 locks, slot 2 is
    // fight, and slots 0 and 1 are normal. With info, awardItemTimes of 9999 or more gives award.
    if (info == null)
    {
      if (level >= GameConfigManager.gameConfig.openSiegeLevel)
      {
        if (i > cityProgress)
        {
          cityState = CityState.locking;
        }
        else if (i == cityProgress)
        {
          if (showOwn)
          {
            cityState = CityState.fight;
          }
          else
          {
            cityState = CityState.locking;
          }
        }
        else
        {
          cityState = CityState.normal;
        }
      }
      else
      {
        cityState = CityState.locking;
      }
    }
    else
    {
      if (info.awardItemTimes >= 9999)
      {
        cityState = CityState.award;
      }
      else
      {
        cityState = CityState.occupy;
      }
    }

    ShowFlagState(cityState);
    ShowInfo(cityState);
    
		// UpdateOccupyTime must set endTime before the first tick, which InvokeRepeating runs with
		// zero delay; other states cancel a timer left from an earlier call.
		if(cityState == CityState.occupy)
		{
			UpdateOccupyTime(info);
      InvokeRepeating("InvokeOccupyTime", 0, 1);
    }
		else
      CancelInvoke("InvokeOccupyTime");
	}
	
  /// <summary>
  /// endTime is now minus the seconds already occupied plus the configured duration for
  /// victorytimeType 0, 1 or 2, cut from minutes to whole hours by integer division: 180 minutes
  /// begun 600 seconds ago gives hour 3 and endTime now plus 2 h 50 min. occupytime keeps that hour
  /// as a time of day to cap the countdown, so the hour must stay within 0 to 23 or the DateTime
  /// constructor throws. Other types leave occupytime as it was and endTime at the occupation
  /// start.
  /// </summary>
  public void UpdateOccupyTime(CitySiegeInfo siegeInfo)
	{
    endTime = System.DateTime.Now.Subtract(new TimeSpan(siegeInfo.tooccupybegintime * TimeSpan.TicksPerSecond));
		if(siegeInfo.victorytimeType == 0)
		{
			int hour = GameConfigManager.gameConfig.citySiegeAllTimes0/60;
			occupytime = new DateTime(1970,1,1,hour,0,0);
			endTime = endTime.AddHours(hour);
		}
		else if(siegeInfo.victorytimeType == 1)
		{
			int hour = GameConfigManager.gameConfig.citySiegeAllTimes1/60;
			occupytime = new DateTime(1970,1,1,hour,0,0);
			endTime = endTime.AddHours(hour);
		}
		else if(siegeInfo.victorytimeType == 2)
		{
			int hour = GameConfigManager.gameConfig.citySiegeAllTimes2/60;
			occupytime = new DateTime(1970,1,1,hour,0,0);
			endTime = endTime.AddHours(hour);
		}
	}
	
	/// <summary>
	/// Returns 100 when the siege parameter table has no row for the id; OnClickButton passes the
	/// slot index as the id.
	/// </summary>
	private int GetLimitLevel(int cityId)
	{
		CitySiegeParam csp = DataTableManager.Instance.GetCitySiegeParamByID (cityId);
		if(csp == null)
			return 100;
		return csp.limitLevel;
	}
	
	//显示标识状态，武将还是旗帜，包括显示锁
	private void ShowFlagState(CityState state)
	{
		// Every widget is reset to the unlocked default first, so switching states leaves nothing
		// of the previous state; flag is changed only when showOwn is true.
		weapon.SetActive(false);
		heroNull.SetActive(false);
		hero.SetActive(false);
		award.SetActive(false);
		bkSprite.color = new Color(1.0f, 1.0f, 1.0f);
		locking.SetActive(false);
		buttonCollider.enabled = true;
		
		fightState.SetActive(false);
		occupystate.SetActive(true);
		
		plunderFlag.SetActive(false);
	  	statebk.enabled = true;
		
		if(state == CityState.locking)//上锁
		{
			occupystate.SetActive(false);
			bkSprite.color = new Color(0,0,0);
			locking.SetActive(true);
			buttonCollider.enabled = false;
			if(showOwn)
				flag.SetActive(false);
		}
		else if(state == CityState.plunderLocking)//掠夺上锁
		{
			occupystate.SetActive(false);
			bkSprite.color = new Color(0,0,0);
			locking.SetActive(true);
			buttonCollider.enabled = false;
			if(showOwn)
				flag.SetActive(false);
		}
		else if(state == CityState.fight)//可作战
		{
			fightState.SetActive(true);
			occupystate.SetActive(false);
			if(showOwn)
				flag.SetActive(false);
		}
		else if(state == CityState.normal)//可选择上阵
		{
			weapon.SetActive(true);
			heroNull.SetActive(true);
			if(showOwn)
				flag.SetActive(true);
			
		}
		else if(state == CityState.occupy)//占领中
		{
			hero.SetActive(true);
			if(showOwn)
				flag.SetActive(false);
			InitHero();
			
			// cityInfo is read here, which holds because occupy and award come only from a
			// non-null info in InitOwn.
			bool isVisable = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.FRIENDHHELP);
			if(isVisable && cityInfo.plunderState == 1)
			{
				plunderFlag.SetActive(true);
				plunderIcon.SetActive(true);
				hero.SetActive(false);
			}
		}
		else if(state == CityState.award)//积分达到上限，去领取奖励
		{
			award.SetActive(true);
			if(showOwn)
				flag.SetActive(true);
			
			bool isVisable = DataTableManager.Instance.GetSwitchState(SYSSWITCHER.FRIENDHHELP);
			// With plunder active, the own view keeps the award beside the flag, while another
			// view swaps the award for the plunder icon.
			if(isVisable && cityInfo.plunderState == 1)
			{
				if(showOwn)
				{
					plunderIcon.SetActive(false);
					plunderFlag.SetActive(true);
					award.SetActive(true);
				}
				else
				{
					plunderIcon.SetActive(true);
					plunderFlag.SetActive(true);
					award.SetActive(false);
				}
			}
		}
		else if(state == CityState.plunder)
		{
		 	statebk.enabled = false;
			weapon.SetActive(true);
		}
	}
	
	//显示状态文字
	private void ShowInfo(CityState state)
	{
		// All labels are hidden first; award sets no text when showOwn is false.
		uiInfo.enabled = false;
		uiInfo1.enabled = false;
		uiState.enabled = false;
		
		if(state == CityState.locking)
		{
			uiInfo1.enabled = true;
			// Slot 0 shows the open level and later slots name the previous city, so index must
			// lie between 0 and 4.
			if(index <= 0)
				uiInfo1.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80232),GameConfigManager.gameConfig.openSiegeLevel);//"等级达到{0}级开启"
			else
				uiInfo1.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80233),cityName[index-1]);//"攻克{0}开启"
		}
		else if(state == CityState.fight)
		{
			uiState.enabled = true;	
			uiState.text = DataTableManager.Instance.GetTxtDataByID(80234);//"可以作战"
		}
		else if(state == CityState.normal)
		{
      uiState.enabled = true;
			uiState.text = DataTableManager.Instance.GetTxtDataByID(80235);//"选择出战"
		}
		else if(state == CityState.occupy)
		{
      uiState.enabled = true;
			uiState.text = DataTableManager.Instance.GetTxtDataByID(80236);//"占领中"
			
			uiInfo.enabled = true;
			uiInfo.text = string.Empty;
		}
		else if(state == CityState.award && showOwn)
		{
      uiState.enabled = true;
			uiState.text = DataTableManager.Instance.GetTxtDataByID(80237);//"领取奖励"
		}
		else if(state == CityState.plunder)
		{
			uiState.enabled = true;
			uiState.text = DataTableManager.Instance.GetTxtDataByID(80238);//"掠夺战"
		}
		else if(state == CityState.plunderLocking)
		{
			uiState.enabled = true;
			uiState.text = DataTableManager.Instance.GetTxtDataByID(80239);//"未占领"
		}
	}
	
	private ShowItemInfo itemInfo;
	private void InitHero()
	{
		// The ShowItemInfo lookup is cached after the first success; the hero shows the suit of
		// the item whose id is cityInfo.scrap, skipped when that item is missing.
		if(!itemInfo)
			itemInfo = hero.GetComponent<ShowItemInfo>();
		if(itemInfo)
		{
			itemInfo.showStar = false;
			ItemData itemdata = DataTableManager.Instance.GetItemDataByID(cityInfo.scrap);
			if(itemdata != null)
			{
				itemInfo.Init(itemdata.suitID,-1);
			}
		}
	}
	
	/// <summary>
	/// Once endTime has passed the time-up text shows; otherwise the remainder, capped at
	/// occupytime, is written as zero-padded hours, minutes and seconds inside NGUI color tags, so
	/// 1 h 5 min 9 s reads 01:05:09. Days in the remainder are dropped.
	/// </summary>
	private void InvokeOccupyTime()
	{
		if(System.DateTime.Now > endTime)
		{
			uiInfo.enabled = true;
			uiInfo.text = DataTableManager.Instance.GetTxtDataByID(80240);//"占领时间到"
		}
		else
		{
			TimeSpan diffTime = endTime.Subtract(System.DateTime.Now);
      DateTime diffDate = new DateTime(1970, 1, 1, diffTime.Hours, diffTime.Minutes, diffTime.Seconds);
			if(diffDate > occupytime)
				diffTime = new TimeSpan(occupytime.Hour, occupytime.Minute, occupytime.Second);
			uiInfo.enabled = true;
			
			sbInfoText.Length = 0;
			sbInfoText.Append("[FF8C0D]");
			if(diffTime.Hours >= 10) sbInfoText.AppendFormat("{0}:", diffTime.Hours);
			else sbInfoText.AppendFormat("0{0}:", diffTime.Hours);
			
			if(diffTime.Minutes >= 10) sbInfoText.AppendFormat("{0}:", diffTime.Minutes);
			else sbInfoText.AppendFormat("0{0}:", diffTime.Minutes);
			
			if(diffTime.Seconds >= 10) sbInfoText.AppendFormat("{0}[FF6C0D]" + DataTableManager.Instance.GetTxtDataByID(80241), diffTime.Seconds);
			else sbInfoText.AppendFormat("0{0}[FF6C0D]" + DataTableManager.Instance.GetTxtDataByID(80241), diffTime.Seconds);
			uiInfo.text = sbInfoText.ToString();

		}
	}
  
  public void SetCityPicID(int cityType)
  {
    cityPic.data.id = cityTextureID[cityType];
  }

	private int infoid;
	//掠夺信息
	public void InitRobbery(CastellanRobberyInfo info, int infoindex)
	{
		if(info != null)
			index = info.city.citytype;
		infoid = infoindex;
		cityInfo = null;
		if(cityRobberyName != null)
			cityRobberyName.enabled = true;
		if(cityRobberyBattleNum != null)
			cityRobberyBattleNum.enabled = true;
		
		robberyInfo = info;
		
		if(info == null)
		{
			cityState = CityState.plunderLocking;
		}
		else
		{
			cityRobberyName.text = info.rolename;
			
			// Battle points above 1000000 are divided by 10000 with text 80224 appended, so
			// 2500000 shows 250; smaller values show whole.
			if(info.rolebattlepoint > 1000000)
				cityRobberyBattleNum.text = DataTableManager.Instance.GetTxtDataByID(80242) + (info.rolebattlepoint/10000) + DataTableManager.Instance.GetTxtDataByID(80224);
			else	
				cityRobberyBattleNum.text = DataTableManager.Instance.GetTxtDataByID(80242) + info.rolebattlepoint;
			
			cityNameSprite.spriteName = SpriteName[info.city.citytype];
      cityPic.data.id = cityTextureID[info.city.citytype];
			cityState = CityState.plunder;
			
			// Money shown is city money times the whole number of citysiegegivemoneyminute
			// intervals in citySiegeAllTimes2, times 0.6, with no decimals: 120 and 10 give 12
			// intervals, so money 50 shows 360.
			float f_citySiegeAllTimes2 = GameConfigManager.gameConfig.citySiegeAllTimes2;
			float f_citysiegegivemoneyminute = GameConfigManager.gameConfig.citysiegegivemoneyminute;
			int fenzhongshu = (int)(f_citySiegeAllTimes2/f_citysiegegivemoneyminute);
			cityRobberyMoney.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80243), ((info.city.money*fenzhongshu)*0.6f).ToString("f0"));
		}
		
		ShowFlagState(cityState);
		ShowInfo(cityState);
		CancelInvoke("InvokeOccupyTime");
	}
	
	public void OnClickButton()
	{
		// A full bag blocks every click before the state is checked.
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		
		if(cityState == CityState.fight)
		{
      if(showOwn)
			SiegePanel.Instance.ShowCityAttackInfo(index);
		}
		else if(cityState == CityState.normal)
		{
      if(showOwn)
			SiegePanel.Instance.ShowSelectCard(index);
		}
		else if(cityState == CityState.locking)
		{
      if(showOwn)
      NoticePanel.Instance.ShowNotice(GetLimitLevel(index).ToString() + DataTableManager.Instance.GetTxtDataByID(80244),0);//"级可以解锁该城镇。"
		}
		else if(cityState == CityState.occupy)
		{
			if(showOwn)
				SiegePanel.Instance.ShowAward(index);
			else
				OtherSiegePanel.Instance.StartHelpFriend(index);
		}
		else if(cityState == CityState.plunderLocking)
		{
			if(showOwn)
				NoticePanel.Instance.ShowNotice("该城池未被占领。",0);
		}
		else if(cityState == CityState.plunder)
		{
			// LimitPKTime is checked before showOwn, so a false result ends the click in either
			// view.
			if (!Player.Instance.LimitPKTime(1))
				return;
			
			if(showOwn)
				SiegePanel.Instance.OpenBattle(robberyInfo.rolemongodbid, infoid, index);
		}
		else if(cityState == CityState.award)
		{
			if(showOwn)
				SiegePanel.Instance.ShowAndGetAward(index);
			else
				OtherSiegePanel.Instance.StartHelpFriend(index);
		}
	}
	
	/// <summary>
	/// PlayEffectSecond plays the effect and restores this alpha 0.3 seconds later through
	/// ShowCity, which Invoke finds by its name string.
	/// </summary>
	public void PlayEffectFirst()
	{
		cityTA.alpha = 0;
	}
	
	public void PlayEffectSecond()
	{
		effect.Play();
		Invoke("ShowCity",0.3f);
	}
	
	public void ShowCity()
	{
		cityTA.alpha = 1;
	}

	public void PlayHelpEffect()
	{
		helpEffect.Play();
	}

  /// <summary>
  /// 暂时关闭战斗状态，前提当前状态是战斗
  /// </summary>
  public void CloseFightEffect()
  {
    if (fightState.activeSelf)
    {
      fightState.SetActive(false);
      isStopFightState = true;
    }
  }

  /// <summary>
  /// 继续战斗状态，前提有暂时关停状态
  /// </summary>
  public void GoOnFightEffect()
  {
    if(isStopFightState)
    {
      isStopFightState = false;
      fightState.SetActive(true);
    }
  }
}
