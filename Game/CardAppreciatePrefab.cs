/*
 * Fills one bucket row with a widget for each card of the current Nation, reusing pooled widgets
 * and hiding unused ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardAppreciatePrefab : MonoBehaviour
{
    public List<CardDataEx> myCardList = new List<CardDataEx>();

    public List<GameObject> pList = new List<GameObject>();

    public GameObject cardPrefab;

    public UISprite cardLevel;

    /// <summary>
    /// cardStar is the bucket index 0 to 3 and picks the row title from the panel's titleName.
    /// </summary>
    public void UpdateInfo(int cardStar, List<CardDataEx> cardList)
    {
        myCardList.Clear();
        cardLevel.spriteName = CardAppreciatePanel.Instance.titleName[cardStar];
        int realX = 0;
        for (int i = 0; i < cardList.Count; i++)
        {
            if (cardList[i].nation == CardAppreciatePanel.Instance.Nation)
            {
                myCardList.Add(cardList[i]);
                // After the add, the count equals realX + 1, so a widget is created only when
                // pList[realX] does not exist yet.
                if (myCardList.Count > pList.Count)
                {
                    GameObject newTemp = UnityEngine.Object.Instantiate(cardPrefab) as GameObject;
                    prefabGrid.AddChild( newTemp.transform);
                    newTemp.transform.localScale = Vector3.one;
                    pList.Add(newTemp);
                }
                pList[realX].transform.FindChild("Card").GetComponent<CardAppreciate>().UpdateInfo(cardList[i]);
                pList[realX].SetActive(true);
                realX++;

            }
        }

        // Leftover widgets from a longer earlier list are hidden, not destroyed.
        for (int i = realX;i < pList.Count;i++)
        {
            pList[i].SetActive(false);
        }
    }
    public UIGrid prefabGrid;
}
