/*
 * Lets the player pick one of up to four offered items. Init stores the offer list and a callback,
 * Show redraws the slots from that list, Click0 to Click3 record the choice, and Submit passes the
 * chosen entry's item value to the callback and hides the panel. Init must run before Show,
 * because RefreshInfo reads the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Messages;

public class SelectGetItemPanel : PanelCommon
{
	public static SelectGetItemPanel instance;
	List<SelectGetItem> getitemlist;
	public ShowItemInfo[] showItems;
	public UIToggle[] toggles;
	int selectIndex = 0;
	public bool name;
	public bool nation;
	public Action<int> submitCallBak;

	void Awake()
	{
		// Keeps one instance only: any later copy destroys its own GameObject.
		if (instance != null)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		instance = this;
		Hide();
	}
	public override PanelCommon GetIns()
	{
		return instance;
	}

	public override void Show()
	{
		RefreshInfo();
		base.Show();
	}
	public void Init(List<SelectGetItem> randomitems, Action<int> submitCallBak, bool showName, bool showNation)
	{
		name = true;
		nation = true;
		getitemlist = randomitems;
		this.submitCallBak = submitCallBak;
	}

	public void RefreshInfo()
	{
		// Resetting to -1 makes Submit refuse until a Click method has picked a slot.
		selectIndex = -1;
		for(int i=0;i<showItems.Length;i++)
		{
			if(i<getitemlist.Count)
			{
				// Item value 1 shows money and 2 shows gold, neither with the name and nation
				// flags applied. Any other value is used as the item ID itself.
				switch(getitemlist[i].item)
				{
				case 1:
					showItems[i].Init(CommonItemID.money,getitemlist[i].num);
					break;
				case 2:
					showItems[i].Init(CommonItemID.gold,getitemlist[i].num);
					break;
				default:
                    showItems[i].showName = name;
                    showItems[i].showNation = nation;
                    showItems[i].Init(getitemlist[i].item, getitemlist[i].num);
					break;
				}
				showItems[i].gameObject.SetActive(true);
				toggles[i].gameObject.SetActive(true);
                
                toggles[i].Set(false);
			}
			else
			{
				// Slots past the end of the list are hidden together with their toggles.
				showItems[i].gameObject.SetActive(false);
				toggles[i].gameObject.SetActive(false);
			}
		}
	}

	public void Click0()
	{
		selectIndex = 0;
		toggles[selectIndex].value = true;
	}

	public void Click1()
	{
		selectIndex = 1;
		toggles[selectIndex].value=true;
	}

	public void Click2()
	{
		selectIndex = 2;
		toggles[selectIndex].value=true;
	}

	public void Click3()
	{
		selectIndex = 3;
		toggles[selectIndex].value=true;
	}

	public void Submit()
	{
		if(selectIndex <0 || selectIndex>3)
		{
			// With no slot chosen, shows a notice and keeps the panel open.
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81428),0);
		}
		else
		{
			if (submitCallBak != null)
				submitCallBak(getitemlist[selectIndex].item);
			Hide();
		}
	}

    public override void Hide()
    {
        base.Hide();

    }
}
