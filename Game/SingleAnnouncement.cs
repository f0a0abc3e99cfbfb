/*
 * Turns a tagged announcement string into NGUI colour markup, rewriting data in place. Analysis
 * finds the first tag and looks up the name or colour it stands for through DataTableManager and
 * FontColorManager. It then rebuilds data as prefix, coloured text and the rest, and repeats until
 * no '$' remains. Each tag has the form $tag$value$end$, and item and card values are table IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingleAnnouncement
{
    public int level;
    public string data;

    private static Dictionary<string, int> ado = new Dictionary<string, int>()
    {
        {"$playername$", 0},
        {"$item$", 1},
        {"$card$", 2},
        {"$money$", 3},
        {"$gold$", 4},
        {"$colorinfo$", 6},
    };

    /// <summary>
    /// Scales each 0–1 channel to 0–255 and formats an NGUI colour tag with two hex digits per
    /// channel; e.g. (1, 0.5, 0) gives 255, 127, 0 and "[FF7F00]". Alpha is dropped.
    /// </summary>
    private string GetColorString(Color color)
    {
        int r = (int)(color.r * 255);
        int g = (int)(color.g * 255);
        int b = (int)(color.b * 255);

        return string.Format("[{0:X2}{1:X2}{2:X2}]", r, g, b);
    }

    public void Analysis()
    {
        // Each pass searches from the end of the text that the last pass put in, so a '$' in that
        // text is not taken for a tag.
        int lastEndIndex = 0;
        string tempstr = null;

        while (true)
        {
            int startIndex = data.IndexOf('$', lastEndIndex);
            if (startIndex == -1)
            {
                break;
            }

            // Example: "A$playername$Bob$end$ won" gives prefix "A", target "$playername$", info
            // "Bob" and nextInfo " won", so data becomes "A[FDE339]Bob[-] won" and the next pass
            // finds no '$'.
            tempstr = data.Substring(0, startIndex);

            int endIndex = data.IndexOf('$', startIndex + 1);
            string target = data.Substring(startIndex, endIndex - startIndex + 1);

            // The search for "$end$" starts at the tag's closing '$', so the value is the text
            // between that '$' and the terminator; the +5 below skips the five characters of
            // "$end$".
            int tempEndIndex = data.IndexOf("$end$", endIndex);
            string info = data.Substring(endIndex + 1, tempEndIndex - endIndex - 1);

            string nextInfo = data.Substring(tempEndIndex + 5, data.Length - (tempEndIndex + 5));

            switch (target)
            {
                case "$playername$":
                    {
                        // "[-]" closes the colour tag, so the text after the name keeps its
                        // earlier colour.
                        tempstr += "[FDE339]" + info + "[-]" + nextInfo;
                        break;
                    }
                case "$item$":
                    {
                        int id = int.Parse(info);

                        // Small IDs 1–8 stand for common currencies and are remapped to the
                        // CommonItemID values; any other value is used as an item table ID as it
                        // is.
                        switch (id)
                        {
                            case 1:
                                {
                                    id = CommonItemID.money;
                                    break;
                                }
                            case 2:
                                {
                                    id = CommonItemID.gold;
                                    break;
                                }
                            case 3:
                                {
                                    id = CommonItemID.jjcMoney;
                                    break;
                                }
                            case 4:
                                {
                                    id = CommonItemID.bountyMoney;
                                    break;
                                }
                            case 5:
                                {
                                    id = CommonItemID.lkkitousenPoint;
                                    break;
                                }
                            case 6:
                                {
                                    id = CommonItemID.luckydrawPoint;
                                    break;
                                }
                            case 7:
                                {
                                    id = CommonItemID.armyPoint;
                                    break;
                                }
                            case 8:
                                {
                                    id = CommonItemID.silvernote;
                                    break;
                                }

                            default:
                                break;
                        }

                        // The item's star rating picks the name colour, and the shown name is the
                        // localised text for the item's name ID.
                        ItemData tempItemData = DataTableManager.Instance.GetItemDataByID(id);
                        int star = tempItemData.star;
                        Color c = FontColorManager.instance.GetItemNameColorByStar(star);
                        string color = GetColorString(c);
                        tempstr += color + DataTableManager.Instance.GetTxtDataByID(tempItemData.name) + "[-]" + nextInfo;

                        break;
                    }
                case "$card$":
                    {
                        // A card value may carry an advance level, as in "1001$advlevel$3". The ID
                        // comes before the marker and the level after its ten characters, and the
                        // level name from staticFun.GetCardLevelName is put before the card name.
                        int i = info.IndexOf("$advlevel$", 0);

                        if (i == -1)
                        {
                            CardData tempCardData = DataTableManager.Instance.GetCardDataByID(int.Parse(info));
                            int star = tempCardData.star;
                            Color c = FontColorManager.instance.GetItemNameColorByStar(star);
                            string color = GetColorString(c);
                            tempstr += color + DataTableManager.Instance.GetTxtDataByID(tempCardData.name) + "[-]" + nextInfo;
                        }
                        else
                        {
                            string cardIdText = info.Substring(0, i);
                            string advLevelText = info.Substring(i + 10);

                            CardData tempCardData = DataTableManager.Instance.GetCardDataByID(int.Parse(cardIdText));
                            int star = tempCardData.star;
                            Color c = FontColorManager.instance.GetItemNameColorByStar(star);
                            string color = GetColorString(c);
                            int advlevel = int.Parse(advLevelText);
                            tempstr += color + staticFun.GetCardLevelName(advlevel) + DataTableManager.Instance.GetTxtDataByID(tempCardData.name) + "[-]" + nextInfo;
                        }
                        break;
                    }
                case "$money$":
                    {
                        // Currency amounts are shown as given, in the star-4 colour for money and
                        // the star-6 colour for gold.
                        Color c = FontColorManager.instance.GetItemNameColorByStar(4);
                        string color = GetColorString(c);
                        tempstr += color + info + "[-]" + nextInfo;

                        break;
                    }
                case "$gold$":
                    {
                        Color c = FontColorManager.instance.GetItemNameColorByStar(6);
                        string color = GetColorString(c);
                        tempstr += color + info + "[-]" + nextInfo;

                        break;
                    }
                case "$cardStar$":
                    {
                        Color c = FontColorManager.instance.GetItemNameColorByStar(6);
                        string color = GetColorString(c);
                        tempstr += color + info + "[-]" + nextInfo;

                        break;
                    }
                case "$colorinfo$":
                    {
                        // Plain text colour: without "$colornum$" the star-5 colour is used; with
                        // it, as in "Win$colornum$3", the text before the marker is shown in the
                        // star-3 colour.
                        int i = info.IndexOf("$colornum$", 0);

                        if (i == -1)
                        {
                            int star = 5;
                            Color c = FontColorManager.instance.GetItemNameColorByStar(star);
                            string color = GetColorString(c);
                            tempstr += color + info + "[-]" + nextInfo;
                        }
                        else
                        {
                            string plainText = info.Substring(0, i);
                            string starText = info.Substring(i + 10);

                            int star = int.Parse(starText);
                            Color c = FontColorManager.instance.GetItemNameColorByStar(star);
                            string color = GetColorString(c);
                            tempstr += color + plainText + "[-]" + nextInfo;
                        }

                        break;
                    }
                default:
                    tempstr += info + nextInfo;
                    break;
            }

            // Writing the rebuilt string back into data before the next pass is what lets the loop
            // end once the last tag is gone.
            data = tempstr;
            lastEndIndex = Math.Max(0, tempstr.Length - nextInfo.Length);
        }
    }
}
