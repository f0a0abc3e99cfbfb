/*
 * Fills one row of a ranking that shows a player's icon, name, VIP frame, a score drawn with digit
 * sprites and an elapsed time. It keeps the player's id so that ShowOtherInfo can request that
 * player's details later. SetNotInfo turns the row into its empty page but still labels the index.
 * Releasing a press on the row asks the ranking panel to change page.
 */
using UnityEngine;

public class BountyLkkRankingPrefab : MonoBehaviour
{
	public GameObject		haveInfo;
	public GameObject		nothaveInfo;
	public UISprite			myIcon;
	public UISprite			vipLevel;
	public UILabel			playerName;
	public GameObject		battlePointPosition;
	/// <summary>
	/// Digit slots, least significant first; six are used.
	/// </summary>
	public UISprite[]		battlePointSprite;
	public GameObject		battlePointWan;
	public UILabel			passSpeed;
	public UILabel			cityName;

	private int 	myIndex;
	/// <summary>
	/// Set only by UpdateInfo, so a row refilled through SetNotInfo keeps whatever id it held
	/// before.
	/// </summary>
	private string	myMongoID;
	private string	myName;
	private int 	myVipLevel;

	private string	vipLevelName = "UI_Common_VIP_Kuang_";

	private string  []numberSprite = {"Main_ZhanLi_0",
										 "Main_ZhanLi_1",
										 "Main_ZhanLi_2",
										 "Main_ZhanLi_3",
									     "Main_ZhanLi_4",
									     "Main_ZhanLi_5",
										 "Main_ZhanLi_6",
									     "Main_ZhanLi_7",
									     "Main_ZhanLi_8",
									     "Main_ZhanLi_9"  };

	public void UpdateInfo(int index, string mongoID, string name, int curVipLevel, long battleScore, int time, 
						   ENUM_PROFESSION pro = ENUM_PROFESSION.Pro_Pro0, int fashionID = 40000)
	{
		haveInfo.SetActive(true);
		nothaveInfo.SetActive(false);
		//设置时装头像
		myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(fashionID, pro);
		myIndex = index;
		myMongoID = mongoID;
		myName = name;
		myVipLevel = curVipLevel;

		playerName.text = myName;

		LkkitousenData lkkData = DataTableManager.Instance.GetLkkitousenDataByID(index);
		// The label is text 80413, then the index, then text 80715.
		cityName.text = DataTableManager.Instance.GetTxtDataByID(80413) + index.ToString() + DataTableManager.Instance.GetTxtDataByID(80715);
		long numberScore = 0;
		
		numberScore = battleScore;
		// Each hidden digit slot moves the group 20 left from x = 90, so score 0 shows one "0"
		// with x ending at -10. Scores over 999999 are divided by 10000 and the large-unit mark is
		// shown, e.g. 2500000 is drawn as 250.
		Vector3 pointvec = new Vector3(90, -30, 0);
		//显示积分
		if(numberScore > 999999)
		{
			numberScore /= 10000;
			//显示万
			battlePointWan.SetActive(true);
		}
		else
		{
			battlePointWan.SetActive(false);
		}
		for(int i=0; i<6; i++)
		{
			//显示该位数
			if(numberScore > 0)
			{
				battlePointSprite[i].gameObject.SetActive(true);
				battlePointSprite[i].spriteName = numberSprite[numberScore%10];
				battlePointSprite[i].MakePixelPerfect();
				
				numberScore /= 10;
			}
			else if(i == 0)
			{
				battlePointSprite[i].gameObject.SetActive(true);
				battlePointSprite[i].spriteName = numberSprite[0];
				battlePointSprite[i].MakePixelPerfect();
			}
			else
			{
				battlePointSprite[i].gameObject.SetActive(false);
				pointvec.x -= 20;
			}
		}
		battlePointPosition.transform.localPosition = pointvec;
		//显示用时
		int min = 0;
		int sec = 0;
		// Splits time by 60: 125 gives min 2 and sec 5. Values under 60 leave min at 0 and put
		// everything in sec.
		if(time >= 60)
		{
			min = time/60;
			time = time%60;
		}
		sec = time;
		passSpeed.text = min + DataTableManager.Instance.GetTxtDataByID(80492) + sec + DataTableManager.Instance.GetTxtDataByID(80528);
		//显示vip
		Player.Instance.VipIcon(myVipLevel, vipLevel);
	}

	public void SetNotInfo(int index)
	{
		haveInfo.SetActive(false);
		nothaveInfo.SetActive(true);
		LkkitousenData lkkData = DataTableManager.Instance.GetLkkitousenDataByID(index);
		cityName.text = DataTableManager.Instance.GetTxtDataByID(80413) + index.ToString() + DataTableManager.Instance.GetTxtDataByID(80715);
		myIndex = index;
	}

	public void ShowOtherInfo()
	{
		// Only the stored id is sent, without index or player type.
		Messages.RequestOtherInfoMsg requestOtherInfo = new Messages.RequestOtherInfoMsg();
		requestOtherInfo.otherMongoID = myMongoID;
		NetworkManager.Instance.requestOtherInfo.SendMessage(requestOtherInfo);
    }

	/// <summary>
	/// NGUI calls this with isDown false when the press is released. Only the release triggers the
	/// page change, and nothing happens if the ranking panel has no instance.
	/// </summary>
	void OnPress(bool isDown)
	{
		if(!isDown)
		{
			if(BountyRankingPanel.Instance != null)
			{
				BountyRankingPanel.Instance.TestChangePage();
			}
		}
	}
}
