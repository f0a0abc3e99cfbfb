/*
 * Shows one row of the reward list: the entry's level text, three reward slots and one of three
 * state markers. Its claim handler passes the row's id to ArmyAwardPanel, which sends the request.
 */
using UnityEngine;

public class ArmyAwardPrefab : MonoBehaviour
{
	public GameObject getBN;
	public GameObject unFinishText;
	public GameObject haveGetText;
	
	public ShowItemInfo[] itemList;

	public UILabel text;

	public UILabel txtLabel1;

	private ArmyWarDataEx myData;
	private int ID;


	void Awake()
	{

	}
	
	// Use this for initialization
	void Start()
	{

		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID (80418);

	}

	public void Get()
	{

		// A full bag stops the claim before any request is sent.
		if(Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		
		
		if(ArmyAwardPanel.instance)
		{
			// The id has to be stored first, because the send and the later reply both read it
			// from the panel.
			ArmyAwardPanel.instance.GetAwardLevel(ID);
			ArmyAwardPanel.instance.SendGetFinishWarAwardMsg();
		}
	}

	public void UpdateArmyWarDataInfo(ArmyWarDataEx data)
	{
		myData = data;

		
		ID = data.id;
		
		text.text = string.Format(DataTableManager.Instance.GetTxtDataByID (80252),data.enemyLevel);

		// All slots are hidden first, so only the three set below are shown.
		for(int i=0;i<itemList.Length;i++)
		{
			itemList[i].gameObject.SetActive(false);
		}

		itemList [0].gameObject.SetActive (true);
		itemList [0].Init (CommonItemID.armyPoint, data.award1);
		
		itemList [1].gameObject.SetActive (true);
		itemList [1].Init (CommonItemID.money, data.award2);

		itemList [2].gameObject.SetActive (true);
		itemList [2].Init (30014, data.award3);

		// State 2 shows the taken label, state 1 the locked label, and any other value the claim
		// button.
		if(myData.awardState==2)
		{
			getBN.SetActive(false);
			unFinishText.SetActive(false);
			haveGetText.SetActive(true);
		}
		else if (myData.awardState==1)
		{
			getBN.SetActive(false);
			unFinishText.SetActive(true);
			haveGetText.SetActive(false);
		}
		else
		{
			getBN.SetActive(true);
			unFinishText.SetActive(false);
			haveGetText.SetActive(false);
		}
	}

}
