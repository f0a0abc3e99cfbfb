using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// Shows what the player just got: SetItemToPanel/SetItemInfoToPanel collect the items,
/// ShowAwardPanel lays them out in the grid and opens the window; closing clears the list.
/// The card/fashion flags of SetItemToPanel are taken as the callers pass them.
/// </summary>
public class GetAwardPanel : PanelCommon
{
	public static GetAwardPanel Instance;

	public UIGrid grid;
	public ShowItemInfo itemPrefab;
	public GameObject titleItem;     //恭喜获得
	public GameObject clickBkBtn;    //点击背景关闭(新手引导时打开)

	List<KeyValuePair<int, int>> awards = new List<KeyValuePair<int, int>>();
	List<GameObject> cells = new List<GameObject>();

	void Awake()
	{
		Instance = this;
		Hide();
	}

	public void SetItemToPanel(int id, int num, bool isCard = false, bool haveCard = false, bool isFashion = false, bool haveFashion = false, bool isTitle = false)
	{
		if (num > 0)
		{
			awards.Add(new KeyValuePair<int, int>(id, num));
		}
	}

	public void SetItemInfoToPanel(TempItemInfos info)
	{
		foreach (ItemSaveInfo item in info.items)
		{
			SetItemToPanel(item.id, item.curNum);
		}
	}

	public void ShowAwardPanel()
	{
		foreach (GameObject go in cells)
		{
			Destroy(go);
		}
		cells.Clear();

		foreach (KeyValuePair<int, int> award in awards)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, itemPrefab.gameObject);
			go.GetComponent<ShowItemInfo>().Init(award.Key, award.Value);
			cells.Add(go);
		}
		grid.Reposition();
		titleItem.SetActive(true);
		Show();
	}

	public override void Hide()
	{
		awards.Clear();
		clickBkBtn.SetActive(false);
		base.Hide();
	}
}
