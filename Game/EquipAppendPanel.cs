/*
 * Shows a panel that sums up set bonuses for the player's worn gear. It finds the lowest star,
 * enhancement and refinement level across all equipment slots, then shows the bonus row each of
 * those three values earns now beside the row it would earn next. Show gathers the three minimums
 * and will not open while any slot is empty; each Refresh*Append method turns one minimum into a
 * current and a next table row and writes that row's effects, up to four, into paired label
 * arrays. The caps read from game config in Awake both seed the minimum search and bound every
 * lookup, so Awake must run before Show. The tip methods later read back the next-tier labels
 * those refreshes wrote.
 */
using UnityEngine;

public class EquipAppendPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake to the most recently awakened panel; nothing in this class clears it, so it
    /// keeps pointing at this object while hidden.
    /// </summary>
    public static EquipAppendPanel instance;


    public UILabel ulEquipCurLv;
    /// <summary>
    /// The refresh methods index every effect array here from 0 to 3, one entry per effect slot of
    /// a bonus row, so each needs at least four labels.
    /// </summary>
    public UILabel[] ulEquipEffect;

    public UILabel ulEquipNextLv;
    public UILabel[] ulEquipNextLvEffect;

    public UILabel ulIntensifyCurLv;
    public UILabel[] ulIntensifyEffect;

    public UILabel ulIntensifyNextLv;
    public UILabel[] ulIntensifyNextLvEffect;

    public UILabel ulRefineCurLv;
    public UILabel[] ulRefineEffect;

    public UILabel ulRefineNextLv;
    public UILabel[] ulRefineNextLvEffect;

    /// <summary>
    /// Indexed by equipment slot from 0 up to EEquipPOS.EQUIPMAX, so this array and the three label
    /// arrays below need at least that many entries, in slot order.
    /// </summary>
    public ShowItemInfo[] equips;
    public UILabel[] equipNames;
    public UILabel[] equipIntensify;
    public UILabel[] equipRefine;

    /// <summary>
    /// Fixed captions filled once in Start from the text table; several of them share the same text
    /// id.
    /// </summary>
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

    /// <summary>
    /// Caps from game config. Each is the top tier the panel will show and the starting value for
    /// the minimum search in Show, so a computed minimum can never exceed its cap.
    /// </summary>
    private int MinEquipStar;
    private int MinIntensifyLv;
    private int MinRefineLv;

    /// <summary>
    /// Publishes the instance, copies the three caps and then deactivates the panel, so it starts
    /// hidden and the caps are ready before any Show.
    /// </summary>
    void Awake()
    {
        instance = this;
        MinEquipStar = GameConfigManager.gameConfig.minEquipStar;
        MinIntensifyLv = GameConfigManager.gameConfig.minIntensifyLv;
        MinRefineLv = GameConfigManager.gameConfig.minRefineLv;
        // Because the object is deactivated here, Unity runs Start only once the object is next
        // active, so the captions are filled when the panel is first displayed.
        Hide();
    }

    /// <summary>
    /// Runs once per object, so a later change to these text entries is not picked up by the
    /// captions.
    /// </summary>
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(80623);
        txtLabel20.text = DataTableManager.Instance.GetTxtDataByID(80623);
        txtLabel21.text = DataTableManager.Instance.GetTxtDataByID(80624);
        txtLabel22.text = DataTableManager.Instance.GetTxtDataByID(80624);
        txtLabel23.text = DataTableManager.Instance.GetTxtDataByID(80625);
        txtLabel24.text = DataTableManager.Instance.GetTxtDataByID(80625);
        txtLabel25.text = DataTableManager.Instance.GetTxtDataByID(80624);
        txtLabel26.text = DataTableManager.Instance.GetTxtDataByID(80624);
        txtLabel27.text = DataTableManager.Instance.GetTxtDataByID(80626);
        txtLabel28.text = DataTableManager.Instance.GetTxtDataByID(80626);
        txtLabel29.text = DataTableManager.Instance.GetTxtDataByID(80624);
        txtLabel30.text = DataTableManager.Instance.GetTxtDataByID(80624);
        txtLabel31.text = DataTableManager.Instance.GetTxtDataByID(80616);
    }

    /// <summary>
    /// Opens the panel only when every slot holds an Item; otherwise it shows a notice and stays
    /// hidden. After base.Show() the refreshes run in a fixed order.
    /// </summary>
    public override void Show()
    {
        // Seeding with the caps means levels above a cap are ignored: with a star cap of 8, a
        // lowest worn star of 7 gives 7, while every item at 9 or more leaves the result at 8.
        int minEquipStar = MinEquipStar;
        int minIntensifyLv = MinIntensifyLv;
        int minRefineLv = MinRefineLv;
        for (int i = 0; i < (int)EEquipPOS.EQUIPMAX; ++i)
        {
            // The as cast turns a slot holding something other than an Item into null, so such a
            // slot is treated the same as an empty one.
            Item item = Player.Instance.EquipItems[i] as Item;
            if (item != null)
            {
                // Each level keeps its own running minimum, so the three minimums can come from
                // different items.
                if (item.STAR < minEquipStar)
                {
                    minEquipStar = item.STAR;
                }
                if (item.BASELEVEL < minIntensifyLv)
                {
                    minIntensifyLv = item.BASELEVEL;
                }
                if (item.ADVLEVEL < minRefineLv)
                {
                    minRefineLv = item.ADVLEVEL;
                }
            }
            else
            {
                // The early return leaves the panel hidden and skips every refresh, so
                // RefreshEquipItems is only reached when all slots are filled.
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80388), 0);
                return;
            }
        }
        // base.Show() runs only after the scan passes, and before the refreshes write to the
        // labels.
        base.Show();

        // Each call writes only its own column; any label a call leaves untouched keeps the text
        // from the previous Show.
        RefreshEquipAppend(minEquipStar);
        RefreshIntensifyAppend(minIntensifyLv);
        RefreshRefineAppend(minRefineLv);
        RefreshEquipItems();
    }

    /// <summary>
    /// Fills one row per slot with the item widget, its name coloured by the table star, and its
    /// enhancement and refinement levels. It indexes every slot directly and relies on Show having
    /// checked that each one is filled.
    /// </summary>
    void RefreshEquipItems()
    {
        for (int i = 0; i < (int)EEquipPOS.EQUIPMAX; ++i)
        {
            BaseItem item = Player.Instance.EquipItems[i];

            equips[i].Init(item);

            // Name and colour come from the item table row for item.ID rather than from the worn
            // item's own STAR. That row's fields are read directly, so it must exist.
            ItemData itemData = DataTableManager.Instance.GetItemDataByID(item.ID);
            equipNames[i].text = DataTableManager.Instance.GetTxtDataByID(itemData.name);
            equipNames[i].color = FontColorManager.instance.GetItemNameColorByStar(itemData.star);

            // These values come from itemSaveInfo, while the minimum scan in Show reads BASELEVEL
            // and ADVLEVEL on the Item.
            equipIntensify[i].text = item.itemSaveInfo.baseLevel.ToString();
            equipRefine[i].text = item.itemSaveInfo.advLevel.ToString();
        }
    }

    /// <summary>
    /// Picks the current star row and the one above it, both held within 3 to MinEquipStar, then
    /// renders the effects of each.
    /// </summary>
    void RefreshEquipAppend(int minStar)
    {
        // Rows start at 3 stars, so a lower minimum shows the 3-star row as current: with a cap of
        // 8, a minimum of 2 gives current 3 and next 4.
        if (minStar < 3)
        {
            minStar = 3;
        }

        // Reachable only if MinEquipStar is below 3, since Show never passes a value above the
        // cap.
        if (minStar > MinEquipStar)
        {
            minStar = MinEquipStar;
        }

        // At the cap the next star is clamped back to the cap, so both columns show the same row.
        // With cap 8, a minimum of 8 gives 8 and 8, and a minimum of 5 gives 5 and 6.
        int nextStar = minStar + 1;
        if (nextStar > MinEquipStar)
        {
            nextStar = MinEquipStar;
        }

        // Rows are looked up by star value; a missing current row leaves the current column's
        // labels as they were.
        EquipAppendData equipAppendData = DataTableManager.Instance.GetEquipAppendDataByID(minStar);
        EquipAppendData nextEquipAppendData = DataTableManager.Instance.GetEquipAppendDataByID(nextStar);

        if (equipAppendData != null)
        {
            ulEquipCurLv.text = GetStringByStar(equipAppendData.id);

            // Packs the row's four effect id and value fields into arrays so one loop can fill the
            // four labels in order.
            int[] effects = { equipAppendData.effectid0, equipAppendData.effectid1, equipAppendData.effectid2, equipAppendData.effectid3 };
            int[] effectvalues = { equipAppendData.effectvalue0, equipAppendData.effectvalue1, equipAppendData.effectvalue2, equipAppendData.effectvalue3 };
            for (int i = 0; i < 4; ++i)
            {
                // An id of -1 marks an unused effect slot, and its label is emptied.
                if (effects[i] != -1)
                {
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                    // When the tooltip row is missing the label is not written, so it keeps any
                    // earlier text.
                    if (effectData != null)
                    {
                        // Percentage effects store their value in hundredths: a stored 250 becomes
                        // 2.5 and shows as the prefix text followed by +2.5%. Other effects print
                        // the raw integer, such as +250.
                        if (AttrData.IsPercent(effects[i]))
                        {
                            float value = (float)effectvalues[i] / 100;
                            ulEquipEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                        }
                        else
                        {
                            ulEquipEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                        }
                    }
                }
                else
                {
                    ulEquipEffect[i].text = string.Empty;
                }
            }
        }

        // When no row exists for nextStar, the next column falls back to a fixed label and empty
        // effects.
        if (nextEquipAppendData != null)
        {
            ulEquipNextLv.text = GetStringByStar(nextEquipAppendData.id);

            int[] effects = { nextEquipAppendData.effectid0, nextEquipAppendData.effectid1, nextEquipAppendData.effectid2, nextEquipAppendData.effectid3 };
            int[] effectvalues = { nextEquipAppendData.effectvalue0, nextEquipAppendData.effectvalue1, nextEquipAppendData.effectvalue2, nextEquipAppendData.effectvalue3 };
            for (int i = 0; i < 4; ++i)
            {
                if (effects[i] != -1)
                {
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                    if (effectData != null)
                    {
                        if (AttrData.IsPercent(effects[i]))
                        {
                            float value = (float)effectvalues[i] / 100;
                            ulEquipNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                        }
                        else
                        {
                            ulEquipNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                        }
                    }
                }
                else
                {
                    ulEquipNextLvEffect[i].text = string.Empty;
                }
            }
        }
        else
        {
            // A literal rather than a text-table entry; ShowEquipCueTips later formats whatever
            // this label holds.
            ulEquipNextLv.text = "无";

            for (int i = 0; i < 4; ++i)
            {
                ulEquipNextLvEffect[i].text = string.Empty;
            }
        }    
    }

    /// <summary>
    /// Enhancement rows come in steps of 10. The minimum selects one of three cases: below 10, from
    /// 10 up to just under the cap, or at the cap.
    /// </summary>
    void RefreshIntensifyAppend(int minLv)
    {
        // A minimum equal to the cap fails this test and is handled by the last branch.
        if (minLv >= 10 && minLv < MinIntensifyLv)
        {
            // Integer division rounds down to the tier: a minimum of 27 gives current row 20 and
            // next row 30, and a minimum of 30 gives 30 and 40.
            int level = (minLv / 10) * 10;
            IntensifyAppendData intensifyAppendData = DataTableManager.Instance.GetIntensifyAppendDataByID(level);
            // The next tier is looked up even when it reaches or passes the cap; if no row exists,
            // the next column keeps its previous text.
            IntensifyAppendData nextIntensifyAppendData = DataTableManager.Instance.GetIntensifyAppendDataByID(level + 10);

            if (intensifyAppendData != null)
            {
                // The tier label shows the row's id in brackets, not a text-table string.
                ulIntensifyCurLv.text = "[ " + intensifyAppendData.id + " ]";
                int[] effects = { intensifyAppendData.effectid0, intensifyAppendData.effectid1, intensifyAppendData.effectid2, intensifyAppendData.effectid3 };
                int[] effectvalues = { intensifyAppendData.effectvalue0, intensifyAppendData.effectvalue1, intensifyAppendData.effectvalue2, intensifyAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulIntensifyEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                            }
                            else
                            {
                                ulIntensifyEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                            }
                        }
                    }
                    else
                    {
                        ulIntensifyEffect[i].text = string.Empty;
                    }
                }
            }

            if (nextIntensifyAppendData != null)
            {
                ulIntensifyNextLv.text = "[ " + nextIntensifyAppendData.id + " ]";
                int[] effects = { nextIntensifyAppendData.effectid0, nextIntensifyAppendData.effectid1, nextIntensifyAppendData.effectid2, nextIntensifyAppendData.effectid3 };
                int[] effectvalues = { nextIntensifyAppendData.effectvalue0, nextIntensifyAppendData.effectvalue1, nextIntensifyAppendData.effectvalue2, nextIntensifyAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulIntensifyNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                            }
                            else
                            {
                                ulIntensifyNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                            }
                        }
                    }
                    else
                    {
                        ulIntensifyNextLvEffect[i].text = string.Empty;
                    }
                }
            }
        }
        else if (minLv < 10)
        {
            // Below the first tier there is no current row, so the label is a literal zero and
            // tier 10 becomes the next row.
            ulIntensifyCurLv.text = "[0]";
            IntensifyAppendData nextIntensifyAppendData = DataTableManager.Instance.GetIntensifyAppendDataByID(10);

            if (nextIntensifyAppendData != null)
            {
                ulIntensifyNextLv.text = "[ " + nextIntensifyAppendData.id + " ]";
                int[] effects = { nextIntensifyAppendData.effectid0, nextIntensifyAppendData.effectid1, nextIntensifyAppendData.effectid2, nextIntensifyAppendData.effectid3 };
                int[] effectvalues = { nextIntensifyAppendData.effectvalue0, nextIntensifyAppendData.effectvalue1, nextIntensifyAppendData.effectvalue2, nextIntensifyAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulIntensifyNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                            }
                            else
                            {
                                ulIntensifyNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                            }
                        }
                    }
                    else
                    {
                        // In this branch unused slots get a single space rather than an empty
                        // string.
                        ulIntensifyNextLvEffect[i].text = " ";
                    }
                    // Current effects are blanked inside this loop, which runs only when row 10
                    // exists; without that row the current labels keep their earlier text.
                    ulIntensifyEffect[i].text = " ";
                }
            }

        }
        else if (minLv >= MinIntensifyLv)
        {
            // Show never passes more than the cap, so this branch means the minimum equals
            // MinIntensifyLv. The cap itself is used as the row id, so only a row at exactly that
            // id is shown.
            IntensifyAppendData intensifyAppendData = DataTableManager.Instance.GetIntensifyAppendDataByID(MinIntensifyLv);
            if (intensifyAppendData != null)
            {
                ulIntensifyCurLv.text = "[ " + intensifyAppendData.id + " ]";
                // At the cap there is no higher tier, so the next column copies the current one,
                // label and effects alike.
                ulIntensifyNextLv.text = ulIntensifyCurLv.text;
                int[] effects = { intensifyAppendData.effectid0, intensifyAppendData.effectid1, intensifyAppendData.effectid2, intensifyAppendData.effectid3 };
                int[] effectvalues = { intensifyAppendData.effectvalue0, intensifyAppendData.effectvalue1, intensifyAppendData.effectvalue2, intensifyAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulIntensifyEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                                ulIntensifyNextLvEffect[i].text = ulIntensifyEffect[i].text;
                            }
                            else
                            {
                                ulIntensifyEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                                ulIntensifyNextLvEffect[i].text = ulIntensifyEffect[i].text;
                            }
                        }
                    }
                    else
                    {
                        ulIntensifyEffect[i].text = " ";
                        ulIntensifyNextLvEffect[i].text = " ";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refinement rows need not be evenly spaced, so the current and next rows are found by
    /// scanning ids instead of by arithmetic. The same three cases as enhancement apply, with 2 as
    /// the first tier.
    /// </summary>
    void RefreshRefineAppend(int minLv)
    {
        if (minLv >= 2 && minLv < MinRefineLv)
        {
            RefineAppendData refineAppendData = null;
            RefineAppendData nextRefineAppendData = null;
            // Scans ids 2 to MinRefineLv in order. The current row is the last existing id not
            // above the minimum, and the next row is the first existing id above it. With rows at
            // 2, 4 and 6, a cap of 8 and a minimum of 5: ids 2 and then 4 become current, 5 has no
            // row, and 6 becomes next and ends the loop.
            for (int i = 2; i <= MinRefineLv; ++i)
            {
                RefineAppendData tmpRefineAppendData = DataTableManager.Instance.GetRefineAppendDataByID(i);

                if (minLv >= i)
                {
                    if (tmpRefineAppendData != null)
                    {
                        refineAppendData = tmpRefineAppendData;
                    }
                }

                // Because the scan includes the cap, the cap row can be chosen as next; if no row
                // lies above the minimum up to the cap, the next column keeps its earlier
                // text.
                if (i > minLv)
                {
                    if (tmpRefineAppendData != null)
                    {
                        nextRefineAppendData = tmpRefineAppendData;
                        // Breaking here keeps the nearest next row. The current row is already
                        // final, because every id up to the minimum was visited first.
                        break;
                    }
                }
            }
            
            // If no row exists at or below the minimum, the current column keeps its earlier text.
            if (refineAppendData != null)
            {
                ulRefineCurLv.text = "[ " + refineAppendData.id + " ]";
                int[] effects = { refineAppendData.effectid0, refineAppendData.effectid1, refineAppendData.effectid2, refineAppendData.effectid3 };
                int[] effectvalues = { refineAppendData.effectvalue0, refineAppendData.effectvalue1, refineAppendData.effectvalue2, refineAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulRefineEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                            }
                            else
                            {
                                ulRefineEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                            }
                        }
                    }
                    else
                    {
                        ulRefineEffect[i].text = " ";
                    }
                }

            }

            if (nextRefineAppendData != null)
            {
                ulRefineNextLv.text = "[ " + nextRefineAppendData.id + " ]";
                int[] effects = { nextRefineAppendData.effectid0, nextRefineAppendData.effectid1, nextRefineAppendData.effectid2, nextRefineAppendData.effectid3 };
                int[] effectvalues = { nextRefineAppendData.effectvalue0, nextRefineAppendData.effectvalue1, nextRefineAppendData.effectvalue2, nextRefineAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulRefineNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                            }
                            else
                            {
                                ulRefineNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                            }
                        }
                    }
                    else
                    {
                        ulRefineNextLvEffect[i].text = " ";
                    }

                }
            }
        }
        else if (minLv < 2)
        {
            // Below the first tier both tier labels are fixed literals, and row 2 supplies the
            // next column's effects.
            ulRefineCurLv.text = "[0]";
            ulRefineNextLv.text = "[2]";
            RefineAppendData nextRefineAppendData = DataTableManager.Instance.GetRefineAppendDataByID(2);

            if (nextRefineAppendData != null)
            {
                int[] effects = { nextRefineAppendData.effectid0, nextRefineAppendData.effectid1, nextRefineAppendData.effectid2, nextRefineAppendData.effectid3 };
                int[] effectvalues = { nextRefineAppendData.effectvalue0, nextRefineAppendData.effectvalue1, nextRefineAppendData.effectvalue2, nextRefineAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulRefineNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                            }
                            else
                            {
                                ulRefineNextLvEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                            }
                        }
                    }
                    else
                    {
                        ulRefineNextLvEffect[i].text = " ";
                    }
                    // As with enhancement, current effects are blanked only when row 2 exists.
                    ulRefineEffect[i].text = " ";
                }
            }
        }
        else if (minLv >= MinRefineLv)
        {
            // At the cap both tier labels show the configured cap; only the effects come from
            // the table.
            ulRefineCurLv.text = "[ " + MinRefineLv + " ]";
            ulRefineNextLv.text = "[ " + MinRefineLv + " ]";
            // Reached only when the minimum equals MinRefineLv. The cap is used as the row id, and
            // both effect columns receive identical text.
            RefineAppendData refineAppendData = DataTableManager.Instance.GetRefineAppendDataByID(MinRefineLv);
            if (refineAppendData != null)
            {
                int[] effects = { refineAppendData.effectid0, refineAppendData.effectid1, refineAppendData.effectid2, refineAppendData.effectid3 };
                int[] effectvalues = { refineAppendData.effectvalue0, refineAppendData.effectvalue1, refineAppendData.effectvalue2, refineAppendData.effectvalue3 };
                for (int i = 0; i < 4; ++i)
                {
                    if (effects[i] != -1)
                    {
                        EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(effects[i]);
                        if (effectData != null)
                        {
                            if (AttrData.IsPercent(effects[i]))
                            {
                                float value = (float)effectvalues[i] / 100;
                                ulRefineEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + value + "%";
                                ulRefineNextLvEffect[i].text = ulRefineEffect[i].text;
                            }
                            else
                            {
                                ulRefineEffect[i].text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid) + "+" + effectvalues[i];
                                ulRefineNextLvEffect[i].text = ulRefineEffect[i].text;
                            }
                        }
                    }
                    else
                    {
                        ulRefineEffect[i].text = " ";
                        ulRefineNextLvEffect[i].text = " ";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only deactivates the object; base.Hide is not called.
    /// </summary>
    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps star counts 3 through 8 to their own text entries; any other value, including values
    /// above 8, gets the default entry. The caller passes the looked-up row's id, not the clamped
    /// star.
    /// </summary>
    string GetStringByStar(int star)
    {
        switch (star)
        {
            case 3:
                return DataTableManager.Instance.GetTxtDataByID(80389);
            case 4:
                return DataTableManager.Instance.GetTxtDataByID(80390);
            case 5:
                return DataTableManager.Instance.GetTxtDataByID(80391);
            case 6:
                return DataTableManager.Instance.GetTxtDataByID(80392);
            case 7:
                return DataTableManager.Instance.GetTxtDataByID(80393);
            case 8:
                return DataTableManager.Instance.GetTxtDataByID(80394);
            default:
                return DataTableManager.Instance.GetTxtDataByID(80395);
        }
    }

    /// <summary>
    /// Formats a text-table template with the current next-star label as its argument, so the tip
    /// reflects the last Show. Does nothing when no TipsPanel instance exists.
    /// </summary>
    public void ShowEquipCueTips()
    {
        if (TipsPanel.Instance != null)
        {
            string str = string.Format(DataTableManager.Instance.GetTxtDataByID(80396), ulEquipNextLv.text);
            TipsPanel.Instance.ShowStringTips(str);
        }
    }

    /// <summary>
    /// Works like the star tip but uses the enhancement next label, which is a bracketed row id or,
    /// at the cap, a copy of the current label.
    /// </summary>
    public void ShowIntensifyCueTips()
    {
        if (TipsPanel.Instance != null)
        {
            string str = string.Format(DataTableManager.Instance.GetTxtDataByID(80397), ulIntensifyNextLv.text);
            TipsPanel.Instance.ShowStringTips(str);
        }
    }

    /// <summary>
    /// Uses the refinement next label, which at the cap is the configured cap set in
    /// RefreshRefineAppend.
    /// </summary>
    public void ShowRefineCueTips()
    {
        if (TipsPanel.Instance != null)
        {
            string str = string.Format(DataTableManager.Instance.GetTxtDataByID(80398), ulRefineNextLv.text);
            TipsPanel.Instance.ShowStringTips(str);
        }
    }

    /// <summary>
    /// Hides the tip opened by the methods above, if a TipsPanel instance exists.
    /// </summary>
    public void HideTipsPanel()
    {
        if (TipsPanel.Instance != null)
        {
            TipsPanel.Instance.Hide();
        }
    }
}
