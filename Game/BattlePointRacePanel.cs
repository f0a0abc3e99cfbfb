/*
 * Shows a battle-point ranking event with a countdown to its end, the player's rank, one tab
 * button and one reward row per rank bracket. Show fills the rank label and builds the tab and the
 * rows. It then starts a once-per-second UpdateTime timer, which Hide cancels. Reward rows are
 * pooled GameObjects that are reused and reactivated on each Show instead of being destroyed.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class BattlePointRacePanel : PanelCommon
{
	public UILabel word;
	public UILabel myRank;
	public UILabel activeTime;
	public UIGrid infoGrid;
	public UIGrid bnGrid;
	public UIScrollView infoSV;
	public UIScrollView bnSV;
	public GameObject infoPrefab;
	public GameObject bnPrefab;

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;

	private System.DateTime nowTime;
	private System.DateTime endTime;
	private System.DateTime beginTime;

	/// <summary>
	/// After UpdatePanelInfo this points at the data table's own list; each entry's rank is the
	/// last rank of its bracket.
	/// </summary>
	private List<BattlePointRaceData> dataList = new List<BattlePointRaceData>();
	private List<GameObject> bnList = new List<GameObject>();
	/// <summary>
	/// Pool of reward rows, index-aligned with dataList; rows are only ever added, never removed.
	/// </summary>
	private List<GameObject> prefabList = new List<GameObject>();
	private StringBuilder sbTime = new StringBuilder();

	private static BattlePointRacePanel instance;
	public static BattlePointRacePanel Instance{
		get{ return instance; }
	}

	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		string tmpStr = DataTableManager.Instance.GetTxtDataByID (340);
		word.text = tmpStr;

		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80935);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81763);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81764) + ":";
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81765) + ":";
		
	}
	
	void UpdateTime()
	{
		// Clears the builder so each tick rebuilds the text instead of appending to the previous
		// one.
		sbTime.Length = 0;
		//活动开始时间
		beginTime = Player.Instance.PPTL.BPRTime;
		
		//当前时间
		nowTime = ServersTimeManage.Instance.GetCurServersTime ();
		
		//活动结束时间
		endTime = beginTime + new System.TimeSpan (7, 0, 0, 0);
		
		
		// The event lasts seven days from BPRTime, and the remaining span picks one of three
		// texts.
		System.TimeSpan ts = endTime - nowTime;
		
		// A span that has already passed shows one fixed text, and less than a minute left (0
		// days, 0 hours, 0 minutes) shows another.
		if (ts.Ticks <= 0) {
			activeTime.text = "[00FF00]" + DataTableManager.Instance.GetTxtDataByID (80131);
		} else if (ts.Days == 0 && ts.Hours == 0 && ts.Minutes <= 0) {
			activeTime.text = "[00FF00]" + DataTableManager.Instance.GetTxtDataByID (81474);
		} else {
			sbTime.AppendFormat ("[00FF00]" + DataTableManager.Instance.GetTxtDataByID (80930), ts.Days);
			
			// Hours and minutes each choose between two format strings depending on whether the
			// value is below 10. For example, 2 days 5 hours 30 minutes uses the under-10 hours
			// format and the 10-or-more minutes format.
			if (ts.Hours < 10) {
				sbTime.AppendFormat (DataTableManager.Instance.GetTxtDataByID (80931), ts.Hours);

			} else {
				sbTime.AppendFormat (DataTableManager.Instance.GetTxtDataByID (80932), ts.Hours);
			}
			
			if (ts.Minutes < 10) {
				sbTime.AppendFormat (DataTableManager.Instance.GetTxtDataByID (80933), ts.Minutes);
			} else {
				sbTime.AppendFormat (DataTableManager.Instance.GetTxtDataByID (80934), ts.Minutes);
			}
			
			activeTime.text = sbTime.ToString ();
		}
	}

	public override void Show ()
	{
		if(MainMenuPanel.Instance)
			MainMenuPanel.Instance.panelType = PANELTYPE.BattlePointRacePanel;

		// A rank of 0 or below, or one beyond the configured ranked count, shows the unranked text
		// instead of a number.
		int rankNum = GameConfigManager.gameConfig.battlepoint_race_rank_num;
		if (Player.Instance.PPTL.BPRRank <= 0 || Player.Instance.PPTL.BPRRank > rankNum) {
			myRank.text = "[FFFF00]" + DataTableManager.Instance.GetTxtDataByID (80769);
		} else {
			myRank.text = "[FFFF00]" + Player.Instance.PPTL.BPRRank;
		}
		
		// Content is filled before base.Show. UpdateTime runs once right away so the countdown is
		// correct before the first repeat fires 0.1 s later.
		UpdateBnInfo ();
		UpdatePanelInfo ();
		base.Show ();
		UpdateTime ();
		InvokeRepeating ("UpdateTime", 0.1f, 1);
	}

	void UpdateBnInfo ()
	{
		// Only one tab button is ever created, and later Shows just reposition it.
		if (bnList.Count <= 0) {
			GameObject obj = GameObject.Instantiate (bnPrefab)as GameObject;
			bnGrid.AddChild (obj.transform);
			obj.transform.localScale = Vector3.one;
			BoonActiveCellPrefab boonCell = obj.transform.FindChild ("BoonActiveCell").GetComponent<BoonActiveCellPrefab> ();
			boonCell.UpdateInfo (-1, DataTableManager.Instance.GetTxtDataByID (80935),
				                    "Main_BNRanking_RenWu", "UI_Main5", false, false);
			bnList.Add (obj);

		}
		bnGrid.Reposition ();
		bnSV.SetDragAmount (0, 0, false);
	}

	void UpdatePanelInfo ()
	{
		dataList = DataTableManager.Instance.BattleRaceDataList;
		if (dataList.Count > 0) {
			
			// Hides every pooled row first so that rows beyond the current list length stay
			// hidden.
			for (int i = 0; i < prefabList.Count; i++) {
				prefabList [i].SetActive (false);
			}
			
			if (0 >= prefabList.Count) {
				AddOnePrefab ();
			}
			// The first row always starts at rank 1, and each later row starts at the previous
			// entry's rank plus one. Ranks 1, 3 and 10 give rows 1, 2–3 and 4–10.
			prefabList [0].GetComponent<BattlePointRacePrefab> ().UpdateInfo (1, dataList [0]);
			prefabList [0].SetActive (true);
			
			for (int i = 1; i < dataList.Count; i++) {
				if (i >= prefabList.Count) {
					AddOnePrefab ();
				}

				prefabList [i].GetComponent<BattlePointRacePrefab> ().UpdateInfo (dataList [i - 1].rank + 1, dataList [i]);
				prefabList [i].SetActive (true);
				
			}
		}

		infoSV.SetDragAmount (0, 0, false);


	}

	void AddOnePrefab ()
	{
		GameObject obj = GameObject.Instantiate (infoPrefab) as GameObject;
		infoGrid.AddChild (obj.transform);
		obj.transform.localScale = Vector3.one;
		prefabList.Add (obj);
	}

	public override void Hide ()
	{
		// Stops the timer started in Show so the countdown does not keep running while the panel
		// is hidden.
		CancelInvoke ("UpdateTime");
		base.Hide ();
	}

	public void HelpGuide ()
	{
		if (MainMenuPanel.Instance)
			MainMenuPanel.Instance.ShowHelpGuidePanel ();
	}

}
