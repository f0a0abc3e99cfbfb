/*
 * Fills one reward row with a rank or rank-range caption and up to three reward item slots from a
 * BattlePointRaceData entry, creating slots on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattlePointRacePrefab : MonoBehaviour
{
	public UILabel desLabel;
	public UIScrollView svPanel;
	public UIGrid itemGrid;
	public GameObject showItem;
	private List<GameObject> itemList = new List<GameObject> ();

	public void UpdateInfo (int startRank, BattlePointRaceData data)
	{
		// A one-rank bracket, such as startRank 1 with rank 1, uses the single-rank caption;
		// otherwise startRank and rank fill a range caption.
		if(startRank == data.rank){
			desLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80936), startRank);
		} else {
			desLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80937), startRank,data.rank);
		}
		
		// Reads at most three slots and stops at the first ID of 0 or less, so filled slots are
		// contiguous.
		for (int i = 0; i < 3; i++) {
			if (data.GetItemID (i) > 0) {
				
				if (i >= itemList.Count) {
					AddOneItem ();
				}
				int tmpItemID = data.GetItemID (i);
				// ID 1 maps to money and ID 2 maps to gold. ID 100 is a title: its title ID sits
				// in the count field, and its item is shown with count 1.
				if (data.GetItemID (i) == 1) {
					tmpItemID = CommonItemID.money;
				
				} else if (data.GetItemID (i) == 2){
					tmpItemID = CommonItemID.gold;
				} else if(data.GetItemID(i) == 100){
					int titleID = data.getItemNum (i);
					TitleAttrData tmpTitleData =  DataTableManager.Instance.GetTitleAttrDataID (titleID);
					itemList [i].GetComponent<ShowItemInfo> ().Init (tmpTitleData.titleItemID, 1 );
					itemList[i].SetActive(true);
					continue;
				}
				itemList [i].GetComponent<ShowItemInfo> ().Init (tmpItemID, data.getItemNum (i));
				itemList[i].SetActive(true);
			} else {
				break;
			}
		}
	}

	private void AddOneItem ()
	{
		GameObject obj = GameObject.Instantiate (showItem) as GameObject;
		itemGrid.AddChild (obj.transform);
		obj.transform.localScale = Vector3.one;
		itemList.Add (obj);
	}
}
