/*
 * Lists the player's cards in a scrolling grid, keeps one card and its grid item selected, and
 * fills a detail view for that card: portrait, fragment or advancement progress, awake stars,
 * level, attributes, partners, and the buttons that fit the card's state. Awake fills allCards
 * from the bag and the equipped slots. Show restores any selection saved in LogicManage, then
 * UpdateCardList rebuilds one grid item per card, picks a visible selection and calls
 * UpdateCardInfo. Most methods read selectCard and selectPrefab, and UpdateCardInfo keeps the two
 * matched. Button handlers forward to other panels or send equip, summon and new-player-guide
 * messages; replies arrive through OnServerReply and OnCardSummonMsgReply, which refresh the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;

/// <summary>
/// Derives from PanelCommon, whose Show and Hide this class reaches through base.Show and
/// base.Hide; the one instance is reachable through Instance once Awake has run.
/// </summary>
public class CardPanel : PanelCommon
{
    public GameObject cardPrefab;
    public UIScrollView cardView;
    public UIGrid uiGrid;
    /// <summary>
    /// Portrait of the selected card; UpdateCardInfo disables it when nothing is selected, tints it
    /// black for unowned cards and white for owned ones.
    /// </summary>
    public UITexture cardIcon;
    public UILabel cardName;
    public UISprite cardType;
    public UISprite cardNation;
    public GameObject cardEquip;
    //武将星级
    public GameObject stars;
    //UI_Card_Star
    public UISprite[] awakeStar;
    
    /// <summary>
    /// Progress bar with two meanings: fragments toward summoning an unowned card, or fragments
    /// toward the next advancement level of an owned one.
    /// </summary>
    public UISlider stoneSlider;
    public UILabel cardStoneNum;
    public UILabel cardLevel;
    /// <summary>
    /// Indexed 0 to 3 by UpdateCardInfo, so it needs at least four labels.
    /// </summary>
    public UILabel[] cardAttr;
    /// <summary>
    /// Its Length sets how many partner slots UpdateCardInfo reads from card.patrner, so the card's
    /// partner array must be at least this long.
    /// </summary>
    public UILabel[] cardPatrner;
    /// <summary>
    /// Entry 1 colors partners whose level is above zero and entry 0 the rest, so at least two
    /// colors are needed.
    /// </summary>
    public Color[] cardPatrnerColor;

    //按钮
    public GameObject getCardButton;
    public GameObject JiangyuanDescrible;
    public GameObject equipCardButton;
    public GameObject unEquipCardButton;
    public GameObject levelUpButton;
    public GameObject levelUpHongDian;
    public GameObject awakeButton;
    public GameObject awakeHongDian;
    public GameObject infoButton;
    public GameObject trainButton;
    public GameObject trainHongDian;
    public GameObject godWeaponButton;

    //文本
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;
    public UILabel txtLabel14;
    public UILabel txtLabel15;

    //背包缓存类型
    enum BAG_TYPE
    {
        FIVE,
        FOUR,
        THREE,
        EQUIP
    }

    /// <summary>
    /// Assigned in Awake; Instance returns null before that.
    /// </summary>
    private static CardPanel instance;
    public static CardPanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Bag cards followed by equipped cards, filled by InitCardList and sorted in place by
    /// UpdateCardList; index lookups elsewhere assume it lines up with cardItems.
    /// </summary>
    private List<Card> allCards = new List<Card>();
    /// <summary>
    /// Grid items created by AddPrefabToGrid in the same order as allCards, hidden ones included,
    /// so after a rebuild cardItems[i] belongs to allCards[i].
    /// </summary>
    private List<GameObject>   cardItems = new List<GameObject>();

    //武将类型图标
    private string[] cardTypes = new string[] { "Main_WuJiang_FaGong", "Main_WuJiang_WuGong", "Main_WuJiang_JunZhu", "Main_WuJiang_ZhiLiao", "Main_WuJiang_FangYu" };
    //国家图标
    private string[] cardNations = new string[] { "UI_Card_CountryWei", "UI_Card_CountryShu", "UI_Card_CountryWu", "UI_Card_CountryQun" };

    /// <summary>
    /// Card shown in the detail view; null means nothing is shown and the portrait is disabled.
    /// </summary>
    private Card selectCard;
    /// <summary>
    /// CardPrefab component on the grid item of selectCard, found under the child named "Card".
    /// </summary>
    private CardPrefab selectPrefab;

    //手机切屏监听
    [HideInInspector]
    public AudioListener mListener = null;
    /// <summary>
    /// Registers the singleton and fills the card list before the panel hides itself, so the list
    /// exists before any Show call.
    /// </summary>
    void Awake()
    {
        instance = this;
        this.InitCardList();
        this.Hide();
    }

    /// <summary>
    /// Fills the static labels from text-table IDs and assigns OnCardSummonMsgReply as the handler
    /// for summon replies on the card summon network object. It then remembers the first active
    /// AudioListener so that Hide can stop its audio.
    /// </summary>
    void Start()
    {
        //名将
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80548);
        //攻击
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        //防御
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80552) + ":";
        //智力
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80553) + ":";
        //速度
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80554) + ":";
        //生命
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80555) + ":";
        //转职属性
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80549) + ":";
        //觉醒属性
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80551);
        //等级上限
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81566);
        //已拥有此将领
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(81567);
        //转职
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80556);
        //觉醒
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80557);
        //培养
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80558);
        //名将
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80548);
        //将缘
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80559);
        
        
        //洗牌回复
        NetworkManager.Instance.cardSummonNetWork.OnTRCallBack = this.OnCardSummonMsgReply;

        //获取场景中的AudioListener
        AudioListener[] AudioListeners = GameObject.FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        // FindObjectsOfType returns every loaded listener; the loop keeps the first whose
        // GameObject is active, and mListener stays null when none is.
        if (AudioListeners != null)
        {
            for (int i = 0; i < AudioListeners.Length; i++)
            {
                if (NGUITools.GetActive(AudioListeners[i]))
                {
                    mListener = AudioListeners[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Drops the current selection so the next UpdateCardList selects the first card that is not
    /// hidden.
    /// </summary>
    public void InitPanelInfo()
    {
        selectCard = null;
        selectPrefab = null;
    }

    /// <summary>
    /// Rebuilds allCards from Player data: every bag card first, then equipment slots 6 through 9
    /// when they hold a Card.
    /// </summary>
    public void InitCardList()
    {
        allCards.Clear();

        //武将背包卡牌
        foreach (Card card in Player.Instance.CardBagItems)
        {
            allCards.Add(card);
        }

        //已装备武将
        if (Player.Instance.EquipItems.Length > 0)
        {
            // Slots 6 to 9 inclusive are read as cards here; an empty slot, or one holding another
            // item type, gives null from the as cast and is skipped.
            for (int i = 6; i < 10; i++)
            {
                Card card = Player.Instance.EquipItems[i] as Card;
                if (null == card)
                {
                    continue;
                }

                // Flagging equipped cards here lets the grid and detail view show the equipped
                // state, and lets the red-dot rule, which needs isEquip, apply to them.
                card.isEquip = true;
                allCards.Add(card);
            }
        }
    }

    /// <summary>
    /// Destroys and recreates every grid item, then settles the selection. It keeps the current
    /// card if that card is still shown, otherwise takes the first card whose ShouldHide is false,
    /// and finally refreshes the detail view.
    /// </summary>
    public void UpdateCardList()
    {
        foreach (GameObject go in cardItems)
        {
            // DestroyImmediate removes the old items at once rather than at the end of the frame,
            // so they are no longer among the grid's children when Reposition runs below.
            DestroyImmediate(go);
        }
        cardItems.Clear();

        // Sorting with the list's default comparer for Card happens before any item is created, so
        // grid order and allCards order match.
        allCards.Sort();
        foreach (Card card in allCards)
        {
            AddPrefabToGrid(card);
        }

        //判断选择的卡片是否满足条件
        //如果选中的卡牌已装备，不新手阶段放到背包中时，默认选择一个
        //如果装备上第一个武将后，判断选择着是装备的第一个武将。如果是则默认选第一个

        if (selectCard != null && allCards.Count > 0 && cardItems.Count > 0)
        {
            // AddPrefabToGrid has already pointed selectPrefab at the new item of a matching card;
            // a selection that has become hidden is dropped so the loop below can choose again.
            if (!selectCard.ShouldHide())
            {
                //进界面会自动选择一个  防止多次重复判断
                UpdateCardInfo(selectCard);
                selectPrefab.SetToSelectPos();
            }
            else
            {
                selectCard = null;
                selectPrefab = null;

            }
        }

        if (selectCard == null && allCards.Count > 0 && cardItems.Count > 0)
        {
            // Example: if allCards[0] is hidden and allCards[1] is not, index 1 is chosen, and
            // cardItems[1] gives its grid item because both lists share indexes.
            for (int i = 0; i < allCards.Count; i++)
            {
                if (!allCards[i].ShouldHide())
                {
                    selectCard = allCards[i];
                    UpdateCardInfo(selectCard);

                    //选中一个
                    selectPrefab = cardItems[i].transform.FindChild("Card").GetComponent<CardPrefab>();
                    selectPrefab.SetToSelectPos();
                    break;
                }
            }
        }

        // Reposition lays out the new children. The last UpdateCardInfo also runs when selectCard
        // is null, which disables the portrait and clears selectPrefab.
        uiGrid.Reposition();
        UpdateCardInfo(selectCard);
    }

    /// <summary>
    /// Builds one grid item for a card and adds it to both cardItems and the grid; a null card adds
    /// nothing.
    /// </summary>
    void AddPrefabToGrid(Card card)
    {
        if (null == card)
        {
            return;
        }

        GameObject cardPrefabGo = Instantiate(cardPrefab) as GameObject;
        if (null != cardPrefabGo)
        {
            // This local named cardPrefab is the CardPrefab component and hides the cardPrefab
            // field for the rest of the block.
            CardPrefab cardPrefab = cardPrefabGo.transform.FindChild("Card").GetComponent<CardPrefab>();
            cardPrefab.UpdateInfo(card, cardView);
            cardItems.Add(cardPrefabGo);
            uiGrid.AddChild(cardPrefabGo.transform);
            // The scale is set back to one after the item has been parented into the grid.
            cardPrefabGo.transform.localScale = Vector3.one;

            // Marks the new item as selected when it shows the current selection, so selectPrefab
            // points at a live item after the rebuild.
            if (selectCard != null
                && cardPrefab.IsSameCard(selectCard))
            {
                cardPrefab.SetToSelectPos();
                selectPrefab = cardPrefab;
            }

            // Hidden cards still get an item, left inactive, which keeps cardItems index-aligned
            // with allCards.
            if (card.ShouldHide())
            {
               cardPrefabGo.SetActive(false);
            }
            else
            {
                cardPrefabGo.SetActive(true);
            }

            //红点
            if (Player.Instance && Player.Instance.IsCardCouldAdvLevelUp(card) && card.isEquip)
            {
                cardPrefab.SetHongdianShow();
            }
            else
            {
                cardPrefab.SetHongdianHide();
            }
        }
    }

    //每次只更新当前信息
    public void UpdateCardInfo(Card card)
    {
        // Sets the selection and redraws the detail view for it; a null card only disables the
        // portrait and the equip marker, then clears selectPrefab. For a card, the buttons are
        // first all hidden and then enabled by state. Unowned cards show fragment progress and a
        // get or info button; owned cards show awake stars, advancement progress, and the
        // level-up, awake, info and train buttons. It ends by syncing selectPrefab with the card
        // and deciding whether the god weapon button shows.
        selectCard = card;

        if (selectCard == null)
        {
            cardIcon.enabled = false;
            cardEquip.SetActive(false);
        }
        else
        {
            cardIcon.enabled = true;

            //更新立绘的显示
            IconData data = DataTableManager.Instance.GetIconDataByID(selectCard.icon);
            // The portrait load runs as a coroutine started on StaticInstance rather than on this
            // panel, so it does not depend on this component's own coroutines.
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(data.texture, cardIcon));
            
            
            // Resets the six action buttons before the state checks below turn the fitting ones
            // back on; infoButton and godWeaponButton are set separately. The type and nation
            // sprites are looked up by index, so cardType must be 0 to 4 and nation 0 to 3.
            HideAllCardButton();

            //类型
            cardType.spriteName = cardTypes[selectCard.cardType];
            //国家
            cardNation.spriteName = cardNations[selectCard.nation];
            cardNation.MakePixelPerfect();
            
            //武将是否已装备
            if (selectCard.isEquip)
            {
                cardEquip.SetActive(true);
                unEquipCardButton.SetActive(true);
            }
            else
            {
                cardEquip.SetActive(false);
                // The equip button shows only for owned cards that are not equipped; the unequip
                // button shows for equipped ones.
                if (selectCard.haveCard)
                {
                    equipCardButton.SetActive(true);
                }
            }

            //武将碎片情况
            int stoneNum = Player.Instance.GetStoneNumByCardID(selectCard.ID);
            // For an unowned card, progress is fragments held over stoneNeed; for example, 12 of
            // 30 shows "12/30" and sets the slider to 0.4.
            if (!selectCard.haveCard)
            {
                cardStoneNum.text = stoneNum + "/" + selectCard.stoneNeed;
                stoneSlider.value = 1.0f * stoneNum / selectCard.stoneNeed;
                
                //武将名字
                cardName.text = DataTableManager.Instance.GetTxtDataByID(selectCard.name);
                cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
                //获得武将按钮
                infoButton.SetActive(true);

                // With enough fragments, the get button takes the place of the info button.
                if (stoneNum >= selectCard.stoneNeed)
                {
                    getCardButton.SetActive(true);
                    infoButton.SetActive(false);
                }

                cardIcon.color = Color.black;

                stars.SetActive(false);
            }
            else
            {
                //觉醒显示
                //每30级+1显示
                int cardsLevelAwakeValue = selectCard.cardSkillLevel / 30;
                // The number of lit stars is cardSkillLevel / 30 with integer division; for
                // example, skill level 75 lights 2 stars and the rest use the background sprite.
                for (int i = 0; i < awakeStar.Length; i++)
                {
                    if (i < cardsLevelAwakeValue)
                    {
                        awakeStar[i].spriteName = "UI_Card_Star";
                    }
                    else
                    {
                        awakeStar[i].spriteName = "UI_Card_StarBK";
                    }
                    awakeStar[i].MakePixelPerfect();


                }

                // Below the maximum advancement level, the cost of the next level is the table's
                // stoneNum for level + 1 times the config factor for the card's star count.
                if (selectCard.cardAdvLevel < selectCard.advLevelMax)
                {
                    CardAdvLevel advLevelData = DataTableManager.Instance.GetCardAdvLevel((selectCard.cardAdvLevel) + 1);
                    List<Card_adv_factor> card_adv_factor = GameConfigManager.gameConfig.card_adv_factor;
                    // Example: a table stoneNum of 20 and a factor of 1.5, with 8 fragments held,
                    // shows "8/30" and a slider of about 0.27.
                    double card_adv_factor1 = card_adv_factor.Find((x) => { return x.star == selectCard.STAR; }).factor;
                    cardStoneNum.text = stoneNum + "/" + (advLevelData.stoneNum * card_adv_factor1);
                    // A zero table cost fills the slider instead of dividing by it.
                    if (advLevelData.stoneNum != 0)
                    {
                        stoneSlider.value = 1.0f * stoneNum / (float)(advLevelData.stoneNum * card_adv_factor1);
                    }
                    else
                    {
                        stoneSlider.value = 1f;
                    }
                }
                else
                {
                    //突出满级显示
                    cardStoneNum.text = DataTableManager.Instance.GetTxtDataByID(810870);
                    // At the maximum advancement level, the label shows text 810870 and the slider
                    // is full.
                    stoneSlider.value = 1f;
                }

                //0 +1 +2 +3 +4 +5
                if (selectCard.cardAdvLevel > 0)
                {
                    // Advanced cards get the level-name prefix and a "+n" suffix, for example "+3"
                    // at advancement level 3; with gmShowID set, the card ID is appended after " :
                    // ".
                    cardName.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(selectCard.name) + "+" + selectCard.cardAdvLevel;
                    if (Player.Instance.gmShowID)
                    {
                        cardName.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(selectCard.name) + "+" + selectCard.cardAdvLevel + " : "+card.ID;
                    }
                    cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
                }
                else
                {
                    cardName.text = DataTableManager.Instance.GetTxtDataByID(selectCard.name);
                    if (Player.Instance.gmShowID)
                    {
                        cardName.text = DataTableManager.Instance.GetTxtDataByID(selectCard.name) + " : " + card.ID;
                    }
                    cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
                }

                levelUpButton.SetActive(true);
                // Same red-dot rule as the grid items: the card must be equipped and able to
                // advance.
                if (Player.Instance && Player.Instance.IsCardCouldAdvLevelUp(selectCard) && selectCard.isEquip)
                {
                    levelUpHongDian.SetActive(true);
                }
                else
                {
                    levelUpHongDian.SetActive(false);
                }

                //觉醒按钮
                awakeHongDian.SetActive(false);
                awakeButton.SetActive(true);

                infoButton.SetActive(true);
                trainButton.SetActive(true);
                trainHongDian.SetActive(false);

                cardIcon.color = Color.white;

                stars.SetActive(true);
            }

            //等级
            int realLevel = card.levelMax < Player.Instance.LEVEL ? card.levelMax : Player.Instance.LEVEL;
            // The shown cap is the smaller of the card's levelMax and the player's level; for
            // example, levelMax 80 with player level 45 and card level 30 shows "30/45".
            cardLevel.text = card.itemSaveInfo.cardLevel.ToString() + "/" + realLevel.ToString();

            for (int i = 0; i < 4; i++)
            {
                // Each of the four advancement attributes is shown rounded to a whole number; only
                // HP gets bonuses applied here.
                float tempValue = card.advAttr[i].value;
                //属性加成
                if (card.advAttr[i].type == PhotonServerLayer.EntityResPropertyType.HP)
                {
                    // The gift bonus is in units of 1/10000; for example, 2000 HP with a bonus of
                    // 500 shows 2100.
                    tempValue = tempValue * ((10000 + Player.Instance.GetGiftAddHP(card.nation, -1))) / 10000.0f;

                    //+7属性加成
                    if (card.STAR == 7)
                    {
                        // For 7-star cards, the table values of card.gift entries for the first
                        // cardAdvLevel indexes are added up when their effect is 774. The sum is
                        // applied as a second 1/10000 multiplier, and missing table rows are
                        // skipped.
                        int percent = 0;
                        for (int index = 0; index < card.cardAdvLevel; ++index)
                        {
                            AdvAttrData advData = DataTableManager.Instance.GetAdvAttrDataTable(card.gift[index]);
                            if (advData == null)
                            {
                                continue;
                            }
                            if (advData.effect == 774)
                            {
                                percent += (int)advData.value;
                            }
                        }
                        // Example: an effect sum of 300 turns 2100 into 2163.
                        tempValue = tempValue * ((10000 + percent)) / 10000.0f;
                    }
                }
                cardAttr[i].text = tempValue.ToString("f0");
            }

            // A partner missing on the card leaves an empty label; a present one is colored by
            // whether GetPatrnerLevel is above zero.
            for (int i = 0; i < cardPatrner.Length; i++)
            {
                if (card.patrner[i] != null)
                {
                    cardPatrner[i].text = DataTableManager.Instance.GetTxtDataByID(card.patrner[i].name);
                    if (card.GetPatrnerLevel(i) > 0)
                    {
                        cardPatrner[i].color = cardPatrnerColor[1];
                    }
                    else
                    {
                        cardPatrner[i].color = cardPatrnerColor[0];
                    }
                }
                else
                {
                    cardPatrner[i].text = string.Empty;
                }
            }
        }

        // The old grid item is unselected only when it shows a different card than the new
        // selection.
        if (selectPrefab != null
            && !selectPrefab.IsSameCard(selectCard))
        {
            selectPrefab.UnSelectMe();
        }

        // Finds the grid item that shows the selection by scanning cardItems; if none matches,
        // selectPrefab keeps its previous value.
        if (selectCard != null)
        {
            foreach (GameObject go in cardItems)
            {
                CardPrefab tempPrefab = go.transform.FindChild("Card").GetComponent<CardPrefab>();
                if (tempPrefab.IsSameCard(selectCard))
                {
                    selectPrefab = tempPrefab;
                    break;
                }
            }
        }
        else
        {
            selectPrefab = null;
        }

        //神兵判断
        if (selectCard != null
            && selectCard.cardLevel >= GameConfigManager.gameConfig.godWeaponOpen_CardLevel && selectCard.godWeapon != -1
            && DataTableManager.Instance.GetSwitchState(SYSSWITCHER.GodWeaponPanel) == true)
        {
            // The god weapon button needs a selection, a card level of at least
            // godWeaponOpen_CardLevel, a godWeapon value other than -1, and the panel's system
            // switch turned on.
            godWeaponButton.SetActive(true);
        }
        else
        {
            godWeaponButton.SetActive(false);
        }

    }

    /// <summary>
    /// Covers the six action buttons that UpdateCardInfo turns on by card state.
    /// </summary>
    private void HideAllCardButton()
    {
        getCardButton.SetActive(false);
        equipCardButton.SetActive(false);
        unEquipCardButton.SetActive(false);
        levelUpButton.SetActive(false);
        awakeButton.SetActive(false);
        trainButton.SetActive(false);
    }

    /// <summary>
    /// Opens the panel. It marks the card panel as the main menu's current type, restores a
    /// selection saved by AddLevel or ShowGetCardWayPanel when LogicManage shows the card panel was
    /// the one left, and rebuilds the list. With reset it scrolls back to the start, and once save
    /// info is loaded it runs the new-player-guide step the player is on.
    /// </summary>
    public void Show(bool reset)
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CARD;
        }

        base.Show();

        // LogicManage holds the selection while another panel is open; it is copied back before
        // UpdateCardList so that the rebuild keeps it.
        if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
        {
            this.selectCard = LogicManage.Instance.selectCard;
            this.selectPrefab = LogicManage.Instance.selectPrefab;
        }

        this.UpdateCardList();

        // ResetPosition moves the view back to its start; the restore at the end of Show can still
        // set the scroll bar from LogicManage afterward.
        if (reset)
        {
            cardView.ResetPosition();
        }

        // Guide steps are skipped until the player's save info has been initialized.
        if (!Player.Instance.isInitSaveInfo)
        {
            return;
        }
        //引导封装
        //进入已装备武将
        bool isFindCard = false;
        
        // The equip-card guide steps point at the first card that is owned but not equipped.
        if ((Player.Instance.NewPlayerGuide == GuideStep.Step_Begin
            || Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard2
            || Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard3)
            && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            // The i < cardItems.Count check inside the loop keeps cardItems[i] in range.
            for (int i = 0; i < allCards.Count; ++i)
            {
                //得到武将但是没装备的武将
                if (allCards[i].haveCard && !allCards[i].isEquip && i < cardItems.Count)
                {
                    isFindCard = true;
                    GuidePanel.Instance.Show();
                    GuidePanel.Instance.SetCardPrefabGuide(cardItems[i], new Vector3(80, 0), DataTableManager.Instance.GetTxtDataByID(1501), new Vector3(380, 0), 120, new Vector3(0, 0, 270));
                    
                    break;
                }
            }

            // With no such card, the guide is hidden, NewPlayerGuide is increased by 2, and the
            // new value is sent to the server.
            if (!isFindCard)
            {
                Debug.LogError("NewPlayerGuide No Card:" + Player.Instance.NewPlayerGuide);
                GuidePanel.Instance.ResetGuideGO();
                GuidePanel.Instance.Hide();
                Player.Instance.NewPlayerGuide = Player.Instance.NewPlayerGuide + 2;
                NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
                msg.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
            }
        }
        else if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardAddLevel 
            && GuidePanel.Instance != null )
        {
            // The level-up, feed and awake guide steps share one pattern: point at the first card
            // whose level reaches the config threshold while a player-wide check passes, or
            // otherwise finish the step.
            GuidePanel.Instance.ResetGuideGO();
            for (int i = 0; i < allCards.Count; ++i)
            {
                //等级大于30
                if (allCards[i].cardLevel >= GameConfigManager.gameConfig.openCardAddLevel && Player.Instance.IsHaveAdvLevelUpCard())
                {
                    // The player-wide check does not depend on i, so the chosen card is the first
                    // one at or above openCardAddLevel.
                    isFindCard = true;
                    GuidePanel.Instance.Show();
                    GuidePanel.Instance.SetCardPrefabGuide(cardItems[i], new Vector3(80, 0), DataTableManager.Instance.GetTxtDataByID(1563), new Vector3(380, 0), 120, new Vector3(0, 0, 270));

                    break;
                }
            }

            // Finishing a step without a card means: record the step, send AddGuideInfoMsg with
            // the step's ID, set NewPlayerGuide back to LastPlayerGuide, and send that. The IDs
            // pair up as 110 for level-up, 109 for feed and 108 for awake, the same pairing used
            // in OpenAdvLevelUpPanel, ShowCardTrainPanel and OpenCardAwakePanel.
            if (!isFindCard)
            {
                Debug.LogError("NewPlayerGuide No Card:" + Player.Instance.NewPlayerGuide);
                //继续下一步引导
                GuidePanel.Instance.ResetGuideGO();
                GuidePanel.Instance.Hide();
                Player.Instance.AddGuideStep(GuideStep.Step_CardAddLevel);
                AddGuideInfoMsg msg = new AddGuideInfoMsg();
                msg.guideID = 110;
                NetworkManager.Instance.addGuidInfo.SendMessage(msg);
                Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
                NewPlayerGuideMsg msg2 = new NewPlayerGuideMsg();
                msg2.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(msg2);
            }
        }
        else if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardFeed
            && GuidePanel.Instance != null )
        {
            GuidePanel.Instance.ResetGuideGO();
            for (int i = 0; i < allCards.Count; ++i)
            {
                //等级大于30
                if (allCards[i].cardLevel >= GameConfigManager.gameConfig.openCardFeedLevel && MainMenuPanel.Instance.IsHaveFeedCard())
                {
                    // Same pattern, using openCardFeedLevel and MainMenuPanel's feed check.
                    isFindCard = true;
                    GuidePanel.Instance.Show();
                    GuidePanel.Instance.SetCardPrefabGuide(cardItems[i], new Vector3(80, 0), DataTableManager.Instance.GetTxtDataByID(1563), new Vector3(380, 0), 120, new Vector3(0, 0, 270));

                    break;
                }
            }

            if (!isFindCard)
            {
                Debug.LogError("NewPlayerGuide No Card:" + Player.Instance.NewPlayerGuide);
                //继续下一步引导
                GuidePanel.Instance.ResetGuideGO();
                GuidePanel.Instance.Hide();
                Player.Instance.AddGuideStep(GuideStep.Step_CardFeed);
                AddGuideInfoMsg msg = new AddGuideInfoMsg();
                msg.guideID = 109;
                NetworkManager.Instance.addGuidInfo.SendMessage(msg);
                Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
                NewPlayerGuideMsg msg2 = new NewPlayerGuideMsg();
                msg2.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(msg2);
            }
        }
        else if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardAwake
            && GuidePanel.Instance != null )
        {
            GuidePanel.Instance.ResetGuideGO();
            for (int i = 0; i < allCards.Count; ++i)
            {
                //等级大于30
                if (allCards[i].cardLevel >= GameConfigManager.gameConfig.openCardAwakeLevel && Player.Instance.IsHaveAwakeCard())
                {
                    // Same pattern, using openCardAwakeLevel and Player's awake check.
                    isFindCard = true;
                    GuidePanel.Instance.Show();
                    GuidePanel.Instance.SetCardPrefabGuide(cardItems[i], new Vector3(80, 0), DataTableManager.Instance.GetTxtDataByID(1563), new Vector3(380, 0), 120, new Vector3(0, 0, 270));

                    break;
                }
            }

            if (!isFindCard)
            {
                Debug.LogError("NewPlayerGuide No Card:" + Player.Instance.NewPlayerGuide);
                //继续下一步引导
                GuidePanel.Instance.ResetGuideGO();
                GuidePanel.Instance.Hide();
                Player.Instance.AddGuideStep(GuideStep.Step_CardAwake);
                AddGuideInfoMsg msg = new AddGuideInfoMsg();
                msg.guideID = 108;
                NetworkManager.Instance.addGuidInfo.SendMessage(msg);
                Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
                NewPlayerGuideMsg msg2 = new NewPlayerGuideMsg();
                msg2.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(msg2);
            }
        }

        // Restores the scroll bar value saved with the selection; it runs after UpdateCardList, so
        // the grid already holds its items.
        if (LogicManage.Instance.TempPanelType == PANELTYPE.CARD)
        {
            //设置卡牌的滑动条
            UIScrollBar mCardScrollBar;
            // The scroll bar is found among the children of the scroll view's parent, the same
            // lookup that AddLevel and ShowGetCardWayPanel use when saving.
            mCardScrollBar = cardView.transform.parent.GetComponentInChildren<UIScrollBar>();
            mCardScrollBar.value = LogicManage.Instance.scrollValue;
        }
    }

    /// <summary>
    /// Stops the audio of the listener found in Start, if the listener and its audio component
    /// exist, before the base hide.
    /// </summary>
    public override void Hide()
    {
        //切屏手机设置
        if (mListener != null && mListener.audio != null)
        {
            mListener.audio.Stop();

        }

        base.Hide();
    }

    //引导
    public void GuideEquipCard()
    {
        // Guide helper: clears the current guide, points it at one action button with a text-table
        // message, and resets the grid scroll; the three helpers below differ only in the button
        // and the text.
        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(equipCardButton, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1502), new Vector3(0, 180), 120);
            cardView.ResetPosition();
        }
    }

    //觉醒武将
    public void GuideAwakeCard()
    {
        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(awakeButton, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1561), new Vector3(0, 180), 120);
            cardView.ResetPosition();
        }
    }

    //剥削武将
    public void GuideFeedCard()
    {
        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(trainButton, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1559), new Vector3(0, 180), 120);
            cardView.ResetPosition();
        }
    }

    //培养卡牌
    public void GuideAddLevelCard()
    {
        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(levelUpButton, new Vector3(0, 30), DataTableManager.Instance.GetTxtDataByID(1557), new Vector3(0, 180), 120);
            cardView.ResetPosition();
        }
    }

    //返回主界面
    public void ReturnPlayerPanel()
    {
        //判断NewEquipPanel是否可以正常使用
        if (NewEquipPanel.instance != null)
        {
            // Shows the equip panel before hiding this one; if that panel does not exist, nothing
            // happens and this panel stays open.
            NewEquipPanel.instance.Show();
            this.Hide();
        }
    }

    /// <summary>
    /// Same as ReturnPlayerPanel, but returns to the main menu.
    /// </summary>
    public void ReturnMainWindow()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.Show();
            this.Hide();
        }
    }

    //显示卡牌详细信息
    public void ShowCardInfoPanel()
    {
        // Needs both a selection and a CardInfoPanel; Show receives the card first, and
        // InitPanelInfo runs after it.
        if (selectCard == null
            || CardInfoPanel.Instance == null)
        {
            return;
        }

        CardInfoPanel.Instance.Show(selectCard);
        CardInfoPanel.Instance.InitPanelInfo();
    }

    //武将已有或能获取
    //获得武将
    public void GetCard()
    {
        // Sends a summon request only for an unowned card whose fragments reach stoneNeed; the
        // reply goes to the handler registered in Start.
        if (selectCard == null)
        {
            return;
        }

        int stoneNum = Player.Instance.GetStoneNumByCardID(selectCard.ID);
        if (stoneNum < selectCard.stoneNeed)
        {
            return;
        }
        else
        {
            if (selectCard.haveCard)
            {
                return;
            }


            CardSummonMsg msg = new CardSummonMsg();
            msg.excelID = selectCard.ID;
            MessageDispatcher.instance.SendMessage(msg);
        }
    }

    //装备
    public void EquipCard()
    {
        // The attribute snapshot into PPTL.oldAttr is taken before the checks, so it happens even
        // when the method returns early.
        Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);

        if (selectCard == null)
        {
            return;
        }

        if (!selectCard.haveCard)
        {
            return;
        }

        // Passes -1 as the second argument and keeps the returned value in type.
        int type = Player.Instance.SendChangeItem2Server(selectCard, -1);

        //战境TOP的图片
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Begin
            && GuidePanel.Instance != null)
        {
            // During the three equip-card guide steps, equipping points the guide at TopPanel's
            // return button and moves NewPlayerGuide to the matching join-battle step, sending it
            // to the server: Step_Begin goes to Step_JoinBattle1, Step_EquipCard2 to
            // Step_JoinBattle2, and Step_EquipCard3 to Step_JoinBattle3.
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(TopPanel.Instance.returnBt, new Vector3(0, -30), DataTableManager.Instance.GetTxtDataByID(1503), new Vector3(-50, -180), 155,
                new Vector3(0, 0, 180));
            //因为本地可以进入新手后添加武将，所以服务器数据可能还是Step_Begin
            Player.Instance.NewPlayerGuide = GuideStep.Step_JoinBattle1;
            NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
            msg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
        }
        else if (Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard2
            && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(TopPanel.Instance.returnBt, new Vector3(0, -30), DataTableManager.Instance.GetTxtDataByID(1503), new Vector3(-50, -180), 155,
                new Vector3(0, 0, 180));
            //因为本地可以进入新手后添加武将，所以服务器数据可能还是Step_Begin
            Player.Instance.NewPlayerGuide = GuideStep.Step_JoinBattle2;
            NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
            msg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
        }
        else if (Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard3
            && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.SetGuideGO(TopPanel.Instance.returnBt, new Vector3(0, -30), DataTableManager.Instance.GetTxtDataByID(1503), new Vector3(-50, -180), 155,
                new Vector3(0, 0, 180));
            //因为本地可以进入新手后添加武将，所以服务器数据可能还是Step_Begin
            Player.Instance.NewPlayerGuide = GuideStep.Step_JoinBattle3;
            NewPlayerGuideMsg msg = new NewPlayerGuideMsg();
            msg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
        }

        if (type == -1)
        {
            return;
        }
    }

    //卸下武将
    public void UnEquipCard()
    {
        // Snapshots attributes into PPTL.oldAttr before asking the server to take the card off, as
        // EquipCard does.
        Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);

        if (selectCard == null)
        {
            return;
        }

        Player.Instance.SendTackOffEquip2Server(selectCard);
    }

    //服务器回复
    //修改源数据，并刷新当前panel信息，但是不重新显示所有的条目
    public void OnServerReply(bool equipCard, Card card)
    {
        // Writes the equip result onto the card and redraws the detail view and the selected grid
        // item. It then rebuilds every grid item so that order and red dots are recomputed.
        card.isEquip = equipCard;
        UpdateCardInfo(card);

        if (selectPrefab != null)
        {
            selectPrefab.UpdateInfo(card, cardView);
        }

        //需要重新设置位置
        UpdateCardList();
    }

    //服务器回复
    public void OnCardSummonMsgReply(CardSummonMsgReply reply)
    {
        //开封武将成功
        if (reply.result == "ok")
        {
            // On "ok", reply.cards is JSON read into TempItemInfos. Each item is added to the
            // player and queued in the award panel with count 1, and reply.stoneNum fragments of
            // its scrap ID are taken away.
            TempItemInfos tempItemInfos = new TempItemInfos();
            tempItemInfos = JsonReader.Deserialize<TempItemInfos>(reply.cards);
            
            foreach (ItemSaveInfo item in tempItemInfos.items)
            {
                Player.Instance.AddItem(item);
                //获得物品
                GetAwardPanel.Instance.SetItemToPanel(item.id ,1);

                //减去武将碎片
                int excelId = DataTableManager.Instance.FindCardScrapID(item.id);
                Player.Instance.MinusItemNum(excelId, reply.stoneNum);
            }

            // The grid is rebuilt before the award panel opens.
            UpdateCardList();

            //获得面板显示
            GetAwardPanel.Instance.ShowAwardPanel();

            //购买成功播放转动效果
            BaseItem card = Player.Instance.GetItemByMongodbID(tempItemInfos.items[0].mongodbID);
            // The first new item is looked up by its mongodbID, so an "ok" reply needs at least
            // one entry in items.
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(7, card);
            }
        }
        else if (reply.result == "notenoughcardstone")
        {
            // Each known failure code maps to its own notice text; other codes show no notice.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81063), NoticeType.Max);
        }
        else if (reply.result == "consume_stuff error")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(966), NoticeType.Max);
        }
        else if (reply.result == "havecard")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81071), NoticeType.Max);
        }

        //召唤失败时不会激发战略点改变消息
        if (reply.result != "ok")
        {
            // Runs for every result except "ok", including codes that show no notice.
            Player.Instance.PPTL.ShowReleaseAP();
        }
    }

    //打开武将升级面板
    public void OpenAdvLevelUpPanel()
    {
        // Below openCardAddLevel, a notice formatted with that level is shown. Otherwise the
        // level-up guide step is finished if it is active, attributes are snapshotted only for a
        // card whose panelPos is not -1, and the advancement panel opens.
        if (selectCard != null)
        {
            if (selectCard.cardLevel < GameConfigManager.gameConfig.openCardAddLevel)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81072), GameConfigManager.gameConfig.openCardAddLevel), NoticeType.Max);
            }
            else
            {
                //引导
                if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardAddLevel)
                {
                    GuidePanel.Instance.ResetGuideGO();
                    GuidePanel.Instance.Hide();
                    Player.Instance.AddGuideStep(GuideStep.Step_CardAddLevel);
                    Debug.Log("AddGuideStep中添加了 ：GuideStep.Step_CardAddLevel");
                    AddGuideInfoMsg msg = new AddGuideInfoMsg();
                    msg.guideID = 110;
                    NetworkManager.Instance.addGuidInfo.SendMessage(msg);
                    Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
                    NewPlayerGuideMsg msg2 = new NewPlayerGuideMsg();
                    msg2.guideID = (int)Player.Instance.NewPlayerGuide;
                    NetworkManager.Instance.newPlayerGuid.SendMessage(msg2);
                }

                //计算面板显示
                if (selectCard.itemSaveInfo.panelPos != -1)  //武将在阵型面板已被装备
                {
                    Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
                }
                ShowPanel.Inst.ShowCardAdvLevelUpPanel(selectCard);
            }
        }
    }

    /// <summary>
    /// Same gate and guide handling as OpenAdvLevelUpPanel, but using openCardAwakeLevel, guide ID
    /// 108 and the awake panel, with no attribute snapshot.
    /// </summary>
    public void OpenCardAwakePanel()
    {
        if (selectCard != null)
        {
            if (selectCard.cardLevel < GameConfigManager.gameConfig.openCardAwakeLevel)
            {
                NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81073), GameConfigManager.gameConfig.openCardAwakeLevel), NoticeType.Max);
            }
            else
            {
                //引导
                if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardAwake)
                {
                    GuidePanel.Instance.ResetGuideGO();
                    GuidePanel.Instance.Hide();
                    Player.Instance.AddGuideStep(GuideStep.Step_CardAwake);
                    Debug.Log("AddGuideStep中添加了 ：GuideStep.Step_CardAwake");
                    AddGuideInfoMsg msg = new AddGuideInfoMsg();
                    msg.guideID = 108;
                    NetworkManager.Instance.addGuidInfo.SendMessage(msg);
                    Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
                    NewPlayerGuideMsg msg2 = new NewPlayerGuideMsg();
                    msg2.guideID = (int)Player.Instance.NewPlayerGuide;
                    NetworkManager.Instance.newPlayerGuid.SendMessage(msg2);
                }
                ShowPanel.Inst.ShowCardAwakePanel(selectCard);
            }

        }
    }

    /// <summary>
    /// Shows the not-open notice 80099; ShowCanNotUse does the same.
    /// </summary>
    public void OpenMethod()
    {
        //功能未开
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80099), NoticeType.Max);
    }

    //点击武将栏，判断是否有未获得未收集齐武将，如果有则闪烁开封按钮 有开启功能时调用
    public bool haveCardCouldCall()
    {
        // Returns true at the first unowned card whose fragments reach stoneNeed, and false when
        // none does or allCards is empty.
        foreach (Card item in allCards)
        {
            int stoneNum = Player.Instance.GetStoneNumByCardID(item.ID);
            if (!item.haveCard && stoneNum >= item.stoneNeed)
            {
                return true;
            }
        }

        return false;
    }

    public void ShowCanNotUse()
    {
        //功能未开
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80099), NoticeType.Max);
    }

    /// <summary>
    /// Replaces selectCard with the allCards entry that has the same ID; with duplicates the last
    /// one wins, and with no match the selection is unchanged. It does not touch selectPrefab or
    /// redraw anything, so UpdateCardList or UpdateCardInfo must run before the change shows.
    /// </summary>
    public void SetSelectCard(Card card)
    {
        foreach (Card card1 in allCards)
        {
            if (card1.ID == card.ID)
            {
                selectCard = card1;
            }
        }
    }

    /// <summary>
    /// Below openCardFeedLevel, only a notice is shown. Otherwise CardTrainPanel is used directly
    /// when it exists, else ShowPanel opens it, and the feed guide step is finished afterward with
    /// ID 109.
    /// </summary>
    public void ShowCardTrainPanel()
    {
        if (selectCard.cardLevel < GameConfigManager.gameConfig.openCardFeedLevel)
        {
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81074), GameConfigManager.gameConfig.openCardFeedLevel), NoticeType.Max);
            return;
        }

        if (CardTrainPanel.instance)
        {
            CardTrainPanel.instance.setTrainCard(this.selectCard);
            CardTrainPanel.instance.Show();
        }
        else if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowCardTrainPanel(selectCard);
        }

        //引导
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_CardFeed)
        {
            GuidePanel.Instance.ResetGuideGO();
            GuidePanel.Instance.Hide();
            Player.Instance.AddGuideStep(GuideStep.Step_CardFeed);
            Debug.Log("AddGuideStep中添加了 ：GuideStep.Step_CardFeed");
            AddGuideInfoMsg msg = new AddGuideInfoMsg();
            msg.guideID = 109;
            NetworkManager.Instance.addGuidInfo.SendMessage(msg);
            Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
            NewPlayerGuideMsg msg2 = new NewPlayerGuideMsg();
            msg2.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(msg2);
        }
    }

    /// <summary>
    /// Saves the selection and scroll position in LogicManage for Show to restore, then looks for a
    /// held item with an ID from 30008 to 30012. When one is found with a table row, the bag opens
    /// and that item is shown a frame later. Without one, the get-way panel opens for 100004 with a
    /// notice.
    /// </summary>
    public void AddLevel()
    {
        bool isEnough = false;



        LogicManage.Instance.selectCard = this.selectCard;
        LogicManage.Instance.selectPrefab = this.selectPrefab;

        //设置卡牌的滑动条
        UIScrollBar mCardScrollBar;
        mCardScrollBar = cardView.transform.parent.GetComponentInChildren<UIScrollBar>();
        LogicManage.Instance.scrollValue = mCardScrollBar.value;

        for (int i = 0; i < Player.Instance.Items.Count; ++i)
        {
            // The list is sorted before index i is read, with the arguments swapped so that the
            // order is the reverse of Item.ItemSort.
            Player.Instance.Items.Sort(delegate(BaseItem a, BaseItem b)
            {
                return Item.ItemSort(b,a);
            });

            if (Player.Instance.Items[i].ID >= 30008 && Player.Instance.Items[i].ID <= 30012)
            {
                // isEnough turns true for any item in the range, even when its table row is
                // missing and the loop goes on.
                isEnough = true;
                ItemData data = DataTableManager.Instance.GetItemDataByID(Player.Instance.Items[i].ID);
                if (data != null)
                {
                    if (MainMenuPanel.Instance)
                    {
                        // Records the main menu's current panel type, which Show set to CARD, so
                        // that a later Show can tell the card panel was the one left.
                        LogicManage.Instance.TempPanelType = MainMenuPanel.Instance.panelType;
                        MainMenuPanel.Instance.ShowBag();
                    }
                    // Keeps the index for DelayShowBook, which reads it a frame later.
                    this.j = i;
                    
                    // Like the portrait load, this coroutine is started on StaticInstance rather
                    // than on this panel.
                    StaticInstance.Instance.StartCoroutine(DelayShowBook());
                    break;
                }
            }
        }

        if (!isEnough)
        {
            ShowPanel.Inst.ShowGetCardWayPanel(100004);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81075), NoticeType.Max);
        }
    }

    /// <summary>
    /// Index into Player.Instance.Items, set by AddLevel for DelayShowBook.
    /// </summary>
    private int j;
    /// <summary>
    /// Waits one frame after ShowBag, then has NormalPanel show the item at index j, cast to Item.
    /// </summary>
    private IEnumerator DelayShowBook()
    {
        yield return null;

        if (NormalPanel.Instance != null)
        {
            NormalPanel.Instance.ShowItem((Item)Player.Instance.Items[j]);

        }
    }

    //打开卡牌获得方式
    public void ShowGetCardWayPanel()
    {
        // The selection and scroll are saved first, even if the method then returns because
        // nothing is selected or CardInfoPanel is missing.
        LogicManage.Instance.selectCard = this.selectCard;
        LogicManage.Instance.selectPrefab = this.selectPrefab;

        //设置卡牌的滑动条
        UIScrollBar mCardScrollBar;
        mCardScrollBar = cardView.transform.parent.GetComponentInChildren<UIScrollBar>();
        LogicManage.Instance.scrollValue = mCardScrollBar.value;

        if (selectCard == null
            || CardInfoPanel.Instance == null)
        {
            return;
        }
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowGetCardWayPanel(selectCard.ID);
        }
    }

    /// <summary>
    /// Shows text 81076 in the tips panel; HideTipsPanel closes it.
    /// </summary>
    public void ShowJiangYuanTips()
    {
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.ShowStringTips(DataTableManager.Instance.GetTxtDataByID(81076));
        }
    }

    public void HideTipsPanel()
    {
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.Hide();
        }
    }

    /// <summary>
    /// Same checks as ShowCardInfoPanel, but prepares the panel with InitCardInfoPanel instead of
    /// InitPanelInfo.
    /// </summary>
    public void ShowCardPatrner()
    {
        if (selectCard == null
            || CardInfoPanel.Instance == null)
        {
            return;
        }

        CardInfoPanel.Instance.Show(selectCard);
        CardInfoPanel.Instance.InitCardInfoPanel();
    }

    /// <summary>
    /// Needs a selection and a CardInfoPanel. Below godWeaponOpen_CardLevel it shows notice 81086,
    /// and MainMenuPanel is then asked to open the god weapon panel with the card and its godWeapon
    /// value.
    /// </summary>
    public void ShowGodWeaponPanel()
    {
        if (selectCard == null
            || CardInfoPanel.Instance == null)
        {
            return;
        }

        if (selectCard.cardLevel < GameConfigManager.gameConfig.godWeaponOpen_CardLevel)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81086), NoticeType.Max);
        }

        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.ShowGodWeaponPanel(selectCard, selectCard.godWeapon);
        }
    }
}
