/*
 * Displays one card slot: locked until the player's level reaches CardUnLockLevel[unlockPos],
 * otherwise the given card or an empty slot. Both Refresh overloads run the same steps and differ
 * only in whether level and card bag come from Player.Instance or from the passed player. mycard
 * records the displayed card, or null, and OnClickCard uses it to preselect that card in
 * CardPanel. An arrow marks that the bag holds a card of higher value, or any card for an empty
 * slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardContainer : MonoBehaviour {

	public GameObject suoIcon;
	public GameObject CardAwakeStar;
	public GameObject[] awakeStar;

	public UISprite cardIcon;
	
	public UILabel suoLV;		//auo距离多少等级解锁
	public UILabel cardLV;

	public UISprite arrow;		//有更好的卡

  public int unlockPos;		//卡片解索位置，根据这里和Player玩家等级来决定是否解锁

  public UILabel cardName;
  public UISprite iconBk;
  public UISprite iconF;

  /// <summary>
  /// Indexed by STAR minus 1, so stars 1 to 7 have a frame, with stars 1 and 2 sharing the same
  /// sprites.
  /// </summary>
  private string[] cardBkName = { "UI_Card_Bai_BK", "UI_Card_Bai_BK", "UI_Card_Lv_BK", "UI_Card_Lan_BK", "UI_Card_Zi_BK", "UI_Card_Cheng_BK", "UI_Card_Hong_BK" };
  private string[] cardFName = { "UI_Card_Bai_F", "UI_Card_Bai_F", "UI_Card_Lv_F", "UI_Card_Lan_F", "UI_Card_Zi_F", "UI_Card_Cheng_F", "UI_Card_Hong_F" };

  /// <summary>
  /// Indexed by STAR minus 5, so only stars 5, 6 and 7 recolor the name; other stars keep the
  /// label's previous color.
  /// </summary>
  private Color32[] nameColors = { new Color32(188, 80, 255, 255), new Color32(255, 125, 80, 255), new Color32(255, 0, 0, 255) };

  [HideInInspector]
  public Card mycard = null;

	public void Refresh(Card card) {
    
		// The locked branch clears the display and mycard and shows LV followed by the required
		// level.
		if (Player.Instance.LEVEL < PlayerStaticParam.CardUnLockLevel[unlockPos]) {
      iconBk.enabled = false;
      iconF.enabled = false;

      cardLV.gameObject.SetActive(false);
			suoIcon.gameObject.SetActive(true);
      CardAwakeStar.SetActive(false);
			
			cardIcon.atlas = null;
			cardName.text = string.Empty;

			mycard = null;
			
			suoLV.gameObject.SetActive(true);
			suoLV.text = string.Format("LV{0}", PlayerStaticParam.CardUnLockLevel [unlockPos].ToString());

			if (arrow != null)
				arrow.gameObject.SetActive(false);

      RefreshSkillPoint(0);
		}
    else {
			List<BaseItem> cardbags = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_CARD);
		  // Only bag items flagged haveCard count toward the arrow.
		  List<BaseItem> cardstorage = cardbags.FindAll(x => {return x.itemSaveInfo.haveCard == true;});

			suoIcon.gameObject.SetActive(false);
			suoLV.gameObject.SetActive(false);

			if (arrow != null)
				arrow.gameObject.SetActive(false);
				
      // The star row returns to its base position before the awake stars may move it.
      CardAwakeStar.transform.localPosition = new Vector3(-1.5f, -34f, 0);

      if (card != null) {
        mycard = card;

        IconData cardicondata = DataTableManager.Instance.GetIconDataByID(card.icon);
        // The icon is set by a coroutine on this component, so it may finish after Refresh
        // returns.
        StartCoroutine(IconManage.instance.SetIcon(cardicondata.atlasMiddle, cardIcon, cardicondata.nameMiddle, true, false, false));

        CardAwakeStar.SetActive(true);
        cardLV.gameObject.SetActive(false);

        if (card.cardAdvLevel > 0) {
          // Advanced cards prefix the level name and append the level, so level 3 ends in +3.
          cardName.text = staticFun.GetCardLevelName(card.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(card.name) + "+" + card.cardAdvLevel;
          if (card.STAR >= 5 && card.STAR - 5 < nameColors.Length) {
            cardName.color = nameColors[card.STAR - 5];
          }
        }
        else {
          cardName.text = DataTableManager.Instance.GetTxtDataByID(card.name);
          if (card.STAR >= 5 && card.STAR - 5 < nameColors.Length) {
            cardName.color = nameColors[card.STAR - 5];
          }
        }

        // A STAR of 0 or above 7 leaves the frame sprites as they were before this call.
        if (card.STAR > 0 && card.STAR - 1 < cardBkName.Length) {
          iconBk.spriteName = cardBkName[card.STAR - 1];
          iconBk.enabled = true;
          iconF.spriteName = cardFName[card.STAR - 1];
          iconF.enabled = true;
        }

        //根据技能等级计算武将觉醒星级
        int awakeLev = card.cardSkillLevel / 30;
        // Awake level is cardSkillLevel / 30, truncated; with 75 the first two stars show and the
        // row moves to x = -1.5 + 8.5 × 1 = 7, following the last lit star.
        for (int i = 0; i < awakeStar.Length; i++ ) {
          if (i < awakeLev) {
            awakeStar [i].SetActive (true);
            CardAwakeStar.transform.localPosition = new Vector3 (-1.5f + 8.5f * i, -34f, 0);
          }
          else {
            awakeStar [i].SetActive (false);
          }
        }

        RefreshSkillPoint(card.SkillPoint);

        // The arrow shows as soon as one bag card has a higher valuable than the displayed one.
        foreach (BaseItem bi in cardstorage) {
          Card nextcard = bi as Card;
          //背包中是否有比已有牌价值更高的牌
          if (nextcard != null && nextcard.valuable > card.valuable && arrow != null) {
            arrow.gameObject.SetActive(true);
            break;
          }
        }
      }
      else {
        cardIcon.atlas = null;
        cardName.text = string.Empty;
        CardAwakeStar.SetActive(false);


        cardLV.gameObject.SetActive(false);

        mycard = null;
        iconBk.enabled = false;
        iconF.enabled = false;

        // An empty unlocked slot shows the arrow whenever the bag holds any card.
        if (cardstorage.Count > 0 && arrow != null) {
          arrow.gameObject.SetActive(true);
        }

        RefreshSkillPoint(0);
      }
    }
  }

  /// <param name="card">可以为空，如果为空只能更新解锁信息，不能更新卡牌信息。</param>
  public void Refresh(Card card, Player player) {
    // Same steps as Refresh(Card), but the level and card bag come from the given player instead
    // of Player.Instance.
    if (player.LEVEL < PlayerStaticParam.CardUnLockLevel[unlockPos]) {
      iconBk.enabled = false;
      iconF.enabled = false;

      suoIcon.gameObject.SetActive(true);
      CardAwakeStar.SetActive(false);
      cardLV.gameObject.SetActive(false);

      cardIcon.atlas = null;
      cardName.text = string.Empty;

      mycard = null;

      suoLV.gameObject.SetActive(true);
      suoLV.text = string.Format("LV{0}", PlayerStaticParam.CardUnLockLevel[unlockPos].ToString());

      if (arrow != null)
        arrow.gameObject.SetActive(false);

      RefreshSkillPoint(0);
    }
    else {
      List<BaseItem> cardbags = player.GetBag(ENUM_BAGTYPE.BAGTYPE_CARD);
      List<BaseItem> cardstorage = cardbags.FindAll(x => { return x.itemSaveInfo.haveCard == true; });

      suoIcon.gameObject.SetActive(false);
      suoLV.gameObject.SetActive(false);

      if (arrow != null)
        arrow.gameObject.SetActive(false);

      CardAwakeStar.transform.localPosition = new Vector3(-1.5f, -34f, 0);

      if (card != null) {
        mycard = card;

        IconData cardicondata = DataTableManager.Instance.GetIconDataByID(card.icon);
        StartCoroutine(IconManage.instance.SetIcon(cardicondata.atlasMiddle, cardIcon, cardicondata.nameMiddle, true, false, false));

        CardAwakeStar.SetActive(true);
        cardLV.gameObject.SetActive(false);

        if (card.cardAdvLevel > 0) {
          cardName.text = staticFun.GetCardLevelName(card.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(card.name) + "+" + card.cardAdvLevel;
          if (card.STAR >= 5 && card.STAR - 5 < nameColors.Length) {
            cardName.color = nameColors[card.STAR - 5];
          }
        }
        else {
          cardName.text = DataTableManager.Instance.GetTxtDataByID(card.name);
          if (card.STAR >= 5 && card.STAR - 5 < nameColors.Length) {
            cardName.color = nameColors[card.STAR - 5];
          }
        }

        if (card.STAR > 0 && card.STAR - 1 < cardBkName.Length) {
          iconBk.spriteName = cardBkName[card.STAR - 1];
          iconBk.enabled = true;
          iconF.spriteName = cardFName[card.STAR - 1];
          iconF.enabled = true;
        }

        //根据技能等级计算武将觉醒星级
        int awakeLev = card.cardSkillLevel / 30;
        for (int i = 0; i < awakeStar.Length; i++) {
          if (i < awakeLev) {
            awakeStar[i].SetActive(true);
            CardAwakeStar.transform.localPosition = new Vector3(-1.5f + 8.5f * i, -34f, 0);
          }
          else {
            awakeStar[i].SetActive(false);
          }
        }

        RefreshSkillPoint(card.SkillPoint);

        foreach (BaseItem bi in cardstorage) {
          Card nextcard = bi as Card;
          //背包中是否有比已有牌价值更高的牌
          if (nextcard != null && nextcard.valuable > card.valuable && arrow != null) {
            arrow.gameObject.SetActive(true);
            break;
          }
        }
      }
      else {
        cardIcon.atlas = null;
        cardName.text = string.Empty;
        CardAwakeStar.SetActive(false);


        cardLV.gameObject.SetActive(false);

        mycard = null;
        iconBk.enabled = false;
        iconF.enabled = false;

        if (cardstorage.Count > 0 && arrow != null) {
          arrow.gameObject.SetActive(true);
        }

        RefreshSkillPoint(0);
      }
    }
  }

  // 显示武将之前的类别点数，现已暂时无用
  private void RefreshSkillPoint(int point) {
  }

  /// <summary>
  /// Only a slot holding a card preselects it; empty or locked slots just open the panel.
  /// </summary>
  public void OnClickCard()
  {
    // 点击卡片按钮
    if (mycard != null) {
      // 玩家拥有的卡片
      CardPanel.Instance.SetSelectCard(mycard);
      CardPanel.Instance.Show(true);
    }
    else {
      // 未拥有的卡槽
      CardPanel.Instance.Show(true);
    }
  }
}
