/*
 * Show reads the action type and its items from PPTL and rebuilds the item grid. MakeSure sends
 * the request that matches the type and then hides the panel. Hide clears the preview parameters
 * through ShowReleaseRPP, which happens after MakeSure's request has been sent.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// 结果预览/确认: 显示要祈愿(1 装备 2 卡牌)、回收碎片(4)或分解卡牌(5)的对象, 确定后发送对应请求(回复由 EquipComposePanel 处理)。
/// </summary>
public class ResultPreviewPanel : PanelCommon
{
	public static ResultPreviewPanel Instance;

	public UIGrid itemGrid;
	public ShowItemInfo itemPrefab;

	List<GameObject> itemGoList = new List<GameObject>();
	List<BaseItem> items = new List<BaseItem>();
	int type;

	void Awake()
	{
		Instance = this;
		base.Hide(); // PPTL 里已是这次打开的参数, 不清
	}

	public override void Show()
	{
		PlayerPanelTempInfo pptl = Player.Instance.PPTL;
		type = pptl.rppType;
		// Types 4 and 5 take the whole list. Any other type wraps the single rppItem in a new
		// one-element list.
		items = type == 4 || type == 5 ? pptl.rppItemList : new List<BaseItem> { pptl.rppItem };

		// Item objects from an earlier Show are destroyed before new ones are added, so the grid
		// does not accumulate entries.
		foreach (GameObject go in itemGoList)
		{
			Destroy(go);
		}
		itemGoList.Clear();
		foreach (BaseItem item in items)
		{
			GameObject go = NGUITools.AddChild(itemGrid.gameObject, itemPrefab.gameObject);
			go.GetComponent<ShowItemInfo>().Init(item);
			itemGoList.Add(go);
		}
		itemGrid.Reposition();
		base.Show();
	}

	// 确定
	public void MakeSure()
	{
		// Types 1 and 2 send only items[0]. Any type other than 1, 2, 4 or 5 sends nothing but
		// still hides the panel.
		if (type == 1)
		{
			ItemRecastMessage msg = new ItemRecastMessage();
			msg.itemmongoid = items[0].MongodbID;
			NetworkManager.Instance.equipRecast.SendMessage(msg);
		}
		else if (type == 2)
		{
			CardRebirthMessage msg = new CardRebirthMessage();
			msg.cardmongoid = items[0].MongodbID;
			NetworkManager.Instance.cardRebirth.SendMessage(msg);
		}
		else if (type == 4)
		{
			SmeltItemMessage msg = new SmeltItemMessage();
			// ConvertAll maps every listed item to its MongodbID, so the whole selection goes in
			// one request.
			msg.itemmongoids = items.ConvertAll(i => i.MongodbID);
			NetworkManager.Instance.equipSmelt.SendMessage(msg);
		}
		else if (type == 5)
		{
			CardDecomposeMessage msg = new CardDecomposeMessage();
			msg.cardmongoids = items.ConvertAll(i => i.MongodbID);
			NetworkManager.Instance.cardDecompose.SendMessage(msg);
		}
		Hide();
	}

	public override void Hide()
	{
		// The release runs before base.Hide, so every close clears PPTL's preview parameters,
		// whether it comes from MakeSure or elsewhere.
		Player.Instance.PPTL.ShowReleaseRPP();
		base.Hide();
	}
}
