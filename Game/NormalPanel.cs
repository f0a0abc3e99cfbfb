/*
 * ShowItem stores the item and fills the icon, name, count and description. UseItem opens the
 * exp-book panel for items in a fixed ID range, and UpdatNumText re-reads the stored item's count.
 */
using UnityEngine;

/// <summary>
/// 普通道具信息(经验书等): 显示道具图标、名称、数量和描述, 使用后刷新数量。
/// </summary>
public class NormalPanel : PanelCommon
{
	public static NormalPanel Instance;

	public UISprite icon;
	public UISprite iconBK;
	public UISprite iconBg;
	public UILabel name;
	public UILabel num;
	public UILabel des;

	private Item myItem;

	private void Awake()
	{
		Instance = this;
		Hide();
	}

	public void ShowItem(Item item)
	{
		// A null item leaves the panel unchanged, neither shown nor refreshed.
		if (item != null)
		{
			base.Show();
			myItem = item;
			staticFun.UpdateItemIconInfo(name, iconBK, icon, iconBg, myItem);
			num.text = myItem.CURNUM.ToString();
			des.text = DataTableManager.Instance.GetTxtDataByID(myItem.DES);
		}
	}

	// 使用: 经验书打开武将列表, 在那里给武将加经验
	public void UseItem()
	{
		// Only IDs 30008 through 30012 inclusive open a panel, and every other item does nothing.
		if (myItem != null && myItem.ID >= 30008 && myItem.ID <= 30012)
		{
			ShowPanel.Inst.OpenPanel(() => UseExpBookPanel.Instance);
		}
	}

	public Item GetCurItem()
	{
		return myItem;
	}

	public void UpdatNumText()
	{
		if (myItem != null)
		{
			num.text = myItem.CURNUM.ToString();
		}
	}
}
