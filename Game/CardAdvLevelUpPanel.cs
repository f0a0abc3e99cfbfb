/*
 * Previews and requests a card's advance-level upgrade. Show takes the card from
 * Player.Instance.PPTL.calupItem into selectCard, and UpdateInfo fills the current and next names,
 * attributes, gift text, material rows, level requirement and money cost. Stone, stuff and money
 * needs are all scaled by the card_adv_factor entry whose star matches the card. AdvLevelUp
 * repeats CanAdvLevelUp and the scaled checks, then sends only the card's mongodb id. The server's
 * reply, registered in Start, updates money, consumed items and the card's level, re-equips the
 * card if it was worn, and opens the result panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardAdvLevelUpPanel : PanelCommon {
	private static CardAdvLevelUpPanel instance;
	
	//替换前名字和图标
	public UILabel cardName1;
	public UITexture card;
	
	//替换后名字和图标
	public UILabel cardName2;
	public UITexture card2;
	
	//属性
	public UILabel[] attrName;
	public UILabel[] attrName2;
	public UILabel[] attr;
	public UILabel[] attrAdd;
	public UILabel skillDescribe;

	//材料
	public GameObject[] materialGo;
	public UISprite[] materialIcon;
	public UISprite[] materialScrap;
	public UISprite[] materialIconBk;
	public UISprite[] materialIconBg;
	public UILabel[] materialName;
	public UILabel[] materialNum;
	public UILabel[] materialNeed;
	
	//消耗
	public UILabel needLevel;
	public UILabel needLevelNow;
	public UILabel cost;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;

    public static CardAdvLevelUpPanel Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake() {
		attrName[0].text = DataTableManager.Instance.GetTxtDataByID(2);
		attrName[1].text = DataTableManager.Instance.GetTxtDataByID(3);
		attrName[2].text = DataTableManager.Instance.GetTxtDataByID(4);
		attrName[3].text = DataTableManager.Instance.GetTxtDataByID(5);
		
		attrName2[0].text = DataTableManager.Instance.GetTxtDataByID(2);
		attrName2[1].text = DataTableManager.Instance.GetTxtDataByID(3);
		attrName2[2].text = DataTableManager.Instance.GetTxtDataByID(4);
		attrName2[3].text = DataTableManager.Instance.GetTxtDataByID(5);
		// Instance is published before Hide, so the accessor already works while the panel starts
		// hidden.
		instance = this;		
		Hide();
	}

    void Start() {
        // Every card-advance reply is routed to OnCardAdvLevelUpReply; the assignment replaces any
        // earlier handler.
        NetworkManager.Instance.cardAdvLevelUp.OnTRCallBack = OnCardAdvLevelUpReply;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80570) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81569);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80571) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80557);
    }

	public override void Hide()
	{
		// Clearing the selection ties selectCard to the panel being open; Show sets it again.
		selectCard = null;
		base.Hide();
	}
	
	private Card selectCard;
	public override void Show()
	{
		Card card = Player.Instance.PPTL.calupItem;
		// With no pending card, Show returns before base.Show and the panel stays hidden.
		if(card == null)
		{
			return;
		}
		// base.Show comes before UpdateInfo because UpdateInfo calls Hide when no next level
		// exists. In the other order, that Hide would be undone by the later base.Show.
		base.Show();
		selectCard = card;
		UpdateInfo();
	}

	void UpdateInfo()
	{
        cardName1.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
        cardName2.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);

        if (selectCard == null || DataTableManager.Instance == null)
		{
			return;
		}
	
        IconData icon=DataTableManager.Instance.GetIconDataByID(selectCard.icon);
        // Both portraits use the same texture, since only the name and level change between the
        // before and after views.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icon.texture, card));
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icon.texture, card2));

		// For example, advance level 2 gives "... + 2" on the left and "... + 3" on the right,
		// each with its level-name prefix.
		cardName1.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(selectCard.name) + "  +  " + selectCard.cardAdvLevel; 
		cardName2.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel + 1) + DataTableManager.Instance.GetTxtDataByID(selectCard.name) + "  +  " + (selectCard.cardAdvLevel + 1);
		
		for (int i = 0; i < 4; ++i)
		{
			// Current values are shown with "f0", which rounds to a whole number, so 123.6 shows
			// as "124".
			attr[i].text = selectCard.advAttr[i].value.ToString("f0");
		}	
		
		// A missing table row means there is no next advance level; the else branch shows a notice
		// and closes the panel.
		CardAdvLevel data = DataTableManager.Instance.GetCardAdvLevel(selectCard.cardAdvLevel + 1);
		if(data != null)
		{
			// next is a separate Card rebuilt from the same save info, so selectCard is untouched.
			// Its godweapon is set before Init so that ResetAttr at cardAdvLevel + 1 includes the
			// bonus. Only an active godweapon matching the card's godweaponID is used, and if
			// several match, the last one wins.
			Card next = new Card();
			CardData cardd2 = DataTableManager.Instance.GetCardDataByID(selectCard.itemSaveInfo.id);
			//===================神器属性加成====================
			List<GodWeaponSaveInfo> godweaponSaveInfos = Player.Instance.PLAYERSAVEINFO.godweaponBag;
			for (int i = 0; i < godweaponSaveInfos.Count; i++)
			{
				if (cardd2 != null && cardd2.godweaponID == godweaponSaveInfos[i].id && godweaponSaveInfos[i].activeState == 1)
				{
					next.godWeaponInfo = godweaponSaveInfos[i];
				}
			}
			next.Init(selectCard.itemSaveInfo);
			next.ResetAttr(next.cardLevel, next.STAR, next.cardAdvLevel + 1, next.cardSkillLevel, next.GetPatrnerLevel(), next.godWeaponInfo);
			for (int i = 0; i < 4; ++i)
			{
				attrAdd[i].text = next.advAttr[i].value.ToString("f0");
			}

			// gift[cardAdvLevel] is the entry the result panel reads as gift[cardAdvLevel - 1]
			// once the level has risen, so both panels describe the same gift.
			AdvAttrData adv = DataTableManager.Instance.GetAdvAttrDataTable(selectCard.gift[selectCard.cardAdvLevel]);//当前等级
			if(adv != null)
			{
				string attrName=DataTableManager.Instance.GetTxtDataByID(adv.name);
				skillDescribe.text = "【" + attrName + "】:";
				skillDescribe.text += DataTableManager.Instance.GetTxtDataByID(adv.describe);
			}

			// i2 packs the material rows, with the stone row first when needed, then the stuff
			// row; the loop below hides any rows left over.
			int i2 = 0;
			if((data.stoneNum) > 0 )
			{
				materialName[i2].text = DataTableManager.Instance.GetTxtDataByID(selectCard.name) + DataTableManager.Instance.GetTxtDataByID(80548);
                materialName[i2].color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
				materialGo[i2].SetActive(true);
				staticFun.UpdateItemIconInfo(null, materialIconBk[i2], materialIcon[i2], materialIconBg[i2], selectCard);
				materialScrap[i2].enabled = true;
				staticFun.UpdateItemScrapIcon(materialScrap[i2], selectCard.STAR);
				materialNum[i2].text = selectCard.StoneNum().ToString();
				List<Card_adv_factor> lstCadv = GameConfigManager.gameConfig.card_adv_factor;
                Card_adv_factor cadvF = lstCadv.Find(x => x.star == selectCard.STAR);

                double factor = cadvF.factor;
	            // The requirement is the table count times the star factor, truncated for display:
	            // stoneNum 10 with factor 1.5 shows "/15".
	            materialNeed[i2].text = "/" + (int)(data.stoneNum * factor);
				if(selectCard.StoneNum() < data.stoneNum * factor)
				{
					materialNum[i2].color = Color.red;
				}else{
					materialNum[i2].color = Color.green;
				}
				i2++;
			}
			if((data.stuffNum) > 0 )
			{
				// This is the same item id that AdvLevelUp counts and the reply handler deducts.
				ItemData itemData = DataTableManager.Instance.GetItemDataByID(30003);
				
				materialName[i2].text = DataTableManager.Instance.GetTxtDataByID(itemData.name);	
				materialName[i2].color = FontColorManager.instance.GetItemNameColorByStar(itemData.star);
				materialGo[i2].SetActive(true);

				staticFun.UpdateItemIconInfo(null, materialIconBk[i2], materialIcon[i2], materialIconBg[i2], itemData);
				
				materialScrap[i2].enabled = false;
				
				int stuffNum = GetStuffNum(30003);
				
				materialNum[i2].text = stuffNum.ToString();
				List<Card_adv_factor> lstCadv = GameConfigManager.gameConfig.card_adv_factor;
				Card_adv_factor cadvF = lstCadv.Find(x => x.star == selectCard.STAR);
				
				double factor = cadvF.factor;
				materialNeed[i2].text = "/" + (int)(data.stuffNum * factor);
				if(stuffNum < data.stuffNum * factor)
				{
					materialNum[i2].color = Color.red;
				}else{
					materialNum[i2].color = Color.green;
				}

				i2++;
			}
			
			while(i2 < materialGo.Length)
			{
				materialGo[i2++].SetActive(false);
			}
			
			// The requirement is always green; the card's own level turns red only while it is
			// below levelLimit.
			needLevel.text = "/" + data.levelLimit.ToString();
			needLevel.color = Color.green;

			needLevelNow.text = selectCard.cardLevel.ToString();
			if(selectCard.cardLevel < data.levelLimit)
			{
				needLevelNow.color = Color.red;
			}else{
				needLevelNow.color = Color.green;
			}
			List<Card_adv_factor> lstCadv2 = GameConfigManager.gameConfig.card_adv_factor;
			Card_adv_factor cadvF2 = lstCadv2.Find(x => x.star == selectCard.STAR);
			
			double factor2 = cadvF2.factor;
			// The cost is money times the factor, shown without truncation: 1000 × 1.5 shows
			// "1500".
			cost.text = (data.money* factor2).ToString();
			if(Player.Instance.MONEY < data.money * factor2)
			{
				cost.color = Color.red;
			}else{
				cost.color = Color.green;
			}

		}else{
			if(NoticePanel.Instance != null)
			{
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81058));
			}
			
			Hide();
		}
	}
	
	/// <summary>
	/// Checks run in this order: CanAdvLevelUp, stones, stuff, money. The first failure shows a
	/// notice, and for stuff or money also a get-way panel, and returns without sending anything.
	/// </summary>
	public void AdvLevelUp()
	{
        //强化后切换卡片引起的属性偏差
        if (selectCard.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

		if(selectCard == null)
		{
			return;
		}		
		if(!CanAdvLevelUp(selectCard))
		{
			return;
		}

		CardAdvLevel data = DataTableManager.Instance.GetCardAdvLevel(selectCard.cardAdvLevel + 1);
		
		if(data == null)
		{
			return;
		}

		int stuffNum = GetStuffNum(30003);

		List<Card_adv_factor> lstCadv = GameConfigManager.gameConfig.card_adv_factor;
		Card_adv_factor cadvF = lstCadv.Find(x => x.star == selectCard.STAR);
		double factor = cadvF.factor;

		// Here the thresholds are truncated to int before comparing: 10 × 1.25 needs 12.
		if(selectCard.StoneNum() < (int)(data.stoneNum * factor))
		{
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81059), DataTableManager.Instance.GetTxtDataByID(selectCard.name)));
			return;
		}
		
		if(stuffNum < (int)(data.stuffNum * factor))
		{
            ShowPanel.Inst.ShowGetCardWayPanel(100006);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81060));
			return;
		}
		
		if(Player.Instance.MONEY < (int)(data.money * factor))
		{
            ShowPanel.Inst.ShowGetCardWayPanel(100003);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944));
			return;
		}
		
		Messages.CardAdvLevelUpMsg msg = new Messages.CardAdvLevelUpMsg();

		// Only the card's mongodb id is sent; the reply carries the new money total, the consumed
		// counts and the new level.
		msg.mongoID = selectCard.itemSaveInfo.mongodbID;

		NetworkManager.Instance.cardAdvLevelUp.SendMessage(msg);
	}
	
	/// <summary>
	/// Rejects a null card, a star of 2 or less, a card already at advLevelMax, a missing
	/// next-level row, and a card level below levelLimit. Only the star, max-level and level checks
	/// show a notice.
	/// </summary>
	public bool CanAdvLevelUp(Card item)
	{
		if(item == null)
		{
			return false;
		}
		
		if(item.STAR <= 2)
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81061));
			return false;
		}
		if(item.cardAdvLevel >= item.advLevelMax)
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81058));
			return false;
		}
		if(DataTableManager.Instance == null)
		{
			return false;
		}
		CardAdvLevel data = DataTableManager.Instance.GetCardAdvLevel(item.cardAdvLevel + 1);
		if(data == null)
		{
			return false;
		}
		if(item.cardLevel < data.levelLimit)
		{
            // The notice is formatted with the target advance level and the required card level.
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81062), item.cardAdvLevel + 1,data.levelLimit));
			return false;
		}
		return true;
	}

	private void OnCardAdvLevelUpReply(Messages.CardAdvLevelUpMsgReply reply)
	{
		if(reply.result.Equals("ok"))
		{
            //成就刷新战斗力
            if (reply.battlePpint > 0)
                Player.Instance.BATTLESCROE = reply.battlePpint;
            

			// reply.money is the new total, so the amount spent is taken before SetMoney. For
			// example, 5000 before and 3500 after adds 1500 to IntensifyCost.
			int money = Player.Instance.MONEY - reply.money;
			Player.Instance.SetMoney(reply.money);
			Card cardInfo = Player.Instance.GetItemByMongodbID(reply.mongodbID) as Card;
			if(cardInfo != null)
			{
				// A worn card is taken off before its level and attributes change and put back on
				// the same target afterwards, so the equip step works with the recomputed
				// attributes.
				bool isOn = cardInfo.isEquip;
				int targetId = -1; 
				if(isOn)
				{
					targetId = Player.Instance.TackOffItem(cardInfo);
				}
				Player.Instance.MinusItemNum(30003, reply.stuffNum);
				// Stones are the card's own scrap item, found from the card ID and reduced by the
				// server's stoneNum.
				int scrapId = DataTableManager.Instance.FindCardScrapID(cardInfo.ID);	
				Player.Instance.MinusItemNum(scrapId, reply.stoneNum);
				cardInfo.cardAdvLevel = reply.advLevel;
				cardInfo.IntensifyCost += money;
				cardInfo.ResetAttr();
				if(isOn)
				{
					Player.Instance.PutOnItem(cardInfo, targetId);
				}
				if(CardPanel.Instance != null && CardPanel.Instance.IsShow())
				{
					CardPanel.Instance.UpdateCardList();
				}
				OpenResultPanel(cardInfo);
                //重新计算综合战力值
                if (Player.Instance)
                {
                    Player.Instance.RefreshBattleScore();
                }
            }
			if(ShowPanel.Inst)
			{
				ShowPanel.Inst.ShowAttrPanel(4, cardInfo);
			}
		}else if(reply.result.Equals("maxadvlevel"))
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81058));
		}else if(reply.result.Equals("levelError"))
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81068));
		}else if(reply.result.Equals("stuffError"))
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81060));
		}else if(reply.result.Equals("stoneError"))
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81063));
		}else if(reply.result.Equals("moneyError"))
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944));
		}
		//强化后计算属性战力（旧战力）
		if(!reply.result.Equals("ok"))
		{
			Player.Instance.PPTL.ShowReleaseAP();
		}
	}	
	private void OpenResultPanel(Card cardInfo)
	{
        ShowPanel.Inst.SetHideFunc(Hide);
        ShowPanel.Inst.ShowCardAdvResultPanel(cardInfo);
    }
}
