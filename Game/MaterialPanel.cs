/*
 * Shows one item's icon, name, count and description in a singleton panel that hides itself on
 * Awake. ShowItem ignores null, stores the item, shows the panel, then fills the widgets and tints
 * both count labels with the colour the name label received.
 */
using UnityEngine;

public class MaterialPanel : PanelCommon {
	
	public static MaterialPanel Instance;

	public UISprite iconBk;
	public UISprite icon;
	public UISprite iconBg;
	public UISprite salebg;
	public UILabel name;
	public UILabel numText;
	public UILabel num;
	public UILabel description;

	private Item myItem;

	void Awake() {
		Instance = this;
		Hide();
	}

	void Start() {
		numText.text = DataTableManager.Instance.GetTxtDataByID(80909);
	}

	public void ShowItem(Item item) {;
		
		if (item == null) {
			return;
		}
		myItem = item;
		Show();

		staticFun.UpdateItemIconInfo(name, iconBk, icon, iconBg, myItem);
		num.text = myItem.CURNUM.ToString();
		num.color = name.color;
		numText.color = name.color;
		description.text = DataTableManager.Instance.GetTxtDataByID(myItem.DES);

		if (salebg != null) {
			// Item types 50 through 59 turn on the sale background, styled by the item's star
			// value; every other type turns it off.
			if (item != null && (int)item.TYPE >= 50 && (int)item.TYPE <= 59) {
				salebg.enabled = true;
				staticFun.UpdateItemSaleBg(salebg, item.STAR);
			} else {
				salebg.enabled = false;
			}
		}
	}
}
