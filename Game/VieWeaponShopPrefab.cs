/*
 * One shop cell. UpdateInfo receives a goods entry and gathers the player's equipped ally cards.
 * It resolves the entry to a card or an item by its id range and lights at most one of four tip
 * markers for how it relates to those cards. It then sets the icon, count, currency, bought state
 * and star effect. BuyGoods checks the bag and the player's currency. Gold purchases go to a
 * confirmation panel, while war contribution and money purchases go straight to
 * VieWeaponShopPanel.SendBugMsg.
 */
using UnityEngine;

public class VieWeaponShopPrefab : MonoBehaviour {
	public UISprite itemBacks;
	public UISprite itemIcons;
	public UISprite itemBg;
	/// <summary>
	/// Indexed by star minus 1, with star 0 or below clamped to 0; star 3 uses index 2.
	/// </summary>
	private static string[] scrapName = new string[]{
		"Scrap_Bai", "Scrap_Bai","Scrap_Lv","Scrap_Lan","Scrap_Zi","Scrap_Cheng","Scrap_Fen","Scrap_Jin"
	};
	public UISprite scrap;//碎片
	public UISprite salebg;
	public UILabel itemNum;
	public UILabel itemName;
	public GameObject coinGold;
	public GameObject coinCoin;
	public GameObject coinMoney;
	public UILabel costNum;
	public GameObject buyBN;
	public GameObject haveBuyBN;

	/// <summary>
	/// Indexed by star minus 2 in PlayEffect.
	/// </summary>
	public GameObject[] Effect;

	/// <summary>
	/// Four tip markers, indexes 0 to 3, with at most one shown per update.
	/// </summary>
	public GameObject[] wandershopTips;

	public UILabel txtLabel1;


	private int myID;
	private Messages.WarcontributionShopData goodsInfo;
	/// <summary>
	/// At most one of myItem and myCard is non-null after UpdateInfo; PlayEffect reads them.
	/// </summary>
	private BaseData myItem;
	private BaseData myCard;

	void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80486);
	}


	/// <summary>
	/// 初始化该UI信息
	/// </summary>
	/// <param name="myInfo">商品信息</param>
	public void UpdateInfo (Messages.WarcontributionShopData myInfo)
	{
		// All four markers are cleared first, so earlier goods leave no marker behind.
		for (int i = 0; i < 4; ++i) {
			wandershopTips [i].SetActive (false);
		}

		//判断卡牌类型
		System.Collections.Generic.List<Card> tmpList = new System.Collections.Generic.List<Card>();
		// Collects the Card objects in slots AllyCard1 through AllyCard4 and sets isEquip on each
		// player card it finds.
		for (int i = (int)EnumEquipLimit.AllyCard1; i <= (int)EnumEquipLimit.AllyCard4; ++i) {
			if (Player.Instance.EquipItems [i] == null) {
				continue;
			}
			Card temp = Player.Instance.EquipItems [i] as Card;
			if (temp == null) {
				continue;
			}
			temp.isEquip = true;
			tmpList.Add (temp);
		}

		goodsInfo = myInfo;
		myID = myInfo.id;
		if (goodsInfo == null) {
			return;
		}

		scrap.gameObject.SetActive (false);
		salebg.enabled = false;
		ItemData tItem = null;
		CardData tCard = null;
		// Ids whose ten-thousands digit is 2 are looked up as cards, and all others as items. For
		// example, 20015 / 10000 = 2 gives a card, and 30004 gives an item.
		if ((goodsInfo.itemId / 10000) == 2) {
			tCard = DataTableManager.Instance.GetCardDataByID (goodsInfo.itemId);
			myCard = tCard;
			myItem = null;
		} else {
			tItem = DataTableManager.Instance.GetItemDataByID (goodsInfo.itemId);
			myItem = tItem;
			myCard = null;
		}

		if (tItem != null) {
			// Scrap items show a star badge. The tips are checked in order 0, 1, 2, and each later
			// tip is checked only while no earlier one is shown.
			if (tItem.itemType == ITEMTYPE.CARDSCRAP || tItem.itemType == ITEMTYPE.EQUIPSCRAP || tItem.itemType == ITEMTYPE.DEAL_CARDSCRAP) {
				scrap.spriteName = scrapName [tItem.star <= 0 ? 0 : tItem.star-1];
				scrap.gameObject.SetActive (true);


				//名将装备碎片
				for (int i = 0; i < tmpList.Count; ++i) {
					// Tip 0 means the item is the scrap of an equipped card.
					if (tItem.id == DataTableManager.Instance.FindCardScrapID (tmpList [i].ID)) {
						wandershopTips [0].SetActive (true);
						break;
					}  else {
						wandershopTips [0].SetActive (false);
					}
				}
				//保护神碎片
				if (!wandershopTips [0].activeSelf) {
					for (int i = 0; i < tmpList.Count; ++i) {
						// Tip 1 applies when the item's icon, read as a card id, is a card whose
						// superskill card is equipped, or when the item is the scrap of an
						// equipped card's superskill card.
						CardData tmpCard = DataTableManager.Instance.GetCardDataByID (tItem.icon);
						if (tmpCard != null && tmpList [i].ID == tmpCard.superskillcardid) {
							wandershopTips [1].SetActive (true);
							break;
						} else {
							CardData tCardData = DataTableManager.Instance.GetCardDataByID (tmpList[i].ID);
							if (tCardData != null && tItem.id == DataTableManager.Instance.FindCardScrapID (tCardData.superskillcardid)) {
								wandershopTips [1].SetActive (true);
								break;
							}
						}
					}
				}
				//辅助碎片
				if (!wandershopTips [0].activeSelf && !wandershopTips [1].activeSelf) {
					bool over = false;
					for (int i = 0; i < tmpList.Count; ++i) {
						for (int j = 0; j < tmpList[i].patrner.Length; ++j) {
							// Tip 2 means the item is the scrap of a partner of an equipped card.
							// The over flag leaves both loops on the first match.
							if (tItem.id == DataTableManager.Instance.FindCardScrapID (tmpList[i].patrner[j].cardid)) {
								wandershopTips [2].SetActive (true);
								over = true;
								break;
							}
						}
						if (over) {
							break;
						}
					}
				}
			} else {
				//判断组合道具
				//神器装备
				for (int i = 0; i < tmpList.Count; ++i) {
					// For items that are not scrap, tip 3 means the item is the activation stuff
					// of an equipped card's god weapon.
					CardData tCardData = DataTableManager.Instance.GetCardDataByID (tmpList[i].ID);
					if (tCardData != null) {
						godweaponData godData = DataTableManager.Instance.GetgodweaponDataByID (tCardData.godweaponID);
						if (godData != null) {
							int neiDanCardID = godData.activeStuffID;
							if (neiDanCardID == tItem.id) {
								wandershopTips [3].SetActive (true);
								break;
							}
						}
					} 
				}
			}

			if (salebg != null) {
				// The sale background is used for item types from GOD_WEAPON to INSIDE_DAN in enum
				// order.
				if (tItem != null && 
				    tItem.itemType >= ITEMTYPE.GOD_WEAPON &&
				    tItem.itemType <= ITEMTYPE.INSIDE_DAN) {
					salebg.enabled = true;
					staticFun.UpdateItemSaleBg (salebg, tItem.star);
				} else {
					salebg.enabled = false;
				}
			}

			staticFun.UpdateItemIconInfo (itemName, itemBacks, itemIcons, itemBg, tItem);
		} else if (tCard != null) {
			// For cards the scrap badge stays hidden. The tips follow the order equipped,
			// superskill link, partner, and tip 3 is shown when none of these match.
			scrap.spriteName = scrapName [tCard.star <= 0 ? 0 : tCard.star-1];
			scrap.gameObject.SetActive (false);
			//名将卡
			bool one = false, two = false, three = false;
			for (int i = 0; i < tmpList.Count; ++i) {
				if (tmpList [i].ID == tCard.id) {
					one = true;
				} else {
					if (tCard.superskillcardid == tmpList [i].ID) {
						two = true;
					}
					CardData tCardData = DataTableManager.Instance.GetCardDataByID (tmpList[i].ID);
					if (tCardData.superskillcardid == tCard.id) {
						two = true;
					}
					for (int j = 0; j < tmpList[i].patrner.Length; ++j) {
						if (tCard.id == tmpList [i].patrner [j].cardid) {
							three = true;
						}
					}
				}
			}
			if (one) {
				wandershopTips [0].SetActive (true);
			} else if (two) {
				wandershopTips [1].SetActive (true);
			} else if (three) {
				wandershopTips [2].SetActive (true);
			}else {
				wandershopTips [3].SetActive (true);
			}

			staticFun.UpdateItemIconInfo (itemName, itemBacks, itemIcons, itemBg, tCard);
		}

		//更新消耗及个数
		if (goodsInfo.itemNum > 1) {
			itemNum.gameObject.SetActive (true);
			itemNum.text = "x" + goodsInfo.itemNum;
		} else {
			itemNum.gameObject.SetActive (false);
		}
		// Gold and war contribution have their own icons, and any other cost type shows the money
		// icon.
		if (goodsInfo.castId == ItemCostType.Gold) {
			coinGold.SetActive (true);
			coinCoin.SetActive (false);
			coinMoney.SetActive(false);
		} else if (goodsInfo.castId == ItemCostType.WarContribution) {
			coinGold.SetActive (false);
			coinCoin.SetActive (true);
			coinMoney.SetActive(false);
		} else {
			coinGold.SetActive (false);
			coinCoin.SetActive (false);
			coinMoney.SetActive(true);
		}
		
		costNum.text = goodsInfo.castNum.ToString ();

		// A buyflag of 1 swaps the buy button for the bought button.
		if (goodsInfo.buyflag == 1) {
			buyBN.SetActive (false);
			haveBuyBN.SetActive (true);
		} else {
			buyBN.SetActive (true);
			haveBuyBN.SetActive (false);
		}

		PlayEffect ();
	}

	/// <summary>
	/// 悬停显示道具详情
	/// </summary>
	public void ShowItemTips ()
	{
		// An itemId of -1 shows no tip.
		if (goodsInfo.itemId != -1) {
            TipsPanel.Instance.ShowItemTipsAtCurPos(goodsInfo.itemId);
		} else {
			//卡牌，防止名将卡显示源角色卡名称
			return;
		}
	}
	
	public void HideTipsPanel ()
	{
		TipsPanel.Instance.Hide ();
	}

	
	/// <summary>
	/// 购买该商品
	/// </summary>
	public void BuyGoods ()
	{
		// A full bag stops the purchase before any currency check.
		if (Player.Instance.BagFull ()) {
			ShowPanel.Inst.ShowBagFullPanel ();			
			return;
		}
		//获取商品名称
		ItemData tItem = DataTableManager.Instance.GetItemDataByID (goodsInfo.itemId);
		
		//元宝购买
		if (goodsInfo.castId == ItemCostType.Gold) {
			if (Player.Instance.GOLD < goodsInfo.castNum) {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
				return;
			}
            // Gold purchases are not sent here; the confirmation panel gets the good's id, price,
            // count, name and the gold cost type.
            ShowPanel.Inst.ShowExchangeMakeSurePanel(ExChangeType.XIANYUDIAN, this.goodsInfo.id, this.goodsInfo.castNum, this.goodsInfo.itemNum, -1, tItem != null ? DataTableManager.Instance.GetTxtDataByID(tItem.name) : itemName.text,
                -1, -1, (int)CostType.CostType_Gold);
			HideAll();
			//讲价购买
		} else if (goodsInfo.castId == ItemCostType.WarContribution) {
			// War contribution and money are checked against local totals before SendBugMsg. Any
			// other cost type does nothing.
			if (Player.Instance.PLAYERSAVEINFO.warcontribution < goodsInfo.castNum) {
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81526));
			} else {
				HideAll ();
				VieWeaponShopPanel.Instance.SendBugMsg (goodsInfo.id);
			}
		} else if (goodsInfo.castId == ItemCostType.Money) {
			if (Player.Instance.MONEY < goodsInfo.castNum) {
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (944));
			} else {
				HideAll ();
				VieWeaponShopPanel.Instance.SendBugMsg (goodsInfo.id);
			}
		}
	}

	public void HideAll ()
	{
		for (int i = 0; i < Effect.Length; ++i) {
			Effect [i].SetActive (false);
		}
	}

	public void PlayEffect () {
		HideAll ();

		if (myItem == null && myCard == null) {
			return;
		}

		int star = 0;
		if (myItem == null) {
			star = ((CardData)myCard).star;
		} else {
			star = ((ItemData)myItem).star;
		}
		// Effects play only from star 5, at index star minus 2: star 5 uses Effect[3]. Star 7 with
		// four effects is out of range, so nothing plays.
		if (star >= 5 && star - 2 < Effect.Length) {
			Effect [star - 2].SetActive (true);
		}
	}
}
