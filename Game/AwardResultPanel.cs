/*
 * Shows a reward result in up to five icon slots, using Player.Instance.PPTL.arpAwardData. Show
 * fills the slots in order: gold, then money, then item entries read by reflection from fields
 * named item0, item1 and so on, each with an optional num field. Each id is looked up first as an
 * item and then as a card. Show then centres the filled slots, puts the two frame pieces at the
 * row ends and hides the unused slots. itemId keeps each slot's id for the per-slot ShowItemTips
 * handlers, and currency slots store -1 so they open no tip.
 */
using UnityEngine;
using Messages;

public class AwardResultPanel : PanelCommon
{
    public static AwardResultPanel instance;
    public UISprite[] awardIcon;
    public UISprite[] awardIconBK;
    public UISprite[] awardIconBg;
    public UISprite[] awardScrap;
    public UISprite[] salebg;
    public UILabel[] awardNum;

    public GameObject kuangxianL;
    public GameObject kuangxianR;

    /// <summary>
    /// Id per slot for tips. A value of -1 marks a gold or money slot.
    /// </summary>
    private int[] itemId = new int[5];
    /// <summary>
    /// Start x of the first icon for 1 to 5 filled slots. With a 175 step between icons, these
    /// values centre the row on 0, so at most five slots can be laid out.
    /// </summary>
    private float[] itemXPos = new float[] { 0f, -87.5f, -175f, -262.5f, -350f };

    private void Awake()
    {
        instance = this;
        Hide();
    }

    public override void Show()
    {
        ChapterAwardData data = Player.Instance.PPTL.arpAwardData;
        base.Show();

        int k = 0;
        if (data.gold > 0)
        {
            // Gold and money use their own icon helpers, have no scrap or sale background, and
            // always show a count label.
            itemId[k] = -1;
            awardIconBK[k].gameObject.SetActive(true);
            staticFun.UpdateGoldIconInfo(data.gold, null, false, null, awardIconBK[k], awardIcon[k], awardIconBg[k]);
            awardScrap[k].gameObject.SetActive(false);
            salebg[k].enabled = false;
            awardNum[k].text = "x" + data.gold;
            awardNum[k].gameObject.SetActive(true);
            k++;
        }

        if (data.money > 0)
        {
            itemId[k] = -1;
            awardIconBK[k].gameObject.SetActive(true);
            staticFun.UpdateMoneyIconInfo(data.money, null, false, null, awardIconBK[k], awardIcon[k], awardIconBg[k]);
            awardScrap[k].gameObject.SetActive(false);
            salebg[k].enabled = false;
            awardNum[k].text = "x" + data.money;
            awardNum[k].gameObject.SetActive(true);
            k++;
        }

        string tempobj;
        string tempnum;
        int i = 0;

        // The loop ends when the slots run out, when an itemN field is missing, when its value is
        // "-1", or when the id is in neither table. i counts data fields and k counts filled
        // slots.
        while (k < awardIcon.Length)
        {
            if (data.GetType().GetField("item" + i.ToString()) == null)
            {
                break;
            }

            // Field values are read through ToString and later int.Parse, so each itemN and numN
            // must hold integer text.
            tempobj = data.GetType().GetField("item" + i.ToString()).GetValue(data).ToString();

            if (tempobj == "-1")
                break;
            // If there is no numN field, the count is one.
            tempnum = "1";
            if (data.GetType().GetField("num" + i.ToString()) != null)
            {
                tempnum = data.GetType().GetField("num" + i.ToString()).GetValue(data).ToString();
            }

            ItemData itemdata = DataTableManager.Instance.GetItemDataByID(int.Parse(tempobj));

            if (itemdata != null)
            {
                itemId[k] = int.Parse(tempobj);
                awardIconBK[k].gameObject.SetActive(true);
                staticFun.UpdateItemIconInfo(null, awardIconBK[k], awardIcon[k], awardIconBg[k], itemdata);
                // Equipment and card scraps get a star-based scrap overlay, and every other type
                // hides it.
                if (itemdata.itemType == ITEMTYPE.EQUIPSCRAP || itemdata.itemType == ITEMTYPE.CARDSCRAP)
                {
                    staticFun.UpdateItemScrapIcon(awardScrap[k], itemdata.star);
                    awardScrap[k].gameObject.SetActive(true);
                }
                else
                {
                    awardScrap[k].gameObject.SetActive(false);
                }
                if (salebg != null)
                {
                    // Types in the material range get a sale background set from the star value.
                    // Every other type turns it off.
                    if (itemdata != null && itemdata.itemType >= ITEMTYPE.MATERIAL_INVALID
                        && itemdata.itemType <= ITEMTYPE.MATERIAL_TOURNAMENT_GODNOTE)
                    {
                        salebg[k].enabled = true;
                        staticFun.UpdateItemSaleBg(salebg[k], itemdata.star);
                    }
                    else
                    {
                        salebg[k].enabled = false;
                    }
                }
            }
            else
            {
                // An id that is not in the item table is tried as a card. If it is in neither
                // table, the loop stops without using the slot, so k stays the same.
                CardData carddata = DataTableManager.Instance.GetCardDataByID(int.Parse(tempobj));

                if (carddata != null)
                {
                    itemId[k] = int.Parse(tempobj);
                    awardIconBK[k].gameObject.SetActive(true);
                    staticFun.UpdateItemIconInfo(null, awardIconBK[k], awardIcon[k], awardIconBg[k], carddata);
                    if (carddata.itemType == ITEMTYPE.EQUIPSCRAP || carddata.itemType == ITEMTYPE.CARDSCRAP)
                    {
                        staticFun.UpdateItemScrapIcon(awardScrap[k], carddata.star);
                        awardScrap[k].gameObject.SetActive(true);
                    }
                    else
                    {
                        awardScrap[k].gameObject.SetActive(false);
                    }
                    if (salebg != null)
                    {
                        if (carddata != null && carddata.itemType >= ITEMTYPE.MATERIAL_INVALID
                            && carddata.itemType <= ITEMTYPE.MATERIAL_TOURNAMENT_GODNOTE)
                        {
                            salebg[k].enabled = true;
                            staticFun.UpdateItemSaleBg(salebg[k], carddata.star);
                        }
                        else
                        {
                            salebg[k].enabled = false;
                        }
                    }        
                }
                else
                {
                    break;
                }
            }

            // A count label is shown only for amounts above one.
            if (int.Parse(tempnum) > 1)
            {
                awardNum[k].text = "x" + tempnum;
                awardNum[k].gameObject.SetActive(true);
            }
            else
            {
                awardNum[k].gameObject.SetActive(false);
            }

            // The scale tween restarts for each filled item slot, so a result with only gold or
            // money does not replay it.
            panelEffect.ResetToBeginning();
            panelEffect.PlayForward();

            k++;
            i++;
        }

        // Worked example with k = 3: itemXPos[2] is -175, so the icons go to -175, 0 and 175, and
        // the frame pieces go to -285 and 285. With k = 0 the loop body never runs.
        for (int j = 0; j < k; j++)
        {
            Vector3 temppos = awardIconBK[j].transform.localPosition;
            temppos.x = itemXPos[k-1] + j * 175;
            awardIconBK[j].transform.localPosition = temppos;

            kuangxianL.transform.localPosition = new Vector3(awardIconBK[0].transform.localPosition.x - 110f, 0f, 0f);
            kuangxianR.transform.localPosition = new Vector3(awardIconBK[k-1].transform.localPosition.x + 110f, 0f, 0f);
        }

        // Slots past the last filled one are hidden. Their itemId entries are not reset.
        for (; k < awardIcon.Length; k++)
        {
            awardIconBK[k].gameObject.SetActive(false);
        }
    }

    public TweenScale panelEffect;

    /// <summary>
    /// Bound to slot 0. Ids of -1 (currency) or 0 open no tip, and the same holds for the four
    /// handlers below.
    /// </summary>
    public void ShowItemTips0()
    {
        if (itemId[0] > 0)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[0], false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void ShowItemTips1()
    {
        if (itemId[1] > 0)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[1], false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void ShowItemTips2()
    {
        if (itemId[2] > 0)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[2], false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void ShowItemTips3()
    {
        if (itemId[3] > 0)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[3], false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void ShowItemTips4()
    {
        if (itemId[4] > 0)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[4], false, 0, 0, 0);
        }
        else
        {
            return;
        }
    }

    public void HideItemTip()
    {
        TipsPanel.Instance.Hide();
    }
}
