/*
 * Fills one item slot widget (background, icon, count, name, stars, glow effect and flag overlays)
 * from the item table, falling back to the card table, and hides the slot when neither table has
 * the ID. Each Init overload picks the count text and icon, copies the star count when stars or
 * effects are wanted, and ends with ShowFlag. ShowFlag applies the show* flags, so those flags
 * must be set before Init is called. The glow prefab is instantiated on first use and then reused.
 * ShowItemTips later uses the stored itemID, itemNum and itemInfo to open the tips panel.
 */
using UnityEngine;

public class ShowItemInfo : MonoBehaviour
{
    [HideInInspector]
    public int itemID;
    [HideInInspector]
    public BaseItem itemInfo;

    public UISprite bk;
    public UISprite icon;
    public UISprite iconBg;
    public UISprite salebg;
    public UILabel num;
   
    [HideInInspector]
    public bool showNation;
    public bool showName;
    public UILabel nameLabel;
   
    [HideInInspector]
    public bool showStar;
    public UISprite[] star;
   
    [HideInInspector]
    public bool showPlunder;
    public GameObject plunderGO;
   
    [HideInInspector]
    public bool showVIP;
    public GameObject vipGO;
   
    [HideInInspector]
    public bool showEffect;
    public GameObject effect;
    /// <summary>
    /// Star-tier effect children, filled slot by slot when the effect is created; Init turns off
    /// slots 0 to 6, so the array needs at least seven entries.
    /// </summary>
    public GameObject[] effects;

    [HideInInspector]
    public bool showDoubleAward;
    public GameObject DoubleAward;

    //转盘奖励标志
     [HideInInspector]
    public bool showTurnTableAward;
    public GameObject TurnTableAward;

    [HideInInspector]
    public bool doDrag = false;
    /// <summary>
    /// Optional drag-scroll component, fetched by InitParam and enabled or disabled by ShowFlag
    /// according to doDrag.
    /// </summary>
    private UIDragScrollView dsv;

   
    [HideInInspector]
    public bool showKilled = false;
    public GameObject killedflag;

    public UISprite scrapGO;

    [HideInInspector]
    public int itemNum = 0;

    /// <summary>
    /// Stays -1 until an Init copies a star count, and at -1 ShowFlag hides every star.
    /// </summary>
    private int starNum = -1;
    /// <summary>
    /// Indexed by star count, not by star position: all lit stars share the single entry at
    /// starNum.
    /// </summary>
    string[] starSpriteName = {
									  "Com_Star_Bai",
									  "Com_Star_Bai",
									  "Com_Star_Bai",
									  "Com_Star_Lv",
									  "Com_Star_Lan",
									  "Com_Star_Zi",
									  "Com_Star_Cheng",
									  "Com_Star_Jin",
                                      "Com_Star_Fen" };
    //是否出现幸运图标
    [HideInInspector]
    public bool showLuckyIcon = false;
    public UISprite luckyIcon;

    private void InitParam()
    {
        // Looked up only while not yet cached, so repeated Init calls skip GetComponent.
        if (dsv == null && gameObject != null)
        {
            dsv = gameObject.GetComponent<UIDragScrollView>();
        }
    }

    public void Init(ItemSaveInfo item, int inNum = -1)
    {
        if (gameObject == null)
        {
            return;
        }

        InitParam();
        ItemData idata = DataTableManager.Instance.GetItemDataByID(item.id);
        if (idata != null)
        {
            itemID = item.id;
            // Count text: an explicit inNum wins; otherwise the saved curNum is shown only when
            // the item's table num is not 1; otherwise the text is blank and itemNum keeps its
            // previous value.
            if (inNum >= 0)
            {
                itemNum = inNum;
                num.text = inNum.ToString();
            }
            else if (idata.num != 1)
            {
                itemNum = item.curNum;
                num.text = item.curNum.ToString();
            }
            else
            {
                num.text = "";
            }
            if (showName)
            {
                staticFun.UpdateItemIconInfo(nameLabel, bk, icon, iconBg, idata);
            }
            else
            {
                staticFun.UpdateItemIconInfo(null, bk, icon, iconBg, idata);
            }

            // starNum is refreshed only when stars or effects are shown; otherwise ShowFlag and
            // the effect code see the value from an earlier Init.
            if(this.showStar || this.showEffect)
            {
                this.starNum = idata.star;
            }
            
            ShowFlag();
        }
        else
        {
            CardData cardData = DataTableManager.Instance.GetCardDataByID(item.id);
            if (cardData != null)
            {
                itemID = item.id;

                if (inNum >= 0)
                {
                    num.text = inNum.ToString();
                }
                else
                {
                    num.text = "";
                }
                if (showName)
                {
                    staticFun.UpdateItemIconInfo(nameLabel, bk, icon, iconBg, cardData);
                }
                else
                {
                    staticFun.UpdateItemIconInfo(null, bk, icon, iconBg, cardData);
                }

                if (this.showStar || this.showEffect)
                {
                    this.starNum = cardData.star;
                }
                
                ShowFlag();
            }
            else
            {
                // Unknown in both tables: the slot is hidden, but the effect handling below still
                // runs.
                gameObject.SetActive(false);
            }
        }
        if (this.showEffect)
        {
            
            // The effect prefab is created once, parented here at local offset (0, 2, 0) with unit
            // scale, and its named children are cached into effects.
            if (null == effect)
            {
                effect = Instantiate(SceneInfoManage.Instance.showItemEffect) as GameObject;
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0, 2, 0);
                effect.transform.localScale = new Vector3(1, 1, 1);

                effects[0] = effect.transform.FindChild("EF_UI_LuckDraw_Bai").gameObject;
                effects[1] = effect.transform.FindChild("EF_UI_LuckDraw_Lv").gameObject;
                effects[2] = effect.transform.FindChild("EF_UI_LuckDraw_Lan").gameObject;
                effects[3] = effect.transform.FindChild("Ef_Ui_Zi").gameObject;
                effects[4] = effect.transform.FindChild("Ef_Ui_Cheng").gameObject;
                effects[6] = effect.transform.FindChild("Ef_Ui_Jin").gameObject;
                effects[5] = effect.transform.FindChild("Ef_Ui_Fen").gameObject;
            }
            effect.SetActive(true);
            for (int i = 0; i < 7; i++)
            {
                effects[i].SetActive(false);
            }
            // Only star counts of 5 or more light an effect, at index starNum - 2: star 5 lights
            // effects[3], star 7 lights effects[5], and star 4 or less leaves all of them off; the
            // Length check keeps the index in range.
            if (this.starNum >= 5 && (this.starNum - 2) < effects.Length)
            {
                effects[this.starNum - 2].SetActive(true);
            }
        }
        else if (effect != null)
        {
            effect.SetActive(false);
        }
    }

    public void Init(int id, int inNum = -1)
    {
        if (gameObject == null)
        {
            return;
        }
        // The item table is searched with the ID mapped by FakeItem.GetTrueItemID, while the card
        // fallback below uses the original id.
        int fakeItemID = FakeItem.GetTrueItemID(id);
        InitParam();
        ItemData idata = DataTableManager.Instance.GetItemDataByID(fakeItemID);
        if (idata != null)
        {
            itemID = fakeItemID;

            // Re-activated here because an earlier Init with an unknown ID may have hidden the
            // slot.
            gameObject.SetActive(true);

            if (inNum >= 0)
            {
                itemNum = inNum;
                // Above one million the count is divided by 10000 with integer division and text
                // 80224 is appended, so 2,345,678 becomes "234" plus that text; exactly 1,000,000
                // is shown in full.
                if (itemNum > 1000000)
                {
                    num.text = (itemNum / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
                }
                else
                {
                    num.text = itemNum.ToString();
                }
            }
            else
            {
                num.text = "";
            }

            // Money, gold and silver note use their own icon updaters, and afterwards the name
            // label is set from the item's name text.
            if (CommonItemID.money == itemID)
            {
                staticFun.UpdateMoneyIconInfo(inNum, nameLabel, false, null, bk, icon, iconBg);
                nameLabel.text = DataTableManager.Instance.GetTxtDataByID(idata.name);
            }
            else if (CommonItemID.gold == itemID)
            {
                staticFun.UpdateGoldIconInfo(inNum, nameLabel, false, null, bk, icon, iconBg);
                nameLabel.text = DataTableManager.Instance.GetTxtDataByID(idata.name);
            }
            else if (CommonItemID.silvernote == itemID)
            {
                staticFun.UpdateSilverIconInfo(inNum, nameLabel, false, null, bk, icon, iconBg);
                nameLabel.text = DataTableManager.Instance.GetTxtDataByID(idata.name);
            }
            else
            {
                staticFun.UpdateItemIconInfo(nameLabel, bk, icon, iconBg, idata);
            }
            if (!showName)
            {
                nameLabel.text = "";
            }
            else if (MainMenuPanel.Instance.panelType == PANELTYPE.OneVSThousandPanel)
            {
                // In OneVSThousandPanel the label is moved to y -56 and given text 346, and
                // showName is cleared on this component, so later Init calls blank the label.
                float offsize = -61;
                float posX = nameLabel.transform.localPosition.x;
                nameLabel.transform.localPosition = new Vector3(posX, offsize + 5, 0);
                nameLabel.text = DataTableManager.Instance.GetTxtDataByID(346);
                showName = false;
            }

            if (showNation)
            {
                // The card table is queried with the item's icon value; nations 0 to 3 each append
                // one text entry, and any other value appends nothing.
                CardData data = DataTableManager.Instance.GetCardDataByID(idata.icon);
                if(data != null)
                {
                    switch (data.nation)
                    {
                        case 0:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80230);
                            break;
                        case 1:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80229);
                            break;
                        case 2:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80231);
                            break;
                        case 3:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80228);
                            break;
                    }
                }
            }
            if (this.showStar || this.showEffect)
            {
                this.starNum = idata.star;
            }
            
            ShowFlag();

        }
        else
        {
            CardData cardData = DataTableManager.Instance.GetCardDataByID(id);
            if (cardData != null)
            {
                itemID = id;

                gameObject.SetActive(true);

                if (inNum >= 0)
                {
                    itemNum = inNum;
                    num.text = inNum.ToString();
                }
                else
                {
                    num.text = "";
                }

                staticFun.UpdateItemIconInfo(nameLabel, bk, icon, iconBg, cardData);

                if (showNation)
                {
                    switch (cardData.nation)
                    {
                        case 0:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80230);
                            break;
                        case 1:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80229);
                            break;
                        case 2:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80231);
                            break;
                        case 3:
                            nameLabel.text += DataTableManager.Instance.GetTxtDataByID(80228);
                            break;
                    }
                }
                // This runs after the nation suffix, so with showName off the suffix is cleared as
                // well.
                if (!showName)
                {
                    nameLabel.text = "";
                }

                if (this.showStar || this.showEffect)
                {
                    this.starNum = cardData.star;
                }
                
                ShowFlag();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (this.showEffect)
        {

            if (null == effect)
            {
                effect = Instantiate(SceneInfoManage.Instance.showItemEffect) as GameObject;
                effect.transform.parent = this.transform;
                effect.transform.localPosition = new Vector3(0, 2, 0);
                effect.transform.localScale = new Vector3(1, 1, 1);

                effects[0] = effect.transform.FindChild("EF_UI_LuckDraw_Bai").gameObject;
                effects[1] = effect.transform.FindChild("EF_UI_LuckDraw_Lv").gameObject;
                effects[2] = effect.transform.FindChild("EF_UI_LuckDraw_Lan").gameObject;
                effects[3] = effect.transform.FindChild("Ef_Ui_Zi").gameObject;
                effects[4] = effect.transform.FindChild("Ef_Ui_Cheng").gameObject;
                effects[6] = effect.transform.FindChild("Ef_Ui_Jin").gameObject;
                effects[5] = effect.transform.FindChild("Ef_Ui_Fen").gameObject;
            }

            effect.SetActive(true);
            for (int i = 0; i < 7; i++)
            {
                effects[i].SetActive(false);
            }

            if (this.starNum >= 5 && (this.starNum - 2) < effects.Length)
            {
                effects[this.starNum - 2].SetActive(true);
            }
        }
        else if (effect != null)
        {
            effect.SetActive(false);
        }
    }

    public void InitByIcon(int iconID, string name = "", int quality = 5)
    {
        InitParam();

        // InitByIcon leaves itemID and starNum untouched, so ShowFlag's star, scrap and sale
        // checks use the values from the last Init.
        num.text = "";
        staticFun.UpdateIconInfo(nameLabel, bk, icon, iconBg, iconID, name, quality);

        ShowFlag();
    }

    private void ShowFlag()
    {
        if (showStar)
        {
            // For starNum 3, stars 0 to 2 become visible with starSpriteName[3] and the loop below
            // hides the rest; when starNum is -1 that loop starts at 0 and hides them all.
            for (int i = 0; i < starNum; i++)
            {
                if (star[i])
                {
                    star[i].gameObject.SetActive(true);
                    star[i].spriteName = starSpriteName[starNum];
                }
            }
            for (int i = Mathf.Max(starNum, 0); i < star.Length; i++)
            {
                star[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < star.Length; i++)
            {
                star[i].gameObject.SetActive(false);
            }
        }
        
        if (plunderGO != null)
        {
            if (showPlunder)
            {
                plunderGO.SetActive(true);
            }
            else
            {
                plunderGO.SetActive(false);
            }
        }

        if (vipGO != null)
        {
            if (showVIP)
            {
                vipGO.SetActive(true);
            }
            else
            {
                vipGO.SetActive(false);
            }
        }

        if (dsv != null)
        {
            if (doDrag)
            {
                dsv.enabled = true;
            }
            else
            {
                dsv.enabled = false;
            }
        }

        if (scrapGO != null)
        {

            // The scrap marker shows for card, equipment and deal card scraps and is drawn
            // according to the item's star level.
            ItemData idata = DataTableManager.Instance.GetItemDataByID(itemID);
            if (idata != null)
            {
                if (idata.itemType == ITEMTYPE.CARDSCRAP || idata.itemType == ITEMTYPE.EQUIPSCRAP || idata.itemType == ITEMTYPE.DEAL_CARDSCRAP)
                {
                    scrapGO.enabled = true;
                    staticFun.UpdateItemScrapIcon(scrapGO, idata.star);
                }
                else
                {
                    scrapGO.enabled = false;
                }
            }
            else
            {
                scrapGO.enabled = false;
            }
        }

        if (salebg != null)
        {
            ItemData idata = DataTableManager.Instance.GetItemDataByID(itemID);
            
            // Relies on the sale item types forming one contiguous range from SALE_SCRAP to
            // SALE_EQUIP in ITEMTYPE.
            if (idata != null && idata.itemType >= ITEMTYPE.SALE_SCRAP && idata.itemType <= ITEMTYPE.SALE_EQUIP)
            {
                salebg.enabled = true;
                staticFun.UpdateItemSaleBg(salebg, idata.star);
            }
            else
            {
                salebg.enabled = false;
            }
        }

        if (showDoubleAward)
        {
            if (DoubleAward != null)
            {
                DoubleAward.SetActive(true);
            }
        }
        else
        {
            if (DoubleAward != null)
            {
                DoubleAward.SetActive(false);
            }
        }

        if (showTurnTableAward)
        {
            if (TurnTableAward != null)
            {
                TurnTableAward.SetActive(true);
            }
        }
        else
        {
            if (TurnTableAward != null)
            {
                TurnTableAward.SetActive(false);
            }
        }

        if (showKilled)
        {
            if (killedflag != null)
            {
                killedflag.SetActive(true);
            }
        }
        else
        {
            if (killedflag != null)
            {
                killedflag.SetActive(false);
            }
        }

        if (luckyIcon != null)
        {
            if (showLuckyIcon)
            {
                luckyIcon.enabled = true;
            }
            else
            {
                luckyIcon.enabled = false;
            }
        }
    }

    public void InitItemId(int id)
    {
        itemID = id;
    }
    public void ShowItemTips()
    {
        if (itemInfo != null)
        {
            // Mouse offset from the screen centre, then scaled by 768 / Screen.height: with a
            // height of 1536 and mouse y 1000, posY is (1000 - 768) * 768 / 1536 = 116.
            float posX = Input.mousePosition.x - Screen.width / 2;
            float posY = Input.mousePosition.y - Screen.height / 2;

            posX = posX * 768 / Screen.height;
            posY = posY * 768 / Screen.height;
            TipsPanel.Instance.ShowEquipTips((Item)itemInfo, posX, posY);
        }
        else
        {
            // Without itemInfo the tips are built from itemID and the stored itemNum.
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemID, false, 0, itemNum, 0);
        }
    }

    public void HideItemTips()
    {
        TipsPanel.Instance.Hide();
    }


    public void ChangeEffect(int index,string effectName,bool state)
    {
        if(state)
        {
            // Replaces slot index with the child named effectName under the created effect, which
            // exists only after an Init with showEffect; if no such child is found, the old slot
            // stays hidden.
            if(index < effects.Length)
            {
                effects[index].SetActive(false);
                Transform cessTrans = effect.transform.FindChild(effectName);
                GameObject cessGO = cessTrans != null ? cessTrans.gameObject : null;
                if (cessGO)
                {
                    effects[index] = cessGO;
                    effects[index].SetActive(true);
                }
            }
                
        }
        else
        {
            if (index < effects.Length)
                effects[index].SetActive(false);
        }
    }

    public void Init(BaseItem Info)
    {
        this.itemInfo = Info;
        // The ID-based overload runs with the default count of -1, so the count text is blank.
        this.Init(Info.ID);
    }
}
