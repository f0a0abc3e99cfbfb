/*
 * Asks the player to confirm an army operation chosen earlier through
 * Player.Instance.PPTL.curOperateType, with values 1 to 6. Show picks the matching prompt, filling
 * in PPTL.memberName where needed, and SendMsgByType sends the matching network message and hides
 * the panel. Callers must set curOperateType, plus memberID and memberName where used, before
 * showing it.
 */
using UnityEngine;

public class ArmyMakeSurePanel : PanelCommon {
	
	public static ArmyMakeSurePanel instance;
	
	public UILabel text;
	public GameObject tips;
	
	public UILabel txtLabel1;
	
	public UILabel txtLabel2;
	
	void Awake()
	{
		tips.SetActive(false);
		instance = this;
		Hide();
	}
	
	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80366);
		
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80365);
	}
	
	public override void Show()
	{
		// An unknown type keeps the prompt text from the previous showing.
		switch (Player.Instance.PPTL.curOperateType)
		{
			case 1:
				text.text = DataTableManager.Instance.GetTxtDataByID(80274);
				break;
			case 2:
				text.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80275),Player.Instance.PPTL.memberName);
				break;
			case 3:
				text.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80276),Player.Instance.PPTL.memberName);
				break;
			case 4:
				text.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80277),Player.Instance.PPTL.memberName);
				break;
			case 5:
				text.text = DataTableManager.Instance.GetTxtDataByID(80278);
				break;
			case 6:
				text.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80279),Player.Instance.PPTL.memberName);
				break;
			default:
				break;
		}
		
		// The extra tips object appears only for type 5, the KickMaster request.
		if(Player.Instance.PPTL.curOperateType == 5)
		{
			tips.SetActive(true);
		}
		else
		{
			tips.SetActive(false);
		}
		
		base.Show();
	}
	
	public void SendMsgByType()
	{
		// Dispatch reads curOperateType again at confirm time, so changing it while the panel is
		// open changes which message is sent.
		int operateType = Player.Instance.PPTL.curOperateType;
		
		switch (operateType)
		{
			case 1:
				SendExitarmy();
				break;
			case 2:
				GiveMaster();
				break;
			case 3: 
				UpClass();
				break;
			case 4:
				KickMember();
				break;
			case 5:
				KickMaster();
				break;
			case 6:
				CancelClass();
				break;
			default:
				break;
		}
		
		// The panel hides even for an unknown type, when nothing was sent.
		Hide();
	}
	
	public void SendExitarmy()
	{
		Messages.Exitarmy exitArmy = new Messages.Exitarmy();
		exitArmy.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		NetworkManager.Instance.exitarmy.SendMessage(exitArmy);
	}
	
	public void GiveMaster()
	{
		Messages.SetClass set = new Messages.SetClass();
		set.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		set.roleid = Player.Instance.PPTL.memberID;
		// GiveMaster, UpClass and CancelClass send the same SetClass message for PPTL.memberID and
		// differ only in upclass: 1, 2 and 3.
		set.upclass = 1;
		NetworkManager.Instance.setClass.SendMessage(set);
	}
	
	public void UpClass()
	{
		Messages.SetClass set = new Messages.SetClass();
		set.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		set.roleid = Player.Instance.PPTL.memberID;
		set.upclass = 2;
		NetworkManager.Instance.setClass.SendMessage(set);
	}
	
	public void KickMember()
	{
		Messages.KickMember kick = new Messages.KickMember();
		kick.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		kick.roleid = Player.Instance.PPTL.memberID;
		NetworkManager.Instance.kickMember.SendMessage(kick);
	}
	
	public void KickMaster()
	{
		// Unlike the other member operations, this one carries only the army ID, with no target
		// member.
		Messages.KickLeadMsg kick = new Messages.KickLeadMsg();
		kick.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		NetworkManager.Instance.kickLeadMsg.SendMessage(kick);
	}
	
	public void CancelClass()
	{
		Messages.SetClass set = new Messages.SetClass();
		set.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		set.roleid = Player.Instance.PPTL.memberID;
		set.upclass = 3;
		NetworkManager.Instance.setClass.SendMessage(set);
	}
	
	/// <summary>
	/// ShowKickMasterTips and HideTipsPanel do nothing when TipsPanel has no instance.
	/// </summary>
	public void ShowKickMasterTips()
	{
		if(TipsPanel.Instance)
		{
			TipsPanel.Instance.ShowStringTips(DataTableManager.Instance.GetTxtDataByID(80280));
		}
	}
	
	public void HideTipsPanel()
	{
		if(TipsPanel.Instance)
		{
			TipsPanel.Instance.Hide();
		}
	}
}
