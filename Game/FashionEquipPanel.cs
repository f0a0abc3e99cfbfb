/*
 * Builds the fashion panel from the bag's fashion items plus the one worn in equip slot 10, sorts
 * them, and lays them out two per grid cell. Show rebuilds the list. SetCurSelect records the
 * chosen item ID, shows its name and highlights its half-cell. EquipFashion sends the change
 * request, and EquipFashionCallBack rebuilds the list and reapplies the stored selection.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 时装界面: 拥有的时装(背包和身上)两件一格排在格子里, 选中一件显示名字, 点击穿戴发送换装。
/// </summary>
public class FashionEquipPanel : PanelCommon
{
	public static FashionEquipPanel Instance;

	public UIGrid fashionGrid;
	public FashionEquipCellPrefab cellPrefab;
	public UILabel curName;

	List<FashionEquipCellPrefab> cellList = new List<FashionEquipCellPrefab>();
	List<FashionEquip> fashionList = new List<FashionEquip>();
	int curSelectID = -1;

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public override void Show()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.FashionEquipPanel;
		}
		base.Show();
		UpdateFashionList();
	}

	void UpdateFashionList()
	{
		fashionList.Clear();
		foreach (BaseItem item in Player.Instance.Items)
		{
			if (item.TYPE == ITEMTYPE.FASHIONEQUIP)
			{
				FashionEquip fe = new FashionEquip();
				fe.fitem = item as Item;
				fashionList.Add(fe);
			}
		}
		// Slot 10 is the fashion slot (EQUIPMENTPOS.FASHIONEQUIP). The worn item is flagged
		// isEquip so that EquipFashion skips it.
		if (Player.Instance.EquipItems[10] != null)
		{
			FashionEquip fe = new FashionEquip();
			fe.fitem = Player.Instance.EquipItems[10] as Item;
			fe.isEquip = true;
			fashionList.Add(fe);
		}
		fashionList.Sort();

		// Rounds up to whole cells: 5 fashions need (5 + 1) / 2 = 3 cells, and the last cell gets
		// one item and a null second half. With no fashions, no cell is shown.
		int cellNum = (fashionList.Count + 1) / 2;
		for (int i = 0; i < cellNum; i++)
		{
			// Cells are created only when the pool is short and are reused after that. Surplus
			// cells are hidden by the next loop.
			if (cellList.Count <= i)
			{
				GameObject go = NGUITools.AddChild(fashionGrid.gameObject, cellPrefab.gameObject);
				cellList.Add(go.GetComponent<FashionEquipCellPrefab>());
			}
			cellList[i].gameObject.SetActive(true);
			cellList[i].UpdateAllFashion(fashionList[i * 2], i * 2 + 1 < fashionList.Count ? fashionList[i * 2 + 1] : null);
		}
		for (int i = cellNum; i < cellList.Count; i++)
		{
			cellList[i].gameObject.SetActive(false);
		}
		fashionGrid.Reposition();
	}

	public void SetCurSelect(int id)
	{
		curSelectID = id;
		// Matches by item ID. If two entries share an ID, the first one's name is shown and both
		// halves light up.
		FashionEquip fe = fashionList.Find(f => f.fitem.ID == id);
		curName.text = fe != null ? DataTableManager.Instance.GetTxtDataByID(fe.fitem.NAME) : string.Empty;
		for (int i = 0; i < cellList.Count; i++)
		{
			// Cell i shows list entries 2i and 2i + 1. The bounds checks keep the empty second
			// half of an odd last cell from indexing past the end.
			cellList[i].SetSelectState(i * 2 < fashionList.Count && fashionList[i * 2].fitem.ID == id);
			cellList[i].SetSelectStateT(i * 2 + 1 < fashionList.Count && fashionList[i * 2 + 1].fitem.ID == id);
		}
	}

	// 穿戴选中的时装
	public void EquipFashion()
	{
		FashionEquip fe = fashionList.Find(f => f.fitem.ID == curSelectID);
		// An item that is already worn, or a selection that matches nothing, sends no request.
		if (fe != null && !fe.isEquip)
		{
			Player.Instance.SendChangeItem2Server(fe.fitem, -1);
		}
	}

	public void EquipFashionCallBack()
	{
		UpdateFashionList();
		// The selection is reapplied because the rebuilt and re-sorted list may put the item in a
		// different cell.
		SetCurSelect(curSelectID);
	}
}
