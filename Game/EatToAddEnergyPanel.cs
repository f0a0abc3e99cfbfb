/*
 * Panel for eating to gain energy. While shown, it polls MainMenuPanel.IsCouldEat once a second to
 * show or hide the food and eat button. FinishEat checks the same value and either shows a notice
 * or sends the eat request. The reply sets energy, the eat flag and gold, then plays one of two
 * result tweens depending on whether gold was gained. Hide cancels the polling.
 */
using UnityEngine;

public class EatToAddEnergyPanel : PanelCommon 
{
	static EatToAddEnergyPanel instance;
	public static EatToAddEnergyPanel Instance
	{
		get
		{
			return instance;
		}
	}

	public TweenScale awardEx;
	public TweenScale awardCom;
	public UILabel[] getEnergy;
	public ShowItemInfo getGold;

	public GameObject eatBN;
	public GameObject food;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel9;
    public UILabel txtLabel12;
    
    /// <summary>
    /// Gold gained by the last successful eat; it decides which result tween ShowResult plays.
    /// </summary>
    int getGoldNum = 0;

	void Awake()
	{
		instance = this;
		Hide();
	}

	// Use this for initialization
	void Start () 
	{
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID (80459);   
	    txtLabel2.text = DataTableManager.Instance.GetTxtDataByID (80460);   
	    txtLabel3.text = DataTableManager.Instance.GetTxtDataByID (80461) + ":";   
	    txtLabel4.text = DataTableManager.Instance.GetTxtDataByID (80462) + ":";   
	    txtLabel5.text = DataTableManager.Instance.GetTxtDataByID (80463);   
	    txtLabel6.text = DataTableManager.Instance.GetTxtDataByID (80461) + ":";   
	    txtLabel9.text = DataTableManager.Instance.GetTxtDataByID (80462) + ":";
	    txtLabel12.text = DataTableManager.Instance.GetTxtDataByID (80463);  
        // Eat replies are routed here only from Start onward.
        NetworkManager.Instance.eatBunsMsg.OnTRCallBack = OnEatbunsMsgReply;
     }
	
	public override void Show()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.EatToAddEnergy;
		}

		awardEx.gameObject.SetActive (false);
		awardCom.gameObject.SetActive (false);
		// Starts polling immediately and repeats every second until Hide cancels it.
		InvokeRepeating("UpdatePanelInfo", 0f, 1f);
		base.Show();
		BoonActivePanel.Instance.SetSelectPanelState();
	}

	public override void Hide()
	{
		CancelInvoke("UpdatePanelInfo");
		base.Hide();
	}

	public void UpdatePanelInfo()
    {
        // Only a result of exactly 1 shows the food and eat button.
        if(MainMenuPanel.Instance.IsCouldEat() == 1)
		{
			food.SetActive(true);
			eatBN.SetActive(true);
		}
		else
		{
			food.SetActive(false);
			eatBN.SetActive(false);
		}
	}

	public void FinishEat()
	{
		// 0 and -1 show different notices; any other value sends the request, even though polling
		// shows the button only for 1.
		int result = MainMenuPanel.Instance.IsCouldEat ();
		if (result == 0) {
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (81135), 0);
		} else if (result == -1) {
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (81136), 0);
		} else {
			SendEatBunsMsg();	
		}
	}

    public void ShowResult()
    {
		GameConfig gameConfig = GameConfigManager.gameConfig;
		// Both energy labels show the configured gain, not a value from the reply.
		int addValue = gameConfig.eat_add_energy;
		getEnergy[0].text = addValue.ToString();
		getEnergy[1].text = addValue.ToString();
        // The awardEx tween also shows a gold icon with the gained amount; awardCom shows energy
        // only.
        if (getGoldNum > 0)
        {
			awardCom.gameObject.SetActive (false);
			awardEx.gameObject.SetActive (true);
			awardEx.ResetToBeginning ();
			getGold.Init (CommonItemID.gold, getGoldNum);
			awardEx.PlayForward ();
		} else {
			awardCom.gameObject.SetActive (true);
			awardEx.gameObject.SetActive (false);
			awardCom.ResetToBeginning ();
			awardCom.PlayForward ();
		}
	}

	public void SendEatBunsMsg()
	{
		Messages.EatBunsMsg sendMsg = new Messages.EatBunsMsg();
		NetworkManager.Instance.eatBunsMsg.SendMessage(sendMsg);
	}

	public void OnEatbunsMsgReply(Messages.EatBunsMsgReply reply)
	{
		if("ok" == reply.result)
		{
			Player.Instance.SetEnergy(reply.energy);
			Player.Instance.PLAYERSAVEINFO.eatbunsflag = reply.eatbunsflag;
			// The gain must be computed before SetGold overwrites GOLD; for example, 100 before
			// and 120 in the reply gives 20.
			getGoldNum = reply.gold - Player.Instance.GOLD;
			Player.Instance.SetGold(reply.gold);
			UpdatePanelInfo();
			ShowResult();
			BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
		}
		else{
			if(NoticePanel.Instance != null)
			{
				// Every non-ok reply reuses the same notice text as a result of 0 in FinishEat.
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (81135), 0);
			}
		}
		
	}

	public void HideResult()
	{
		awardEx.gameObject.SetActive (false);
		awardCom.gameObject.SetActive (false);
	}
}
