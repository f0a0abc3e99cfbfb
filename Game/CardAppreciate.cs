/*
 * Shows one card in the appreciation grid. UpdateInfo stores the data, clears the highlight, fills
 * the icon and name, and shows the rare marker when rare is above 1. ClickMe highlights the entry
 * and passes its data to CardAppreciatePanel.
 */
using UnityEngine;

public class CardAppreciate : MonoBehaviour {

	public UISprite cardIcon;
	public UISprite cardIconBk;
	public UILabel cardName;
	public GameObject rareIcon;
	public GameObject selectLight;

	public CardDataEx myData;
	public void UpdateInfo(CardDataEx data)
	{
		myData = data;
		selectLight.SetActive(false);
		staticFun.UpdateCardPanelIcon(cardName, cardIcon, cardIconBk, data, data.ishave);
		
		if (data.rare > 1)
		{
			rareIcon.SetActive(true);
		}
		else
		{
			rareIcon.SetActive(false);
		}
	}
	public void UnSelectMe()
	{
		selectLight.SetActive(false);
	}
	public void SetToSelectPos()
	{
		selectLight.SetActive(true);
	}
	public bool IsSameCard(int id)
	{
		return myData.id == id;
	}
	
	public void ClickMe()
	{
		SetToSelectPos();
		CardAppreciatePanel.Instance.UpdateCardInfo(myData);
	}
}
