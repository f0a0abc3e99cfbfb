/*
 * One row in a list of armies the player can join. UpdateInfo binds a ShowArmyInfo record, or
 * hides the row when the record is null. The request and cancel buttons first pass the army ID to
 * JoinArmyPanel, then send AcceptArmyMsg with isaccept 1 or 0. Which button shows depends on
 * whether the army ID is in the player's application list.
 */
using UnityEngine;

using Messages;

public class ArmyPrefab : MonoBehaviour
{
	public UILabel armyName;
	public UILabel armyLevel;
	public UILabel armyCurNum;
	public UILabel armyMaxNum;
	public UISprite armyIcon;
	
	public GameObject requestBN;
	public GameObject cancelRequestBN;
	
	private UIDragScrollView myDrag = null;
	private ShowArmyInfo myInfo;
	private string armyID;
	
	
	private string iconName = "Main_Army_";
	
	public UILabel txtLabel1;
    public UILabel txtLabel2;

	void Awake()
	{
		// Cached so UpdateInfo can attach the row to the list's scroll view.
		myDrag = this.GetComponent<UIDragScrollView>();
	}


    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81614);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80283) + ":";
    }
	public void Request()
	{
		JoinArmyPanel.instance.GetArmyID(myInfo.id, 1);
		
		AcceptArmyMsg msg = new AcceptArmyMsg ();
		msg.armyid = myInfo.id;
		msg.isaccept = 1;
		NetworkManager.Instance.acceptArmyMsg.SendMessage (msg);
	}
	public void CancelRequest()
	{
		JoinArmyPanel.instance.GetArmyID(myInfo.id, 0);
		
		AcceptArmyMsg msg = new AcceptArmyMsg ();
		msg.armyid = myInfo.id;
		msg.isaccept = 0;
		NetworkManager.Instance.acceptArmyMsg.SendMessage (msg);
	}
	
	public void UpdateInfo(ShowArmyInfo info,  UIScrollView scrollView)
	{

		if (info != null)
		{
			this.myInfo = info;
			
			this.armyID = info.id;
			this.armyName.text = info.name;
			this.armyLevel.text = "LV " + info.level.ToString();
			this.armyCurNum.text = info.num.ToString();
			this.armyIcon.spriteName = iconName + info.iconid.ToString();
			
			// Same member-cap formula as the header of the member panel.
			this.armyMaxNum.text = (info.level*GameConfigManager.gameConfig.army_add_membernum_by_level+GameConfigManager.gameConfig.army_begin_member_num).ToString();
			myDrag.scrollView = scrollView;
			this.gameObject.SetActive(true);
		}else
		{
			this.gameObject.SetActive(false);
		}
		// Also runs for a null record, and then uses the army ID of the last bound record.
		UpdateRequestState();
	}

	/// <summary>
	/// Releasing a press on the row calls JoinArmyPanel.ChangePage.
	/// </summary>
	void OnPress(bool isDown)
	{
		if (!isDown &&  JoinArmyPanel.instance != null)
		{
			JoinArmyPanel.instance.ChangePage();
		}
	}

	public void UpdateRequestState()
	{
		if (Player.Instance)
		{
			if (Player.Instance.SearchPlayerArmyApplist(armyID))
			{
				requestBN.gameObject.SetActive(false);
				cancelRequestBN.gameObject.SetActive(true);
			}else
			{
				requestBN.gameObject.SetActive(true);
				cancelRequestBN.gameObject.SetActive(false);
			}

		}
	}
}
