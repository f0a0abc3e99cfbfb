/*
 * Shows one boss-hunting reward row: the task text, one reward item, and a claim button or status
 * text. UpdateInfo fills the row and records which reward it is. SendGetAwardMsg then sends that
 * reward's type and id through BountyRankingPanel.
 */
using UnityEngine;

public class BossHuntingAwardPrefab : MonoBehaviour {
	public UILabel taskInfo;
	public GameObject showItemprefab;
	public GameObject getBN;
	public GameObject unFinishText;
	public GameObject haveGetText;
	public UILabel txtLabel1;

	GameObject prefabGo;
	[HideInInspector]
	public int myId = 0;
	/// <summary>
	/// Stays 0 until UpdateInfo runs. SendGetAwardMsg sends it together with myId, so the row must
	/// be filled before it is clicked.
	/// </summary>
	int myType = 0;

	void Start () {
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID (80418);
	}

	/// <summary>
	/// Type 1 reads the point* fields and type 2 reads the level* fields. The award value
	/// (pointAward or levelAward) is put into the task text and kept as myId. Any other type skips
	/// straight to the state switch.
	/// </summary>
	public void UpdateInfo(int type, BossHuntingDataEX dataex){
		myType = type;
		if(type == 1){
			taskInfo.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80988),dataex.pointAward);
			myId = dataex.pointAward;
			// The item view is made once and reused. Its x offset (110 for type 1, 55 for type 2)
			// is fixed by the first call only.
			if(prefabGo == null){
				GameObject go = Instantiate(showItemprefab) as GameObject;
				if(go != null){
					prefabGo = go;
					go.transform.parent = this.gameObject.transform;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = new Vector3(110f,0f,0f);
				}else{
					Debug.LogError("ShowItemPrefab初始化失败！");
				}
			}
			// An item id of 1 is shown as CommonItemID.money rather than as item 1.
			if(dataex.pointItemID == 1){
				prefabGo.GetComponent<ShowItemInfo>().Init(CommonItemID.money,dataex.pointItemNum);
			}else{
				prefabGo.GetComponent<ShowItemInfo>().Init(dataex.pointItemID,dataex.pointItemNum);
			}

		}else if(type == 2){
			taskInfo.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80989),dataex.levelAward);
			myId = dataex.levelAward;
			if(prefabGo == null){
				GameObject go = Instantiate(showItemprefab) as GameObject;
				if(go != null){
					prefabGo = go;
					go.transform.parent = this.gameObject.transform;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = new Vector3(55f,0f,0f);
				}else{
					Debug.LogError("ShowItemPrefab初始化失败！");
				}
			}
			if(dataex.levelItemID == 1){
				prefabGo.GetComponent<ShowItemInfo>().Init(CommonItemID.money,dataex.levelItemNum);
			}else{
				prefabGo.GetComponent<ShowItemInfo>().Init(dataex.levelItemID,dataex.levelItemNum);
			}
		}

		// State 0 shows the claim button, 1 shows the unfinished text, and any other value shows
		// the already-claimed text.
		if(dataex.state == 0){
			getBN.SetActive(true);
			unFinishText.SetActive(false);
			haveGetText.SetActive(false);
		}else if(dataex.state == 1){
			getBN.SetActive(false);
			unFinishText.SetActive(true);
			haveGetText.SetActive(false);
		}else{
			getBN.SetActive(false);
			unFinishText.SetActive(false);
			haveGetText.SetActive(true);
		}
	}

	/// <summary>
	/// A full bag opens the bag-full panel and sends nothing.
	/// </summary>
	public void SendGetAwardMsg(){
		if(Player.Instance.BagFull()){
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		if(BountyRankingPanel.Instance){
			BountyRankingPanel.Instance.SendGetBossAwardMessage(myType,myId);
		}
	}
	
}
