/*
 * One cell in a scrolling card list. UpdateInfo binds a card and hooks dragging to the given
 * scroll view. It then sets the heji or jiangyuan marker by comparing the card with the cards
 * equipped in EquipItems slots 6 to 9, and shows either the owned state (level, equip mark, voice
 * clip) or the unowned state (stone progress). ClickMe selects the cell, passes the card to
 * CardPanel and, once save info is loaded, moves the new player guide on at certain steps.
 * hongdianFlag starts hidden and changes only through SetHongdianShow and SetHongdianHide.
 */
using UnityEngine;
using System.Collections.Generic;
public class CardPrefab : MonoBehaviour {
	public UISprite cardIcon;		//卡牌的头像
	public UISprite cardIconBk;		//卡牌的前景
	public GameObject selectLight;
	public GameObject haveGo;
	public GameObject equip;
	public UILabel levelLabel;
	public GameObject unHaveGo;
	public UISlider stoneSlider;
	public UILabel stoneNum;

    public GameObject hongdianFlag;
	private Card myCard;	
	private UIDragScrollView dragScrollView;
	private bool isSelect;
	private SGUIPlaySound cardSound;

    public GameObject heji;
    public GameObject jiangyuan;

    void Awake()
    {
        dragScrollView = GetComponent<UIDragScrollView>();
        isSelect = false;
        hongdianFlag.SetActive(false);
    }

	public void UpdateInfo(Card card,UIScrollView itemView)
	{
        myCard = card;
		dragScrollView.scrollView = itemView;

        heji.SetActive(false);
        jiangyuan.SetActive(false);
        // Each card found in slots 6 to 9 has isEquip set to true here, and the equip mark shown
        // later depends on that flag.
        List<Card> equips = new List<Card>();
        for (int i = 6; i < 10; i++)
        {
            Card item = Player.Instance.EquipItems[i] as Card;
            if (item == null)
                continue;
            item.isEquip = true;
            equips.Add(item);
        }
        // A null card returns after the markers are cleared, so the rest of the cell keeps its
        // previous look.
        if (card == null)
        {
            return;
        }
        for (int i = 0; i < equips.Count; i++)
        {
           CardData cd= DataTableManager.Instance.GetCardDataByID(card.itemSaveInfo.id);
           // A match works in either direction. If this card's superskillcardid equals the
           // equipped card's ID, or the equipped card's superskillcardid equals this card's id,
           // heji turns on.
           if (cd.superskillcardid == equips[i].ID)
           {
               heji.SetActive(true);
               break;
           }
           else
           {
               
               CardData cdo= DataTableManager.Instance.GetCardDataByID(equips[i].ID);
               if (card.itemSaveInfo.id == cdo.superskillcardid)
               {
                   heji.SetActive(true);
                   break;

               }
           }
        }
        // jiangyuan is checked only when heji is off, so at most one of the two markers shows. The
        // inner break leaves only the patrner loop, but once the flag is on it stays on.
        if (!heji.activeSelf)
        {
            for (int i = 0; i < equips.Count; i++)
            {
                for (int j = 0; j < equips[i].patrner.Length; j++)
                {
                    if (card.itemSaveInfo.id==equips[i].patrner[j].cardid)
                    {
                        jiangyuan.SetActive(true);
                        break;
                    }
                }
            }
        }
		if(myCard == null)
		{
			return;
		}
		staticFun.UpdateCardPanelIcon(cardIcon,cardIconBk,card);
		if(myCard.haveCard)
		{
			haveGo.SetActive(true);
			unHaveGo.SetActive(false);
			cardIcon.color = Color.white;
			// An owned card that is equipped hides both markers, so they show only on owned cards
			// that are not equipped, or on unowned ones.
			if(myCard.isEquip)
			{
				equip.SetActive(true);
				heji.SetActive(false);
				jiangyuan.SetActive(false);
			}
			else
			{
				equip.SetActive(false);
			}
			//update
			levelLabel.text = "LV:" + card.cardLevel;
			// The sound component is kept in cardSound so that SelectMe can play this card's clip
			// later.
			cardSound = gameObject.GetComponent<SGUIPlaySound>();
			cardSound.audioName = myCard.cardAudio;
			cardSound.ChangeClip();
		}
		else
		{
			haveGo.SetActive(false);
			unHaveGo.SetActive(true);
			cardIcon.color = Color.black;
			// Clearing cardSound means selecting an unowned card plays no clip.
			cardSound = null;
			//update
			stoneSlider.value = (float)myCard.StoneNum() / (float)myCard.stoneNeed;
			stoneNum.text = myCard.StoneNum() + "/" + myCard.stoneNeed;
		}
	}
	public void UpdateIcon()
	{
		if(myCard == null)
		{
			return;
		}
		staticFun.UpdateCardPanelIcon(cardIcon,cardIconBk,myCard);
	}
	public void ClickMe()
	{
		SelectMe();
		if(CardPanel.Instance != null)
		{
			CardPanel.Instance.UpdateCardInfo(myCard);
		}
		// Guide steps are skipped until the player's save info has been loaded.
		if(!Player.Instance.isInitSaveInfo)
		{
			return;
		}
		// Three steps lead to GuideEquipCard. The card awake, feed and add-level steps also need
		// GuidePanel to be showing.
		if(Player.Instance.NewPlayerGuide==GuideStep.Step_Begin)
		{
			if(CardPanel.Instance!=null)
				CardPanel.Instance.GuideEquipCard();
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_EquipCard2)
		{
			if(CardPanel.Instance!=null)
				CardPanel.Instance.GuideEquipCard();
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_EquipCard3)
		{
			if(CardPanel.Instance!=null)
				CardPanel.Instance.GuideEquipCard();
			
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_CardAwake)
		{
			if(CardPanel.Instance!=null&&GuidePanel.Instance.IsShow())
			{
				CardPanel.Instance.GuideAwakeCard();
			}
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_CardFeed)
		{
			if(CardPanel.Instance!=null&&GuidePanel.Instance.IsShow())
				CardPanel.Instance.GuideFeedCard();
		}
		else if(Player.Instance.NewPlayerGuide==GuideStep.Step_CardAddLevel)
		{
			if(CardPanel.Instance!=null&&GuidePanel.Instance.IsShow())
				CardPanel.Instance.GuideAddLevelCard();
		}
	}
	/// <summary>
	/// The CardPanel listener's audio is stopped before this card's clip starts, so two voices do
	/// not overlap.
	/// </summary>
	public void SelectMe()
	{
		if(!isSelect)
		{
			selectLight.SetActive(true);
			isSelect = true;
		}
		if(CardPanel.Instance != null
		   && CardPanel.Instance.mListener != null
		   && CardPanel.Instance.mListener.audio != null)
		{
			CardPanel.Instance.mListener.audio.Stop();
		}
		if(cardSound != null)
		{
			cardSound.Play();
		}
	}
	public void UnSelectMe()
	{
		selectLight.SetActive(false);
		isSelect = false;
	}
	public bool IsSameCard(Card card)
	{
		// This needs a bound card, because calling Equals on a null myCard throws.
		return myCard.Equals(card);
	}
	public void SetToSelectPos()
	{
		selectLight.SetActive(true);
	}
    public void SetHongdianShow()
    {
        hongdianFlag.SetActive(true);
    }
    public void SetHongdianHide()
    {
        hongdianFlag.SetActive(false);
    }
}
