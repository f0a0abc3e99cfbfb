/*
 * Lists army battle rewards in a recycled scroll list and claims them through the server. Show
 * builds a fixed pool of row objects under the wrap content once. UpdateInfo then rebuilds
 * infoList from the data table, takes each entry's state from Player, and wires the wrap content's
 * callbacks to fill rows from that list. A row's claim stores its id in getID and sends the
 * request. The reply handler credits items, money and army points, records the id as taken and
 * opens the reward popup, and for every result refreshes both this list and ArmyWarPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using Messages;
using JsonFx.Json;

public class ArmyAwardPanel : PanelCommon
{
	static public ArmyAwardPanel instance;

	public GameObject awardPrefabInfo;

	public UIGrid awardPrefabGrid;
	public UIScrollView awardView;

	private List<GameObject> armyAwardGOList = new List<GameObject> ();
	private List<ArmyAwardPrefab> armyAwardPrefabList = new List<ArmyAwardPrefab> ();

	public SGUIWrapContent awardPrefabUWC;
	private List<ArmyWarDataEx> infoList = new List<ArmyWarDataEx> ();
	/// <summary>
	/// Size of the row pool; the wrap content recycles these rows however many entries infoList
	/// holds.
	/// </summary>
	private int prefabsNum = 5;

	/// <summary>
	/// Id of the reward being claimed; a row sets it before the request is sent, and the reply
	/// handler reads it again to record the reward as taken.
	/// </summary>
	private int getID;

	private bool initPrefab = false;

	void Awake()
	{
		instance = this;
		// Starts hidden; the list is only filled when Show runs.
		Hide();
	}

	// Use this for initialization
	void Start()
	{
		// Every claim reply from the server is routed to this panel's handler.
		NetworkManager.Instance.getFinishWarAwardMsg.OnTRCallBack = OnGetFinishWarAwardMsgReply;
	}

	void InitPrefab()
	{
		// Guards the pool so repeated Show calls never add more rows under the wrap content.
		if(!initPrefab)
		{
			for(int i=0;i<prefabsNum;i++)
			{
				GameObject go = Instantiate(awardPrefabInfo) as GameObject;
				if(go!=null)
				{
					ArmyAwardPrefab perfab = go.GetComponent<ArmyAwardPrefab>();
					if(perfab!=null)
					{
						armyAwardPrefabList.Add(perfab);
						
						go.transform.parent = awardPrefabUWC.transform;
						go.transform.localScale = Vector3.one;
					}
				}
			}
			initPrefab = true;
		}
	}

	public override void Show()
	{
		InitPrefab();

		if(ArmyWarPanel.instance)
		{
			ArmyWarPanel.instance.SetAttackEffect(false);
		}
		// Runs after InitPrefab so the wrap content already has its pooled rows to fill.
		UpdateInfo();

		base.Show();

		// Layout is reset after the panel becomes visible, so the list opens at its start.
		awardPrefabGrid.Reposition();
		awardView.ResetPosition();

	}

	public override void Hide()
	{
		if(ArmyWarPanel.instance)
		{
			ArmyWarPanel.instance.ShowAttackEffect();
			ArmyWarPanel.instance.AwardFlag();
		}
		base.Hide();
	}

	public void GetAwardLevel(int ID)
	{
		getID=ID;
	}

	void AddArmyAwardInfo()
	{

		GameObject go = Instantiate(awardPrefabInfo) as GameObject;
		if(go!=null)
		{
			ArmyAwardPrefab perfab = go.GetComponent<ArmyAwardPrefab>();
			if(perfab!=null)
			{

				awardPrefabGrid.AddChild(go.transform);
				go.transform.localScale = Vector3.one;
				go.SetActive(true);
				armyAwardGOList.Add(go);

				armyAwardPrefabList.Add(perfab);

			}
		}
	}


	//发送领取任务奖励
	public void SendGetFinishWarAwardMsg()
	{

		GetFinishWarAwardMsg msg = new GetFinishWarAwardMsg ();
		msg.awardId = getID;
		NetworkManager.Instance.getFinishWarAwardMsg.SendMessage (msg);

	}

	public void OnGetFinishWarAwardMsgReply(GetFinishWarAwardMsgReply reply)
	{

		if (reply.result =="ok")
		{
			TempItemInfos itemInfos = new TempItemInfos();
			itemInfos = JsonReader.Deserialize<TempItemInfos> (reply.items);

			if (itemInfos!=null&&itemInfos.items.Length>0)
			{
				for(int i = 0;i<itemInfos.items.Length ; i++)
				{

					// Count held before AddItem; with 3 held and a reply curNum of 5, the popup
					// shows a gain of 2.
					int itemNum = Player.Instance.GetItemNumByExcelID (itemInfos.items[i].id);
					Award award = new Award();
					Player.Instance.AddItem (itemInfos.items [i]);
					
					award.id = itemInfos.items[i].id;
					award.num = itemInfos.items[i].curNum;
					
					GetAwardPanel.Instance.SetItemToPanel (award.id,award.num-itemNum);
				}
			}
			int money = reply.money;
			int achievement = reply.armyPoint;
			
			if (money>0)
			{
				int tempMoney = money;
				int lastValue = Player.Instance.MONEY;
				// SetMoney takes reply.money as the new total, so the popup shows the gain: 500
				// against a previous 300 shows 200.
				Player.Instance.SetMoney (tempMoney);
				GetAwardPanel.Instance.SetItemToPanel (-1,tempMoney-lastValue);
			}
			if (achievement>0)
			{
				int tempPoint = achievement;
				int lastValue = Player.Instance.PLAYERSAVEINFO.armyPoint;
				// Army points are likewise overwritten with the reply value, and only the
				// difference goes to the popup.
				Player.Instance.PLAYERSAVEINFO.armyPoint = achievement;
				GetAwardPanel.Instance.SetItemToPanel (-12,tempPoint-lastValue);
			}
			
			// Only a successful claim records getID as taken; the other results just show a
			// notice.
			Player.Instance.PLAYERSAVEINFO.armyWarAward.Add (getID);
			GetAwardPanel.Instance.ShowAwardPanel();
		}
		else if(reply.result =="haveget")
		{
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (80248));
			}
		}
		else if(reply.result =="noinfo")
		{
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (80249));
			}
		}
		else if(reply.result =="notfinish")
		{
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (80250));
			}
		}
		else if(reply.result =="errorinfo")
		{
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID (80251));
			}
		}



		// Runs for every result, including unmatched ones, so both panels reflect the player's
		// current state.
		if(ArmyWarPanel.instance)
		{
			ArmyWarPanel.instance.ReFreshInfo();
		}
		UpdateInfo ();
				Player.Instance.IsCanGetArmyBrokenAward ();
		if(ArmyWarPanel.instance)
		{
		ArmyWarPanel.instance.AwardFlag();
		}
	}

	void UpdateInfo()
	{
		UpdateInfoList ();

		awardPrefabUWC.maxIndex = infoList.Count-1;
		awardPrefabUWC.onInitializeItem = UpdatePrefabInfo;
		//运算
		int num = (303- awardPrefabUWC.itemSize*infoList.Count);
		awardPrefabUWC.ResetWindow(num,-num);

		awardPrefabUWC.onInitTopPrefabs = OnInitTopPost;
		awardPrefabUWC.UpdateTopChildren ();
		awardPrefabUWC.SetChildrenPosition (0);
		awardPrefabUWC.UpdateChildren (0);

	}


	//初始化UIWrapPost
	public void OnInitTopPost(List<Transform> goList)
	{
		// Fills at most the pooled rows; with 3 entries only the first 3 rows get data and the
		// rest are left as they are.
		int count = infoList.Count<prefabsNum?infoList.Count:prefabsNum;
		
		for (int i=0; i<count; i++)
		{
			ArmyAwardPrefab perfab = goList[i].GetComponent<ArmyAwardPrefab>();
			
			if(infoList[i] != null && perfab!=null)
			{
				
				if(!goList[i].gameObject.activeSelf)
				{
					goList[i].gameObject.SetActive(true);
				}

				perfab.UpdateArmyWarDataInfo (infoList[i]);

			}
		}
	}

	//wrapCOntent更新prefab信息
	public void UpdatePrefabInfo(GameObject go, int index, int realIndex)
	{
		
		if (index < infoList.Count && realIndex>=0)
		{
			ArmyAwardPrefab perfab = go.GetComponent<ArmyAwardPrefab>();
			//检查是否显示
			
			if(go.activeSelf)
				perfab.UpdateArmyWarDataInfo(infoList[infoList.Count-realIndex-1]);
		}
	}

	void UpdateInfoList()
	{
		infoList.Clear ();

		List<ArmyWarData> warDataList = new List<ArmyWarData>();
		warDataList = DataTableManager.Instance.armyWarData;

		for(int i = 0 ;i < warDataList.Count ; i++)
		{
			// Award states are looked up by 1-based position, so the table's first row asks for
			// state 1.
			ArmyWarDataEx itemEx = new ArmyWarDataEx(warDataList[i],Player.Instance.JudgeAwardState(i+1));
			infoList.Add (itemEx);
		}

		// Order comes from ArmyWarDataEx's own comparison, and the wrap content's indexes refer to
		// this sorted order.
		infoList.Sort ();
	}

}
