/*
 * Fills an equipment tooltip from either a live Item, which has its own upgrade levels, or a
 * static ItemData template, which is shown at level zero. Each Refresh overload sets the shared
 * name, icon, sale and quality widgets, then goes through the base, advanced, star and god
 * sections in that order. Each section is shown or hidden by setting its panel's y scale to 1 or 0
 * through OpenWidget and CloseWidget. Refresh returns the number of the last section it showed: 1
 * for base, 2 for advanced, 3 for star or god, and 0 if none was shown. Awake loads the ten
 * god-tier names used by Refresh(Item), and Update flips tipsArrow as the scroll bar moves. The
 * button handlers act on mItem, which only Refresh(Item) sets, so that overload must run before a
 * button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewEquipAttr : MonoBehaviour {
    /// <summary>
    /// Only Refresh(Item) reads this. A value of 0 makes it work out the two upgrade arrows, and
    /// any other value hides both arrows.
    /// </summary>
    public int PanelType {
        get
        ;
        set;
    }

    public UILabel equipName;
    public UISprite equipIcon;
    public UISprite equipIconBK;
    public UISprite equipIconBg;
    public UISprite salebg;

    public Transform basePanel;
    public UILabel baseLevel;
    public UILabel advLevel;
    public UILabel quality;
    /// <summary>
    /// These three lists are read in parallel by index (name, value, per-level growth), and Refresh
    /// reads indexes 0 to 2, so each list needs at least three entries.
    /// </summary>
    public List<UILabel> baseAttrLable;
    public List<UILabel> baseAttrVLable;
    public List<UILabel> baseAttrALable;

    public Transform advPanel;
    /// <summary>
    /// The name and value lists are read at indexes 0 to 2 by both Refresh overloads.
    /// </summary>
    public List<UILabel> advAttrLable;
    public List<UILabel> advAttrVLable;

    public Transform starPanel;
    /// <summary>
    /// Refresh lights the first N sprites for the current star state and dims the rest, and it
    /// hides every sprite from index 3 up for six-star items.
    /// </summary>
    public UISprite[] star;
    /// <summary>
    /// Only indexes 0 and 1 are read, one per star attribute slot.
    /// </summary>
    public List<UILabel> starAttrLable;
    public List<UILabel> starAttrVLable;

    public Transform godAttrPanel;
    public UILabel godAttr;
    public UILabel godAttrNum;
    public UILabel godAttrAdd;
    /// <summary>
    /// The god loop stops at ten entries or at the length of godAttrInfo, whichever comes first.
    /// godSprite is indexed with the same counter, so it must be at least as long as godAttrInfo.
    /// </summary>
    public UILabel[] godAttrInfo;
    public UISprite[] godSprite;

    public Transform bnNode;
    public UILabel synopsisText;

    public UISprite lvArrow;
    public UISprite lanArrow;

    public GameObject tipsArrow;

    [HideInInspector]
    public Vector2 v2;//装备tips提示上下滚动
    /// <summary>
    /// Update polls this bar's value to flip tipsArrow; a value of 1 or more counts as scrolled to
    /// the end.
    /// </summary>
    public UIScrollBar isb;

    [HideInInspector]
    public bool isChangeDir;

    /// <summary>
    /// Holds one name per god tier. The index matches the tier counter i in the god loop of
    /// Refresh(Item).
    /// </summary>
    private string[] godName = new string[10];
    /// <summary>
    /// Fills godName from ten consecutive text-table ids, so each index lines up with its tier
    /// before any Refresh call.
    /// </summary>
    private void Awake()
    {
        godName[0] = DataTableManager.Instance.GetTxtDataByID(80842);
        godName[1] = DataTableManager.Instance.GetTxtDataByID(80843);
        godName[2] = DataTableManager.Instance.GetTxtDataByID(80844);
        godName[3] = DataTableManager.Instance.GetTxtDataByID(80845);
        godName[4] = DataTableManager.Instance.GetTxtDataByID(80846);
        godName[5] = DataTableManager.Instance.GetTxtDataByID(80847);
        godName[6] = DataTableManager.Instance.GetTxtDataByID(80848);
        godName[7] = DataTableManager.Instance.GetTxtDataByID(80849);
        godName[8] = DataTableManager.Instance.GetTxtDataByID(80850);
        godName[9] = DataTableManager.Instance.GetTxtDataByID(80851);
    }

    /// <summary>
    /// Runs only while both references are set and the arrow is visible. For example, when the
    /// value goes from 0.4 to 1.0 the arrow is flipped and isChangeDir is set; when it then goes to
    /// 0.9 the arrow is restored and the flag is cleared. Refresh(Item) flips the arrow without
    /// setting the flag, so the arrow stays flipped until the bar first reaches 1 and then leaves
    /// it.
    /// </summary>
    void Update () {

        if (isb != null && tipsArrow != null)
        {
            if (tipsArrow.activeSelf)
            {
                if (isb.value>=1)
                {
                    isChangeDir = true;
                    tipsArrow.transform.localScale = new Vector3(1, -1, 1);
                }

                if (isChangeDir && isb.value < 1)
                {
                    tipsArrow.transform.localScale = new Vector3(1, 1, 1);
                    isChangeDir = false;
                }
            }
        }
    }

    /// <summary>
    /// Holds the last Item passed to Refresh(Item). The god section and the three button handlers
    /// read it.
    /// </summary>
    Item mItem;
    /// <summary>
    /// Returns 0 for a null item and leaves every widget untouched. Otherwise it stores the item in
    /// mItem and fills each section in order; each section that is shown overwrites the return
    /// value.
    /// </summary>
    public int Refresh(Item item)
    {
        int showOpenLevel = 0;
        if (item == null)
        {
            return showOpenLevel;
        }

        mItem = item;

        // Item types 50 to 59 get a sale background chosen by star count. The background is
        // disabled for every other type.
        if (salebg != null) {
            if (item != null && (int)item.TYPE >= 50 && (int)item.TYPE <= 59)
            {
                salebg.enabled = true;
                staticFun.UpdateItemSaleBg(salebg, item.STAR);
            }
            else {
                salebg.enabled = false;
            }
        }


        // The quality labels copy the name colour, so they must be set after UpdateItemIconInfo
        // has coloured the name.
        staticFun.UpdateItemIconInfo(equipName, equipIconBK, equipIcon, equipIconBg, item);
        quality.color = equipName.color;
        qualityTxt.color = equipName.color;
        quality.text = item.QUALITY.ToString();

        // Both arrows are hidden first, so each refresh starts from a clean state before the two
        // checks below may turn one of them on.
        if (PanelType == 0)
        {
            if (lvArrow != null)
            {
                lvArrow.gameObject.SetActive(false);
            }
            if (lanArrow != null)
            {
                lanArrow.gameObject.SetActive(false);
            }

            //是否显示绿色加号
            if (lanArrow != null && item.itemSaveInfo.baseLevel < Player.Instance.LEVEL * 2
                && EquipIntensifyPanel.GetIntensifyNeedMoney(item) <= Player.Instance.MONEY
                && Player.Instance.LEVEL < 30)
            {
                lanArrow.gameObject.SetActive(true);
            }

            //是否要显示红色箭头
            List<BaseItem> bagLisy = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
            List<BaseItem> list = bagLisy.FindAll(x => x.TYPE == item.TYPE);
            foreach (var iteam in list)
            {
                Item tmpItem = iteam as Item;
                if (tmpItem.QUALITY > item.QUALITY)
                {
                    if (lanArrow != null)
                    {
                        lanArrow.gameObject.SetActive(false);
                    }
                    if (lvArrow != null)
                    {
                        lvArrow.gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }
        else
        {
            if (lanArrow != null)
            {
                lanArrow.gameObject.SetActive(false);
            }
            if (lvArrow != null)
            {
                lvArrow.gameObject.SetActive(false);
            }
        }
            
        #region BaseAttr
        // Slot 0 decides the whole section: an invalid type there hides the panel even if slots 1
        // and 2 hold attributes. Checking the current scale first writes the scale only when it
        // actually changes.
        if (item.baseAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            if (basePanel.localScale.y > 0)
            {
                CloseWidget(basePanel);
            }
        }
        else
        {
            if (basePanel.localScale.y < 1)
            {
                OpenWidget(basePanel);
            }

            // The cap shown is twice the level of whoever is being viewed. For example, BASELEVEL
            // 12 on a level 20 player shows "12/40".
            if (OthersEquipPanel.instance && OthersEquipPanel.instance.IsShow())
            {
                baseLevel.text = item.BASELEVEL + "/" + OthersEquipPanel.instance.otherPlayer.LEVEL*2;
            }
            else
            {
                baseLevel.text = item.BASELEVEL + "/" + Player.Instance.LEVEL * 2;
            }

            // An empty slot is hidden only when it is currently active. A filled slot is
            // re-enabled and relabelled from the effect tooltip table.
            for (int i = 0; i < 3; i++)
            {
                if (item.baseAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    if (baseAttrLable[i].gameObject.activeSelf)
                    {
                        baseAttrLable[i].gameObject.SetActive(false);
                        baseAttrVLable[i].gameObject.SetActive(false);
                        baseAttrALable[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    baseAttrLable[i].gameObject.SetActive(true);
                    baseAttrVLable[i].gameObject.SetActive(true);
                    baseAttrALable[i].gameObject.SetActive(true);
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.baseAttr[i].type);
                    baseAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                    // The value grows linearly with the base level. For example, value 100,
                    // BASELEVEL 5 and valueAdd 20 give 200.
                    float valueAttr = item.baseAttr[i].value + item.BASELEVEL * item.baseAttr[i].valueAdd;
                    if (item.baseAttr[i].IsPercent())
                    {
                        // Percent attributes are stored in hundredths and shown rounded to a whole
                        // number, so 1500 shows as "15%". The growth label uses a separate
                        // text-table format string for percent and flat values.
                        baseAttrVLable[i].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));

                        baseAttrALable[i].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80220), (item.baseAttr[i].valueAdd / 100).ToString("f0"));
                    }
                    else
                    {
                        baseAttrVLable[i].text = valueAttr.ToString();

                        baseAttrALable[i].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80221), item.baseAttr[i].valueAdd.ToString("f0"));
                    }
                }
            }

            // Marks the base section as shown. The later sections overwrite this value if they are
            // shown too.
            showOpenLevel = 1;
        }
        #endregion

        #region AdvAttr
        // Works like the base section, but the value scales with ADVLEVEL and has no growth label.
        // For example, value 150 plus 3 × 50 is 300, which shows as "3.0%" because percents here
        // keep one decimal.
        if (item.advAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            if (advPanel.localScale.y > 0)
            {
                CloseWidget(advPanel);
            }
        }
        else
        {
            if (advPanel.localScale.y < 1)
            {
                OpenWidget(advPanel);
            }

            advLevel.text = item.ADVLEVEL.ToString();
            for (int i = 0; i < 3; i++)
            {
                if (item.advAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    if (advAttrLable[i].gameObject.activeSelf)
                    {
                        advAttrLable[i].gameObject.SetActive(false);
                        advAttrVLable[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    advAttrLable[i].gameObject.SetActive(true);
                    advAttrVLable[i].gameObject.SetActive(true);
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.advAttr[i].type);
                    advAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                    float valueAttr = item.advAttr[i].value + item.ADVLEVEL * item.advAttr[i].valueAdd;
                    if (item.advAttr[i].IsPercent())
                    {
                        advAttrVLable[i].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f1"));
                    }
                    else
                    {
                        advAttrVLable[i].text = valueAttr.ToString();
                    }
                }
            }

            showOpenLevel = 2;
        }
        #endregion

        #region StarAttr
        // The section is hidden if star slot 0 is empty, if the player is below the configured
        // show level, or if the star system switch is off.
        if (item.starAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID ||
           Player.Instance.LEVEL < GameConfigManager.gameConfig.equipAddStar_show_level
            || !DataTableManager.Instance.GetSwitchState(SYSSWITCHER.EquipAddStarPanel))
        {
            if (starPanel.localScale.y > 0)
            {
                CloseWidget(starPanel);
            }
        }
        else
        {
            if (starPanel.localScale.y < 1)
            {
                OpenWidget(starPanel);
            }

            // GetAllStarAttr fills item.allStarAattr, which the slot loop below reads, so it has
            // to run before that loop.
            int stateStar = item.GetEquipAddStar(item.itemSaveInfo.auenchexp);
            item.GetAllStarAttr(item.itemSaveInfo.auenchexp); int[] starAttr = item.allStarAattr;
            
            if (item.STAR == 6)
            {
                for (int i = 3; i < star.Length; i++)
                {
                    star[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < star.Length; i++)
                {
                    star[i].gameObject.SetActive(true);
                }
            }

            // For example, with stateStar 2 and five sprites, sprites 0 and 1 are lit and sprites
            // 2 to 4 use the dim background. MakePixelPerfect resizes each sprite to its new
            // image.
            for (int i = 0; i < star.Length; ++i)
            {
                if (i < stateStar)
                {
                    star[i].spriteName = "UI_Card_Star";
                }
                else
                {
                    star[i].spriteName = "UI_Card_StarBK";
                }
                star[i].MakePixelPerfect();
            }
            
            for (int i = 0; i < 2; i++)
            {
                if (item.starAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    if (starAttrLable[i].gameObject.activeSelf)
                    {
                        starAttrLable[i].gameObject.SetActive(false);
                        starAttrVLable[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    starAttrLable[i].gameObject.SetActive(true);
                    starAttrVLable[i].gameObject.SetActive(true);
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)item.starAttr[i].type);
                    starAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));
                    
                    float nowStarValue = item.allStarAattr[i];
                    // The quench table row is keyed by the current star state, STAR and ID / 1000.
                    // Its extra bonus is added only to the slot whose type matches that row's
                    // addattribId.
                    QuenchStarEquipData isStarData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(item.GetEquipAddStar(item.itemSaveInfo.auenchexp), item.STAR, item.ID / 1000);
                    if (isStarData != null && (int)item.starAttr[i].type == isStarData.addattribId)
                    {
                        nowStarValue += item.GetNowStarAttr(item.GetEquipAddStar(item.itemSaveInfo.auenchexp));
                    }
                    if (item.starAttr[i].IsPercent())
                    {
                        starAttrVLable[i].text = string.Format("{0}%", ((float)nowStarValue / 100).ToString("f1"));
                    }
                    else
                    {
                        starAttrVLable[i].text = nowStarValue.ToString();
                    }
                }
            }

            showOpenLevel = 3;
        }
        #endregion
        #region GodAttr
        // The tips arrow follows the god section: it is hidden with the section, and shown already
        // flipped when the section opens.
        if (item.godAttr.type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            if (godAttrPanel.localScale.y > 0)
            {
                CloseWidget(godAttrPanel);
            }

            if (tipsArrow != null)
            {
                tipsArrow.SetActive(false);
            }
        }
        else
        {
            if (tipsArrow != null)
            {
                tipsArrow.SetActive(true);
                tipsArrow.transform.localScale = new Vector3(1, -1, 1);
            }
            if (godAttrPanel.localScale.y < 1)
            {
                OpenWidget(godAttrPanel);
            }

            if (item.godAttr.type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
            {
                if (item.godAttr.type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    godAttr.gameObject.SetActive(false);
                    godAttrAdd.gameObject.SetActive(false);
                }
            }
            else
            {
                godAttr.gameObject.SetActive(true);
                godAttrAdd.gameObject.SetActive(true);
                // The god bonus comes from a chain of lookups: item template by saved id, then god
                // attribute row, then effect tooltip. The bonus value itself is computed from the
                // saved advance level.
                ItemData data = DataTableManager.Instance.GetItemDataByID(mItem.itemSaveInfo.id);

                GodAttrData godData = DataTableManager.Instance.GetGodAttrDataByID(data.godAttr);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(godData.attr);
                float godvalue = mItem.CalcGodAttr(godData, mItem.itemSaveInfo.advLevel);
                godAttrAdd.text = " + " + godvalue;
                // Shows the current tier plus one out of a fixed ten.
                int level = Item.GetGodLevel(mItem.itemSaveInfo.advLevel) + 1;
                godAttrNum.text = "( " + level + "/" + 10 + ")";
                godAttr.text = "[" + DataTableManager.Instance.GetTxtDataByID(80830) + "]" + DataTableManager.Instance.GetTxtDataByID(effectData.prefixid).ToString();
                for (int i = 0; (i < 10) && (i < godAttrInfo.Length); i++)
                {
                    int value = Item.CalcGodAttrPrefabByIndex(godData, i);
                    // A tier counts as unlocked once the saved advance level reaches that tier's
                    // required level. Unlocked tiers get highlighted text and a white sprite;
                    // locked tiers use a text template filled with the tier name, the attribute
                    // name, the value and the required level, plus a black sprite.
                    if (mItem.itemSaveInfo.advLevel >= Item.GetAdvLeveByGodLevel(i))
                    {
                        godAttrInfo[i].text = "[EFE57B]" + godName[i] + "  " + DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value;
                        godSprite[i].color = new Color(1f, 1f, 1f);
                    }
                    else
                    {
                        godAttrInfo[i].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80852),
                                                                        godName[i],
                                                                        DataTableManager.Instance.GetTxtDataByID(effectData.prefixid),
                                                                        value,
                                                                        Item.GetAdvLeveByGodLevel(i));
                        godSprite[i].color = Color.black;
                    }
                }
            }
            // The god section also reports 3, the same as the star section.
            showOpenLevel = 3;
        }
        #endregion

        if (synopsisText != null)
        {
            synopsisText.text = DataTableManager.Instance.GetTxtDataByID(item.DES);
        }

        return showOpenLevel;
    }

    /// <summary>
    /// Previews an equipment template at zero progress. The base level shows "0/" over the cap, the
    /// advanced level shows "0", no stars are lit and star values are 0. Here an attribute id of -1
    /// marks an empty slot. This overload does not touch mItem, the arrows or tipsArrow.
    /// </summary>
    public int Refresh(ItemData item)
    {
        int showOpenLevel = 0;
        if (item == null)
        {
            return showOpenLevel;
        }

        if (salebg != null) {
            if (item != null && (int)item.itemType >= 50 && (int)item.itemType <= 59)
            {
                salebg.enabled = true;
                staticFun.UpdateItemSaleBg(salebg, item.star);
            }
            else {
                salebg.enabled = false;
            }
        }

        staticFun.UpdateItemIconInfo(equipName, equipIconBK, equipIcon, equipIconBg, item);
        quality.color = equipName.color;
        qualityTxt.color = equipName.color;
        quality.text = item.quality.ToString();

        #region BaseAttr
        // Base slot 0 decides the whole panel, the same as in Refresh(Item).
        if (item.baseAttr0 == -1)
        {
            if (basePanel.localScale.y > 0)
            {
                CloseWidget(basePanel);
            }
        }
        else
        {
            if (basePanel.localScale.y < 1)
            {
                OpenWidget(basePanel);
            }
            baseLevel.text = "0" + "/" + Player.Instance.LEVEL * 2;
            if (item.baseAttr0 == -1)
            {
                if (baseAttrLable[0].gameObject.activeSelf)
                {
                    baseAttrLable[0].gameObject.SetActive(false);
                    baseAttrVLable[0].gameObject.SetActive(false);
                    baseAttrALable[0].gameObject.SetActive(false);
                }
            }
            else
            {
                baseAttrLable[0].gameObject.SetActive(true);
                baseAttrVLable[0].gameObject.SetActive(true);
                baseAttrALable[0].gameObject.SetActive(true);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(item.baseAttr0);
                baseAttrLable[0].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                // The template value is shown as stored, with no level growth, and flat values are
                // rounded to whole numbers.
                float valueAttr = item.baseAttrVal0;
                if (AttrData.IsPercent(item.baseAttr0))
                {
                    baseAttrVLable[0].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));

                    baseAttrALable[0].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80220), (item.baseAttrAdd0 / 100).ToString("f0"));
                }
                else
                {
                    baseAttrVLable[0].text = valueAttr.ToString("f0");

                    baseAttrALable[0].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80221), item.baseAttrAdd0.ToString("f0"));
                }
            }

            // Slot 1 uses the same steps as slot 0, with its own fields.
            if (item.baseAttr1 == -1)
            {
                if (baseAttrLable[1].gameObject.activeSelf)
                {
                    baseAttrLable[1].gameObject.SetActive(false);
                    baseAttrVLable[1].gameObject.SetActive(false);
                    baseAttrALable[1].gameObject.SetActive(false);
                }
            }
            else
            {
                baseAttrLable[1].gameObject.SetActive(true);
                baseAttrVLable[1].gameObject.SetActive(true);
                baseAttrALable[1].gameObject.SetActive(true);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(item.baseAttr1);
                baseAttrLable[1].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                float valueAttr = item.baseAttrVal1;
                if (AttrData.IsPercent(item.baseAttr1))
                {
                    baseAttrVLable[1].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));

                    baseAttrALable[1].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80220), (item.baseAttrAdd1 / 100).ToString("f0"));
                }
                else
                {
                    baseAttrVLable[1].text = valueAttr.ToString("f0");

                    baseAttrALable[1].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80221), item.baseAttrAdd1.ToString("f0"));
                }
            }

            // Slot 2 uses the same steps as slot 0, with its own fields.
            if (item.baseAttr2 == -1)
            {
                if (baseAttrLable[2].gameObject.activeSelf)
                {
                    baseAttrLable[2].gameObject.SetActive(false);
                    baseAttrVLable[2].gameObject.SetActive(false);
                    baseAttrALable[2].gameObject.SetActive(false);
                }
            }
            else
            {
                baseAttrLable[2].gameObject.SetActive(true);
                baseAttrVLable[2].gameObject.SetActive(true);
                baseAttrALable[2].gameObject.SetActive(true);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(item.baseAttr2);
                baseAttrLable[2].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                float valueAttr = item.baseAttrVal2;
                if (AttrData.IsPercent(item.baseAttr2))
                {
                    baseAttrVLable[2].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));

                    baseAttrALable[2].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80220), (item.baseAttrAdd2 / 100).ToString("f0"));
                }
                else
                {
                    baseAttrVLable[2].text = valueAttr.ToString("f0");

                    baseAttrALable[2].text = string.Format(DataTableManager.Instance.GetTxtDataByID(80221), item.baseAttrAdd2.ToString("f0"));
                }
            }

            showOpenLevel = 1;
        }
        #endregion

        #region AdvAttr
        // Advanced slots show their stored values. Percents are rounded to whole numbers here,
        // while Refresh(Item) shows one decimal.
        if (item.advAttr0 == -1)
        {
            if (advPanel.localScale.y > 0)
            {
                CloseWidget(advPanel);
            }
        }
        else
        {
            if (advPanel.localScale.y < 1)
            {
                OpenWidget(advPanel);
            }

            advLevel.text = "0";
            if (item.advAttr0 == -1)
            {
                if (advAttrLable[0].gameObject.activeSelf)
                {
                    advAttrLable[0].gameObject.SetActive(false);
                    advAttrVLable[0].gameObject.SetActive(false);
                }
            }
            else
            {
                advAttrLable[0].gameObject.SetActive(true);
                advAttrVLable[0].gameObject.SetActive(true);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(item.advAttr0);
                advAttrLable[0].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                float valueAttr = item.advAttrVal0;
                if (AttrData.IsPercent(item.advAttr0))
                {
                    advAttrVLable[0].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));
                }
                else
                {
                    advAttrVLable[0].text = valueAttr.ToString("f0");
                }
            }

            if (item.advAttr1 == -1)
            {
                if (advAttrLable[1].gameObject.activeSelf)
                {
                    advAttrLable[1].gameObject.SetActive(false);
                    advAttrVLable[1].gameObject.SetActive(false);
                }
            }
            else
            {
                advAttrLable[1].gameObject.SetActive(true);
                advAttrVLable[1].gameObject.SetActive(true);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(item.advAttr1);
                advAttrLable[1].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                float valueAttr = item.advAttrVal1;
                if (AttrData.IsPercent(item.advAttr1))
                {
                    advAttrVLable[1].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));
                }
                else
                {
                    advAttrVLable[1].text = valueAttr.ToString("f0");
                }
            }

            if (item.advAttr2 == -1)
            {
                if (advAttrLable[2].gameObject.activeSelf)
                {
                    advAttrLable[2].gameObject.SetActive(false);
                    advAttrVLable[2].gameObject.SetActive(false);
                }
            }
            else
            {
                advAttrLable[2].gameObject.SetActive(true);
                advAttrVLable[2].gameObject.SetActive(true);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(item.advAttr2);
                advAttrLable[2].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));

                float valueAttr = item.advAttrVal2;
                if (AttrData.IsPercent(item.advAttr2))
                {
                    advAttrVLable[2].text = string.Format("{0}%", ((float)valueAttr / 100).ToString("f0"));
                }
                else
                {
                    advAttrVLable[2].text = valueAttr.ToString("f0");
                }
            }

            showOpenLevel = 2;
        }
        #endregion

        // The quench row is looked up with the star state fixed at 1. The section is hidden when
        // there is no row or when its first attribute id is -1.
        QuenchStarEquipData isStarData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(1, item.star, item.id / 1000);
        if (isStarData == null ||isStarData.attribId1==-1)
        {
            if (starPanel.localScale.y > 0)
            {
                CloseWidget(starPanel);
            }
        }
        else
        {
            if (starPanel.localScale.y < 1)
            {
                OpenWidget(starPanel);
            }

            // With a star state of 0, the sprite loop below dims every star.
            int stateStar = 0;

            if (item.star == 6)
            {
                for (int i = 3; i < star.Length; i++)
                {
                    star[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < star.Length; i++)
                {
                    star[i].gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < star.Length; ++i)
            {
                if (i < stateStar)
                {
                    star[i].spriteName = "UI_Card_Star";
                }
                else
                {
                    star[i].spriteName = "UI_Card_StarBK";
                }
                star[i].MakePixelPerfect();
            }

            // The slot attribute ids come from the quench row rather than from the template, and
            // each filled slot shows a value of 0.
            int[] temAttr = new int[2];
            temAttr[0] = isStarData.attribId1;
            temAttr[1] = isStarData.attribId2;
            for (int i = 0; i < 2; i++)
            {
                if (temAttr[i] == -1)
                {
                    if (starAttrLable[i].gameObject.activeSelf)
                    {
                        starAttrLable[i].gameObject.SetActive(false);
                        starAttrVLable[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    starAttrLable[i].gameObject.SetActive(true);
                    starAttrVLable[i].gameObject.SetActive(true);
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(temAttr[i]);
                    starAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));
                    
                    float valueAttr = 0;
                    starAttrVLable[i].text = valueAttr.ToString();
                }
            }

            showOpenLevel = 3;
        }

        // Only the header and the "( 0/10)" counter are set; the tier lines in godAttrInfo keep
        // whatever the last Refresh(Item) wrote.
        if (item.godAttr == -1)
        {
            if (godAttrPanel.localScale.y > 0)
            {
                CloseWidget(godAttrPanel);
            }
        }
        else
        {
            if (godAttrPanel.localScale.y < 1)
            {
                OpenWidget(godAttrPanel);
            }

            if (item.godAttr == -1)
            {
                if (godAttr.gameObject.activeSelf)
                {
                    godAttr.gameObject.SetActive(false);
                    godAttrAdd.gameObject.SetActive(false);
                }
            }
            else
            {
                godAttr.gameObject.SetActive(true);
                godAttrAdd.gameObject.SetActive(true);
                godAttrAdd.text = string.Empty;
                godAttrNum.text = "( " + 0 + "/" + 10 + ")";
                godAttr.text = string.Empty;
            }

            showOpenLevel = 3;
        }

        if (synopsisText != null)
        {
            synopsisText.text = DataTableManager.Instance.GetTxtDataByID(item.description);
        }

        return showOpenLevel;
    }

    /// <summary>
    /// Zeroes only the y scale, which collapses the panel while keeping x, z and the object's
    /// active state. The Refresh methods read this y scale to decide whether to open or close a
    /// panel.
    /// </summary>
    private void CloseWidget(Transform widget)
    {
        Vector3 scale = widget.localScale;
        scale.y = 0;
        widget.localScale = scale;
    }

    /// <summary>
    /// Restores the y scale to 1, which is the value the Refresh methods test with "&lt; 1".
    /// </summary>
    private void OpenWidget(Transform widget)
    {
        Vector3 scale = widget.localScale;
        scale.y = 1;
        widget.localScale = scale;
    }

    /// <summary>
    /// Coloured to match the equipment name by both Refresh overloads.
    /// </summary>
    public UILabel qualityTxt;

    #region Button
    /// <summary>
    /// Hides the info panel before opening the upgrade panel for mItem, the item from the last
    /// Refresh(Item) call.
    /// </summary>
    public void OnClickIntensify()
    {
        EquipInfoPanel.Instance.Hide();
        ShowPanel.Inst.ShowEquipIntensifyPanel(mItem);
    }

    public void OnClickRefine()
    {
        EquipInfoPanel.Instance.Hide();
        ShowPanel.Inst.ShowEquipRefineInfoPanel(mItem);
    }

    /// <summary>
    /// Below the configured open level, a notice showing the required level is displayed and the
    /// panel is not opened.
    /// </summary>
    public void OnClickAddStar()
    {
        if (Player.Instance.LEVEL < GameConfigManager.gameConfig.equipAddStar_open_level)
        {
            NoticePanel.Instance.ShowNotice("达到" + GameConfigManager.gameConfig.equipAddStar_open_level + "级开启装备淬星", 0);
            return;
        }
        EquipInfoPanel.Instance.Hide();
        ShowPanel.Inst.ShowEquipAddStarPanel(mItem);
    }
    #endregion
}
