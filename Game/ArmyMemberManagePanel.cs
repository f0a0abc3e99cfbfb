/*
 * Shows the player's army and its members, one page at a time. Show resets to page 1 and requests
 * the army summary. OnGetArmyInfoMsgReply fills the header (icon, level digits, experience bar,
 * member counts and notice) and stores the first page of members. Later pages come from
 * SendGetSomeMemberInfo. Both replies end in UpdateInfo, which wraps each record in MemberinfoEx,
 * sorts them and binds them to pooled row objects in the grid. Update and ChangePage share one
 * scroll-bar test, keyed by currentPage and totalNum at ten members per page, and the kick, class
 * and leader replies call Show again to reload everything.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;


/// <summary>
/// Copy of a server member record with two sort keys added: ct, taken from classtype, and time,
/// taken from the online state. List.Sort then orders rows by class, then puts the local player
/// first within class 3, then orders by time.
/// </summary>
public class MemberinfoEx : Memberinfo,System.IComparable<MemberinfoEx>
{
    public int ct = -1;
    public int time = -1;

    public MemberinfoEx(Memberinfo btData)
    {
        this.name = btData.name;
        this.id = btData.id;
        this.vip = btData.vip;
        this.battleSC = btData.battleSC;
        this.gongxian = btData.gongxian;
        this.onlintState = btData.onlintState;
        this.logofftime = btData.logofftime;
        this.sex = btData.sex;
        this.fasionid = btData.fasionid;
        this.level = btData.level;
        this.logofftime = btData.logofftime;

        // Online members (onlintState 1) get time 0, so they sort before any member with a
        // positive logoff time.
        if (onlintState == 1)
        {
            time = 0;
        }
        else
        {
            time = btData.logofftime;
        }


        this.classtype = btData.classtype;
        ct = btData.classtype;


    }

    /// <summary>
    /// Equal names return 0 before any other test, so two entries with the same name count as equal
    /// whatever their class or time. Otherwise ct is compared ascending.
    /// </summary>
    public int CompareTo(MemberinfoEx other)
    {
        if (name.Equals(other.name))
        {
            return 0;
        }

        if (ct > other.ct)
        {
            return 1;
        }

        if (ct < other.ct)
        {
            return -1;
        }

        // Only class 3 has this rule; in other classes the local player, matched by name against
        // PLAYERSAVEINFO, is ordered by time like everyone else.
        if (ct == 3 && name == Player.Instance.PLAYERSAVEINFO.name)
        {
            return -1;
        }

        if (ct == 3 && other.name == Player.Instance.PLAYERSAVEINFO.name)
        {
            return 1;
        }

        // Example: in the same class, times 0 and 1200 give 0.CompareTo(1200), which is negative,
        // so the online member comes first.
        return time.CompareTo(other.time);
    }
}
public class ArmyMemberManagePanel : PanelCommon
{
	/// <summary>
	/// Set in Awake; ArmyNoticePanel uses it to call Show after a successful notice change.
	/// </summary>
	public static ArmyMemberManagePanel instance;
	
	private UILabel inputInfo;
	public UILabel noticeInfo;
	public UISprite armyIcon;
	public UILabel armyName;
	public UISlider armyExpSlider;
	public UILabel curExp;
	public UILabel maxExp;
	public UISprite armyLevel1;
	public UISprite armyLevel2;
	public UILabel CurNum;
	public UILabel MaxNum;
	
	public GameObject armyMemberInfo;
	public UIGrid memberPrefabGrid;
	public UIScrollView memberView;
	public GameObject ChangeNoticeBN;
	public GameObject ZhaoShouBN;
	public GameObject icon;
	public GameObject flag;
	public GameObject lastPageTip;
    public GameObject nextPageTip;
	public UIScrollBar armyMemberBar;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel7;
    public UILabel txtLabel8;

    #region VARIABLE
	/// <summary>
	/// Parallel pools: index i of both lists refers to the same instantiated row. AddArmyMemberInfo
	/// adds to both together and this class never removes entries, so rows are reused and only
	/// hidden when a page has fewer members.
	/// </summary>
	private List<GameObject> armyMemberInfoGOList = new List<GameObject>();
	private List<ArmyMemberInfo> armyMemberInfoPrefabList = new List<ArmyMemberInfo>();
	/// <summary>
	/// Raw member records of the current page, replaced by each reply. Its Count indexes
	/// showLastSize and showNextSize, which have 12 entries each.
	/// </summary>
	private List<Memberinfo> showMemberinfo = new List<Memberinfo>();
	
	/// <summary>
	/// Sorted wrappers rebuilt from showMemberinfo on every UpdateInfo; row i displays infoList[i].
	/// </summary>
	private List<MemberinfoEx> infoList = new List<MemberinfoEx>();
	private string armyIconName = "Main_Army_";
    /// <summary>
    /// 1-based page number; Show resets it to 1 and ChangePage moves it by one.
    /// </summary>
    private int currentPage;
	/// <summary>
	/// Total member count from the server, compared with currentPage*10 to decide whether another
	/// page exists.
	/// </summary>
	private int totalNum;
	
	/// <summary>
	/// Scroll-bar size thresholds, indexed by the number of members on the page. A page hint shows,
	/// or a page turn fires, only while the bar's size is below the threshold for that count.
	/// </summary>
	public float[] showLastSize = new float[]{ 0, 0.6f, 0.6f, 0.6f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.37f, 0.37f, 0.37f };
	public float[] showNextSize = new float[]{ 0, 0.8f, 0.7f, 0.55f, 0.6f, 0.5f, 0.5f, 0.4f, 0.4f, 0.37f, 0.37f, 0.37f };
	#endregion
	/// <summary>
	/// Registers the singleton and hides the panel at once, so it stays hidden until Show is
	/// called.
	/// </summary>
	void Awake () 
	{
		instance = this;
		
		Hide ();
	}
	
	void Start () 
	{
		// Each network channel holds a single reply callback assigned with '=', which replaces any
		// callback set earlier on that channel.
		NetworkManager.Instance.getArmyInfoMsg.OnTRCallBack 			=	OnGetArmyInfoMsgReply;
		NetworkManager.Instance.getMemberBehivour.OnTRCallBack			=	OnGetMemberBehivourReply;
		NetworkManager.Instance.exitarmy.OnTRCallBack					=	OnExitarmyReply;
		NetworkManager.Instance.kickMember.OnTRCallBack					=	OnKickMemberReply;
		NetworkManager.Instance.setClass.OnTRCallBack					=	OnSetClassReply;
		NetworkManager.Instance.kickLeadMsg.OnTRCallBack				=	OnKickLeadMsgReply;
		NetworkManager.Instance.getSomeMemberInfo.OnTRCallBack			=	OnGetSomeMemberInfoReply;
		
		// Static captions come from the text table by ID.
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80643);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80644);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80645);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80641);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80642);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80646);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80647);
	}
	
	/// <summary>
	/// Only sends the request; the header and rows are filled later by OnGetArmyInfoMsgReply. What
	/// is drawn right after base.Show is still the previous content.
	/// </summary>
	public override void Show() 
	{
		Player.Instance.SendgetRedInfoMsg ();
		currentPage = 1; 
		SendGetArmyInfoMsg ();

		// Sets the request flag from data Player already holds, without waiting for the server
		// reply.
		UpdateManageFlag ();

		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.ArmyMemberManagePanel;
		}
		
		base.Show();
		memberPrefabGrid.Reposition();
		memberView.ResetPosition();
	}

	public void ShowChangeNoticePanel()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyNoticePanel();
		}
	}
	
	/// <summary>
	/// Each frame, the previous-page hint shows when the page is not 1 and the bar is at the top
	/// (value 0). The next-page hint shows when the page holds 10 or more, members remain beyond
	/// currentPage*10 and the bar is at the bottom (value 1). Example: with totalNum 25, page 2
	/// gives 25-20 = 5 &gt; 0, so the next hint can show; page 3 gives -5, so it cannot.
	/// </summary>
	void Update()
	{
		if (currentPage != 1 &&  armyMemberBar.value == 0 && armyMemberBar.barSize < showLastSize[showMemberinfo.Count])
        {
            lastPageTip.SetActive(true);
        } else {
            lastPageTip.SetActive(false);
        }
		
		if (showMemberinfo.Count >= 10 && totalNum - currentPage*10 > 0 &&  armyMemberBar.value == 1 
		    && armyMemberBar.barSize < showNextSize[showMemberinfo.Count])
        {
            nextPageTip.SetActive(true);
        } else {
            nextPageTip.SetActive(false);
        }
	}

	public void ShowRequestInfo()
	{
		if (ShowPanel.Inst)
		{
			ShowPanel.Inst.ShowArmyRequestInfopanel();
		}
	}
	
	
	#region ARMY MOTION INFO
	/// <summary>
	/// Requests the event log of the player's current army; the reply arrives in
	/// OnGetMemberBehivourReply.
	/// </summary>
	public void SendGetMemberBehivour()
	{
		GetMemberBehivour msg = new GetMemberBehivour ();
		msg.id = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		
		NetworkManager.Instance.getMemberBehivour.SendMessage (msg);
	}
	
	/// <summary>
	/// Builds one text block from the event log and shows it in RuleTextPanel under a heading from
	/// the text table. Each event name picks a format string and fills it from the entry's value
	/// fields; unknown event names add nothing.
	/// </summary>
	public void OnGetMemberBehivourReply(GetMemberBehivourReply reply)
	{
		string str = string.Empty;
		string desName = string.Empty;
		
		if (reply.result == "ok")
		{
			// Reverses the server's list in place, so entries are joined in the opposite order to
			// how they arrived.
			reply.behivour.Reverse();
			// Without a RuleTextPanel the log is not shown.
			if (RuleTextPanel.Instance)
			{
				foreach (MemberBehivour btData in reply.behivour)
				{
					switch (btData.eventname)
					{
					case "sacrifice":
					{
						// value3 picks a descriptor text for values 1 to 3. Any other value leaves
						// desName holding whatever the previous entry set, which is empty for the
						// first entry.
						switch (btData.value3)
						{
						case 1:
							desName = DataTableManager.Instance.GetTxtDataByID(80291);
							break;
						case 2:
							desName = DataTableManager.Instance.GetTxtDataByID(80292);
							break;
						case 3:
							desName = DataTableManager.Instance.GetTxtDataByID(80293);
							break;
						default:
							break;
						}
						
						str += string.Format(DataTableManager.Instance.GetTxtDataByID(80294), btData.value1, btData.value2, desName, btData.value4);
						break;
					}
					case "armywar":
					{
						// For war events value4 picks a descriptor (1 to 5), which is put in front
						// of value2 in the second format slot.
						switch (btData.value4)
						{
						case 1:
							desName = DataTableManager.Instance.GetTxtDataByID(80295);
							break;
						case 2:
							desName = DataTableManager.Instance.GetTxtDataByID(80296);
							break;
						case 3:
							desName = DataTableManager.Instance.GetTxtDataByID(80297);
							break;
						case 4:
							desName = DataTableManager.Instance.GetTxtDataByID(80298);
							break;
						case 5:
							desName = DataTableManager.Instance.GetTxtDataByID(80299);
							break;
						default:
							break;
						}
							
						str += string.Format(DataTableManager.Instance.GetTxtDataByID(80300), btData.value1, desName + btData.value2, btData.value3);
						break;
					}
					case "addmemeber":
					{
						str += string.Format(DataTableManager.Instance.GetTxtDataByID(80301), btData.value1, btData.value2);
						break;
					}
					case "exitmemeber":
					{
						str += string.Format(DataTableManager.Instance.GetTxtDataByID(80302), btData.value1, btData.value2);
						break;
					}
					case "upclass":
					{
						// value3 chooses between two formats; any other value adds nothing for
						// this entry.
						switch (btData.value3)
						{
						case 1:
						{
							str += string.Format(DataTableManager.Instance.GetTxtDataByID(80303), btData.value1,btData.value2);
							break;
						}
						case 2:
						{
							str += string.Format(DataTableManager.Instance.GetTxtDataByID(80304), btData.value1, btData.value2);
							break;
						}
						default:
							break;
					    }
						
						break;
					}
						
					default:
						break;
					}
				}
				RuleTextPanel.Instance.ShowArmyMotionInfo(DataTableManager.Instance.GetTxtDataByID(80305), str);
			}
		}else if (reply.result == "error")
		{
			string str1 = string.Empty;
			str1 = DataTableManager.Instance.GetTxtDataByID(916);

			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str1, 0);
			}
		}
	}

	public void ShowArmyMotionInfo()
	{
		SendGetMemberBehivour ();
	}
	#endregion
	#region ARMY MAIN INFO
	/// <summary>
	/// The reply is handled by OnGetArmyInfoMsgReply.
	/// </summary>
	public void SendGetArmyInfoMsg()
	{
		GetArmyInfoMsg msg = new GetArmyInfoMsg ();
		msg.id = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		NetworkManager.Instance.getArmyInfoMsg.SendMessage (msg);
	}
	
	/// <summary>
	/// On "ok", fills the header and takes the server's member list as the current page. UpdateInfo
	/// runs for every result, and because the list was cleared first, an error result leaves every
	/// row hidden.
	/// </summary>
	public void OnGetArmyInfoMsgReply(GetArmyInfoMsgReply reply)
	{
		showMemberinfo.Clear();
		string str = string.Empty;
		if (reply.result == "ok")
		{
			showMemberinfo.Clear();
			
			// The sprite name is the prefix plus the icon ID; for example, icon 3 gives
			// Main_Army_3.
			armyIcon.spriteName = armyIconName + reply.iconid;
			Player.Instance.PPTL.autoType = reply.isauto;
			
			armyIcon.MakePixelPerfect();
			icon.transform.localScale = new Vector3(0.9f, 0.9f, 1);
			
			// Two-digit levels are drawn as two digit sprites side by side. For example, level 12
			// gives Main_VIPS_1 at x -7 and Main_VIPS_2 at x 7. Only the first two characters are
			// read.
			if (reply.level > 9 )
			{
				armyLevel2.gameObject.SetActive(true);
				
				armyLevel1.gameObject.transform.localPosition = new Vector3(-7,0,0);
				armyLevel2.gameObject.transform.localPosition = new Vector3(7,0,0);
				
				armyLevel1.spriteName = "Main_VIPS_" + reply.level.ToString().Substring(0,1);
				armyLevel2.spriteName = "Main_VIPS_" + reply.level.ToString().Substring(1,1);
			}else
			{
				armyLevel2.gameObject.SetActive(false);
				armyLevel1.gameObject.transform.localPosition = new Vector3(0,0,0);
				
				armyLevel1.spriteName = "Main_VIPS_" + reply.level.ToString();
			}
			
			armyName.text = reply.name;
			
			// Experience rows hold the total needexp for a level, and the bar shows progress from
			// the current level's row toward the next.
			ArmyExp curArmyExp = DataTableManager.Instance.GetArmyExpByID(reply.level);
			ArmyExp nextArmyExp = DataTableManager.Instance.GetArmyExpByID(reply.level+1);
			
		
			if (curArmyExp != null)
			{
				this.curExp.text = (reply.exp - curArmyExp.needexp).ToString();
			}else 
			{
				this.curExp.text = nextArmyExp.needexp.ToString();
			}
	
			int nextExp;
			
			// Example: needexp is 1000 for the current level and 1800 for the next, and reply.exp
			// is 1400. The label shows 400, the maximum 800, and the slider 400/800 = 0.5.
			if ( curArmyExp != null && nextArmyExp != null)
			{
				nextExp = nextArmyExp.needexp - curArmyExp.needexp;
				armyExpSlider.value = (float)(reply.exp - curArmyExp.needexp)/(float)nextExp;
				
				maxExp.text = nextExp.ToString();
			}
			
			// With no row for the next level, the bar is set full and the maximum shows a dash.
			if (nextArmyExp == null)
			{
				ArmyExp lastArmyExp = DataTableManager.Instance.GetArmyExpByID(reply.level-1);
				nextExp = curArmyExp.needexp - lastArmyExp.needexp;
				armyExpSlider.value = 1;
				
				maxExp.text = "-";
			}

			Player.Instance.PPTL.kickMasterState = reply.isKickMaster;
			this.noticeInfo.text = reply.gonggao;
			this.CurNum.text = reply.membernum.ToString();
			// The member cap grows linearly with level from the configured base and per-level
			// increment. For example, level 3 with increment 5 and base 20 gives 3*5+20 = 35.
			this.MaxNum.text = (reply.level*GameConfigManager.gameConfig.army_add_membernum_by_level+GameConfigManager.gameConfig.army_begin_member_num).ToString();
			
			Player.Instance.PPTL.classType = reply.classtype;
	
			// Only class types 1 and 2 see the ZhaoShouBN and ChangeNoticeBN buttons.
			if (Player.Instance.PPTL.classType == 1 || Player.Instance.PPTL.classType == 2)
			{
				ZhaoShouBN.gameObject.SetActive(true);
				ChangeNoticeBN.gameObject.SetActive(true);
			}else
			{
				ZhaoShouBN.gameObject.SetActive(false);
				ChangeNoticeBN.gameObject.SetActive(false);
			}
	
			// totalNum drives the next-page tests in Update and ChangePage.
			totalNum = reply.membernum;

			// The reply's list object itself is stored, so the Clear at the start of the next
			// reply empties that same list.
			showMemberinfo = reply.memberinfo;
			
		}else if (reply.result == "noarmy")
		{
			str = DataTableManager.Instance.GetTxtDataByID(916);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errroclass")
		{
			str = DataTableManager.Instance.GetTxtDataByID(909);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "error")
		{
			str = DataTableManager.Instance.GetTxtDataByID(901);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
		
		UpdateInfo();
	}
	#endregion
	
	#region ArmyMemberInfo
	/// <summary>
	/// Asks for one page of members by 1-based page number; the reply comes to
	/// OnGetSomeMemberInfoReply.
	/// </summary>
	public void SendGetSomeMemberInfo(int page)
	{
		GetSomeMemberInfo msg = new GetSomeMemberInfo();
		msg.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		msg.page = page;

		NetworkManager.Instance.getSomeMemberInfo.SendMessage (msg);
	}
	
	/// <summary>
	/// Replaces the current page and total on "ok". On errorarmy it shows a notice; any other
	/// result leaves the cleared list, so every row is hidden.
	/// </summary>
	public void OnGetSomeMemberInfoReply(GetSomeMemberInfoReply reply)
	{
		string str = string.Empty;
		showMemberinfo.Clear();
		if (reply.result == "ok")
		{
			showMemberinfo = reply.infoList;
			totalNum = reply.memberCount;
		}else if (reply.result == "errorarmy")
		{
			str = DataTableManager.Instance.GetTxtDataByID(916);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
		
		
		UpdateInfo();
	}
	
	private void AddArmyMemberInfo()
	{
		//给member新增prefab
		GameObject go = Instantiate(armyMemberInfo) as GameObject;
		// The row joins both pools only when the clone carries an ArmyMemberInfo component.
		if (go != null)
		{
			ArmyMemberInfo script = go.GetComponent<ArmyMemberInfo>();
			if (script != null)
			{
				memberPrefabGrid.AddChild(go.transform);
				// Scale is set to one after the row is added to the grid.
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
				armyMemberInfoGOList.Add(go);
				armyMemberInfoPrefabList.Add(script);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the sorted list, then binds it to pooled rows, creating a row whenever the pool is
	/// shorter than the list and hiding surplus rows. For example, 7 members with 10 pooled rows
	/// shows rows 0 to 6 and hides 7 to 9. Reposition and ResetPosition then lay out the grid and
	/// move the view back to its start.
	/// </summary>
	private void UpdateInfo()
	{
		UpdateInfoList();
		
		for (int i = 0; i < infoList.Count; i ++)
		{

			if(armyMemberInfoPrefabList.Count <= i)
			{
				AddArmyMemberInfo();
			}
			
			armyMemberInfoPrefabList[i].UpdateInfo(infoList[i], memberView);
			armyMemberInfoPrefabList[i].gameObject.SetActive(true);
		}

		for (int i = infoList.Count; i < armyMemberInfoPrefabList.Count; i ++)
		{
			armyMemberInfoPrefabList[i].gameObject.SetActive(false);
		}

		memberPrefabGrid.Reposition();
		memberView.ResetPosition();
	}
	
	private void UpdateInfoList()
	{
		infoList.Clear();

		for (int i = 0; i < showMemberinfo.Count; i ++)
		{
			MemberinfoEx info = new MemberinfoEx(showMemberinfo[i]);
			infoList.Add(info);
		}
		
		infoList.Sort();
			
	}
	
	/// <summary>
	/// Binds one record to the row at index, adding one row per recursive call until the pool
	/// reaches that index.
	/// </summary>
	private void UpdateArmyMemberInfo(int index, Memberinfo info)
	{
		if (index < armyMemberInfoPrefabList.Count)
		{
			armyMemberInfoPrefabList[index].UpdateInfo(info, memberView);
			armyMemberInfoGOList[index].SetActive(true);
		}else 
		{
			AddArmyMemberInfo();
			UpdateArmyMemberInfo(index, info);
		}
	}
	#endregion
	
	/// <summary>
	/// On "ok", copies the army fields from the reply into the saved player info and returns to the
	/// main menu. Error results only show a notice and leave this panel open.
	/// </summary>
	public void OnExitarmyReply(ExitarmyReply reply)
	{
		string str = string.Empty;
		if (reply.result == "ok")
		{
			Player.Instance.PLAYERSAVEINFO.armyinfo.armyId = reply.armyinfo.armyId;
			Player.Instance.PLAYERSAVEINFO.armyinfo.armyexittime = reply.armyinfo.armyexittime;
			Player.Instance.PLAYERSAVEINFO.armyinfo.armname = reply.armyinfo.armname;
			Player.Instance.PLAYERSAVEINFO.armyinfo.applist = reply.armyinfo.applist;

			MainMenuPanel.Instance.ShowMain();
		}else if (reply.result == "errorarmyhavemember")
		{
			str = DataTableManager.Instance.GetTxtDataByID(917);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorcleararmy")
		{
			str = DataTableManager.Instance.GetTxtDataByID(927);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorclearmember")
		{
			str = DataTableManager.Instance.GetTxtDataByID(928);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorarmy")
		{
			str = DataTableManager.Instance.GetTxtDataByID(916);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
		
	}
	
	/// <summary>
	/// Nothing extra happens on "ok". Every result reaches Show, which re-requests the army data so
	/// the grid reflects the kick.
	/// </summary>
	public void OnKickMemberReply(KickMemberReply reply)
	{
		string str = string.Empty;
		if (reply.result == "ok")
		{
			
		}else if (reply.result == "errorNoMember")
		{
			str = DataTableManager.Instance.GetTxtDataByID(931);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorRoleClass")
		{
			str = DataTableManager.Instance.GetTxtDataByID(926);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorRole")
		{
			str = DataTableManager.Instance.GetTxtDataByID(938);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
		Show();
	}
	
	/// <summary>
	/// On "ok", stores the returned kick state unless it is -1, which keeps the current value.
	/// Several error results share one text ID, and Show reloads the panel after every result.
	/// </summary>
	public void OnSetClassReply(SetClassReply reply)
	{
		string str = string.Empty;
		if (reply.result == "ok")
		{
			if (reply.kickState != -1)
			{
				Player.Instance.PPTL.kickMasterState = reply.kickState;
			}
			
		}else if (reply.result == "noarmy")
		{
			str = DataTableManager.Instance.GetTxtDataByID(916);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errornomember")
		{
			str = DataTableManager.Instance.GetTxtDataByID(918);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorRole")
		{
			str = DataTableManager.Instance.GetTxtDataByID(902);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorMemberLength")
		{
			str = DataTableManager.Instance.GetTxtDataByID(909);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorUpRole")
		{
			str = DataTableManager.Instance.GetTxtDataByID(931);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorThisRole")
		{
			str = DataTableManager.Instance.GetTxtDataByID(931);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorLeaderClass")
		{
			str = DataTableManager.Instance.GetTxtDataByID(932);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorUpHaveclass")
		{
			str = DataTableManager.Instance.GetTxtDataByID(937);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorR=Up")
		{
			str = DataTableManager.Instance.GetTxtDataByID(902);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorThisClassIsExist")
		{
			str = DataTableManager.Instance.GetTxtDataByID(929);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorClass")
		{
			str = DataTableManager.Instance.GetTxtDataByID(926);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
		Show();
	}
	
	/// <summary>
	/// On "ok", the saved gold is replaced with the value from the reply.
	/// </summary>
	public void OnKickLeadMsgReply(KickLeadMsgReply reply)
	{
		string str = string.Empty;
		if (reply.result == "ok")
		{
			Player.Instance.PLAYERSAVEINFO.gold = reply.gold;
		}else if (reply.result == "errorNoMember")
		{
			str = DataTableManager.Instance.GetTxtDataByID(931);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorNoKick")
		{
			str = DataTableManager.Instance.GetTxtDataByID(912);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "errorgold")
		{
			str = DataTableManager.Instance.GetTxtDataByID(940);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
		Show();
	}
	
	/// <summary>
	/// Changed the page.
	/// </summary>
	public void ChangePage()
	{
		// Uses the same tests as Update. At the top of the list on page 2 or later it goes back
		// one page; at the bottom of a full page with members left it goes forward. Each turn only
		// sends the request, and the reply redraws the rows.
		if (currentPage != 1 &&  armyMemberBar.value == 0 && armyMemberBar.barSize < showLastSize[showMemberinfo.Count])
		{
			currentPage --;			
			SendGetSomeMemberInfo(currentPage);
		}
		
		if (showMemberinfo.Count >= 10 && totalNum - currentPage*10 > 0 &&  armyMemberBar.value == 1 
		    	&& armyMemberBar.barSize < showNextSize[showMemberinfo.Count])
		{
			currentPage ++;
			SendGetSomeMemberInfo(currentPage);
		}
	}
	
	/// <summary>
	/// Shows the flag while Player reports pending join requests for the army.
	/// </summary>
	public void UpdateManageFlag()
	{
		
		if (Player.Instance.IsArmyHaveRequestInfo())
		{
			flag.SetActive(true);
		}else
		{
			flag.SetActive(false);
		}
	}
}
