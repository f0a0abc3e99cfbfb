/*
 * Lists bag items whose type matches PPTL.itemType and sends a change-item request for the one
 * clicked. The item list and button list are rebuilt on each Show and kept in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 更换装备: 列出背包里与所选部位同类(PPTL.itemType)的装备, 点击一件就穿上它。
/// </summary>
public class ChangeEquipPanel : PanelCommon
{
	public static ChangeEquipPanel Instance;

	public UIGrid itemGrid;
	public ShowItemInfo itemPrefab;

	List<GameObject> itemGoList = new List<GameObject>();
	List<BaseItem> itemList = new List<BaseItem>();

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public override void Show()
	{
		foreach (GameObject go in itemGoList)
		{
			Destroy(go);
		}
		itemGoList.Clear();
		itemList = Player.Instance.Items.FindAll(i => i.TYPE == Player.Instance.PPTL.itemType);
		foreach (BaseItem item in itemList)
		{
			GameObject go = NGUITools.AddChild(itemGrid.gameObject, itemPrefab.gameObject);
			go.GetComponent<ShowItemInfo>().Init(item);
			UIEventListener.Get(go).onClick = ClickItem;
			itemGoList.Add(go);
		}
		itemGrid.Reposition();
		base.Show();
	}

	void ClickItem(GameObject go)
	{
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		// The clicked button's index in itemGoList finds its item, which relies on both lists
		// being filled together in Show.
		Player.Instance.SendChangeItem2Server(itemList[itemGoList.IndexOf(go)], -1);
		Hide();
	}
}
