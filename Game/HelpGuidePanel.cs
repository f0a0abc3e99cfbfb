/*
 * Show points MainMenuPanel at this panel and rebuilds both grids every time: first the type
 * buttons, then the entries for nowType. Type ids are probed from 0 upward until the table returns
 * null. Entries come from the nine guide fields of the chosen type, and non-positive ids are
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏新手帮助界面: 左边按帮助类型(HelpGuideData)列按钮, 右边列出所选类型的帮助条目(guide0~guide8)。
/// </summary>
public class HelpGuidePanel : PanelCommon
{
	public static HelpGuidePanel Instance;

	public UIGrid bnGrid;
	public HelpGuideBNPrefab bnPrefab;
	public UIGrid infoGrid;
	public HelpGuideInfoPrefab infoPrefab;

	/// <summary>
	/// Not changed in this file. Show reads it to pick which type's entries to list.
	/// </summary>
	[HideInInspector]
	public int nowType;

	List<GameObject> bnList = new List<GameObject>();
	List<GameObject> infoList = new List<GameObject>();

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.HelpGuidePanel;
		}
		base.Show();
		UpdateHelpGudeBNListCell();
		UpdateHelpGudeInfoListCell(nowType);
	}

	// 帮助类型按钮
	public void UpdateHelpGudeBNListCell()
	{
		Clear(bnList);
		// Stops at the first missing id, so a gap hides every type after it, and a missing id 0
		// gives no buttons.
		for (int id = 0; DataTableManager.Instance.GetHelpGuideDataById(id) != null; id++)
		{
			GameObject go = NGUITools.AddChild(bnGrid.gameObject, bnPrefab.gameObject);
			go.GetComponent<HelpGuideBNPrefab>().Init(id);
			bnList.Add(go);
		}
		bnGrid.Reposition();
	}

	// 某类型的帮助条目
	public void UpdateHelpGudeInfoListCell(int type)
	{
		Clear(infoList);
		HelpGuideData data = DataTableManager.Instance.GetHelpGuideDataById(type);
		if (data != null)
		{
			// Fixed order guide0 to guide8 sets the row order in the grid.
			int[] guides = { data.guide0, data.guide1, data.guide2, data.guide3, data.guide4, data.guide5, data.guide6, data.guide7, data.guide8 };
			foreach (int guideID in guides)
			{
				// Zero or negative ids mark empty slots.
				if (guideID <= 0)
				{
					continue;
				}
				GameObject go = NGUITools.AddChild(infoGrid.gameObject, infoPrefab.gameObject);
				go.GetComponent<HelpGuideInfoPrefab>().Init(guideID);
				infoList.Add(go);
			}
		}
		infoGrid.Reposition();
	}

	/// <summary>
	/// Destroys every cell and empties the list so each rebuild starts from nothing.
	/// </summary>
	void Clear(List<GameObject> list)
	{
		foreach (GameObject go in list)
		{
			Destroy(go);
		}
		list.Clear();
	}
}
