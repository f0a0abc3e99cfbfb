/*
 * Shows one target card in a grain-plunder list and starts a plunder attempt from it. UpdateInfo
 * must run first, because it stores the data and style that StartGrabGrain later reads. It also
 * switches between a cart sprite (style 0) and a player icon (other styles) and fills in the name,
 * battle power and reward text. StartGrabGrain checks bag space and remaining attempts, then
 * either offers to buy another attempt with gold or asks GrabGrainPanel to request the target's
 * role info.
 */
using UnityEngine;

public class GrabGrainCellPrefab : MonoBehaviour {

	public GameObject myTitle;
	public UISprite myVoiture;
	public GameObject playerIcon;
	public UILabel myName;
	public UILabel myBattlePoint;
	public UILabel leftGrainNum;
	public GameObject voitureEffect;

	public AddUIEffect showEffect;
	public UISprite mainGO;

	public UILabel txtLabel1;
	public UILabel txtLabel2;

	TransportationFoodDate myDate;
	/// <summary>
	/// A value of 0 picks the cart layout and the player's own attempt counter. Any other value
	/// picks the icon layout and the revenge panel's counter.
	/// </summary>
	int myStyle;

	void Start () {
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80242) + ":";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80771);
	}

	public void UpdateInfo (int style, TransportationFoodDate date) {
		myDate = date;
		myStyle = style;
		if (myStyle == 0) {
			myVoiture.gameObject.SetActive(true);
			playerIcon.SetActive(false);
			myTitle.gameObject.transform.localPosition = new Vector3(-10, 75, 0);
			leftGrainNum.gameObject.transform.localPosition = new Vector3(-13, -70, 0);
			SetVoitureColor(myVoiture, date.foodnum);
		} else {
			myVoiture.gameObject.SetActive(false);
			playerIcon.SetActive(true);
			myTitle.gameObject.transform.localPosition = new Vector3(-10, 90, 0);
			leftGrainNum.gameObject.transform.localPosition = new Vector3(-13, -93, 0);
		
			// date.pro must hold a numeric string, since int.Parse throws otherwise.
			ENUM_PROFESSION myPro = (ENUM_PROFESSION)(int.Parse(date.pro));
			playerIcon.GetComponent<PlayerIconSetting>().SetNeedShowIcon(date.fashion_id, myPro);
		}
		myName.text = date.name;

		// Values of a million or more are shown in units of ten thousand plus a suffix text. For
		// example, 2345678 becomes "234" followed by the suffix, because integer division drops
		// the remainder.
		if (date.battlepoint < 1000000) {
			myBattlePoint.text = date.battlepoint.ToString();
		} else {
			myBattlePoint.text = (date.battlepoint / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}

		float plunderrate = GameConfigManager.gameConfig.transportationgetfoodnum;
		float plundercostrate = GameConfigManager.gameConfig.transportationgetconstfoodnum;

		// Example: foodnum 10000, rate 0.1 and cost rate 0.5 give 1000 + 500, so 1500 is shown.
		// Both int casts truncate.
		int grainNum = (int)(date.foodnum * plunderrate);
		int constgrainNum = (int)(grainNum * plundercostrate);
		leftGrainNum.text = (grainNum + constgrainNum).ToString();
	}

	public void PlayShowEffect () {
		mainGO.enabled = false;
		// Invoke finds ShowMainGo by its name string, so renaming that method silently breaks the
		// delayed re-enable.
		Invoke("ShowMainGo", 0.5f);
		showEffect.Play();
	}

	public void ShowMainGo () {
		mainGO.enabled = true;
	}

	/// <summary>
	/// The ranges are contiguous and cover every int, so exactly one sprite is chosen. For example,
	/// 11200 picks the third one.
	/// </summary>
	void SetVoitureColor (UISprite voiture, int grainNum) {
		if (grainNum < 7200) {
			voiture.spriteName = "UI_Qiang_Liang_Lv.png";
		}
		if (7200 <= grainNum && grainNum < 11200) {
			voiture.spriteName = "UI_Qiang_Liang_Lan.png";
		}
		if (11200 <= grainNum && grainNum < 16000) {
			voiture.spriteName = "UI_Qiang_Liang_Zi.png";
		}
		if (grainNum >= 16000) {
			voiture.spriteName = "UI_Qiang_Liang_Cheng.png";
		}
	}

	public void StartGrabGrain () {
		long leftTimes = 0L;
		if (myStyle == 0) {
			leftTimes = Player.Instance.PPTL.GetGrabLeftTimes();
		} else {
			leftTimes = GrabGrainRevengePanel.Instance.GetLeftTiems();
		}

		if(Player.Instance.BagFull()) {
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}

		if (leftTimes <= 0) {
			// With no attempts left, buying one is allowed only while today's purchase count is
			// below the current VIP level's allowance.
			VIPAward myVip = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			//vip限制
			if (Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder") >= myVip.buytransportationfoodplunder) {
				int nextLevel = -1;
				int maxTime = 0;
				int costMoney = 0;
				// Finds the lowest higher VIP level with a larger allowance. costMoney is that
				// level's needExp minus current VipExp. If no such level exists, no panel is
				// shown, but the method still returns.
				for (int i = Player.Instance.VipLevel + 1; i <= (int)VIPLEVEL.LeaderVIP; i++) {
					VIPAward labelVip = DataTableManager.Instance.GetVipDataByLevel(i);
					if (labelVip.buytransportationfoodplunder > myVip.buytransportationfoodplunder) {
						nextLevel = i;
						maxTime = labelVip.buytransportationfoodplunder;
						costMoney = labelVip.needExp - Player.Instance.VipExp;
						break;
					}
				}
				if (nextLevel != -1) {
					if (ShowPanel.Inst) {
						ShowPanel.Inst.ShowGoPayPanel (string.Format(DataTableManager.Instance.GetTxtDataByID(80885), nextLevel, costMoney, maxTime));
					}
				}
				return;
			}

			if (GetBuyTimesCost(Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder")) > Player.Instance.GOLD) {
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
				return;
			}

			// canBuyTimes is the number of purchases left today, while the price depends on the
			// purchases already made.
			long canBuyTimes = myVip.buytransportationfoodplunder - Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder");
			ShowPanel.Inst.ShowExchangeMakeSurePanel(PlayerAttribute.GOLD,
			                                         -1, 
			                                         GetBuyTimesCost(Player.Instance.GetdailyLimitTimes("buytransportationfoodplunder")),
			                                         1,
			                                         canBuyTimes,
			                                         string.Empty,
			                                         -1,
			                                         -1,
			                                         1);
		} else {
			if (GrabGrainPanel.Instance) {
				// Uses myDate, so UpdateInfo must have run before this call.
				GrabGrainPanel.Instance.SendRequestRoleInfoMsg(myDate.rolemongoid, myStyle);
			}
		}
	}

	int GetBuyTimesCost (long times) {
		return Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.grabgrain, times);
	}

	public void ShowEffect () {
		voitureEffect.SetActive(true);
	}

	public void HideEffect () {
		voitureEffect.SetActive(false);
	}
}
