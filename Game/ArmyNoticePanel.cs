/*
 * Edits the army notice. Show and Hide clear the input, and Show also displays the configured gold
 * cost. UpdateNotice lets only class type 1 reach CheckNotice, which checks length and gold before
 * sending. The server reply stores the new gold and reopens the member panel. UpdateNotice hides
 * this panel on every path, even when a check fails.
 */
using UnityEngine;
using Messages;
public class ArmyNoticePanel : PanelCommon
{
	public static ArmyNoticePanel instance;
	
	public UIInput inputNotice;
	public UILabel noticeLabel;
	public UILabel gold;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
	
	void Awake () 
	{
		instance = this;
		
		Hide ();
	}
	
	void Start () 
	{
		// Assigning with '=' replaces any callback already on the updateNotice channel.
		NetworkManager.Instance.updateNotice.OnTRCallBack 			=	OnChangeNoticeMsgReply;
        
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80365);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81598);
	}
	
	public override void Show() 
	{
		// Clears any text left from the previous edit.
		inputNotice.value = null;
		noticeLabel.text = null;
		gold.text = GameConfigManager.gameConfig.army_Update_notice_gold.ToString();
		
		base.Show();
	}
	public override void Hide() 
	{
		inputNotice.value = null;		
		noticeLabel.text = null;
		
		base.Hide();
	}
	
	#region  ARMY CHANGE NOTICE
	public void UpdateNotice()
	{
		// Other class types get a notice instead of a send.
		if (Player.Instance.PPTL.classType == 1)
		{
			CheckNotice();
		}else
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80306), 0);
			}
		}
		
		Hide();
	}

	/// <summary>
	/// Weighs the trimmed text: lowercase ASCII letters and digits count 1, and every other
	/// character (uppercase, spaces, punctuation, non-Latin) counts 2. The total must be between 1
	/// and 100. Example: "ab 1" weighs 1+1+2+1 = 5.
	/// </summary>
	public void CheckNotice()
	{
		int len = 0;
		
		// The trimmed text is written back into the input, so the sent content is the trimmed
		// value.
		inputNotice.value = inputNotice.value.Trim();
		
		for (int i = 0; i < inputNotice.value.Length; i ++)
		{
			char c = inputNotice.value[i];
			if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
			{
				len ++;
			}else 
			{
				len += 2;
			}
		}
		if (len == 0 && NoticePanel.Instance)
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80307), 0);
			return;
		}else if (len > 100)
		{
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80308), 0);
			}
			return;
		}else if (Player.Instance.GOLD < GameConfigManager.gameConfig.army_Update_notice_gold)
		{
			if (ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowGoToPayPanel();
			}
			
			return;
		}
		
		SendChangeNoticeMsg();
	}
	
	public void SendChangeNoticeMsg()
	{
		UpdateNotice msg = new UpdateNotice ();
		msg.content = this.inputNotice.value;
		msg.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
		
		NetworkManager.Instance.updateNotice.SendMessage (msg);
	}
	
	/// <summary>
	/// On "ok", reopens the member panel, which re-requests the army data so the new notice
	/// appears. The returned gold is stored only when that panel exists.
	/// </summary>
	public void OnChangeNoticeMsgReply(UpdateNoticeReply reply)
	{
		string str = string.Empty;

		if (reply.result == "ok")
		{
			if (ArmyMemberManagePanel.instance)
			{
				ArmyMemberManagePanel.instance.Show();
				Player.Instance.PLAYERSAVEINFO.gold = reply.gold;
			}
		}else if (reply.result == "erroArmy")
		{
			str = DataTableManager.Instance.GetTxtDataByID(916);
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
		}else if (reply.result == "errorUpdateNotice")
		{
			str = DataTableManager.Instance.GetTxtDataByID(911);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}else if (reply.result == "nogold")
		{
			str = DataTableManager.Instance.GetTxtDataByID(940);
			if (NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(str, 0);
			}
		}
	}
	#endregion
}
