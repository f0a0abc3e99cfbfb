/*
 * Shows a chapter's clear reward in a row of slots and claims it from the server. Show reads the
 * player's stored chapter award data and claim flag, switches between the claim button and the
 * claimed marker, then fills the slots through InitDropInfo. InitDropInfo also records each slot's
 * item id for the ShowItemTips handlers. GetAward checks the claimed star level, the current stars
 * and bag space before sending the request. Start routes the reply to OnGetChapterAwardMsgReply,
 * which applies the rewards, records the claimed star level and opens the result panel;
 * myAwardData and itemId are set by Show, so Show must run before tips or claiming.
 */
using UnityEngine;
using System;
using Messages;

public class ChapterAwardPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake, so it points at whichever panel last woke.
    /// </summary>
    public static ChapterAwardPanel instance;
    public UISprite[]	awardIcon;		//奖励道具图标
    public UISprite[]	awardIconBK;	//奖励道具图标背景
    public UISprite[]	awardIconBg;	//奖励道具背景
    public UISprite[]   awardScrap;     //碎片,卡碎片
    public UISprite[]   awardSalebg;    //出售背景
    public UILabel[]	awardNum;		//奖励个数
    public GameObject 	getButton;		//领取按钮
    public GameObject	haveGot;		//已经领取页签

    public UILabel	txtLabel1;
    public UILabel	txtLabel2;

    /// <summary>
    /// Replaced on every Show and read by GetAward and the reply handler.
    /// </summary>
    ChapterAwardData	myAwardData;	//存储通关奖励数据
    /// <summary>
    /// Item id per filled slot; gold and money slots store -1, which the tip handlers skip because
    /// they only act on ids above zero.
    /// </summary>
    int[] itemId = new int[5];
    
    /// <summary>
    /// Start x for the row, indexed by filled slot count minus one; slots then sit 100 units apart,
    /// so three slots start at -100 and land at -100, 0 and 100, centred on zero.
    /// </summary>
    int[] itemXPos = new int[]{ 0,
                               -50,
                               -100, 
                               -150, 
                               -200};

    private void Awake()
    {
        instance = this;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81582);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80418);
        // Texts are filled before the panel hides itself, so they are ready the first time it is
        // shown.
        Hide();
    }

    void Start()
    {
        // Plain assignment, so this handler replaces any earlier callback on that channel.
        NetworkManager.Instance.getChapterAward.OnTRCallBack = OnGetChapterAwardMsgReply;
    }

    public override void Show()
    {
        myAwardData=  Player.Instance.PPTL.cawpData;
        if (Player.Instance.PPTL.cawpCanGet)
        {
            haveGot.SetActive(false);
            getButton.SetActive(true);
        }
        else
        {
            haveGot.SetActive(true);
            getButton.SetActive(false);
        }

        base.Show();
        // Slots are filled after base.Show has run.
        InitDropInfo(myAwardData);
    }

    public override void Hide()
    {
        // Closes an open item tip so it does not outlive the panel.
        if (TipsPanel.Instance != null && TipsPanel.Instance.IsShow())
        {
            TipsPanel.Instance.Hide();
        }
        base.Hide();
    }

    private void InitDropInfo(ChapterAwardData data)
    {
        // count is the next free slot; gold takes it first, then money, then listed items.
        int count = 0;

        if (data.gold > 0)
        {
            itemId[count] = -1;
            awardIconBK[count].gameObject.SetActive(true);
            staticFun.UpdateGoldIconInfo(data.gold, null, false, null, awardIconBK[count],
                                         awardIcon[count], awardIconBg[count]); 
            awardScrap[count].gameObject.SetActive(false);

            awardSalebg[count].enabled = false;

            // Gold and money always show their amount, unlike items, which show a count only above
            // one.
            awardNum[count].text = "x" + data.gold;
            awardNum[count].gameObject.SetActive(true);
            count++;
        }
        if (data.money > 0)
        {
            itemId[count] = -1;
            awardIconBK[count].gameObject.SetActive(true);
            staticFun.UpdateMoneyIconInfo(data.money, null, false, null, awardIconBK[count],
                                          awardIcon[count], awardIconBg[count]);
            awardScrap[count].gameObject.SetActive(false);

            awardSalebg[count].enabled = false;
            awardNum[count].text = "x" + data.money;
            awardNum[count].gameObject.SetActive(true);
            count++;
        }

        string id;
        string num;

        int i = 0;
        // Reads fields item0, item1 and so on, with matching numN fields, by reflection. It stops
        // at the first missing field, an id of "-1", an id found in neither the item nor the card
        // table, or once every slot is filled. i names the field and count picks the slot, so they
        // differ by the number of gold and money slots.
        while (count < awardIcon.Length)
        {
            if (data.GetType().GetField("item" + i.ToString()) == null)
            {
                break;
            }
            id = data.GetType().GetField("item" + i.ToString()).GetValue(data).ToString();
            if (id == "-1")
                break;

            // Quantity defaults to one when the data has no matching numN field.
            num = "1";
            if (data.GetType().GetField("num" + i.ToString()) != null)
            {
                num = data.GetType().GetField("num" + i.ToString()).GetValue(data).ToString();
            }
            // The item table is tried first; only a miss there falls back to the card table.
            ItemData itemData = DataTableManager.Instance.GetItemDataByID(int.Parse(id));
            if (itemData != null)
            {
                itemId[count] = int.Parse(id);
                awardIconBK[count].gameObject.SetActive(true);
                staticFun.UpdateItemIconInfo(null, awardIconBK[count], awardIcon[count], awardIconBg[count], itemData);
                // Equipment and card scraps get a star-based scrap overlay on top of the icon.
                if (itemData.itemType == ITEMTYPE.EQUIPSCRAP || itemData.itemType == ITEMTYPE.CARDSCRAP)
                {
                    staticFun.UpdateItemScrapIcon(awardScrap[count], itemData.star);
                    awardScrap[count].gameObject.SetActive(true);
                }
                else
                {
                    awardScrap[count].gameObject.SetActive(false);
                }

                if (awardSalebg != null)
                {
                    // Types from CARD through CARDSCRAP in enum order get a star-coloured sale
                    // background.
                    if (itemData != null && itemData.itemType >= ITEMTYPE.CARD && itemData.itemType <=  ITEMTYPE.CARDSCRAP)
                    {
                        awardSalebg[count].enabled = true;
                        staticFun.UpdateItemSaleBg(awardSalebg[count], itemData.star);
                    }
                    else
                    {
                        awardSalebg[count].enabled = false;
                    }
                }
            }
            else
            {
                // Card rewards are drawn the same way as items, using the card's own type and
                // star.
                CardData cardData = DataTableManager.Instance.GetCardDataByID(int.Parse(id));
                if (cardData != null)
                {
                    itemId[count] = int.Parse(id);
                    awardIconBK[count].gameObject.SetActive(true);
                    staticFun.UpdateItemIconInfo(null, awardIconBK[count], awardIcon[count], awardIconBg[count], cardData);
                    if (cardData.itemType == ITEMTYPE.EQUIPSCRAP || cardData.itemType == ITEMTYPE.CARDSCRAP)
                    {
                        staticFun.UpdateItemScrapIcon(awardScrap[count], cardData.star);
                        awardScrap[count].gameObject.SetActive(true);
                    }
                    else
                    {
                        awardScrap[count].gameObject.SetActive(false);
                    }

                    if (awardSalebg != null)
                    {
                        if (cardData.itemType >= ITEMTYPE.CARD && cardData.itemType <= ITEMTYPE.CARDSCRAP)
                        {
                            awardSalebg[count].enabled = true;
                            staticFun.UpdateItemSaleBg(awardSalebg[count], cardData.star);
                        }
                        else
                        {
                            awardSalebg[count].enabled = false;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // A count label appears only above one; int.Parse throws if the field holds anything
            // but a number.
            if (int.Parse(num) > 1)
            {
                awardNum[count].text = "x" + num;
                awardNum[count].gameObject.SetActive(true);
            }
            else
            {
                awardNum[count].gameObject.SetActive(false);
            }
            count++;
            i++;
        }

        // Centres the filled slots: with two slots, itemXPos[1] is -50, giving x = -50 and 50.
        // With no slots this loop does not run.
        for (i = 0; i < count; i++)
        {
            Vector3 changeVec = awardIconBK[i].transform.localPosition;
            changeVec.x = itemXPos[count - 1] + i * 100;
            awardIconBK[i].transform.localPosition = changeVec;
        }

        // Hides every slot left after the last filled one.
        for (; count < awardIcon.Length; count++)
        {
            awardIconBK[count].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each handler shows the tip for its own slot's stored id and does nothing for gold, money or
    /// unset slots.
    /// </summary>
    public void ShowItemTips0()
    {
        if (itemId[0] > 0)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[0], false, 0);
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
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[1], false, 0);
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
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[2], false, 0);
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
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[3], false, 0);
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
            TipsPanel.Instance.ShowItemTipsAtCurPos(itemId[4], false, 0);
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

    public void GetAward()
    {
        int star = Player.Instance.GetChapterStar(myAwardData.chapter);
        // ChapterAwardInfo holds the star level already claimed per chapter; the Count check keeps
        // a short list from being indexed out of range.
        if (Player.Instance.ChapterAwardInfo.Count > myAwardData.chapter && Player.Instance.ChapterAwardInfo[myAwardData.chapter] >= star)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0);
            return;
        }
        // The shortfall fills the message format: a reward needing 9 stars with 6 earned passes 3.
        if (myAwardData.star > star)
        {
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81090), myAwardData.star - star), 0);
            return;
        }
        // A full bag stops the claim before anything is sent.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        GetChapterAwardMsg sendInfo = new GetChapterAwardMsg();

        
        sendInfo.chapterid = myAwardData.chapter;
        sendInfo.star = myAwardData.star;

        // The result arrives later through the callback set in Start.
        NetworkManager.Instance.getChapterAward.SendMessage(sendInfo);
        
    }

    public  void OnGetChapterAwardMsgReply(GetChapterAwardMsgReply reply)
    {
        // Only an "ok" result is applied; any other result leaves the panel and player data
        // unchanged.
        if ("ok" == reply.result)
        {
            TempOpenEmailGetItem tmp = new TempOpenEmailGetItem();
            // getitems is a JSON list of type and value entries; money and gold values are parsed
            // as integers, and item values are themselves JSON holding an item list.
            tmp= JsonFx.Json.JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);
            for (int i = 0; i < tmp.getitems.Length; i++)
            {
                if (tmp.getitems[i] != null)
                {
                    if (tmp.getitems[i].type == "money")
                    {
                        int temp = int.Parse(tmp.getitems[i].value);                      
                        Player.Instance.SetMoney(temp);

                    }
                    else if (tmp.getitems[i].type == "item")
                    {
                        TempItemInfos tempItemInfos = new TempItemInfos();
                        tempItemInfos =
                            JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(tmp.getitems[i].value);
                        foreach (ItemSaveInfo item in tempItemInfos.items)
                        {
                            Player.Instance.AddItem(item);
                        }

                    }
                    else if (tmp.getitems[i].type == "gold")
                    {
                        int temp = int.Parse(tmp.getitems[i].value);
                        Player.Instance.SetGold(temp);
                    }
                }
            }


            // Pads the list with zeros until the chapter index exists: Count 2 and chapter 4 add
            // three zeros, making Count 5.
            if (Player.Instance.ChapterAwardInfo.Count < myAwardData.chapter + 1)
            {
                while (Player.Instance.ChapterAwardInfo.Count < myAwardData.chapter + 1)
                {
                    Player.Instance.ChapterAwardInfo.Add(0);
                }
            }

            // Storing the claimed star level makes GetAward refuse a second claim until the
            // chapter's stars exceed it.
            Player.Instance.ChapterAwardInfo[myAwardData.chapter] = myAwardData.star;
            ScenePanel.Instance.UpdateChapterStarAwardPanel(myAwardData.chapter);

            // Registers this panel's Hide with ShowPanel before the result panel opens.
            ShowPanel.Inst.SetHideFunc(Hide, false);
            ShowPanel.Inst.ShowAwardResultPanel(myAwardData);
            if (ScenePanel.Instance != null)
            {
                ScenePanel.Instance.UpdateGetAwardState();
            }
        }
    }
}
