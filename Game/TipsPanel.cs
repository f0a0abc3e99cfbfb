/*
 * A single tooltip panel that describes a game item, equipment piece, card, deal box, destiny
 * entry or plain string next to the mouse cursor. ShowItemTips looks an id up in the item table,
 * falls back to the card table, and passes the row to one ShowWindowAs* method chosen by item
 * type; the other public Show*Tips methods fill one layout directly. Each path switches on the
 * layout group it needs and off the others, calls the inherited Show, fills labels and icons from
 * DataTableManager text and icon rows, and ends with RepairPosition, which sizes panelBK and
 * clamps the panel on screen. Positions use a virtual space 768 units tall with its origin at the
 * screen centre.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All layout groups are scene references set in the inspector. Every Show path except Show(Item)
/// sets the active state of all nine groups (equip, itemIcon, itemDescribe, equipBox, cardBox,
/// othersCard, stuffBox, stringLB, destiny), so a new group has to be switched off in each of those
/// paths or it will show through other tooltips.
/// </summary>
public class TipsPanel : PanelCommon
{

    /// <summary>
    /// Equipment layout, filled through attrShow; used by ShowEquipTips and ShowWindowAsEquip.
    /// </summary>
    public GameObject equip;
    /// <summary>
    /// PanelType is set to 0 by Show(Item) and to 1 by ShowEquipTips, while ShowWindowAsEquip
    /// leaves it as the last call set it. Its Refresh return value is read as a height code of 1, 2
    /// or 3.
    /// </summary>
    public NewEquipAttr attrShow;
    /// <summary>
    /// Fixed local position used only by Show(Item); every other path positions the panel with
    /// RepairPosition.
    /// </summary>
    public Vector3 showEquipPanelPos;
    /// <summary>
    /// Background whose height RepairPosition sets for each layout (Show(Item) sets 544 directly);
    /// its width decides which side of the cursor the panel opens on.
    /// </summary>
    public UITexture panelBK;

    /// <summary>
    /// itemIcon and itemDescribe form the simple item layout, shared by ShowWindowAsItem and the
    /// compact ShowWindowAsCard.
    /// </summary>
    public GameObject itemIcon;

    public GameObject itemDescribe;
    public UISprite Icon;
    public UISprite IconBK;
    public UISprite IconBg;
    public UISprite Scrap;
    public UISprite salebg;
    /// <summary>
    /// Stack count label; ShowWindowAsItem hides it first and shows it again only for scrap and
    /// consumable item types.
    /// </summary>
    public UILabel Num;
    public UILabel Name;
    public UILabel Des;

    /// <summary>
    /// Deal-box layout for boxed equipment; boxAttrShow shows the attributes of the equipment row
    /// the box refers to through suitID.
    /// </summary>
    public GameObject equipBox;
    public NewEquipAttr boxAttrShow;
    public UISprite equipBoxIcon;
    public UISprite equipSalebg;
    public UILabel boxName;
    public UILabel boxInfo;
    public GameObject sellInfo;
    public UILabel price;

    /// <summary>
    /// Card layout shared by ShowWindowAsCardBox (boxed card, may show a price) and the table-data
    /// ShowWindowAsCardInfo (never shows a price).
    /// </summary>
    public GameObject cardBox;
    public UISprite cardBoxIcon;
    public UISprite cardBoxIconBK;
    public UISprite cardBoxIconBg;
    public UISprite cardBoxSalebg;
    public UILabel cardBoxName;
    public UILabel cardBoxDescribe;
    public UILabel cardBoxquality;
    public UILabel cardBoxqualityText;
    public UISprite[] cardBoxstar;
    /// <summary>
    /// Needs at least three labels: indices 0, 1 and 2 get the card's three base attribute values.
    /// </summary>
    public List<UILabel> cardBaseAttr;
    public UILabel skillDiscribe;
    public GameObject superSkill;
    public UILabel superSkillDiscribe;
    public GameObject cardPrice;
    public UILabel cardPriceNum;

    /// <summary>
    /// Layout for a player-owned Card instance; the lengths of cardPatrner and othersCardAttr set
    /// how many entries the loops in ShowWindowAsCardInfo(Card) read from the card.
    /// </summary>
    public GameObject othersCard;
    public List<UILabel> cardPatrner;
    public UISprite othersCardIcon;
    public UISprite othersCardIconBK;
    public UISprite othersCardIconBg;
    public UISprite othersCardSalebg;
    public UILabel othersCardName;
    public UILabel othersCardDescribe;
    public UILabel othersCardLv;
    public UILabel othersCardLvText;
    public UISprite[] othersCardstar;
    public List<UILabel> othersCardAttr;
    public UILabel cardSkillDiscribe;
    public GameObject cardSuperSkill;
    public UILabel cardSuperSkillDiscribe;

    /// <summary>
    /// Deal-box layout for boxed materials and boxed card scraps, filled by ShowWindowAsStuffBox.
    /// </summary>
    public GameObject stuffBox;
    public UISprite stuffBoxIcon;
    public UISprite stuffBoxIconBk;
    public UISprite stuffBoxIconBg;
    public UISprite stuffBoxSaleBg;
    public UISprite stuffScrapFlag;
    public UILabel stuffBoxName;
    public UILabel stuffBoxDescribe;
    public UILabel stuffInfo;
    public GameObject stuffSellInfo;
    public UILabel stuffPrice;

    /// <summary>
    /// Free-text layout used only by ShowStringTips; its height drives the panel height there.
    /// </summary>
    public UILabel stringLB;

    /// <summary>
    /// Destiny layout filled by ShowDestinyTips with icon, name, level and level description.
    /// </summary>
    public GameObject destiny;
    public UISprite destinyIcon;
    public UILabel destinyName;
    public UILabel destinyLv;
    public UILabel destinyDes;

    /// <summary>
    /// Static captions, each filled once in Start from the text table.
    /// </summary>
    public UILabel txtLabel2;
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
    public UILabel txtLabel16;
    public UILabel txtLabel17;
    public UILabel txtLabel18;
    public UILabel txtLabel19;
    public UILabel txtLabel20;
    public UILabel txtLabel21;
    public UILabel txtLabel22;
    public UILabel txtLabel23;
    public UILabel txtLabel24;
    public UILabel txtLabel25;
    public UILabel txtLabel26;
    public UILabel txtLabel27;
    public UILabel txtLabel28;
    public UILabel txtLabel29;
    public UILabel txtLabel30;
    public UILabel txtLabel31;
    public UILabel txtLabel32;
    public UILabel txtLabel33;
    public UILabel txtLabel34;
    public UILabel txtLabel35;
    public UILabel txtLabel36;
    public UILabel txtLabel37;
    public UILabel txtLabel38;
    public UILabel txtLabel39;

    /// <summary>
    /// Icon frame sprite per star rating, read as itemNames[star - 1] with star 0 or below clamped
    /// to index 0; with eight entries, star must be at most 8. For example star 3 picks index 2.
    /// </summary>
    static string[] itemNames = {"Com_Hui", "Com_Bai", "Com_Lv", "Com_Lan", "Com_Zi", "Com_Cheng", "Com_Fen", "Com_Jin"};
    /// <summary>
    /// Scrap badge per star, indexed like itemNames; the first two entries match, so stars 0, 1 and
    /// 2 all get the same badge.
    /// </summary>
    static string[] scrapName = { "Scrap_Bai", "Scrap_Bai", "Scrap_Lv", "Scrap_Lan", "Scrap_Zi", "Scrap_Cheng", "Scrap_Fen", "Scrap_Jin" };
    /// <summary>
    /// Icon background per star, indexed like itemNames and passed to staticFun.AddIconBG.
    /// </summary>
    static string[] itemIconBk = { "Com_BK_Hui", "Com_BK_Bai", "Com_BK_Lv", "Com_BK_Lan", "Com_BK_Zi", "Com_BK_Cheng", "Com_BK_Hong", "Com_BK_Jin" };

    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken and, if more than one
    /// exists, refers to the last one woken.
    /// </summary>
    static TipsPanel instance;
    public static TipsPanel Instance { get { return instance; } }

    /// <summary>
    /// Registers the singleton and starts the panel hidden. It calls base.Hide instead of the
    /// override because no press poll can be running yet.
    /// </summary>
    void Awake()
    {
        instance = this;
        base.Hide();
    }

    // Use this for initialization
    void Start()
    {
        // Trailing ":" is added here in code for caption-style labels, so the text rows are
        // expected to hold the bare words.
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80829) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80630);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80830);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80831);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80910);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80832)+":";
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80833);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80484) + ":";
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80576);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80817);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80818);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80609);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80484) + ":";
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(81630);
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(81587);
        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(80563)+":";
        txtLabel20.text = DataTableManager.Instance.GetTxtDataByID(80564) + ":";
        txtLabel21.text = DataTableManager.Instance.GetTxtDataByID(80565) + ":";
        txtLabel22.text = DataTableManager.Instance.GetTxtDataByID(80566) + ":";
        txtLabel23.text = DataTableManager.Instance.GetTxtDataByID(80568) + ":";
        txtLabel24.text = DataTableManager.Instance.GetTxtDataByID(80569) + ":";
        txtLabel25.text = DataTableManager.Instance.GetTxtDataByID(80665);
        txtLabel26.text = DataTableManager.Instance.GetTxtDataByID(80832) + ":";
        txtLabel27.text = DataTableManager.Instance.GetTxtDataByID(80550)+ ":";
        txtLabel28.text = DataTableManager.Instance.GetTxtDataByID(81630);
        txtLabel29.text = DataTableManager.Instance.GetTxtDataByID(80550) + ":";
        txtLabel30.text = DataTableManager.Instance.GetTxtDataByID(3) + ":";
        txtLabel31.text = DataTableManager.Instance.GetTxtDataByID(2) + ":";
        txtLabel32.text = DataTableManager.Instance.GetTxtDataByID(4) + ":";
        txtLabel33.text = DataTableManager.Instance.GetTxtDataByID(5) + ":";
        txtLabel34.text = DataTableManager.Instance.GetTxtDataByID(80549) + ":";
        txtLabel35.text = DataTableManager.Instance.GetTxtDataByID(80568) + ":";
        txtLabel36.text = DataTableManager.Instance.GetTxtDataByID(80569) + ":";
        txtLabel37.text = DataTableManager.Instance.GetTxtDataByID(80834) + ":";
        txtLabel38.text = DataTableManager.Instance.GetTxtDataByID(80834) + ":";
        txtLabel39.text = DataTableManager.Instance.GetTxtDataByID(80576);

    }


    /// <summary>
    /// Stops the press poll before hiding. CancelInvoke by name removes every pending repeat of
    /// CheckPressState, including several scheduled by repeated ShowItemTips calls.
    /// </summary>
    public override void Hide()
    {
        CancelInvoke("CheckPressState");
        base.Hide();

    }

    /// <summary>
    /// Shows an owned equipment Item at the fixed showEquipPanelPos rather than near the cursor. It
    /// does not switch layout groups, so whatever groups the previous tooltip left active stay
    /// active.
    /// </summary>
    public void Show(Item item)
    {
		// Panels at level 2 are closed even when item turns out to be null and nothing is shown.
		PanelManage.Instance.ClosePanelByLevel (2);

		if (item == null) {
			return;
		}

		// PanelType 0 is set before Refresh so the attribute view renders in this mode for this
		// call.
		if (attrShow) {
			attrShow.PanelType = 0;
			attrShow.Refresh (item);
		}
	
		base.Show ();
		transform.localPosition = new Vector3 (showEquipPanelPos.x, showEquipPanelPos.y, showEquipPanelPos.z);
		// 544 matches panelHeightAll in RepairPosition, the full height of the background.
		panelBK.height = 544;
    }

    /// <summary>
    /// Polled every 0.2 s after ShowItemTips (first run 0.1 s later). The tooltip stays while any
    /// of the left, right or middle buttons is held and hides on the first poll with none held, so
    /// it acts as a press-and-hold tooltip.
    /// </summary>
    void CheckPressState()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            return;
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Converts the cursor to panel space and shows the tooltip for a table id there; the optional
    /// arguments are passed through to ShowItemTips unchanged.
    /// </summary>
    public void ShowItemTipsAtCurPos(int id,bool isSell=false,int price=0,int itemNum=0,float uprice=0)
    {
        // Moves the origin from the bottom-left pixel to the screen centre. Screen.width / 2 is
        // integer division, so an odd width drops half a pixel.
        float x = Input.mousePosition.x - Screen.width / 2;
        float y = Input.mousePosition.y - Screen.height / 2;

        // Both axes are scaled by 768 / Screen.height into the virtual 768-tall space. Example on
        // 1920x1080 with the mouse at (1440, 810): centred (480, 270), scaled (341.3, 192).
        x = (x) * 768f / Screen.height;
        y = (y) * 768f / Screen.height;

        ShowItemTips(id, x, y,isSell,price,itemNum,uprice);
    }

    /// <summary>
    /// Item rows win over card rows: the card table is queried only when no item row has this id.
    /// When neither table has it, the panel hides and a notice is shown instead.
    /// </summary>
    public void ShowItemTips(int id, float x, float y,bool isSell=false,int price=0,int itemNum=0,float uprice=0)
    {
        ItemData item = DataTableManager.Instance.GetItemDataByID(id);
        CardData cardData=null;

        // The press poll starts before the lookup, on every call to this method; Hide is what
        // cancels it.
        InvokeRepeating("CheckPressState", 0.1f, 0.2f);
        if (item == null)
        {
            cardData = DataTableManager.Instance.GetCardDataByID(id);
        }

        if (item != null)
        {
            // Works on a copy so the num change below does not alter the shared table row.
            ItemData temp = new ItemData();
            temp.Copy(item);
            // For the three currency ids the tooltip shows the amount passed by the caller as
            // itemNum; for every other item num stays as copied from the table.
            if (id == CommonItemID.gold || id == CommonItemID.money || id == CommonItemID.silvernote)
            {
                temp.num = itemNum;
            }
            // The type tests compare enum ordinals as ranges, so they depend on WEAPON..TALISMAN
            // and DEAL_WEAPON..DEAL_TALISMAN being contiguous in ITEMTYPE. Order matters:
            // equipment, then boxed equipment, boxed card, boxed stuff or card scrap, and
            // everything else falls to the plain item layout.
            if ((int)ITEMTYPE.WEAPON <= (int)temp.itemType && (int)temp.itemType <= (int)ITEMTYPE.TALISMAN)
            {
                ShowWindowAsEquip(temp, x, y);
            }
            else if ((int)ITEMTYPE.DEAL_WEAPON <= (int)temp.itemType && (int)temp.itemType <= (int)ITEMTYPE.DEAL_TALISMAN)
            {
                ShowWindowAsEquipBox(temp, x, y,isSell,price,uprice);
            }
            else if (temp.itemType==ITEMTYPE.DEAL_CARD)
            {
                ShowWindowAsCardBox(temp, x, y, isSell, price, uprice);
            }
            else if (temp.itemType == ITEMTYPE.DEAL_STUFF || temp.itemType == ITEMTYPE.DEAL_CARDSCRAP)
            {
                ShowWindowAsStuffBox(temp, x, y, isSell, price, uprice);
            }
            else
            {
                ShowWindowAsItem(temp, x, y);
            }
        }
        else if (cardData != null)
        {
            // A CARD row gets the full card layout with stats and skills; any other card-table
            // type gets the compact icon-and-description layout.
            if (cardData.itemType == ITEMTYPE.CARD)
            {
                ShowWindowAsCardInfo(cardData, x, y);
            }
            else
            {
                ShowWindowAsCard(cardData, x, y);
            }
        }

        else
        {
            // base.Hide is used here, so the press poll started above keeps running; it only calls
            // Hide.
            base.Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81491));
            return;
        }
    }

    /// <summary>
    /// Full card layout for a card table id. This path starts no press poll and does nothing for an
    /// unknown id.
    /// </summary>
    public void ShowCardTips(int id, float x, float y)
    {
        CardData cardData = DataTableManager.Instance.GetCardDataByID(id);
        if (cardData != null)
        {
            ShowWindowAsCardInfo(cardData, x, y);
        }
    }

    /// <summary>
    /// Shows an owned equipment Item at the caller's position. Unlike ShowItemTips it starts no
    /// press poll, so the caller is responsible for hiding it.
    /// </summary>
    public void ShowEquipTips(Item myequip, float x, float y)
    {
        if (myequip == null)
        {
            return;
        }

        equip.SetActive(true);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        // The inherited parameterless Show is used, since the Show(Item) overload would close
        // level-2 panels and force a fixed position.
        Show();

        if (attrShow)
        {
            // PanelType 1 selects this mode before the first Refresh; the godAttrPanel offset is
            // chosen afterwards because it depends on how Refresh laid out starPanel.
            attrShow.PanelType = 1;
            attrShow.Refresh(myequip);

            // A zero Y scale on starPanel means the star section is collapsed, so the god
            // attribute block moves up to -166 instead of -277.
            if (attrShow.starPanel.localScale.y == 0)
            {
                attrShow.godAttrPanel.transform.localPosition = new Vector3(0, -166, 0);

            }
            else
            {
                attrShow.godAttrPanel.transform.localPosition = new Vector3(0, -277, 0);
            }
        }
        
		itemIcon.SetActive(false);
        itemDescribe.SetActive(false);

		//显示排序，处理一些问题
		int height = attrShow.Refresh (myequip);
		// Refresh is run again to get a height code: 1, 2 and 3 map to panel heights 280, 464 and
		// 660. Any other value skips RepairPosition, leaving panelBK's height and the panel
		// position as the previous tooltip set them.
		switch (height) {
		case 1:
			RepairPosition(280, x, y);
			break;
		case 2:
			RepairPosition(464, x, y);
			break;
		case 3:
			RepairPosition(660, x, y);
			break;
		}

    }

    /// <summary>
    /// Shows free text at the cursor, using the same cursor conversion as ShowItemTipsAtCurPos.
    /// Show is called before the text is set, and no press poll is started.
    /// </summary>
    public void ShowStringTips(string str)
    {
        Show();

        float x = Input.mousePosition.x - Screen.width / 2;
        float y = Input.mousePosition.y - Screen.height / 2;

        x = (x) * 768f / Screen.height;
        y = (y) * 768f / Screen.height;

        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(true);
        stringLB.text = str;
        destiny.SetActive(false);

        othersCard.SetActive(false);
        // Panel height is the label's height after the new text is assigned, plus 40 units of
        // padding.
        RepairPosition(stringLB.height+40, x, y);
    }

	/// <summary>
	/// Returns silently before showing anything when either the destiny row or its row for this
	/// level is missing.
	/// </summary>
	public void ShowDestinyTips(int id,int lv)
	{
        DestinyData data = DataTableManager.Instance.GetDestinyDataByID(id);
		if (data == null)
		{
			return;
		}
		// The description comes from the per-level row, while the name, icon and levelMax come
		// from the destiny row.
		DestinyLevelData lvData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(id, lv);
		if (lvData == null)
		{
			return;
		}

        float x = Input.mousePosition.x - Screen.width / 2;
        float y = Input.mousePosition.y - Screen.height / 2;

        x = (x) * 768f / Screen.height;
        y = (y) * 768f / Screen.height;

        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(true);

        othersCard.SetActive(false);
        Show();

		IconData iconData = DataTableManager.Instance.GetIconDataByID(data.destinyIcon);
		if (iconData != null)
		{
			// The icon coroutine runs on StaticInstance instead of this panel, so it keeps running
			// even if this panel's GameObject is deactivated while the icon loads.
			StaticInstance.Instance.StartCoroutine (IconManage.instance.SetIcon(iconData.atlas, destinyIcon, iconData.name));
		}
		destinyName.text = DataTableManager.Instance.GetTxtDataByID(data.destinyName);
		// Level text uses NGUI colour tags: level 3 of 10 becomes "[32BBFA]3[00FF00]/10", the
		// current level in blue and the slash and maximum in green.
		destinyLv.text = "[32BBFA]"+lv+"[00FF00]/"+data.levelMax;
		destinyDes.text = DataTableManager.Instance.GetTxtDataByID(lvData.description);

        // The destiny layout has a fixed height of 213.
        RepairPosition(213, x, y);
	}
	
    /// <summary>
    /// Table equipment row at the cursor. attrShow.PanelType is not set here, so the view keeps the
    /// mode from the last Show(Item) or ShowEquipTips call.
    /// </summary>
    void ShowWindowAsEquip(ItemData item, float x, float y)
    {
        if (item == null)
        {
            return;
        }

       
        equip.SetActive(true);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        // Show must run after the groups are switched so the panel appears with only the equip
        // group active.
        Show();

        if (attrShow)
        {
            attrShow.Refresh(item);
        }
		
		//显示排序，处理一些问题
		int height = attrShow.Refresh (item);
		// Same height-code mapping as ShowEquipTips: 1 to 280, 2 to 464, 3 to 660, and any other
		// code leaves size and position unchanged.
		switch (height) {
		case 1:
			RepairPosition(280, x, y);
			break;
		case 2:
			RepairPosition(464, x, y);
			break;
		case 3:
			RepairPosition(660, x, y);
			break;
		}

    }

    /// <summary>
    /// Simple layout for items that are neither equipment nor deal boxes, plus currencies, with an
    /// optional owned count, scrap badge and sale background.
    /// </summary>
    void ShowWindowAsItem(ItemData item, float x, float y)
    {
        if (item == null)
        {
            return;
        }
        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        itemIcon.SetActive(true);
        itemDescribe.SetActive(true);
        // Hidden by default; only the scrap and consumable branches below turn it back on.
        Num.gameObject.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        Show();


        // Missing icons fall back to icon id 0 and are logged; this lookup does not feed the icon
        // sprites, which the staticFun helpers below set.
        IconData iconData = DataTableManager.Instance.GetIconDataByID(item.icon);
        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + item.icon.ToString());
        }

        // Currencies take the amount in item.num (the caller's itemNum) through the matching
        // staticFun helper, and then Name is overwritten with the plain table name.
        if (CommonItemID.money == item.id)
        {
            staticFun.UpdateMoneyIconInfo(item.num, Name, false, null, IconBK, Icon, IconBg);
            Name.text = DataTableManager.Instance.GetTxtDataByID(item.name);
        }
        else if (CommonItemID.gold == item.id)
        {
            staticFun.UpdateGoldIconInfo(item.num, Name, false, null, IconBK, Icon, IconBg);
            Name.text = DataTableManager.Instance.GetTxtDataByID(item.name);
        }
        else if (CommonItemID.silvernote == item.id)
        {
            staticFun.UpdateSilverIconInfo(item.num, Name, false, null, IconBK, Icon, IconBg);
            Name.text = DataTableManager.Instance.GetTxtDataByID(item.name);
        }
        else
        {
            // Non-currency items get name, frame, icon and background set together from the row by
            // one helper.
            staticFun.UpdateItemIconInfo(Name, IconBK, Icon, IconBg, item);
        }

        
        Des.text = DataTableManager.Instance.GetTxtDataByID(item.description);
        // Scrap items show a star badge and the player's total count for this table id.
        if (item.itemType == ITEMTYPE.EQUIPSCRAP || item.itemType== ITEMTYPE.CARDSCRAP)
        {

            Scrap.gameObject.SetActive(true);
            // Badge index follows the itemNames rule: star 0 or below uses index 0, otherwise star
            // - 1.
            Scrap.spriteName = scrapName[item.star <= 0 ? 0 : item.star - 1];

            int num = Player.Instance.GetItemNumByExcelID(item.id);
            Num.gameObject.SetActive(true);
            Num.text = num.ToString();

        }
        else if (item.itemType == ITEMTYPE.MEDIC
            || item.itemType == ITEMTYPE.STUFFITEMBEGIN
            || item.itemType == ITEMTYPE.RECIPE
            || item.itemType == ITEMTYPE.STONE
            || item.itemType == ITEMTYPE.USERITEM
            || item.itemType == ITEMTYPE.SELECTITEM)
        {
            Scrap.gameObject.SetActive(false);
            Num.gameObject.SetActive(true);
            int num = 0;

            // Consumable-like types show the curNum of the bag entry FindItemFromBagByID returns,
            // or 0 when the player has none.
            BaseItem baseItem = Player.Instance.FindItemFromBagByID(item.id);
            if (baseItem != null)
            {
                num = baseItem.itemSaveInfo.curNum;
            }

            Num.text = num.ToString();
        }
        else
        {
            Scrap.gameObject.SetActive(false);
        }

        if (salebg != null)
        {
            // The DEAL_BEGIN..DEAL_END ordinal range marks deal items; the item null test here
            // always passes because the method returned earlier on null.
            if (item != null && (int)item.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)item.itemType <= (int)ITEMTYPE.DEAL_END)
            {
                salebg.enabled = true;
                staticFun.UpdateItemSaleBg(salebg, item.star);
            }
            else
            {
                salebg.enabled = false;
            }
        }

		//显示排序，处理一些问题
		if(item.itemType == ITEMTYPE.FASHIONEQUIP)
		{
			// Fashion equipment sizes the panel from the description label height plus 200.
			RepairPosition(Des.height+200, x, y);
		}
		else
		{
			float descrbeHeigh ;
			// Counts description rows of 54 units, rounding up: height 120 gives 2.22, the
			// non-zero remainder adds 1 to make 3.22, and (int)(3.22 - 1) * 54 + 250 = 358.
			descrbeHeigh = (Des.localSize.y/54f);
			if(Des.localSize.y%54f!=0)
			{
				descrbeHeigh++;
			}
			// Exactly 54 gives 1, so the height stays 250 and one row is built into the base; 108
			// gives 304; an empty description of height 0 gives (int)(-1) * 54 + 250 = 196.
			var heightTemp = 250 + (int)(descrbeHeigh-1.0f)*54;

			RepairPosition(heightTemp, x, y);
		}

    }

    /// <summary>
    /// Compact card layout reusing the simple item widgets for card-table rows whose type is not
    /// CARD, with a fixed height of 250.
    /// </summary>
    void ShowWindowAsCard(CardData card, float x, float y)
    {
        if (card == null)
        {
            return;
        }
        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        itemIcon.SetActive(true);
        itemDescribe.SetActive(true);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        Show();

        IconData iconData = DataTableManager.Instance.GetIconDataByID(card.icon);
        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + card.icon.ToString());
        }

        Name.text = DataTableManager.Instance.GetTxtDataByID(card.name);

        // The icon comes from the resolved icon row, which is icon 0 when the card's own icon id
        // is missing.
        StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, Icon, iconData.name, true));
        Des.text = DataTableManager.Instance.GetTxtDataByID(card.dpInTips);
        // Frame chosen by card star with the same clamping as itemNames; IconBg and the count
        // label are not updated on this path.
        IconBK.spriteName = itemNames[card.star <= 0 ? 0 : card.star - 1];

        Scrap.gameObject.SetActive(false);

        RepairPosition(250, x, y);
    }

    /// <summary>
    /// Boxed equipment: suitID names the equipment row inside, whose attributes fill boxAttrShow,
    /// while the name, description and icon come from the box row itself.
    /// </summary>
    void ShowWindowAsEquipBox(ItemData item,float x, float y,bool isSell, int sellPrice,float uprice = 0)
    {
        if (item == null)
        {
            return;
        }
        equip.SetActive(false);
        equipBox.SetActive(true);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        Show();

        // If suitID does not resolve, boxAttrShow is not refreshed and the rest of the box is
        // still shown.
        ItemData newItem = DataTableManager.Instance.GetItemDataByID(item.suitID);

        if (null != boxAttrShow && newItem != null)
        {
            boxAttrShow.Refresh(newItem);
        }

        IconData iconData = null;
        if (item != null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(item.icon);

            if (equipSalebg != null)
            {
                // Items reaching this method are in the DEAL_WEAPON..DEAL_TALISMAN range, so the
                // sale background is expected to be enabled here, tinted by the box's star.
                if (item != null && (int)item.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)item.itemType <= (int)ITEMTYPE.DEAL_END)
                {
                    equipSalebg.enabled = true;
                    staticFun.UpdateItemSaleBg(equipSalebg, item.star);
                }
                else
                {
                    equipSalebg.enabled = false;
                }
            }
        }
        else
        {
            Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81491));
            return;
        }

        // Falls back to icon id 0 and logs the missing id when the box's icon row is absent.
        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + item.icon.ToString());
        }
        StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, equipBoxIcon, iconData.name));

        boxName.text = DataTableManager.Instance.GetTxtDataByID(item.name);
        boxInfo.text = DataTableManager.Instance.GetTxtDataByID(item.description);
        // Price line: the sell price in green, then the caption from the text table and the unit
        // price in orange inside full-width brackets.
        if (isSell)
        {
            sellInfo.SetActive(true);
            // inum is the first decimal digit of the unit price: 2.0 gives 0 and prints "2", 2.5
            // gives 5 and prints "2.5", and 12.34 gives 3 and prints "12.3". A value like 2.04
            // also has digit 0 and prints "2".
            int inum = (int)(uprice * 10f) % 10;
            string speUPrice = inum == 0 ? ((int)uprice).ToString() : uprice.ToString("f1");
            price.text = "[00FF00]" + sellPrice + "（" + DataTableManager.Instance.GetTxtDataByID(81492) + " [FF6400]" + speUPrice + "[00FF00]）";
        }
        else
        {
            sellInfo.SetActive(false);
        }

		//显示排序，处理一些问题
		RepairPosition(560, x, y);
    }

    /// <summary>
    /// Boxed card: suitID names the card row whose stats and skills are shown, while the name,
    /// description and icon come from the box row.
    /// </summary>
    void ShowWindowAsCardBox(ItemData item, float x, float y, bool isSell, int sellPrice, float uprice = 0)
    {
        if (item == null)
        {
            return;
        }
        // 540 without a super skill; raised to 690 when the card has one.
        int panelHegiht = 540;

        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(true);
        stuffBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        Show();

        // Without the inner card row nothing useful can be shown, so the panel hides and a notice
        // replaces it.
        CardData newCard = DataTableManager.Instance.GetCardDataByID(item.suitID);
        IconData iconData = null;
        if (newCard != null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(item.icon);
        }
        else
        {
            Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81491));
            return;
        }

        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + newCard.icon.ToString());
        }

        if (cardBoxSalebg != null)
        {
            if (item != null && (int)item.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)item.itemType <= (int)ITEMTYPE.DEAL_END)
            {
                cardBoxSalebg.enabled = true;
                staticFun.UpdateItemSaleBg(cardBoxSalebg, item.star);
            }
            else
            {
                cardBoxSalebg.enabled = false;
            }
        }

        cardBoxName.text = DataTableManager.Instance.GetTxtDataByID(item.name);

        // Name colour comes from the inner card's star, not the box's, and is copied below to the
        // quality value and its caption so all three match.
        cardBoxName.color = FontColorManager.instance.GetItemNameColorByStar(newCard.star);

        StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, cardBoxIcon, iconData.name));
        // Frame and background are picked by the inner card's star with the itemNames clamping
        // rule.
        cardBoxIconBK.spriteName = itemNames[newCard.star <= 0 ? 0 : newCard.star - 1];
        staticFun.AddIconBG(cardBoxIconBK.atlas, cardBoxIconBg, itemIconBk[newCard.star <= 0 ? 0 : newCard.star - 1]);

        cardBoxDescribe.text = DataTableManager.Instance.GetTxtDataByID(item.description);

        // quality is shown through its ToString; the base attributes below are formatted "f0",
        // rounded to whole numbers.
        cardBoxquality.text = newCard.quality.ToString();
        cardBoxquality.color = cardBoxName.color;
        cardBoxqualityText.color = cardBoxName.color;

        cardBaseAttr[0].text = newCard.baseAttrVal0.ToString("f0");
        cardBaseAttr[1].text = newCard.baseAttrVal1.ToString("f0");
        cardBaseAttr[2].text = newCard.baseAttrVal2.ToString("f0");

        // When the skill row is missing, skillDiscribe keeps whatever text it held from the
        // previous tooltip.
        SkillData skillData = DataTableManager.Instance.GetSkillDataByID(newCard.skill0);
        if (skillData != null)
        {
            skillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(skillData.textID);
        }

        // A resolvable super skill shows its block and enlarges the panel; any other value hides
        // the block and keeps 540.
        SkillData superSkillData = DataTableManager.Instance.GetSkillDataByID(newCard.superskillid);
        if (superSkillData != null)
        {
            superSkill.SetActive(true);
            panelHegiht = 690;
            superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(superSkillData.textID);

            // When GetSuperSkillData finds a linked card row, a sentence is appended after the
            // skill text. If that row's superskillcardid is positive, two format strings are
            // joined and both placeholders receive the linked card's name; otherwise one format
            // string gets it once.
            CardData superCard = DataTableManager.Instance.GetSuperSkillData(newCard.superskillid, newCard.id);
            if (superCard != null)
            {
                string str = string.Empty;
                if (superCard.superskillcardid > 0)
                {
                    str += string.Format(DataTableManager.Instance.GetTxtDataByID(81493) + DataTableManager.Instance.GetTxtDataByID(81494), DataTableManager.Instance.GetTxtDataByID(superCard.name), DataTableManager.Instance.GetTxtDataByID(superCard.name));
                }
                else
                {
                    str += string.Format(DataTableManager.Instance.GetTxtDataByID(81493), DataTableManager.Instance.GetTxtDataByID(superCard.name));
                }
                superSkillDiscribe.text += str;
            }
            

        }
        else
        {
            superSkill.SetActive(false);
            panelHegiht = 540;
        }

        if (isSell)
        {
            cardPrice.SetActive(true);
            // cardPriceNum is switched on as well as cardPrice because ShowWindowAsCardInfo
            // switches the label off, and it would otherwise stay hidden on later sale tooltips.
            cardPriceNum.gameObject.SetActive(true);
            int inum = (int)(uprice * 10f) % 10;
            // When the first decimal digit is 0 the float's own ToString is used, so 3.0 prints
            // "3" and 3.04 prints "3.04"; otherwise "f1" gives one decimal, for example "3.5".
            string speUPrice = inum == 0 ? uprice.ToString() : uprice.ToString("f1");
            cardPriceNum.text = "[00FF00]" + sellPrice + "（" + DataTableManager.Instance.GetTxtDataByID(81492) + "[FF6400]" + speUPrice + "[00FF00]）";
        }
        else
        {
            cardPrice.SetActive(false);
        }

        // Height is 690 with a super skill, 540 without.
        RepairPosition(panelHegiht, x, y);

    }

    /// <summary>
    /// Boxed material or boxed card scrap: the box row supplies the name, its colour and
    /// description, and the icon; the inner row from suitID supplies the frame star and the info
    /// text.
    /// </summary>
    void ShowWindowAsStuffBox(ItemData item, float x, float y, bool isSell, int sellPrice, float uprice = 0)
    {
        if (item == null)
        {
            return;
        }
        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stuffBox.SetActive(true);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        Show();

        // Looked up before the sale checks, but only tested after the icon fallback, where a
        // missing inner row hides the panel and shows a notice.
        ItemData newItem = DataTableManager.Instance.GetItemDataByID(item.suitID);


        IconData iconData = null;
        if (item != null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(item.icon);

            if (stuffBoxSaleBg != null)
            {
                if (item != null && (int)item.itemType >= (int)ITEMTYPE.DEAL_BEGIN && (int)item.itemType <= (int)ITEMTYPE.DEAL_END)
                {
                    stuffBoxSaleBg.enabled = true;
                    staticFun.UpdateItemSaleBg(stuffBoxSaleBg, item.star);
                    // The scrap flag is set only inside the deal branch, where it is shown for
                    // DEAL_CARDSCRAP and hidden for the rest; when the sale background is absent
                    // or the type is outside the range, the flag keeps its previous state.
                    if (item.itemType == ITEMTYPE.DEAL_CARDSCRAP)
                    {
                        stuffScrapFlag.enabled = true;
                        staticFun.UpdateItemScrapIcon(stuffScrapFlag, item.star);
                    }
                    else
                    {
                        stuffScrapFlag.enabled = false;
                    }
                }
                else
                {
                    stuffBoxSaleBg.enabled = false;
                }
            }
        }
        else
        {
            Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81491));
            return;
        }

        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + item.icon.ToString());
        }
        if (newItem == null)
        {
            Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81491));
            return;
        }
        StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, stuffBoxIcon, iconData.name));
        // Frame and background follow the inner row's star, while the name colour below follows
        // the box's own star, so the two can differ.
        stuffBoxIconBk.spriteName = itemNames[newItem.star <= 0 ? 0 : newItem.star - 1];
        staticFun.AddIconBG(cardBoxIconBK.atlas, stuffBoxIconBg, itemIconBk[newItem.star <= 0 ? 0 : newItem.star - 1]);



        stuffBoxName.text = DataTableManager.Instance.GetTxtDataByID(item.name);
        stuffBoxName.color = FontColorManager.instance.GetItemNameColorByStar(item.star);
        stuffBoxDescribe.text = DataTableManager.Instance.GetTxtDataByID(item.description);
        // stuffInfo shows the inner item's description under the box's own description.
        stuffInfo.text = DataTableManager.Instance.GetTxtDataByID(newItem.description);

        if (isSell)
        {
            stuffSellInfo.SetActive(true);
            int inum = (int)(uprice * 10f) % 10;
            string speUPrice = inum == 0 ? uprice.ToString() : uprice.ToString("f1");
            stuffPrice.text = "[00FF00]" + sellPrice + "（" + DataTableManager.Instance.GetTxtDataByID(81492) + " [FF6400]" + speUPrice + "[00FF00]）";
        }
        else
        {
            stuffSellInfo.SetActive(false);
        }

        // The stuff layout has a fixed height of 360, including when the price line is shown.
        RepairPosition(360, x, y);

    }

    /// <summary>
    /// Full card layout for a table card row: the same widgets as ShowWindowAsCardBox but with no
    /// sale background and no price, and 700 instead of 690 when a super skill is shown.
    /// </summary>
    void ShowWindowAsCardInfo(CardData card, float x, float y)
    {
        if (card == null)
        {
            return;
        }
        int panelHegiht = 540;
        // The sale background is cleared because a previous boxed-card tooltip may have enabled it
        // on the same sprite.
        cardBoxSalebg.enabled = false;
        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(true);
        stuffBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);

        othersCard.SetActive(false);
        Show();

        IconData iconData = DataTableManager.Instance.GetIconDataByID(card.icon);
        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + card.icon.ToString());
        }

        cardBoxName.text = DataTableManager.Instance.GetTxtDataByID(card.name);
        cardBoxName.color = FontColorManager.instance.GetItemNameColorByStar(card.star);
        StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, cardBoxIcon, iconData.name));
        cardBoxIconBK.spriteName = itemNames[card.star <= 0 ? 0 : card.star - 1];
        staticFun.AddIconBG(cardBoxIconBK.atlas, cardBoxIconBg, itemIconBk[card.star <= 0 ? 0 : card.star - 1]);

        cardBoxDescribe.text = DataTableManager.Instance.GetTxtDataByID(card.dpInTips);

        cardBoxquality.text = card.quality.ToString();
        cardBoxquality.color = cardBoxName.color;
        cardBoxqualityText.color = cardBoxName.color;

        cardBaseAttr[0].text = card.baseAttrVal0.ToString("f0");
        cardBaseAttr[1].text = card.baseAttrVal1.ToString("f0");
        cardBaseAttr[2].text = card.baseAttrVal2.ToString("f0");

        SkillData skillData = DataTableManager.Instance.GetSkillDataByID(card.skill0);

        if (skillData != null)
        {
            skillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(skillData.textID);
        }

        SkillData superSkillData = DataTableManager.Instance.GetSkillDataByID(card.superskillid);
        if (superSkillData != null)
        {
            superSkill.SetActive(true);
            // The panel grows to 700 to fit the super skill block, or stays at 540 without one.
            panelHegiht = 700;
            superSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(superSkillData.textID);

            CardData superCard = DataTableManager.Instance.GetSuperSkillData(card.superskillid, card.id);
            if (superCard != null)
            {
                string str = string.Empty;
                if (superCard.superskillcardid > 0)
                {
                    str += string.Format(DataTableManager.Instance.GetTxtDataByID(81493) + DataTableManager.Instance.GetTxtDataByID(81494), DataTableManager.Instance.GetTxtDataByID(superCard.name), DataTableManager.Instance.GetTxtDataByID(superCard.name));
                }
                else
                {
                    str += string.Format(DataTableManager.Instance.GetTxtDataByID(81493), DataTableManager.Instance.GetTxtDataByID(superCard.name));
                }
                
                superSkillDiscribe.text += str;
            }


        }
        else
        {
            superSkill.SetActive(false);
            panelHegiht = 540;
        }

        // Both price objects are hidden; ShowWindowAsCardBox turns both back on when selling.
        cardPrice.SetActive(false);
        cardPriceNum.gameObject.SetActive(false);

        RepairPosition(panelHegiht, x, y);

    }

    /// <summary>
    /// Shows a player-owned Card at the cursor in the othersCard layout, with level, advanced
    /// attributes, partners and skills. No press poll is started.
    /// </summary>
    public void ShowWindowAsCardInfo(Card card)
    {
        float x = Input.mousePosition.x - Screen.width / 2;
        float y = Input.mousePosition.y - Screen.height / 2;

        x = (x) * 768f / Screen.height;
        y = (y) * 768f / Screen.height;

        // The cursor position is computed first, but nothing is changed when card is null.
        if (card == null)
            return;
        int panelHegiht = 540;
        othersCardSalebg.enabled = false;
        equip.SetActive(false);
        equipBox.SetActive(false);
        cardBox.SetActive(false);
        stuffBox.SetActive(false);
        itemIcon.SetActive(false);
        itemDescribe.SetActive(false);
        stringLB.gameObject.SetActive(false);
        destiny.SetActive(false);
        othersCard.SetActive(true);

        Show();

        IconData iconData = DataTableManager.Instance.GetIconDataByID(card.icon);
        if (iconData == null)
        {
            iconData = DataTableManager.Instance.GetIconDataByID(0);
            Debug.LogError("Can't find this ICON:" + card.icon.ToString());
        }

        othersCardName.text = DataTableManager.Instance.GetTxtDataByID(card.name);
        othersCardName.color = FontColorManager.instance.GetItemNameColorByStar(card.STAR);
        StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, othersCardIcon, iconData.name));
        othersCardIconBK.spriteName = itemNames[card.STAR <= 0 ? 0 : card.STAR - 1];
        staticFun.AddIconBG(othersCardIconBK.atlas, othersCardIconBg, itemIconBk[card.STAR <= 0 ? 0 : card.STAR - 1]);

        othersCardDescribe.text = DataTableManager.Instance.GetTxtDataByID(card.dpInTips);

        othersCardLvText.text = card.cardLevel.ToString();

        // Reads card.advAttr[i] for each label, so the card needs at least othersCardAttr.Count
        // advanced attributes.
        for (int i = 0; i < othersCardAttr.Count; i++)
        {
            othersCardAttr[i].text = card.advAttr[i].value.ToString("f0");
        }

        for (int i = 0; i < cardPatrner.Count; i++)
        {
            // Partner slots are read by index up to cardPatrner.Count; an empty slot clears its
            // label.
            var partner = card.patrner[i];
            if (partner != null)
            {
                cardPatrner[i].text = DataTableManager.Instance.GetTxtDataByID(partner.name);
                // A partner with a level above 0 is drawn in the opaque copper colour (R 0xD0, G
                // 0x9B, B 0x70); a partner at level 0 or below is drawn grey.
                if (card.GetPatrnerLevel(i) > 0)
                {
                    cardPatrner[i].color = new Color32(0xD0, 0x9B, 0x70, 0xFF);
                }
                else
                {
                    cardPatrner[i].color = Color.grey;
                }
            }
            else
            {
                cardPatrner[i].text = string.Empty;
            }
        }

        // The first entry of card.skill supplies the normal skill text; a missing skill row leaves
        // the previous text in place.
        SkillData skillData = DataTableManager.Instance.GetSkillDataByID(card.skill[0]);

        if (skillData != null)
        {
            cardSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(skillData.textID);
        }

        SkillData superSkillData = DataTableManager.Instance.GetSkillDataByID(card.superSkill);
        if (superSkillData != null)
        {
            cardSuperSkill.SetActive(true);
            // Same super-skill handling as the table card view, written to the othersCard widgets;
            // the height becomes 700 or stays 540.
            panelHegiht = 700;
            cardSuperSkillDiscribe.text = DataTableManager.Instance.GetTxtDataByID(superSkillData.textID);

            CardData superCard = DataTableManager.Instance.GetSuperSkillData(card.superSkill, card.ID);
            if (superCard != null)
            {
                string str = string.Empty;
                if (superCard.superskillcardid > 0)
                {
                    str += string.Format(DataTableManager.Instance.GetTxtDataByID(81493) + DataTableManager.Instance.GetTxtDataByID(81494), DataTableManager.Instance.GetTxtDataByID(superCard.name), DataTableManager.Instance.GetTxtDataByID(superCard.name));
                }
                else
                {
                    str += string.Format(DataTableManager.Instance.GetTxtDataByID(81493), DataTableManager.Instance.GetTxtDataByID(superCard.name));
                }
                cardSuperSkillDiscribe.text += str;
            }


        }
        else
        {
            cardSuperSkill.SetActive(false);
            panelHegiht = 540;
        }

        RepairPosition(panelHegiht, x, y);
    }

    /// <summary>
    /// Sets the background to panelHeight and places the panel beside the cursor point (x, y) in
    /// the 768-tall virtual space, moving it so it stays within the screen edges.
    /// </summary>
    void RepairPosition(int panelHeight, float x, float y)
    {
        panelBK.height = panelHeight;

        int panelHeightAll = 544;
        int offsetX = 35;
        // A panel shorter than the full 544 gets half the difference as a vertical shift: height
        // 280 gives (544 - 280) / 2 = 132, so y drops by 132.
        int heightOffset = (panelHeightAll - panelBK.height) / 2;
        int screenHeight = 768;

        // Virtual screen width in integer maths: 1920x1080 gives 1920 * 768 / 1080 = 1365, so the
        // left edge is 1365 / -2 = -682.
        int realWidth = Screen.width * 768 / Screen.height;

        float realX, realY;
        // The panel opens to the left of the cursor, its centre 35 units plus half its width away.
        // If x - 35 - width would pass the left edge, it flips to the right: width 400 with x =
        // -300 gives -735 < -682, so realX = -300 + 35 + 200 = -65.
        if (x - offsetX - panelBK.width < realWidth / -2)
        {
            realX = x + offsetX + panelBK.width / 2;
        }
        else
        {
            realX = x - offsetX - panelBK.width / 2;
        }


        // Vertical limits are then checked on the shifted y, with 345 above and 275 below the
        // point as the panel's reach.
        y = y - heightOffset;
        // Top clamp: when y + 345 passes 384 the result is always 384 - 345 = 39, whatever y was.
        if (y + 345f > screenHeight / 2)
        {
            realY = y - (y + 345f - screenHeight / 2);
        }
        else if (y + 275f - panelBK.height < screenHeight / -2)
        {
            // Bottom clamp: this simplifies to panelHeight - 659, so height 280 pins the panel at
            // -379. Example without clamping: height 280, y = 100 shifts to -32, passes both
            // checks and stays -32.
            realY = y - (y + 275f - panelBK.height - screenHeight / -2);
        }
        else
        {
            realY = y;
        }

        // z is forced to 0, so any depth set earlier, for example showEquipPanelPos.z from
        // Show(Item), is replaced.
        Vector3 pos = new Vector3(realX, realY, 0.0f);
        this.gameObject.transform.localPosition = pos;
    }
}
