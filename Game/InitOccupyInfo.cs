/*
 * Fills one city's occupation info panel for a card: city name, card name, income per interval
 * with and without the VIP bonus, a description, projected totals for three configured durations
 * and a colour for each of three token labels. Awake must run first, because Init reads the city
 * names it caches. The city index must be 0 to 3, matching the four names and the four description
 * IDs.
 */
using UnityEngine;

public class InitOccupyInfo : MonoBehaviour {
	public UILabel city;
	public UILabel cardName;
	public UILabel earn;
	public UILabel earnVIP;
	public UILabel desc;
	public UILabel allEarn0;
	public UILabel allEarn1;
	public UILabel allEarn2;
	public UILabel allSiegeTime0;
	public UILabel allSiegeTime1;
	public UILabel allSiegeTime2;
	public UILabel citySiegeToken0;
	public UILabel citySiegeToken1;
	public UILabel citySiegeToken2;

	/// <summary>
	/// Description text IDs indexed by city, parallel to cityName.
	/// </summary>
	private int[] descs = new int[]{ 206, 207, 208, 209};
	private string[] cityName = new string[4];

	void Awake()
	{
		cityName[0] = DataTableManager.Instance.GetTxtDataByID(72017);
		cityName[1] = DataTableManager.Instance.GetTxtDataByID(72016);
		cityName[2] = DataTableManager.Instance.GetTxtDataByID(72034);
		cityName[3] = DataTableManager.Instance.GetTxtDataByID(72035);
	}
	public void Init(int index, Card card)
	{
		if (index < 0 || index >= 4)
		{
			return;
		}
		
		if (card == null)
		{
			return;
		}
		
		CitySiegeParam cityparam = DataTableManager.Instance.GetCitySiegeParamByID(index);
		if (cityparam == null)
		{
			return;
		}
		// Truncated to int after scaling, e.g. drop money 1000 with coefficient 0.25 gives 250.
		int sceneMoney = (int)(Player.Instance.GetSceneDropMoney()*cityparam.moneyCoefficient);
		VIPAward award = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
		// An integer percentage of the scene money, e.g. 250 with cityIncome 20 gives 50.
		int vipEarn = 0;
		if (cityparam != null)
			vipEarn = sceneMoney*award.cityIncome/100; 
		
		int earnTime = GameConfigManager.gameConfig.citysiegegivemoneyminute;
		
		city.text = cityName[index];
		cardName.text = staticFun.GetCardLevelName(card.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(card.name);
		earn.text = sceneMoney.ToString() + "/" + earnTime.ToString() + DataTableManager.Instance.GetTxtDataByID(80222);
		earnVIP.text = vipEarn.ToString() + "/" + earnTime.ToString() + DataTableManager.Instance.GetTxtDataByID(80222);

		desc.text = DataTableManager.Instance.GetTxtDataByID(descs[index]);

		int time0 = GameConfigManager.gameConfig.citySiegeAllTimes0;
		int time1 = GameConfigManager.gameConfig.citySiegeAllTimes1;
		int time2 = GameConfigManager.gameConfig.citySiegeAllTimes2;
		
		// Multiplies before dividing so the integer division loses less, e.g. 250*3600/10 gives
		// 90000; an earnTime of 0 throws DivideByZeroException.
		int all0 = sceneMoney*time0/earnTime;
		int all1 = sceneMoney*time1/earnTime;
		int all2 = sceneMoney*time2/earnTime;
		
		allEarn0.text = all0.ToString();
		allEarn1.text = all1.ToString();
		allEarn2.text = all2.ToString();
		
		int minute0 = GameConfigManager.gameConfig.citySiegeAllTimes0/60;
		int minute1 = GameConfigManager.gameConfig.citySiegeAllTimes1/60;
		int minute2 = GameConfigManager.gameConfig.citySiegeAllTimes2/60;
		
		allSiegeTime0.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80223), minute0);
		allSiegeTime1.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80223), minute1);
		allSiegeTime2.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80223), minute2);
		
		// Token thresholds are four per minute of each duration, e.g. 30, 60 and 90 minutes give
		// 120, 240 and 360.
		int t0 = minute0*4;
		int t1 = minute1*4;
		int t2 = minute2*4;
		
		// Each threshold the token count reaches turns one more label, starting from the first,
		// from red to the 254,155,0 colour. With the thresholds above, 250 tokens colour the first
		// two labels and leave the third red.
		if (Player.Instance.CitySiegeToken < t0)
		{
			citySiegeToken0.color = Color.red;
			citySiegeToken1.color = Color.red;
			citySiegeToken2.color = Color.red;
		}
		else if (Player.Instance.CitySiegeToken < t1)
		{
			citySiegeToken0.color = new Color32(254, 155,0, 255);
			citySiegeToken1.color = Color.red;
			citySiegeToken2.color = Color.red;
		}
		else if (Player.Instance.CitySiegeToken < t2)
		{
			citySiegeToken0.color = new Color32(254, 155,0, 255);
			citySiegeToken1.color = new Color32(254, 155,0, 255);
			citySiegeToken2.color = Color.red;
		}
		else
		{
			citySiegeToken0.color = new Color32(254, 155,0, 255);
			citySiegeToken1.color = new Color32(254, 155,0, 255);
			citySiegeToken2.color = new Color32(254, 155,0, 255);
		}
	}
}
