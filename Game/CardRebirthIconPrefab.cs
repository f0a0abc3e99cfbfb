/*
 * An icon cell used when picking cards for EquipComposePanel. UpdateInfo draws the icon and level
 * only for owned cards. It marks heji or jiangyuan by the same two-way superskillcardid check and
 * patrner check that CardPrefab runs against EquipItems slots 6 to 9. ClickMe leaves the choice to
 * EquipComposePanel.SelectCard and only mirrors its return code on the chose mark.
 */
using UnityEngine;
using System.Collections.Generic;
public class CardRebirthIconPrefab : MonoBehaviour {
	public UISprite icon;
	public UISprite iconBK;
	public GameObject chose;
	public UILabel lvNum;

    public GameObject heji;
    public GameObject jiangyuan;
	private Card myCard;

	public void UpdateInfo(Card card)
	{
        heji.SetActive(false);
        jiangyuan.SetActive(false);
		myCard = card;
		// Null or unowned cards return early, leaving icon, level and chose from the previous use;
		// myCard is still stored, so GetCard returns it.
		if(myCard == null || (myCard != null && !myCard.haveCard))
		{
			return;
		}
		staticFun.UpdateCardPanelIcon(icon,iconBK,card);
		lvNum.text = "LV:"+myCard.cardLevel.ToString();
		chose.SetActive(false);

        List<Card> equips = new List<Card>();
        for (int i = 6; i < 10; i++)
        {
            Card item = Player.Instance.EquipItems[i] as Card;
            if (item == null)
                continue;
            item.isEquip = true;
            equips.Add(item);
        }
        for (int i = 0; i < equips.Count; i++)
        {
            CardData cd = DataTableManager.Instance.GetCardDataByID(card.itemSaveInfo.id);
            if (cd.superskillcardid == equips[i].ID)
            {
                heji.SetActive(true);
                break;
            }
            else
            {

                CardData cdo = DataTableManager.Instance.GetCardDataByID(equips[i].ID);
                if (card.itemSaveInfo.id == cdo.superskillcardid)
                {
                    heji.SetActive(true);
                    break;

                }
            }
        }
        if (!heji.activeSelf)
        {
            for (int i = 0; i < equips.Count; i++)
            {
                for (int j = 0; j < equips[i].patrner.Length; j++)
                {
                    if (card.itemSaveInfo.id == equips[i].patrner[j].cardid)
                    {
                        jiangyuan.SetActive(true);
                        break;
                    }
                }
            }
        }
	}
	public void ClickMe()
	{
		if(EquipComposePanel.Instance != null)
		{
			// Result 1 shows the chose mark and 3 hides it; any other code leaves the mark
			// unchanged.
			int result = EquipComposePanel.Instance.SelectCard(this);
			if(result == 1)
			{
				SelectMe();
			}
			else if(result == 3)
			{
				UnSelectMe();
			}
		}
	}
	public void SelectMe()
	{
		chose.SetActive(true);
	}
	public void UnSelectMe()
	{
		chose.SetActive(false);
	}
	public Card GetCard()
	{
		return myCard;
	}
}
