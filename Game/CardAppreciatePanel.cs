/*
 * Shows a collection of card entries for the current Nation, grouped into four buckets chosen by
 * star value, with one pooled row object per non-empty bucket and a detail area for one selected
 * card. UpdateCardList rebuilds the buckets from the data table and the player's bag, lays out
 * rows through CardAppreciatePrefab, then picks or keeps a selected card. UpdateCardInfo fills the
 * detail area and keeps selectPrefab pointing at the widget whose card id matches selectCard. The
 * nation buttons change Nation, clear the selection and rebuild the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardAppreciatePanel : PanelCommon
{
    private static CardAppreciatePanel instance;
    /// <summary>
    /// Set in Awake, so it stays null until this panel has woken; CardAppreciatePrefab reads Nation
    /// and titleName through it.
    /// </summary>
    public static CardAppreciatePanel Instance
    {
        get
        {
            return instance;
        }
    }

    #region Property

    private int nation;
    /// <summary>
    /// Setting Nation alone refreshes nothing; the Show*Card methods set it, clear the selection
    /// and then call UpdateCardList.
    /// </summary>
    public int Nation
    {
        set
        {
            nation = value;
        }

        get
        {
            return nation;
        }
    }

    //选择的card
    private CardDataEx selectCard;
    //选择的card预制体


    CardAppreciate selectPrefab;

    public GameObject cardPrefab;

    /// <summary>
    /// Replaced in UpdateCardList by the data table's allCardDataList, so the empty list here only
    /// matters before the first refresh.
    /// </summary>
    List<CardData> cardDataList = new List<CardData>();
    //0.紫将 1.橙将 2.红将 3.金将
    List<List<CardDataEx>> cardList = new List<List<CardDataEx>>();

    /// <summary>
    /// Pool of row objects under uiTable, reused by index; UpdateCardList grows it only when more
    /// rows are needed than exist, and it never shrinks.
    /// </summary>
    List<GameObject> PrefabList = new List<GameObject>();
    [HideInInspector]
    public string[] titleName = { "Main_TuJian_ZiJiang", "Main_TuJian_ChengJiang", "Main_TuJian_HongJiang", "Main_TuJian_JinJiang" };

    /// <summary>
    /// Indexed by selectCard.cardType in UpdateCardInfo, so that value must be in the range 0 to 4.
    /// </summary>
    string[] cardTypes = { "Main_WuJiang_FaGong", "Main_WuJiang_WuGong", "Main_WuJiang_JunZhu", "Main_WuJiang_ZhiLiao", "Main_WuJiang_FangYu" };

    public UIScrollView prefabView;
    public UITable uiTable;

    public UITexture cardIcon;
    public UILabel cardName;
    public UISprite cardType;

    public GameObject weiButton;
    public GameObject shuButton;
    public GameObject wuButton;
    public GameObject qunButton;

    public GameObject weiLSprite;
    public GameObject shuLSprite;
    public GameObject wuLSprite;
    public GameObject qunLSprite;

    #endregion Property

    void Awake()
    {
        instance = this;
        // The four buckets must exist before UpdateCardList, which writes to indexes 0 to 3
        // without checking.
        for (int i = 0;i < 4;i++)
        {
            cardList.Add(new List<CardDataEx>());
        }
        // After every uiTable.Reposition, TableRePosition moves each row to x = 3.
        uiTable.onReposition = TableRePosition;

    }

    public void UpdateCardList()
    {
        for (int i = 0; i  < cardList.Count;i++ )
        {
            cardList[i].Clear();
        }

        for (int j = 0;j < PrefabList.Count;j++)
        {
            PrefabList[j].SetActive(false);
        }
        cardDataList = DataTableManager.Instance.allCardDataList;
        bool haveCard = false;
        for (int i = 0; i < cardDataList.Count;i++ )
        {
            haveCard = false;
            // A card counts as owned only if the bag holds an entry with this id and that entry's
            // haveCard is true; no bag entry means not owned.
            BaseItem card = Player.Instance.FindCardFromBagByID(cardDataList[i].id);
            if (card == null)
            {
                haveCard = false;
            }
            else
            {
                if (((Card)card).haveCard)
                {
                    haveCard = true;
                }
                else
                {
                    haveCard = false;
                }

                // selectCard is not one of the rebuilt entries, so its ishave is refreshed here,
                // but only when the card is found in the bag.
                if (selectCard != null && selectCard.id== card.ID)
                {
                    selectCard.ishave = haveCard;
                }
            }

            // Star 5 goes to bucket 0, 6 to 1, 7 to 2, and any other star to 3; a card with rare 0
            // or less is left out. Example: star 6 with rare 2 goes to bucket 1, star 4 with rare
            // 1 goes to bucket 3.
            if (cardDataList[i].star == 5)
            {
                if (cardDataList[i].rare > 0)
                    cardList[0].Add(new CardDataEx(cardDataList[i],haveCard));
            }
            else if (cardDataList[i].star == 6)
            {
                if (cardDataList[i].rare > 0)
                cardList[1].Add(new CardDataEx(cardDataList[i],haveCard));
            }
            else if (cardDataList[i].star == 7)
            {
                if (cardDataList[i].rare > 0)
                cardList[2].Add(new CardDataEx(cardDataList[i],haveCard));
            }
            else
            {
                if(cardDataList[i].rare>0)
                cardList[3].Add(new CardDataEx(cardDataList[i],haveCard));
            }
        }

        for (int i = 0;i < cardList.Count;i++)
        {
            if (cardList[i].Count > 0)
            {
                // Uses the default ordering of CardDataEx.
                cardList[i].Sort();
            }
        }

        // Counts the rows used so far; a bucket gets a row only if it holds at least one card of
        // the current Nation.
        int realY = 0;
        for (int i = 0; i < cardList.Count; i++)
        {
            if (cardList[i].Count > 0)
            {
                bool isActive = false;
                for (int k = 0;k < cardList[i].Count;k++)
                {
                    if (cardList[i][k].nation == Nation)
                    {
                        isActive = true;
                        break;
                    }
                }

                if (isActive)
                {
                    if (realY >= PrefabList.Count)
                    {
                        GameObject newTemp = UnityEngine.Object.Instantiate(cardPrefab) as GameObject;
                        newTemp.transform.parent = uiTable.transform;
                        newTemp.transform.localScale = Vector3.one;
                        PrefabList.Add(newTemp);
                    }
                    // The row is given the bucket index and the whole bucket; it filters by Nation
                    // itself.
                    PrefabList[realY].transform.FindChild("CardAppreciatePrefab").GetComponent<CardAppreciatePrefab>().UpdateInfo(i, cardList[i]);
                    PrefabList[realY].SetActive(true);
                    realY++;

                }
            }
        }
        // Rows left over from an earlier refresh with more buckets are hidden rather than
        // destroyed.
        for (int j = realY; j < PrefabList.Count; j++)
        {
            PrefabList[j].SetActive(false);
        }

        // Keeps an existing selection and looks its widget up again among the rebuilt rows.
        if (selectCard != null&&cardDataList.Count>0)
        {
            UpdateCardInfo(selectCard);
        }

        // With no selection, picks the first card of the current Nation from the highest bucket
        // that has one. Example: if the nation has cards only in buckets 0 and 2, the first sorted
        // entry of bucket 2 wins.
        if (selectCard == null && cardDataList.Count>0)
        {
            for (int i = cardList.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j < cardList[i].Count; j++)
                {
                    if (cardList[i][j].nation == Nation)
                    {
                        selectCard = cardList[i][j];
                        break;
                    }
                }

                if (selectCard != null)
                {
                    break;
                }
            }

            // This search runs only when no widget is remembered; UpdateCardInfo below searches
            // again in any case.
            if (selectPrefab == null)
            {
                bool getIt = false;
                for (int i = 0; i < PrefabList.Count; i++)
                {
                    if (PrefabList[i].activeSelf)
                    {
                        CardAppreciatePrefab preF = PrefabList[i].transform.FindChild("CardAppreciatePrefab").GetComponent<CardAppreciatePrefab>();
                        for (int j = 0; j < preF.pList.Count; j++)
                        {
                            if (preF.pList[j].transform.FindChild("Card").GetComponent<CardAppreciate>().myData.id == selectCard.id)
                            {
                                selectPrefab = preF.pList[j].transform.FindChild("Card").GetComponent<CardAppreciate>();
                                getIt = true;
                                break;
                            }
                        }

                        if (getIt)
                        {
                            break;
                        }
                    }
                }
            }
        }

        // Triggers TableRePosition through onReposition, then resets the scroll view.
        uiTable.Reposition();
        prefabView.ResetPosition();
        UpdateCardInfo(selectCard);

        // Runs after layout and the detail refresh.
        if (selectPrefab != null)
        {
            selectPrefab.SetToSelectPos();
        }
    }

    /// <summary>
    /// Stores card as the selection and draws it; a null card hides the icon and also clears
    /// selectPrefab.
    /// </summary>
    public void UpdateCardInfo(CardDataEx card)
    {
        selectCard = card;
        if (selectCard == null)
        {
            cardIcon.enabled = false;
        }
        else
        {
            cardIcon.enabled = true;

            IconData iconD = DataTableManager.Instance.GetIconDataByID(selectCard.icon);
            // The texture is set by a coroutine started on StaticInstance, so the icon may update
            // a frame or more later.
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconD.texture, cardIcon));
            if (!selectCard.ishave)
            {
                // A card the player does not own is drawn black.
                cardIcon.color = Color.black;
            }
            else
            {
                cardIcon.color = Color.white;
            }
            cardName.text = DataTableManager.Instance.GetTxtDataByID(selectCard.name);
            cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.star);
            cardType.spriteName = cardTypes[selectCard.cardType];
        }

        if (selectPrefab != null)
        {
            // The previous widget is unselected when the selection was cleared or now points at a
            // different id.
            if (selectCard == null || !selectPrefab.IsSameCard(selectCard.id))
            {
                selectPrefab.UnSelectMe();
            }
        }

        if (selectCard != null)
        {
            bool getIt = false;
            // Only active rows are searched, so a card that the current Nation filter hides is
            // never matched.
            for (int i = 0; i < PrefabList.Count; i++)
            {
                if (PrefabList[i].activeSelf)
                {
                    CardAppreciatePrefab preF = PrefabList[i].transform.FindChild("CardAppreciatePrefab").GetComponent<CardAppreciatePrefab>();
                    for (int j = 0; j < preF.pList.Count; j++)
                    {
                        if (preF.pList[j].transform.FindChild("Card").GetComponent<CardAppreciate>().myData.id == selectCard.id)
                        {
                            selectPrefab = preF.pList[j].transform.FindChild("Card").GetComponent<CardAppreciate>();
                            getIt = true;
                            break;
                        }
                    }

                    if (getIt)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            selectPrefab = null;
        }
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CardAppreciatePanel;
        }


        // The panel type is set first; then the buttons are drawn for Nation before the list is
        // rebuilt for it.
        base.Show();
        UpdataButtonState();
        UpdateCardList();
        uiTable.Reposition();
        prefabView.ResetPosition();

    }
    public void TableRePosition()
    {
        for (int i = 0;i < PrefabList.Count;i++)
        {
            PrefabList[i].transform.localPosition=new Vector3(3,PrefabList[i].transform.localPosition.y,0);
        }
    }

    public void ReturnPlayerPanel()
    {
        // If the target panel is missing, this panel stays open.
        if (NewEquipPanel.instance != null)
        {
            NewEquipPanel.instance.Show();
            Hide();
        }
    }

    public void ReturnMainWindow()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.Show();
            Hide();
        }
    }

    /// <summary>
    /// Swaps in the bucket entry with the same id so later changes apply to the live list; the last
    /// match wins, and nothing is redrawn here.
    /// </summary>
    public void SetSelectCard(CardDataEx card)
    {
        foreach (List<CardDataEx> list in cardList)
        foreach (CardDataEx temp in list)
        {
            if (temp.id == card.id)
            {
                selectCard = temp;
            }
        }
    }


    public void ShowCardInfoPanel()
    {
        // Does nothing without a selection or an existing CardInfoPanel; Show is called before
        // InitPanelInfo.
        if (selectCard == null || CardInfoPanel.Instance == null) return;

        CardInfoPanel.Instance.Show(selectCard);
        CardInfoPanel.Instance.InitPanelInfo();
    }
    /// <summary>
    /// Shrinks every nation button to 0.8 and hides every light, then enlarges and lights the one
    /// matching Nation; any value outside 0 to 3 falls back to the same state as 0.
    /// </summary>
    public void UpdataButtonState()
    {
        weiButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        shuButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        wuButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        qunButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        weiLSprite.SetActive(false);
        shuLSprite.SetActive(false);
        wuLSprite.SetActive(false);
        qunLSprite.SetActive(false);

        switch (Nation)
        {
            case 0:
                weiButton.transform.localScale = Vector3.one;
                weiLSprite.SetActive(true);
                break;
            case 1:
                shuButton.transform.localScale = Vector3.one;
                shuLSprite.SetActive(true);
                break;
            case 2:
                wuButton.transform.localScale = Vector3.one;
                wuLSprite.SetActive(true);
                break;
            case 3:
                qunButton.transform.localScale = Vector3.one;
                qunLSprite.SetActive(true);
                break;
            default:
                weiButton.transform.localScale = Vector3.one;
                weiLSprite.SetActive(true);
                break;
        }

    }
    public void ShowWeiCard()
    {
        UpdateButtonState(weiButton);
        UpdateLightState(weiLSprite);
        // The list is rebuilt only when the nation actually changes, so pressing the current
        // button again keeps the selection.
        if (Nation != (int)Nations.WEI)
        {
            Nation = (int)Nations.WEI;
            selectCard = null;
            UpdateCardList();
            for (int i = 0; i < PrefabList.Count; i++)
            {
                PrefabList[i].transform.localPosition = new Vector3(3, PrefabList[i].transform.localPosition.y, 0);
            }
        }

    }
    public void ShowShuCard()
    {
        UpdateButtonState(shuButton);
        UpdateLightState(shuLSprite);
        if (Nation != (int)Nations.SHU)
        {
            Nation = (int)Nations.SHU;
            selectCard = null;
            UpdateCardList();
        }
    }
    public void ShowWuCard()
    {
        UpdateButtonState(wuButton);
        UpdateLightState(wuLSprite);
        if (Nation != (int)Nations.WU)
        {
            Nation = (int)Nations.WU;
            selectCard = null;
            UpdateCardList();

        }
    }
    public void ShowQunCard()
    {
        UpdateButtonState(qunButton);
        UpdateLightState(qunLSprite);
        if (Nation != (int)Nations.QUNXIONG)
        {
            Nation = (int)Nations.QUNXIONG;
            selectCard = null;
            UpdateCardList();

        }
    }

    /// <summary>
    /// Shrinks all four buttons to 0.8, then restores the given one to full size.
    /// </summary>
    void UpdateButtonState(GameObject button)
    {
        weiButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        shuButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        wuButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        qunButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        button.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Hides all four lights, then shows only the given one.
    /// </summary>
    void UpdateLightState(GameObject lSprite)
    {
        weiLSprite.SetActive(false);
        shuLSprite.SetActive(false);
        wuLSprite.SetActive(false);
        qunLSprite.SetActive(false);
        lSprite.SetActive(true);
    }
}
