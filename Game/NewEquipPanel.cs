/*
 * Drives the player equipment panel: it shows the player's derived stats, puts equip slots 0 to 5
 * into the item storage and slots 6 to 9 into the card containers, and sets arrow flags on slots
 * where a better or upgradable item exists. OnEquipRefresh is registered with the storage in Show
 * and decides each slot's flag. Show and RefreshInfo(int) also move the new-player guide forward.
 * They send the new step to the server and point the guide at the first storage slot or at the
 * destiny button.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


using Messages;

public class NewEquipPanel : PanelCommon
{
	/// <summary>
	/// Set in Awake, so it refers to whichever panel ran Awake last.
	/// </summary>
	public static NewEquipPanel 	instance;

	public UILabel				hpLabel;
	public UILabel				atkLabel;
	public UILabel				adfLabel;
	public UILabel				mdfLabel;
	public UILabel				hatLabel;
	public UILabel				evdLabel;
	public UILabel				crtLabel;
	public UILabel				cdmgLabel;

	/// <summary>
	/// Indexed 0 to 3 for equip slots 6 to 9 in UpdateEquipCard, so it needs at least four entries.
	/// </summary>
	public CardContainer[]		cardContainers;

	public ItemStorage			itemStorage;

	public GameObject newAdvFlag;

	public GameObject destinyBt;

	public UILabel				txtLabel1;
	public UILabel				txtLabel2;
	public UILabel				txtLabel3;
	public UILabel				txtLabel4;
	public UILabel				txtLabel5;
	public UILabel				txtLabel6;
	public UILabel				txtLabel7;
	public UILabel				txtLabel8;
	public UILabel				txtLabel9;
	public UILabel				txtLabel10;
	void Awake()
	{
		itemStorage.isShowIntensify = true;
		instance			= this;
		
		// The panel starts hidden until Show is called.
		Hide();
	}

	void Start()
	{
		// The first eight labels are stat captions and get a trailing colon. The last two take
		// their table text as it is.
		txtLabel1.text	= DataTableManager.Instance.GetTxtDataByID(2) + ":";
		txtLabel2.text	= DataTableManager.Instance.GetTxtDataByID(3) + ":";
		txtLabel3.text	= DataTableManager.Instance.GetTxtDataByID(4) + ":";
		txtLabel4.text	= DataTableManager.Instance.GetTxtDataByID(5) + ":";
		txtLabel5.text	= DataTableManager.Instance.GetTxtDataByID(6) + ":";
		txtLabel6.text	= DataTableManager.Instance.GetTxtDataByID(7) + ":";
		txtLabel7.text	= DataTableManager.Instance.GetTxtDataByID(80614) + ":";
		txtLabel8.text	= DataTableManager.Instance.GetTxtDataByID(80615) + ":";
		txtLabel9.text	= DataTableManager.Instance.GetTxtDataByID(80611);
		txtLabel10.text	= DataTableManager.Instance.GetTxtDataByID(80557);
	}

	public void RefreshInfo()
	{
		// The advance marker is visible only while the player can advance a level.
		if(Player.Instance.CanPlayerAdvLevel())
		{
			newAdvFlag.SetActive(true);
		}
		else
		{
			newAdvFlag.SetActive(false);
		}

		RefreshInfoPlayerArrt();
		RefreshEquipInfo();
	}

	/// <summary>
	/// 刷新按钮信息，有pos参数
	/// </summary>
	/// <param name="pos"></param>
	public void RefreshInfo(int pos)
	{
		// Only at Step_EquipWeaponEnd with a live GuidePanel does the guide move to
		// Step_Intensify, report it to the server and point at the first storage slot. Without a
		// GuidePanel the step stays unchanged.
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_EquipWeaponEnd)
		{
			if(GuidePanel.Instance != null)
			{
				Player.Instance.NewPlayerGuide			= GuideStep.Step_Intensify;

				Messages.NewPlayerGuideMsg newPlayer 	= new Messages.NewPlayerGuideMsg();
				newPlayer.guideID     			= (int)Player.Instance.NewPlayerGuide;       
				NetworkManager.Instance.newPlayerGuid.SendMessage(newPlayer);
				
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.SetGuideGO(itemStorage.ItemGOs[0],
				                               new Vector3(0, 30),
				                               DataTableManager.Instance.GetTxtDataByID(1527),
				                               new Vector3(-120, 100),
				                               145);
				GuidePanel.Instance.Show();
			}
		}

		RefreshInfoPlayerArrt();
		// Only the slot at pos is re-read from EquipItems, so pos must be a valid index there and
		// in the storage.
		RefreshEquipInfoBySlot(pos);
	}

	/// <summary>
	/// 刷新人物能力
	/// </summary>
	public void RefreshInfoPlayerArrt()
	{
		PersonData person = Player.Instance.PERSONDATA;

		hpLabel.text	= person.hpmax.ToString();
		// Attack goes through NationAddAttr. Both defenses go through GetAddAttr with the same
		// additive (768) and multiplicative (769) effect types.
		atkLabel.text	= Player.Instance.NationAddAttr(person.atk).ToString();
		adfLabel.text	= Player.Instance.GetAddAttr(person.pdef,
		                                             new ENUM_EFFECTTYPE[]{ENUM_EFFECTTYPE.EFFECTTYPE_DEF_PAM_A_768},
		                                             new ENUM_EFFECTTYPE[]{ENUM_EFFECTTYPE.EFFECTTYPE_DEF_PAM_M_769}).ToString();
		mdfLabel.text	= Player.Instance.GetAddAttr(person.mdef,
		                                             new ENUM_EFFECTTYPE[]{ENUM_EFFECTTYPE.EFFECTTYPE_DEF_PAM_A_768},
		                                             new ENUM_EFFECTTYPE[]{ENUM_EFFECTTYPE.EFFECTTYPE_DEF_PAM_M_769}).ToString();
		// Rates are stored in ten-thousandths. For example, 1250 becomes 0.125, then 12.5, and
		// displays as "12.5%".
		hatLabel.text	= (((float)person.ratehit / 10000) * 100).ToString() + "%";
		evdLabel.text	= (((float)person.ratedog / 10000) * 100).ToString() + "%";
		crtLabel.text	= (((float)person.luckrate_a / 10000) * 100).ToString() + "%";
		cdmgLabel.text	= (((float)person.luckrate_s / 10000) * 100).ToString() + "%";
	}

	public override void Show()
	{
		if(MainMenuPanel.Instance != null)
		{
			// The main menu's panel type is set before base.Show runs.
			MainMenuPanel.Instance.panelType = PANELTYPE.PLAYER;
		}

		base.Show();

		// The callback is registered before RefreshInfo replaces the slot contents, so those
		// replacements use OnEquipRefresh.
		itemStorage.SetOnRefreshCallBack(OnEquipRefresh);

		RefreshInfo();
		UpdateEquipCard();

		// At Step_EquipWeapon the guide points at the first slot. If slot 0 is already equipped,
		// the pointer is cleared and the step advances to Step_Intensify. Because the next check
		// runs afterwards in the same call, the Intensify pointer is then set immediately.
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_EquipWeapon)
		{
			if(GuidePanel.Instance != null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
	            GuidePanel.Instance.SetGuideGO(itemStorage.ItemGOs[0],
				                               new Vector3(0, 30),
				                               DataTableManager.Instance.GetTxtDataByID(1525),
				                               new Vector3(-120, 100),
				                               120);

				if(Player.Instance.EquipItems[0] != null)
				{
					GuidePanel.Instance.ResetGuideGO(false);

					Player.Instance.NewPlayerGuide			= GuideStep.Step_Intensify;
					
					Messages.NewPlayerGuideMsg newPlayer 	= new Messages.NewPlayerGuideMsg();
					newPlayer.guideID     			= (int)Player.Instance.NewPlayerGuide;       
					NetworkManager.Instance.newPlayerGuid.SendMessage(newPlayer);
				}
			}
		}

		if(Player.Instance.NewPlayerGuide == GuideStep.Step_Intensify)
		{
			if(GuidePanel.Instance != null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.SetGuideGO(itemStorage.ItemGOs[0],
				                               new Vector3(0, 30),
				                               DataTableManager.Instance.GetTxtDataByID(1527),
				                               new Vector3(-120, 100),
				                               145);
			}
		}
		// At Step_Destiny the guide points at the destiny button instead of a storage slot.
		if(Player.Instance.NewPlayerGuide == GuideStep.Step_Destiny)
		{
			if(GuidePanel.Instance != null)
			{
				GuidePanel.Instance.ResetGuideGO(false);
				GuidePanel.Instance.SetGuideGO(destinyBt,
				                               new Vector3(0, 30),
				                               DataTableManager.Instance.GetTxtDataByID(1565),
				                               new Vector3(-120, 100),
				                               145);
			}
		}
	}
	/// <summary>
	/// 返回主菜单界面
	/// </summary>
	public void ReturnMainWindow()
	{
		// The panel hides even when there is no main menu to return to.
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.Show();
			MainMenuPanel.Instance.ShowMain();
		}
		
		Hide();
	}
	
	/// <summary>
	/// 显示卡片页面
	/// </summary>
	public void OpenCardPanel ()
	{
		if(MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowCardPanel();
		}
	}

	/// <summary>
	/// 刷新装备卡片信息
	/// </summary>
	public void UpdateEquipCard()
	{
		// Equip slots 6 to 9 map to containers 0 to 3; for example, i = 8 goes to container 2. An
		// entry that is not a Card reaches Refresh as null.
		for(int i = 6; i < 10; i ++)
		{
			int slot	= i - 6;
			Card card	= Player.Instance.EquipItems[i] as Card;
			cardContainers[slot].Refresh(card);
		}
	}

	/// <summary>
	/// 查看人物进阶属性
	/// </summary>
	public void OpenPlayerAdvInfoPanel()
	{
		// Shows only a notice with text 80099, the same one AdvLevelUp shows.
		NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80099), 0);
	}

	/// <summary>
	/// 等级提升
	/// </summary>
	public void AdvLevelUp()
	{
		NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80099), 0);
	}

	/// <summary>
	/// 刷新装备信息
	/// </summary>
	private void RefreshEquipInfo()
	{
		// Covers the six equipment slots, 0 to 5. Card slots 6 to 9 are handled by
		// UpdateEquipCard.
		for (int i = 0; i <  6 ; i ++) 
		{
			RefreshEquipInfoBySlot(i);
		}
	}

	/// <summary>
	/// 刷新装备信息 By Slot
	/// </summary>
	/// <param name="slot"></param>
	/// <returns></returns>
	Item RefreshEquipInfoBySlot(int slot)
	{
		// Places the player's item for this slot into the storage. The result of Replace is
		// returned cast to Item, or null if it is not one.
		return itemStorage.Replace(slot, Player.Instance.EquipItems[slot]) as Item;
	}

	void OnEquipRefresh(ItemSlot slot)
	{
		// For an empty slot, the background shows the default sprite for the slot's item type. The
		// up arrow appears and its tween is enabled when the equip bag holds any item of that
		// type.
		if(slot.baseItem == null)
		{
			slot.flag.spriteName	= null;
			slot.background.gameObject.GetComponent<UISprite>().spriteName = GetDefaultSpriteByType(Player.Instance.GetItemTypeByPos(slot.slot));

			List<BaseItem> ele_items	= Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
			List<BaseItem> tp_list		= ele_items.FindAll(x => x.TYPE == Player.Instance.GetItemTypeByPos(slot.slot));
			if(tp_list.Count > 0)
			{
				slot.flag.spriteName	= "Main_XiangShang";
				TweenPosition tw		= slot.flag.gameObject.GetComponent<TweenPosition>();
				if(tw)
				{
					tw.enabled	= true;
				}
			}
		}
		else
		{
			BaseItem item			= slot.baseItem;
            slot.flag.spriteName	= null;

			// An upgradable item gets "Main_XiangShang2" when three things hold: its base level is
			// below twice the player level, the player's money covers the intensify cost, and the
			// player is below level 30. For example, at level 20 an item with base level 35
			// qualifies, since 35 < 40.
			if(item.itemSaveInfo.baseLevel < Player.Instance.LEVEL * 2 &&
			   EquipIntensifyPanel.GetIntensifyNeedMoney(item) <= Player.Instance.MONEY && Player.Instance.LEVEL < 30)
			{
				slot.flag.spriteName 	= "Main_XiangShang2";
				TweenPosition tw		= slot.gameObject.GetComponent<TweenPosition>();
				if(tw)
				{
					tw.PlayForward();
				}
			}

			List<BaseItem> ele_items	= Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
			// Any bag item of the same type with higher quality replaces the flag with
			// "Main_XiangShang". The loop stops at the first such item, so this check overrides
			// the upgrade flag.
			List<BaseItem> tp_list		= ele_items.FindAll(x => x.TYPE == item.TYPE);
			foreach(BaseItem baseItem in tp_list)
			{
				Item itemEle	= baseItem as Item;
				Item src_item	= item as Item;
				if(itemEle.QUALITY > src_item.QUALITY)
				{
					slot.flag.spriteName	= "Main_XiangShang";
					TweenPosition tw		= slot.gameObject.GetComponent<TweenPosition>();
					if(tw)
					{
						tw.ResetToBeginning();
					}

					break;
				}
			}
		}
	}

	/// <summary>
	/// Picks the empty-slot background for each equipment type. Any other type falls back to a
	/// generic frame.
	/// </summary>
	private string GetDefaultSpriteByType(ITEMTYPE type)
	{
		switch(type)
		{
			case ITEMTYPE.WEAPON:
				return "Main_WuQi_BK";

			case ITEMTYPE.HELMET:
				return "Main_TouKui_BK";

			case ITEMTYPE.ARMOR:
				return "Main_KuiJia_BK";

			case ITEMTYPE.SHOSE:
				return "Main_Xie_BK";

			case ITEMTYPE.JEWELRY:
				return "Main_BaoWu_BK";

			case ITEMTYPE.TALISMAN:
				return "Main_JieZhi_BK";
		}

		return "Main_DaoJuKuangHui";
	}

	public void OpenEquipAppendPanel()
	{
		ShowPanel.Inst.ShowEquipAppendPanel();
	}

	public void OpenTheLatestFashionPanel()
	{
		// Fashion opens only from the configured level. Below it, a notice is shown (when
		// NoticePanel exists) and nothing opens.
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.fashion_open_level)
		{
			if(NoticePanel.Instance)
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80853), 0);
			}

			return;
		}

		ShowPanel.Inst.ShowFashionEquipPanel();
	}

	/// <summary>
	/// 开打针谱界面
	/// </summary>
	public void OpenDestinyPanel()
	{
		// Uses the same level gate as fashion, but with the destiny level and notice text 341. The
		// destiny panel opens with argument 0.
		if(Player.Instance.LEVEL < GameConfigManager.gameConfig.destiny_open_level)
		{
			if(NoticePanel.Instance)
			{
				string msg = string.Empty;
				msg = DataTableManager.Instance.GetTxtDataByID(341);
				NoticePanel.Instance.ShowNotice(msg, 0);
			}

			return;
		}

		ShowPanel.Inst.ShowDestinyPanel(0);
	}

	/// <summary>
	/// 勋章页面
	/// </summary>
	public void OpenTitlePanel()
	{
		// Does nothing when there is no main menu.
		if(MainMenuPanel.Instance)
		{
			MainMenuPanel.Instance.ShowTitlePanel();
		}
	}
}
