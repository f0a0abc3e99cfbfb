/*
 * Fills one row of the army member list from a Memberinfo and decides which action buttons the row
 * shows. UpdateInfo stores the member in myInfo, which the button handlers then read, and binds
 * the row's drag to the given scroll view. Button visibility and positions depend on both the
 * viewer's PPTL.classType and the member's classtype. Several handlers write into PPTL before
 * opening confirm or charge panels that read those values back.
 */
using UnityEngine;
using Messages;

public class ArmyMemberInfo : MonoBehaviour {
	
	public static ArmyMemberInfo instance;
	
	public UILabel rank;
	public UISprite headBK;
	public UISprite headIcon;
	public UISprite headVIPBorder;
	public UILabel memberName;
	public UILabel battlePoint;
	public UILabel onLineState;
	public UILabel contributePoint;
	public UIButton infoBN;
	public UIButton exitBN;
	public UIButton chargeBN;
	public UIButton KickMasterBN;
	
	public UILabel playerLevel;
	
	public FriendSaveInfo requestInfo;
	UIDragScrollView myDrag;
	Memberinfo myInfo;
	int memmberType;
	
	public UILabel txtLabel1;
	
	public UILabel txtLabel2;
	
	public UILabel txtLabel3;
	
	public UILabel txtLabel4;
	
	public UILabel txtLabel5;
	
	public UILabel txtLabel6;
	public UILabel txtLabel7;
	
	void Awake()
	{
		// Cached here and given its scroll view in UpdateInfo, so dragging a row scrolls the list.
		myDrag = GetComponent<UIDragScrollView>();
	}
	
	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80242)+":";
		
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80269)+":";
		
		txtLabel7.text =DataTableManager.Instance.GetTxtDataByID(80649);
		
		txtLabel4.text =DataTableManager.Instance.GetTxtDataByID(80515);
		
		txtLabel5.text =DataTableManager.Instance.GetTxtDataByID(80648);
		
		txtLabel6.text =DataTableManager.Instance.GetTxtDataByID(80360);
	}
	
	public void Exit()
	{
		// The operation type is set before the confirm panel opens, because that panel's Show
		// reads it to pick its prompt.
		Player.Instance.PPTL.curOperateType = 1;
		if(ShowPanel.Inst)
		{
				ShowPanel.Inst.ShowArmyMakeSurePanel();
		}
	}
	
	public void Charge()
	{
		// Charge only records the target member in PPTL; the charge panel and later confirmations
		// read these values.
		Player.Instance.PPTL.memberID = myInfo.id;
		Player.Instance.PPTL.memberName = myInfo.name;
		Player.Instance.PPTL.operateMemberType = myInfo.classtype;
		if(ShowPanel.Inst)
		{
				ShowPanel.Inst.ShowArmyChargePanel();
		}
	}
	
	public void Kick()
	{
		Player.Instance.PPTL.curOperateType = 5;
		if(ShowPanel.Inst)
		{
				ShowPanel.Inst.ShowArmyMakeSurePanel();
		}
	}
	
	
	public void LookOtherInfo()
	{
		Messages.RequestOtherInfoMsg getOtherInfo = new Messages.RequestOtherInfoMsg();
		getOtherInfo.otherMongoID = myInfo.id;
		NetworkManager.Instance.requestOtherInfo.SendMessage(getOtherInfo);
	}
	
	
	public void UpdateInfo(Memberinfo info, UIScrollView scrollView)
	{
		// A null member hides the row and leaves myInfo as it was, so the row's buttons keep
		// acting on the previous member.
		if(info != null)
		{
			myInfo = info;
			memberName.text = info.name;
			contributePoint.text = info.gongxian.ToString();
			playerLevel.text = info.level.ToString();
			
			UpdateBP(info.battleSC);
			ENUM_PROFESSION ep = (ENUM_PROFESSION)info.sex;
			headIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fasionid,ep);
			UpdateArmyRank(info.classtype);
			Player.Instance.VipIcon(info.vip,headVIPBorder);
			UpdateOnlineState(info.onlintState,info.logofftime);
			
			SetButtonState();
			
			myDrag.scrollView = scrollView;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void UpdateBP(long BP)
	{
		// Values below 999999 are shown in full; larger ones are divided by 10000 with integer
		// truncation and get suffix text 80224, e.g. 1234567 shows 123.
		if(BP < 999999)
		{
			battlePoint.text = BP.ToString();
		}
		else
		{
			BP = BP / 10000;
			battlePoint.text = BP.ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
		}
	}
	
	public void UpdateArmyRank(int memmberType)
	{
		
		// Classes 1 and 2 have their own rank texts; every other value falls to text 80283.
		if(memmberType == 1)
		{
			rank.text = DataTableManager.Instance.GetTxtDataByID(80281);
		}
		else if(memmberType == 2)
		{
			rank.text = DataTableManager.Instance.GetTxtDataByID(80282);
		}
		else
		{
			rank.text = DataTableManager.Instance.GetTxtDataByID(80283);
		}
		
	}
	
	public void UpdateOnlineState(int state, int logoffTime)
	{
		string time = string.Empty;
		int Min = 60;
		int Hor = 60*Min;
		int Day = 24*Hor;
		int Week = 7*Day;
		// Durations are in seconds, and a month counts as 30 days, or 2592000 seconds.
		int Month = (4*Week) + (2*Day);
		int Year = 12*Month;
		
		// The durations come from myInfo.logofftime, while the branches below test the logoffTime
		// argument; UpdateInfo passes the same value for both.
		int lof = myInfo.logofftime;
		
		int timeMin = lof / Min;
		int timeHor = lof/Hor;
		int timeDay = lof/Day;
		int timeWeek = lof/Week;
		int times = lof/Month;
		
		
		// Under an hour gives text 80284; otherwise the largest whole unit wins, e.g. 7200 gives 2
		// hours and 864000 (10 days) gives 1 week.
		if(timeHor < 0 || timeHor == 0)
		{
			time = DataTableManager.Instance.GetTxtDataByID(80284);
		}
		else if((timeHor > 0) && (timeDay < 1) )
		{
			time = string.Format(DataTableManager.Instance.GetTxtDataByID(80285),timeHor);
		}
		else if((timeDay > 0) && (timeWeek < 1))
		{
			time = string.Format(DataTableManager.Instance.GetTxtDataByID(80286),timeDay);
		}
		else if((timeWeek > 0) && (times<1))
		{
			time = string.Format(DataTableManager.Instance.GetTxtDataByID(80287),timeWeek);
		}
		else if((times>0))
		{
			time = string.Format(DataTableManager.Instance.GetTxtDataByID(80288),times);
		}
		
		// Online state 1 wins over any logoff time, a logoffTime of 0 gets text 80290, and a
		// negative one leaves the label unchanged.
		if(state == 1)
		{
			onLineState.text = DataTableManager.Instance.GetTxtDataByID(80289);
		}
		else if(logoffTime == 0)
		{
			onLineState.text = DataTableManager.Instance.GetTxtDataByID(80290);
		}
		else if(logoffTime > 0)
		{
			onLineState.text = time;
		}
	}
	
	void OnPress(bool isDown)
	{
		// On release anywhere on the row, the member manage panel is asked to ChangePage.
		if(!isDown)
		{
			if(ArmyMemberManagePanel.instance != null)
			{
				ArmyMemberManagePanel.instance.ChangePage();
			}
		}
	}
	
	public void AddFriend()
	{
		// The name comparison keeps the friend panel from opening for the viewer's own row.
		if(ShowPanel.Inst&&Player.Instance.PLAYERSAVEINFO.name!=myInfo.name)
		{
			ShowPanel.Inst.ShowAddFriendPanel(myInfo.id);
		}
	}
	
	public void SetButtonState()
	{
		//信息按钮处理
		if(Player.Instance.PLAYERSAVEINFO.mongodbID == myInfo.id)
		{
			infoBN.gameObject.SetActive(false);
			exitBN.gameObject.SetActive(true);
		}
		else
		{
			infoBN.gameObject.SetActive(true);
			exitBN.gameObject.SetActive(false);
		}
		
		//军团长处理
		if(Player.Instance.PPTL.classType == 1 || Player.Instance.PPTL.classType == 2)
		{
			chargeBN.gameObject.SetActive(true);
			
			if(myInfo.classtype == 1)
			{
				chargeBN.gameObject.SetActive(false);
			}
			
			if(Player.Instance.PLAYERSAVEINFO.mongodbID == myInfo.id)
			{
				chargeBN.gameObject.SetActive(false);
			}
		}
		else
		{
			chargeBN.gameObject.SetActive(false);
		}
		
		//团长
		if(myInfo.classtype == 1)
		{
			KickMasterBN.gameObject.SetActive(true);
			
			if(Player.Instance.PPTL.classType == 1)
			{
				KickMasterBN.gameObject.SetActive(false);
			}
		}
		else
		{
			KickMasterBN.gameObject.SetActive(false);
		}
		
		//统领
		if(Player.Instance.PPTL.classType == 1)
		{
			exitBN.gameObject.transform.localPosition = new Vector3(289,0,0);
			
			if(myInfo.classtype != 1)
			{
				infoBN.gameObject.transform.localPosition = new Vector3(289,25,0);
				KickMasterBN.gameObject.transform.localPosition = new Vector3(289,-30,0);
			}
		}
		
		//副统领
		if(Player.Instance.PPTL.classType == 2)
		{
			exitBN.gameObject.transform.localPosition = new Vector3(289,0,0);
			
			if(myInfo.classtype == 1)
			{
				infoBN.gameObject.transform.localPosition = new Vector3(289,25,0);
				KickMasterBN.gameObject.transform.localPosition = new Vector3(289,-30,0);
			}
			else
			{
				infoBN.gameObject.transform.localPosition = new Vector3(289,0,0);
			}
			
			if(myInfo.classtype == 3)
			{
				infoBN.gameObject.transform.localPosition = new Vector3(289,25,0);
				chargeBN.gameObject.transform.localPosition = new Vector3(289,-30,0);
			}
			
			
		}
		
		//精英
		if(Player.Instance.PPTL.classType == 3)
		{
			exitBN.gameObject.transform.localPosition = new Vector3(289,0,0);
			
			if(myInfo.name != Player.Instance.PLAYERSAVEINFO.name)
			{
				infoBN.gameObject.transform.localPosition = new Vector3(289,0,0);
				
				if(myInfo.classtype == 1)
				{
					infoBN.gameObject.transform.localPosition = new Vector3(289,25,0);
					KickMasterBN.gameObject.transform.localPosition = new Vector3(289,-30,0);
				}
			}
		}
		
	}
}
