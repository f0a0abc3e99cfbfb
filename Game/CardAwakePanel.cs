/*
 * Runs the card awakening screen for the card held in Player.Instance.PPTL.capCard. Show picks
 * that card, and UpdateInfo fills the screen from the awake table: stars from the skill level, the
 * stat gain to the next level, the next star's bonus, the level needed, two material slots and the
 * gold cost, each scaled by a per-star factor from the game config. CardAwake repeats the checks
 * locally and sends a request. OnCardAwakeReply applies the server's numbers to the player and the
 * card, then BeginSucessAni plays an effect whose coroutines end by calling UpdateInfo again.
 * isAwakeing is shared across these steps and, while set, makes Hide and CardAwake return at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardAwakePanel : PanelCommon
{
    /// <summary>
    /// Set in Awake to this panel; CardAwake hides the panel through it when materials or gold are
    /// short.
    /// </summary>
    public static CardAwakePanel instance;
    public UILabel cardName;                    //卡牌名称
    //卡牌觉醒--------------
    public UISprite[] awakeStar;              //觉醒星级图标
    public UILabel starLevel;                           //觉醒等级
    public UITexture cardTexture;                       //卡牌图片
    public GameObject awakeButton;                      //觉醒按钮
    public GameObject showPoint;
    public GameObject awakePoint;
    public GameObject awakePointBlue;
    public GameObject movePoint;
    public UISprite moveAwakePoint;
    public TweenPosition[] movePointTP;
    public TweenScale[] movePointTS;
    public TweenAlpha[] movePointTA;

    public UILabel needLevel;                        //角色等级
    public UITable attrInfoTable;                   //属性加成列表
    public GameObject attrInfoPrefab;               //属性预设
    public UISprite nextStar;                       //下一星级
    public UILabel nextStarAttr;                    //下一星级属性
    //觉醒材料
    public GameObject[] material;                   //材料
    public UISprite[] materialBK;                   //材料BK
    public UISprite[] materialBg;                   //材料背景
    public UISprite[] materialScrap;                //材料碎片框
    public UISprite[] materialIcon;                 //材料图标
    public UILabel[] materialName;                  //材料名称
    public UILabel[] materialNum;                   //材料数量
    public UILabel[] materialNeed;                  //材料需要数量
    public UILabel costMoney;                       //消耗金钱

    public UILabel txtLabel1;                       //文本1
    public UILabel txtLabel2;                       //文本2

    private Card selectCard;
    /// <summary>
    /// Difference between the current and next awake levels, set by UpdateInfo; CardAwake sends
    /// nothing while it is null.
    /// </summary>
    private CardAwakeData cardAwakeDate;
    /// <summary>
    /// Pool of attribute rows under attrInfoTable; rows are reused by index, and surplus ones are
    /// hidden rather than destroyed.
    /// </summary>
    private List<AttrInfoPrefab> attrPrefabs = new List<AttrInfoPrefab>();
    /// <summary>
    /// Digit sprites indexed by star number; UpdateInfo uses starLevel + 1, so skill levels 0 to
    /// 179 pick indices 1 to 6.
    /// </summary>
    private string[] numberSprite = new string[10] { "Main_ZhanLi_0", "Main_ZhanLi_1", "Main_ZhanLi_2", "Main_ZhanLi_3", "Main_ZhanLi_4", "Main_ZhanLi_5", "Main_ZhanLi_6", "Main_ZhanLi_7", "Main_ZhanLi_8", "Main_ZhanLi_9" };
    /// <summary>
    /// Index 1 is used while the skill level is 0, and index 0 once it is 1 or more.
    /// </summary>
    private string[] pointSprite = new string[2] { "UI_Card_Ball_Red", "UI_Card_Ball_Blue" };
    /// <summary>
    /// Both flags are written by UpdateInfo and read by CardAwake, so they hold the result of the
    /// last UpdateInfo call.
    /// </summary>
    private bool stuffNumEnough;            //材料足够
    private bool stoneNumEnough;            //碎片足够
    /// <summary>
    /// Set when a request is sent and cleared at the end of OnCardAwakeReply and of OnAniFinished.
    /// </summary>
    private bool isAwakeing = false;        //是否正在觉醒
    /// <summary>
    /// Clone of attrInfoTable made by BeginSucessAni for the effect and destroyed by OnAniFinished.
    /// </summary>
    public GameObject tempInfoTable;        //临时属性列表

	private void Awake()
	{
        // This Hide runs with isAwakeing false, so it goes through and also refreshes CardPanel's
        // list if that panel is showing.
        instance = this;
		Hide ();
	}

    void Start()
    {
        // Assigning, rather than adding, replaces any earlier handler on this channel, so replies
        // reach only this method.
        NetworkManager.Instance.cardAwake.OnTRCallBack = OnCardAwakeReply;
        txtLabel1.text = "觉醒材料:";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80558);
    }

	public override void Hide ()
	{
        // Keeps the panel open while a request is waiting for its reply.
        if (isAwakeing)
            return;
        selectCard = null;
        if (CardPanel.Instance != null && CardPanel.Instance.IsShow())
        {
            CardPanel.Instance.UpdateCardList();
        }
		base.Hide ();
	}

	public override void Show ()
	{
        // The card comes from PPTL.capCard, not from a parameter; with no card, the panel is not
        // shown.
        Card card = Player.Instance.PPTL.capCard;
		if (card == null)
			return;
        // Clears a leftover busy flag so that Hide and CardAwake work for the new card.
        isAwakeing = false;
        selectCard = card;
        UpdateInfo();
		base.Show ();
	}

    private void UpdateInfo()
    {
        //星级名称
        cardName.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(selectCard.name);
        if (selectCard.cardAdvLevel > 0)
        {
            cardName.text += " +" + selectCard.cardAdvLevel.ToString();
        }
        cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
        //觉醒等级和累计属性加成
        int starLevel = selectCard.cardSkillLevel / 30;
        for (int i = 0; i < awakeStar.Length; ++i)
        {
            if (i < starLevel)
                awakeStar[i].gameObject.SetActive(true);
            else
                awakeStar[i].gameObject.SetActive(false);
        }
        this.starLevel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81065), starLevel, (selectCard.cardSkillLevel % 30));
        IconData iData = DataTableManager.Instance.GetIconDataByID(selectCard.icon);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iData.texture, cardTexture));

        // The static point is shown in blue only before the first awakening and in red afterwards;
        // the moving point's sprite follows the same rule.
        if (selectCard.cardSkillLevel < 1)
        {
            awakePointBlue.SetActive(true);
            awakePoint.SetActive(false);
            moveAwakePoint.spriteName = pointSprite[1];
        }else{
            awakePointBlue.SetActive(false);
            awakePoint.SetActive(true);
            moveAwakePoint.spriteName = pointSprite[0];
        }

        // From skill level 180 on, no next level is offered: one row shows a table text, the other
        // rows are hidden, the requirement, next star and materials are hidden, and the cost reads
        // 0.
        if (selectCard.cardSkillLevel >= 180)
        {
            AddAttr(0, string.Empty, DataTableManager.Instance.GetTxtDataByID(81066));
            for (int i = 1; i < attrPrefabs.Count; ++i )
            {
                attrPrefabs[i].HideAttr();
            }
            needLevel.enabled = false;
            nextStar.gameObject.SetActive(false);
            nextStarAttr.enabled = false;
            for (int i = 0; i < material.Length; i++)
            {
                material[i].SetActive(false);
            }
            costMoney.text = "0";
        }
        else
        {
            //本级与下一级的差值
            CardAwakeData curAwakeData = DataTableManager.Instance.GetCardAwakeData(selectCard.cardSkillLevel);
            CardAwakeData nextAwakeData = DataTableManager.Instance.GetCardAwakeData(selectCard.cardSkillLevel + 1);
            // When the next level has no entry, cardAwakeDate keeps its old value and the labels
            // keep showing what they showed before.
            if (nextAwakeData != null)
            {
                if (curAwakeData != null)
                    cardAwakeDate = nextAwakeData - curAwakeData;
                else
                    cardAwakeDate = nextAwakeData;
                // Only positive gains get a row, packed from index 0. For example, hp 50, atk 0
                // and pdef 20 give row 0 "+50", row 1 "+20", and hide the rows from index 2 on.
                int showIndex = 0;
                if (cardAwakeDate.hp > 0)
                {
                    AddAttr(showIndex, DataTableManager.Instance.GetTxtDataByID(2), "+" + cardAwakeDate.hp);
                    showIndex++;
                }
                if (cardAwakeDate.atk > 0)
                {
                    AddAttr(showIndex, DataTableManager.Instance.GetTxtDataByID(3), "+" + cardAwakeDate.atk);
                    showIndex++;
                }
                if (cardAwakeDate.pdef > 0)
                {
                    AddAttr(showIndex, DataTableManager.Instance.GetTxtDataByID(4), "+" + cardAwakeDate.pdef);
                    showIndex++;
                }
                if (cardAwakeDate.mdef > 0)
                {
                    AddAttr(showIndex, DataTableManager.Instance.GetTxtDataByID(5), "+" + cardAwakeDate.mdef);
                    showIndex++;
                }
                for (int i = showIndex; i < attrPrefabs.Count; ++i)
                {
                    attrPrefabs[i].HideAttr();
                }
                nextStar.gameObject.SetActive(true);
                nextStar.spriteName = numberSprite[starLevel + 1];
                nextStarAttr.enabled = true;
                //下一星级的属性差值
                CardAwakeData curStarData = DataTableManager.Instance.GetCardAwakeData(starLevel * 30);
                CardAwakeData nextStarData = DataTableManager.Instance.GetCardAwakeData((starLevel + 1) * 30);
                if (nextStarData != null)
                {
                    CardAwakeData starData;
                    if (curStarData != null)
                        starData = nextStarData - curStarData;
                    else
                        starData = nextStarData;
                    // hpPer is divided by 100 before the percent sign, so a difference of 500
                    // shows as 5%.
                    nextStarAttr.text = DataTableManager.Instance.GetTxtDataByID(81067) + starData.hpPer / 100 + "%";
                }
                // The level line appears only while the card's level is below levelLimit, and then
                // shows current/required.
                if (selectCard.cardLevel < cardAwakeDate.levelLimit)
                {
                    needLevel.enabled = true;
                    needLevel.text = DataTableManager.Instance.GetTxtDataByID(80570) + "：" + selectCard.cardLevel + "/" + cardAwakeDate.levelLimit;
                }else{
                    needLevel.enabled = false;
                }
                // Slot 0 is item 30007, counted from the player's stock; slot 1 is the selected
                // card's own scraps.
                if (cardAwakeDate.stuffNum > 0)
                {
                    material[0].SetActive(true);
                    ItemData itemDate = DataTableManager.Instance.GetItemDataByID(30007);
                    materialName[0].text = DataTableManager.Instance.GetTxtDataByID(itemDate.name);
                    materialName[0].color = FontColorManager.instance.GetItemNameColorByStar(itemDate.star);
                    staticFun.UpdateItemIconInfo(null, materialBK[0], materialIcon[0], materialBg[0], itemDate);
                    materialScrap[0].enabled = false;
                    int num = PanelCommon.GetStuffNum(30007);
                    materialNum[0].text = num.ToString();
                    // The required count is the table amount times the factor for the card's star.
                    // For example, stuffNum 10 with factor 1.5 shows /15, and the count turns
                    // green at 15.
                    double stuffFactor = GameConfigManager.gameConfig.card_awake_factor.Find(x => x.star == selectCard.STAR).factor;
                    materialNeed[0].text = "/" + (int)(cardAwakeDate.stuffNum * stuffFactor);
                    if (num < cardAwakeDate.stuffNum * stuffFactor)
                    {
                        materialNum[0].color = Color.red;
                        stuffNumEnough = false;
                    }
                    else
                    {
                        materialNum[0].color = Color.green;
                        stuffNumEnough = true;
                    }
                }
                else
                {
                    material[0].SetActive(false);
                    // When no material of this kind is needed, the slot is hidden and the material
                    // counts as enough.
                    stuffNumEnough = true;
                }
                if (cardAwakeDate.stoneNum > 0)
                {
                    material[1].SetActive(true);
                    materialName[1].text = DataTableManager.Instance.GetTxtDataByID(selectCard.name) + DataTableManager.Instance.GetTxtDataByID(80548);
                    materialName[1].color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR); ;
                    staticFun.UpdateItemIconInfo(null, materialBK[1], materialIcon[1], materialBg[1], selectCard);
                    materialScrap[1].enabled = true;
                    staticFun.UpdateItemScrapIcon(materialScrap[1], selectCard.STAR);
                    materialNum[1].text = selectCard.StoneNum().ToString();
                    double stoneFactor = GameConfigManager.gameConfig.card_awake_factor.Find(x => x.star == selectCard.STAR).factor;
                    materialNeed[1].text = "/" + (int)(cardAwakeDate.stoneNum * stoneFactor);
                    if (selectCard.StoneNum() < cardAwakeDate.stoneNum * stoneFactor)
                    {
                        materialNum[1].color = Color.red;
                        stoneNumEnough = false;
                    }
                    else
                    {
                        materialNum[1].color = Color.green;
                        stoneNumEnough = true;
                    }
                }
                else
                {
                    material[1].SetActive(false);
                    stoneNumEnough = true;
                }
                // The gold shown is money times the same star factor, not rounded; CardAwake
                // compares the player's money with this product cast to int.
                double moneyFactor = GameConfigManager.gameConfig.card_awake_factor.Find(x => x.star == selectCard.STAR).factor;
                costMoney.text = (cardAwakeDate.money * moneyFactor).ToString();
            }
        }
        // Reactivates the table that BeginSucessAni hides, then lays out the visible rows.
        attrInfoTable.gameObject.SetActive(true);
        attrInfoTable.Reposition();
    }

    /// <summary>
    /// Writes a name and value into the row at index, reusing a pooled row when one exists.
    /// Otherwise it instantiates attrInfoPrefab, parents it to attrInfoTable at unit scale and adds
    /// it to the pool until a row exists at index. UpdateInfo passes consecutive indices starting
    /// at 0, so normally at most one row is created per call.
    /// </summary>
    private void AddAttr(int index, string showName, string showValue)
    {
        if (index < attrPrefabs.Count)
        {
            attrPrefabs[index].ShowAttr(showName, showValue);
        }
        else
        {
            while(index >= attrPrefabs.Count)
            {
                GameObject attr = Instantiate(attrInfoPrefab) as GameObject;
                if (attr != null)
                {
                    AttrInfoPrefab attrPrefab = attr.GetComponent<AttrInfoPrefab>();
                    if (attrPrefab != null)
                    {
                        attrPrefabs.Add(attrPrefab);
                        attr.transform.parent = attrInfoTable.transform;
                        attr.transform.localScale = Vector3.one;
                        if (index < attrPrefabs.Count)
                        {
                            attrPrefabs[index].ShowAttr(showName, showValue);
                            break;
                        }else
                        {
                            attrPrefabs[index].HideAttr();
                        }
                    }
                }
            }
        }
    }

    //觉醒卡牌
    public void CardAwake()
    {
		// Stores the player's current attributes in PPTL.oldAttr when the card's panelPos is not
		// -1.
		if (selectCard.itemSaveInfo.panelPos != -1) 
		{
			Player.Instance.CreateAttrs (out Player.Instance.PPTL.oldAttr);
		}
        // The checks run in this order and stop at the first failure: busy, no data, top level,
        // card level against openCardAwakeLevel, material, scraps, gold.
        if (isAwakeing)
            return;
        if (selectCard == null || cardAwakeDate == null)
		{
            return;
        }
        if (selectCard.cardSkillLevel >= 180)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81066), 0);
            return;
        }
        if (selectCard.cardLevel < GameConfigManager.gameConfig.openCardAwakeLevel)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81068), 0);
            return;
        }
        // Lacking material or gold opens a way-to-get panel, hides this panel and shows a notice;
        // lacking scraps only shows a notice.
        if (!stuffNumEnough)
        {
            ShowPanel.Inst.ShowGetCardWayPanel(100007);
            instance.Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81069), 0);
            return;
        }
        if (!stoneNumEnough)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81063), 0);
            return;
        }
        if (Player.Instance.MONEY < (int)(cardAwakeDate.money * GameConfigManager.gameConfig.card_awake_factor.Find(x => x.star == selectCard.STAR).factor))
        {
            ShowPanel.Inst.ShowGetCardWayPanel(100003);
            instance.Hide();
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944), 0);
            return;
        }
        // Set before sending, so repeated taps and Hide are ignored until the reply arrives; the
        // server is given the card's mongodb id.
        isAwakeing = true;
        Messages.CardAwakeMsg reqInfo = new Messages.CardAwakeMsg();
        reqInfo.mongoID = selectCard.itemSaveInfo.mongodbID;
        NetworkManager.Instance.cardAwake.SendMessage(reqInfo);
    }

    private void OnCardAwakeReply(Messages.CardAwakeMsgReply reply)
    {
        // On ok, the reply's money is taken as the new total, and the drop is added to
        // IntensifyCost; for example, 5000 before and 3800 after adds 1200.
        if (reply.result.Equals("ok"))
        {
            if (reply.battlePpint > 0)
                Player.Instance.BATTLESCROE = reply.battlePpint;
            int costMoney = Player.Instance.MONEY - reply.money;
            Player.Instance.SetMoney(reply.money);
            // The card is looked up by the id in the reply; if it is not found, nothing is
            // deducted and no effect plays, but the attribute panel is still asked to show.
            Card card = Player.Instance.GetItemByMongodbID(reply.mongodbID) as Card;
            if (card != null)
            {
                //扣除材料
                Player.Instance.MinusItemNum(30007, reply.stuffNum);
                int scrapID = DataTableManager.Instance.FindCardScrapID(card.ID);
                //扣除碎片
                Player.Instance.MinusItemNum(scrapID, reply.stoneNum);
                // An equipped card is taken off before its skill level and attributes change, and
                // it is put back at the same pile position after ResetAttr.
                bool myEquip = card.isEquip;
                int pilePos = -1;
                if (myEquip)
                {
                    pilePos = Player.Instance.TackOffItem(card);
                }
                card.cardSkillLevel = reply.skillLevel;
                card.IntensifyCost += costMoney;
                card.ResetAttr();                
                if (myEquip)
                {
                    Player.Instance.PutOnItem(card, pilePos);
                }
                BeginSucessAni();
            }
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(5, card);
            }
        }
        else if (reply.result.Equals("maxadvlevel"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81066), 0);
        }
        else if (reply.result.Equals("levelError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81068), 0);
        }
        else if (reply.result.Equals("moneyError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(944), 0);
        }
        else if (reply.result.Equals("stoneError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81063), 0);
        }
        else if (reply.result.Equals("stuffError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81069), 0);
        }
		// Any result other than ok, including unrecognised strings that show no notice, calls
		// ShowReleaseAP.
		if(reply.result != "ok")
		{
			Player.Instance.PPTL.ShowReleaseAP();
		}
        // Cleared here even on success, so the busy guard ends when the reply arrives, not when
        // the effect ends.
        isAwakeing = false;
    }

    //开始觉醒成功特效
    private void BeginSucessAni()
    {
        // Clones the attribute table at the same parent, position and scale, starts the clone's
        // TweenPosition and each row's ShowEffect, then hides the real table.
        tempInfoTable = Instantiate(attrInfoTable.gameObject) as GameObject;
        if (tempInfoTable != null)
        {
            tempInfoTable.transform.parent = attrInfoTable.transform.parent;
            tempInfoTable.transform.localPosition = attrInfoTable.transform.localPosition;
            tempInfoTable.transform.localScale = attrInfoTable.transform.localScale;
            TweenPosition tweenPos = tempInfoTable.GetComponent<TweenPosition>();
            if (tweenPos != null)
            {
                tweenPos.enabled = true;
            }
            AttrInfoPrefab[] attrArray = tempInfoTable.GetComponentsInChildren<AttrInfoPrefab>();
            if (attrArray != null)
            {
                for (int i = 0; i < attrArray.Length; ++i)
                {
                    attrArray[i].ShowEffect();
                }
            }
        }
        attrInfoTable.gameObject.SetActive(false);
        // Both coroutines start together: the point effect fires after 0.5 s and the cleanup after
        // 1.2 s.
        StartCoroutine(DelayEffectAni());
        StartCoroutine(OnAniFinished());
    }

    /// <summary>
    /// Restarts every assigned position, scale and alpha tween of the moving point from its
    /// beginning, then swaps the static point for the moving one.
    /// </summary>
    IEnumerator DelayEffectAni()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < movePointTP.Length; ++i)
        {
            if (movePointTP[i] != null)
            {
                movePointTP[i].ResetToBeginning();
                movePointTP[i].PlayForward();
            }
        }
        for (int i = 0; i < movePointTS.Length; ++i)
        {
            if (movePointTS[i] != null)
            {
                movePointTS[i].ResetToBeginning();
                movePointTS[i].PlayForward();
            }
        }
        for (int i = 0; i < movePointTA.Length; ++i)
        {
            if (movePointTA[i] != null)
            {
                movePointTA[i].ResetToBeginning();
                movePointTA[i].PlayForward();
            }
        }
        showPoint.SetActive(false);
        movePoint.SetActive(true);
    }

    /// <summary>
    /// Removes the clone, restores the static point and refreshes the battle score. When the new
    /// skill level is a multiple of 30, it lights and pulses that star; for example, level 90 gives
    /// starNum 3 and awakeStar[2]. UpdateInfo then redraws the screen for the next level.
    /// </summary>
    IEnumerator OnAniFinished()
    {
        yield return new WaitForSeconds(1.2f);
        if (tempInfoTable != null)
        {
            Destroy(tempInfoTable);
        }
        showPoint.SetActive(true);
        movePoint.SetActive(false);
        if (Player.Instance)
        {
            Player.Instance.RefreshBattleScore();
        }
        if (selectCard.cardSkillLevel % 30 == 0) 
        {
            //判断开启星级(位置ID从0开始)
            int starNum = selectCard.cardSkillLevel / 30;
            awakeStar[starNum - 1].gameObject.SetActive(true);
            TweenScale starTween = awakeStar[starNum - 1].gameObject.GetComponent<TweenScale>();
            if (starTween != null)
            {
                starTween.ResetToBeginning();
                starTween.enabled = true;
            }
        }     
        UpdateInfo();
        isAwakeing = false;
    }
    
    public void ShowAwakeAttrPanel()
    {
        ShowPanel.Inst.ShowCardAwakeAttrPanel(selectCard);
    }
}
