/*
 * Lists the player's cards for spending experience books. RefreshCardList destroys the previous
 * cells, then rebuilds the grid from owned bag cards plus cards in equipment slots 6 to 9, with
 * one UseExpBookPrefab cell per card.
 */
using System.Collections.Generic;
using UnityEngine;

public class UseExpBookPanel : PanelCommon
{
	private static UseExpBookPanel instance;

	public GameObject useExpPrefab;

	public UIScrollView cardView;

	public UIGrid uiGrid;

	private List<Card> allCards = new List<Card>();

	private List<GameObject> cardItems = new List<GameObject>();

	public static UseExpBookPanel Instance
	{
		get
		{
			return instance;
		}
	}

	// Use this for initialization
	void Awake()
	{
		instance = this;
		// The list is built once in Awake and rebuilt on every Show, so levels and exp stay
		// current.
		RefreshCardList();
		Hide();
	}

	public override void Show()
    {
        base.Show();
		RefreshCardList();

		if(Player.Instance.NewPlayerGuide == GuideStep.Step_UseExpBook && GuidePanel.Instance != null)
		{
			GuidePanel.Instance.ResetGuideGO(false);
			GuidePanel.Instance.Hide();
			// Opening the panel during the exp-book guide step closes the guide and moves it to
			// the next step.
			Player.Instance.NewPlayerGuide = GuideStep.Step_UseExpBookEnd;
		}
    }

	public void RefreshCardList()
	{
		allCards.Clear();
		foreach (GameObject cell in cardItems)
		{
			DestroyImmediate(cell);
		}
		cardItems.Clear();
		foreach (Card card in Player.Instance.CardBagItems)
		{
			if (card.haveCard)
			{
				allCards.Add(card);
			}
		}
		if (Player.Instance.EquipItems.Length > 0)
		{
			for (int i = 6; i < 10; i++)
			{
				Card card = Player.Instance.EquipItems[i] as Card;
				if (card == null)
				{
					continue;
				}
				// Equipped cards are flagged so their cells show the equip mark.
				card.isEquip = true;
				allCards.Add(card);
			}
		}
		// The order comes from Card's own comparison.
		allCards.Sort();
		foreach(Card card in allCards)
		{
			AddPrefabToGrid(card);
		}
		
		uiGrid.Reposition();
		cardView.ResetPosition();
	}

	public void AddPrefabToGrid(Card card)
	{
		if (card == null)
		{
			return;
		}
		GameObject cell = Instantiate(useExpPrefab) as GameObject;
		if (cell != null)
		{
			UseExpBookPrefab cellBase = cell.transform.FindChild("UseExpBookCell").GetComponent<UseExpBookPrefab>();
			cellBase.UpdateInfo(card);
			cardItems.Add(cell);
			uiGrid.AddChild(cell.transform);
			cell.transform.localScale = Vector3.one;
		}
	}
}
