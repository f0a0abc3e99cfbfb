/*
 * Shows a card's four trained stats (HP, ATK, PDEF, MDEF) against the caps of its card level. It
 * lets the player pick base or soul training, sends a train request and previews the returned
 * change, then sends an apply request that writes the new values into the card. Show picks the
 * card and Init fills labels, bars and icons; CardTrain checks stock and sends, and
 * OnCardTrainReply deducts items and shows the changes through RefreshTrainInfo.
 * OnCardTrainApplyReply commits the values and starts the battle-score counter. That counter
 * shares oldBattle and stepBattleChange between UpdateBattleScore and the repeating AddBattle,
 * which steps oldBattle toward Player.Instance.BATTLESCROE.
 */
using Messages;
using System.Collections;
using UnityEngine;

public class CardTrainPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake to the most recently awakened panel.
    /// </summary>
    public static CardTrainPanel instance;
    /// <summary>
    /// 0 selects base training and 1 selects soul training; it decides which costs CardTrain
    /// checks, which amounts the reply deducts, and which choice marker is lit. It is set to 0 only
    /// in Awake, so the choice persists across Show calls.
    /// </summary>
    public int type;
    public Card trainCard;
    public UITexture cardShow;
    public UILabel cardName;
    public UILabel haveStoneNum;
    public UILabel haveStuffNum;
    public UILabel trainBaseStuffNum;
    public UILabel trainSoulStuffNum;
    public UILabel trainSoulStoneNum;
    public UISprite[] materialBK;
    public UISprite[] materialBg;
    public UISprite[] materialScrap;
    public UISprite[] materialIcon;
    public UISprite[] stuffIcon;
    public GameObject[] choice;
    public UILabel[] value;
    public UILabel[] valuePrecent;
    public GameObject[] upJiantou;
    public GameObject[] downJiantou;
    public UISprite[] battlePointNum;
    public UISprite battleWan;
    public TweenScale levelNum;
    public GameObject upZhandouli;
    public GameObject downZhandouli;
    public UILabel addNum;
    public GameObject train;
    public GameObject apply;
    /// <summary>
    /// True when every trained stat has reached its level cap; set by Init and RefreshTrainInfo,
    /// and CardTrain refuses to send while it is true.
    /// </summary>
    private bool isFull;
    /// <summary>
    /// The score currently drawn by the counter; captured before a change so the counter can count
    /// from it toward Player.Instance.BATTLESCROE.
    /// </summary>
    private long oldBattle;
    public GameObject[] liquid;
    public GameObject battleLevel;
    public GameObject[] applyEffect;
    /// <summary>
    /// Indexed by a digit value 0 to 9 in UpdateBattleScore(long).
    /// </summary>
    private string[] numberSprite = new string[]
    {
    "Main_ZhanLi_0",
    "Main_ZhanLi_1",
    "Main_ZhanLi_2",
    "Main_ZhanLi_3",
    "Main_ZhanLi_4",
    "Main_ZhanLi_5",
    "Main_ZhanLi_6",
    "Main_ZhanLi_7",
    "Main_ZhanLi_8",
    "Main_ZhanLi_9"
    };
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;


    /// <summary>
    /// Amount AddBattle adds to oldBattle per tick; zero means only an exact match with the target
    /// ends the repeat.
    /// </summary>
    long stepBattleChange = 0;

    /// <summary>
    /// Show replaces this card with Player.Instance.PPTL.trainCard whenever that one is non-null.
    /// </summary>
    public void setTrainCard(Card card)
    {
        trainCard = null;
        trainCard = card;
    }
    void Awake()
    {
        instance = this;
        type = 0;
        // Exactly four effects, one per stat, so applyEffect must hold at least four entries.
        for (int i = 0; i < 4; i++)
        {
            applyEffect[i].SetActive(false);
        }
        Hide();
    }
    void Start()
    {
        // Reply handlers are registered only here, so a panel whose Start has not run receives no
        // train or apply replies.
        NetworkManager.Instance.cardTrain.OnTRCallBack = OnCardTrainReply;
        NetworkManager.Instance.cardTrainApply.OnTRCallBack = OnCardTrainApplyReply;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80572);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80573);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80574);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80575);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80484) + "：";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80559);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81575);
    }
    public override void Show()
    {
        // A card from PPTL takes precedence; with no card at all the panel stays hidden and Init
        // does not run.
        if (Player.Instance.PPTL.trainCard != null)
        {
            trainCard = Player.Instance.PPTL.trainCard;
        }
        if (trainCard == null)
        {
            return;
        }
        Init();
        base.Show();
    }
    private void Init()
    {
        CardLevel currentLevel = DataTableManager.Instance.GetCardLevel(trainCard.cardLevel);
        // oldBattle is captured before the level check, so the counter baseline is set even when
        // the level lookup fails and Init returns early.
        oldBattle = Player.Instance.BATTLESCROE;
        if (currentLevel == null)
        {
            return;
        }

        // Index order HP, ATK, PDEF, MDEF is shared by every per-stat array: value, valuePrecent,
        // arrows, liquid and applyEffect.
        int[] allAtt = new int[] { currentLevel.trainHP, currentLevel.trainATK, currentLevel.trainPDEF, currentLevel.trainMDEF };
        int[] traintAtt = new int[] { trainCard.itemSaveInfo.trainHP, trainCard.itemSaveInfo.trainATK, trainCard.itemSaveInfo.trainPDEF, trainCard.itemSaveInfo.trainMDEF };

        train.SetActive(true);
        isFull = true;
        for (int i = 0; i < 4; i++)
        {
            value[i].text = "+0";
            value[i].color = new Color32(255, 255, 255, 255);
            valuePrecent[i].text = traintAtt[i].ToString() + "/" + allAtt[i].ToString();
            upJiantou[i].SetActive(false);
            downJiantou[i].SetActive(false);
            // A full bar is 102 units scaled by trained/cap and clamped to 100; e.g. 30 of 60
            // gives 51. Bars at or below half get 5 more, so 30/60 (per 0.5, not above 0.5) ends
            // at y 56.
            float liquidHeight = 102 / (float)allAtt[i];
            float height = traintAtt[i] * liquidHeight;
            if (height > 100)
            {
                height = 100;
            }

            float per = (float)traintAtt[i] / (float)allAtt[i];
            liquid[i].transform.localPosition = new Vector3(0, per > 0.5f ? height : height + 5, 0);
            // Any single stat below its cap clears isFull.
            if (traintAtt[i] < allAtt[i])
            {
                isFull = false;
            }
        }

        if (type == 0)
        {
            choice[0].SetActive(true);
            choice[1].SetActive(false);
        }
        else
        {
            choice[0].SetActive(false);
            choice[1].SetActive(true);
        }
        // Held stuff count is read for the item ID in the game config, the same one that the train
        // reply deducts.
        int stuffNum = GetStuffNum(GameConfigManager.gameConfig.trainStuffID);

        haveStuffNum.text = stuffNum.ToString();
        haveStoneNum.text = trainCard.StoneNum().ToString();

        int baseStuffNum = GameConfigManager.gameConfig.trainBaseStuffNum;
        trainBaseStuffNum.text = baseStuffNum.ToString();

        int soulStuffNum = GameConfigManager.gameConfig.trainSoulStuffNum;
        trainSoulStuffNum.text = soulStuffNum.ToString();

        int soulStonehNum = GameConfigManager.gameConfig.trainSoulStoneNum;
        trainSoulStoneNum.text = soulStonehNum.ToString();

        // Name is the advance-level prefix, the localized card name, then "+" and the advance
        // level.
        cardName.text = staticFun.GetCardLevelName(trainCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(trainCard.name) 
            + "+" + trainCard.cardAdvLevel.ToString();

        cardName.color = FontColorManager.instance.GetItemNameColorByStar(trainCard.STAR);

        cardShow.enabled = true;

        IconData iconData = DataTableManager.Instance.GetIconDataByID(trainCard.icon);
        // Icon loading runs as a coroutine on StaticInstance, so cardShow updates only when it
        // finishes.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.texture, cardShow));


        // The icon of item 30068 goes to all three stuffIcon slots; if that item is not found the
        // slots keep their previous icon.
        ItemData needItemData = DataTableManager.Instance.GetItemDataByID(30068);
        if (needItemData != null)
        {
            for (int i = 0; i < 3; i++)
            {
                IconData iconData1 = DataTableManager.Instance.GetIconDataByID(needItemData.icon);
                StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData1.atlas, stuffIcon[i], iconData1.name));
            }
        }

        // Both material slots show the trained card itself plus a scrap marker for its star.
        for (int i = 0; i < 2; i++)
        {
            staticFun.UpdateItemIconInfo(null, materialBK[i], materialIcon[i], materialBg[i], trainCard);
            materialScrap[i].enabled = true;
            staticFun.UpdateItemScrapIcon(materialScrap[i], trainCard.STAR);
        }

        // Zero changes here only hide unused leading digit sprites and refresh the player's score;
        // the next call draws the current score directly.
        RefreshBattleScore(0, 0, 0, 0);
        UpdateBattleScore(Player.Instance.BATTLESCROE);
        addNum.enabled = false;
        upZhandouli.SetActive(false);
        downZhandouli.SetActive(false);
        apply.SetActive(false);

        // Re-enables the train collider, which HideTrainFunction switches off for 0.6 seconds
        // after an apply.
        train.transform.GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// Checks run in order: full, then for soul training stuff and then the card's stones, for base
    /// training stuff only. Only the soul-stuff shortfall also hides this panel. The request
    /// carries the card's MongodbID and the current type; the outcome arrives in OnCardTrainReply.
    /// </summary>
    public void CardTrain()
    {
        if (isFull)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81078),NoticeType.Popup);
            return;
        }
        int stuffNum = GetStuffNum(GameConfigManager.gameConfig.trainStuffID);
        if (type == 1)
        {
            if (stuffNum < GameConfigManager.gameConfig.trainSoulStuffNum)
            {
                ShowPanel.Inst.ShowGetCardWayPanel(100008);
                CardTrainPanel.instance.Hide();
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81079), NoticeType.Popup);
                return;
            }
            else if (trainCard.StoneNum() < GameConfigManager.gameConfig.trainSoulStoneNum)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81063), NoticeType.Popup);
                return;
            }
        }
        else if (type == 0)
        {
            if (stuffNum < GameConfigManager.gameConfig.trainBaseStuffNum)
            {
                ShowPanel.Inst.ShowGetCardWayPanel(100008);
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81079), NoticeType.Popup);
                return;
            }
        }

        CardTrainMsg sendData = new CardTrainMsg();
        sendData.mongodbID = trainCard.MongodbID;
        sendData.type = type;

        NetworkManager.Instance.cardTrain.SendMessage(sendData);
    }

    /// <summary>
    /// On "ok", soul training deducts the reply's stuff amount and the reply's stone amount from
    /// the card's scrap item, while base training deducts the configured base amount. The card's
    /// stored stats are not changed here; they change only on apply. TrainCost1 and TrainCost2 add
    /// the reply amounts in both modes. Any result other than "ok", including one with no matching
    /// branch, ends in ShowReleaseAP.
    /// </summary>
    void OnCardTrainReply(CardTrainMsgReply reply)//训练回调
    {
        if (reply.result == "ok")
        {
            if (type == 1)
            {
                Player.Instance.MinusItemNum(GameConfigManager.gameConfig.trainStuffID, reply.stuffNum);
                int id = DataTableManager.Instance.FindCardScrapID(trainCard.ID);
                Player.Instance.MinusItemNum(id, reply.stoneNum);
            }
            else
            {
                Player.Instance.MinusItemNum(GameConfigManager.gameConfig.trainStuffID, GameConfigManager.gameConfig.trainBaseStuffNum);
            }

            // RefreshTrainInfo treats the four reply values as per-stat changes and colours them
            // by sign.
            RefreshTrainInfo(reply.hp, reply.atk, reply.pdef, reply.mdef);
            trainCard.TrainCost1 += reply.stuffNum;
            trainCard.TrainCost2 += reply.stoneNum;

            // Showing apply lets the player commit the previewed result through CardTrainApply.
            apply.SetActive(true);
            CardPanel.Instance.UpdateCardInfo(trainCard);
        }
        else if (reply.result == "nostuffnum")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81079), NoticeType.Popup);
        }
        else if (reply.result == "nostonenum")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81063), NoticeType.Popup);
        }
        else if (reply.result == "cardlevelerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81068), NoticeType.Popup);
        }
        else if (reply.result == "usestufferror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81080), NoticeType.Popup);
        }
        else if (reply.result == "usestoneerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81081), NoticeType.Popup);
        }
        else if (reply.result == "nocard")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81082), NoticeType.Popup);
        }

        if (reply.result != "ok")
        {
            Player.Instance.PPTL.ShowReleaseAP();
        }
    }

    /// <summary>
    /// Sends a message with no fields set; oldBattle is captured first so the counter animates from
    /// the pre-apply score.
    /// </summary>
    public void CardTrainApply()//训练应用
    {
        Messages.CardTrainApplyMsg sendData = new Messages.CardTrainApplyMsg();

        oldBattle = Player.Instance.BATTLESCROE;

        NetworkManager.Instance.cardTrainApply.SendMessage(sendData);
    }

    /// <summary>
    /// On "ok" the player's score is overwritten only when the reply value is positive. An equipped
    /// card is taken off before its stats change and put back at the index TackOffItem returned.
    /// Failures show a notice per known result and then ShowReleaseAP.
    /// </summary>
    void OnCardTrainApplyReply(CardTrainApplyMsgReply reply)//应用回调
    {
        if (reply.result == "ok")
        {
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }

            bool isEquip = trainCard.isEquip;
            int onIdx = -1;
            if (isEquip)
            {
                onIdx = Player.Instance.TackOffItem(trainCard);
            }

            // Changes must be computed before AddAtt overwrites the stored values, or every
            // difference would be zero; e.g. stored HP 40 and reply HP 55 give +15.
            int[] changeAtt = new int[4];
            changeAtt[0] = reply.hp - trainCard.itemSaveInfo.trainHP;
            changeAtt[1] = reply.atk - trainCard.itemSaveInfo.trainATK;
            changeAtt[2] = reply.pdef - trainCard.itemSaveInfo.trainPDEF;
            changeAtt[3] = reply.mdef - trainCard.itemSaveInfo.trainMDEF;

            AddAtt(reply);
            if (isEquip)
            {
                Player.Instance.PutOnItem(trainCard, onIdx);
            }
            // All-zero changes reset the labels to a white "+0" and recompute the bars and isFull.
            // Because no change is negative, train is hidden there and then reactivated just
            // below.
            RefreshTrainInfo(0, 0, 0, 0);
            RefreshBattleScore(changeAtt[0], changeAtt[1], changeAtt[2], changeAtt[3]);
            StartCoroutine(HideTrainFunction());
            apply.SetActive(false);
            if (!train.activeSelf)
            {
                train.SetActive(true);
            }

            // Only stats whose value changed flash; DelayHideEffect turns all four off after 0.5
            // seconds.
            for (int i = 0; i < 4; i++)
            {
                if (changeAtt[i] != 0)
                {
                    applyEffect[i].SetActive(true);
                }
            }

            StartCoroutine(DelayHideEffect());
        }
        else if (reply.result == "nosavetraininfo")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81083), NoticeType.Popup);
        }
        else if (reply.result == "nocard")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81084), NoticeType.Popup);
        }
        if (reply.result != "ok")
        {
            Player.Instance.PPTL.ShowReleaseAP();
        }
    }

    /// <summary>
    /// Blocks clicks on train for 0.6 seconds after an apply.
    /// </summary>
    IEnumerator HideTrainFunction()
    {
        train.transform.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(0.6f);
        train.transform.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Counts are updated before the level check, so they refresh even when the level is missing.
    /// Positive changes show green with "+" and an up arrow, negative ones red with a down arrow,
    /// and zero a white "+0". train is hidden when every stat is at its cap, and also when no
    /// change is negative. For example, changes of +3, 0, -2, +1 on a card below its cap keep it
    /// visible, while +3, 0, 0, +1 hide it.
    /// </summary>
    void RefreshTrainInfo(int hp, int atk, int pdef, int mdef)
    {
        haveStoneNum.text = trainCard.StoneNum().ToString();
        int stuffNum = GetStuffNum(GameConfigManager.gameConfig.trainStuffID);
        haveStuffNum.text = stuffNum.ToString();
        CardLevel currentLevel = DataTableManager.Instance.GetCardLevel(trainCard.cardLevel);
        if (currentLevel == null)
        {
            return;
        }

        int[] allAtt = new int[] { currentLevel.trainHP, currentLevel.trainATK, currentLevel.trainPDEF, currentLevel.trainMDEF };
        int[] traintAtt = new int[] { trainCard.itemSaveInfo.trainHP, trainCard.itemSaveInfo.trainATK, trainCard.itemSaveInfo.trainPDEF, trainCard.itemSaveInfo.trainMDEF };
        int[] changAtt = new int[] { hp, atk, pdef, mdef };
        bool isfullTemp = true;
        bool isReduceTemp = true;
        for (int i = 0; i < 4; i++)
        {
            if (traintAtt[i] < allAtt[i])
            {
                isfullTemp = false;
            }

            if (changAtt[i] > 0)
            {
                value[i].text = "+" + changAtt[i].ToString();
                value[i].color = new Color32(0, 255, 0, 255);
                upJiantou[i].SetActive(true);
                downJiantou[i].SetActive(false);
            }
            else if (changAtt[i] < 0)
            {
                value[i].text = changAtt[i].ToString();
                value[i].color = new Color32(255, 0, 0, 255);
                upJiantou[i].SetActive(false);
                downJiantou[i].SetActive(true);
                isReduceTemp = false;
            }
            else
            {
                value[i].text = "+" + changAtt[i].ToString();
                value[i].color = new Color32(255, 255, 255, 255);
                upJiantou[i].SetActive(false);
                downJiantou[i].SetActive(false);
            }
            valuePrecent[i].text = traintAtt[i].ToString() + "/" + allAtt[i].ToString();

            float liquidHeight = 102 / (float)allAtt[i];
            float height = traintAtt[i] * liquidHeight;

            if (height > 100)
            {
                height = 100;
            }

            float per = (float)traintAtt[i] / (float)allAtt[i];
            liquid[i].transform.localPosition = new Vector3(0, per > 0.5f ? height : height + 5, 0);
        }

        if (isfullTemp)
        {
            isFull = true;
            train.SetActive(false);
        }
        else
        {
            isFull = false;
            train.SetActive(true);
        }

        if (isReduceTemp)
        {
            train.SetActive(false);
        }
    }

    /// <summary>
    /// Above 1,000,000 the score is divided by 10000 to match UpdateBattleScore(long). Digit
    /// sprites 0 to 6-len are then hidden; e.g. 12345 has len 5, so i runs 6 and 7 and hides
    /// indices 1 and 0. After Player recomputes the score, any difference from oldBattle starts the
    /// counter.
    /// </summary>
    private void RefreshBattleScore(int hp, int atk, int pdef, int mdef)
    {
        long battleScore = Player.Instance.BATTLESCROE;

        if (battleScore > 10000 * 100)
        {
            battleScore /= 10000;
        }
        int len = battleScore.ToString().Length;
        for (int i = len + 1; i < 8; i++)
        {
            battlePointNum[7 - i].gameObject.SetActive(false);
        }
        if (Player.Instance)
            Player.Instance.RefreshBattleScore();

        if (oldBattle != Player.Instance.BATTLESCROE)
        {
            UpdateBattleScore();
        }
    }

    /// <summary>
    /// The gap is crossed in steps of 1/50 of the difference when it exceeds ±50 (integer division,
    /// so 1234 steps by 24), by ±1 otherwise, and not at all when it is zero. The coroutine is
    /// stopped and started by name, because only a string-started coroutine can be stopped by
    /// string. CancelInvoke keeps a single AddBattle repeat, which starts after 0.2 seconds and
    /// ticks every 0.02 seconds.
    /// </summary>
    public void UpdateBattleScore()
    {
        StopCoroutine("HideAddNum");
        upZhandouli.SetActive(false);
        downZhandouli.SetActive(false);
        addNum.enabled = true;
        stepBattleChange = 0;

        long battleScore = Player.Instance.BATTLESCROE - oldBattle;

        if (battleScore > 50 || battleScore < -50)
        {
            stepBattleChange = battleScore / 50;
        }
        else if (battleScore == 0)
        {
            stepBattleChange = 0;
        }
        else
        {
            stepBattleChange = (battleScore > 0 ? 1 : -1);
        }

        levelNum.ResetToBeginning();
        levelNum.PlayForward();

        if (battleScore >= 0)
        {
            upZhandouli.SetActive(true);
            // The leading bracketed hex code is an NGUI colour tag, so gains show green and losses
            // red.
            addNum.text = "[00FF00]+" + battleScore;
        }
        else
        {
            downZhandouli.SetActive(true);
            addNum.text = "[FF0000]" + battleScore;
        }

        StartCoroutine("HideAddNum");

        CancelInvoke("AddBattle");
        InvokeRepeating("AddBattle", 0.2f, 0.02f);
    }
    /// <summary>
    /// Hides the change badge and text 1 second after UpdateBattleScore starts it.
    /// </summary>
    IEnumerator HideAddNum()
    {
        yield return new WaitForSeconds(1f);
        upZhandouli.SetActive(false);
        downZhandouli.SetActive(false);
        addNum.enabled = false;
    }
    /// <summary>
    /// Digit i, counted from the units, goes to index 7-len+i, so a len-digit score fills indices
    /// 7-len through 6; e.g. 305 puts 5 at 4, 0 at 5 and 3 at 6. Sprites outside that range are
    /// left untouched here. battleWan x is 122-17*(7-len), which is 54 for len 3.
    /// </summary>
    private void UpdateBattleScore(long battleScore)
    {
        if (battleScore > 10000 * 100)
        {
            battleScore /= 10000;
            battleWan.enabled = true;
        }
        else
        {
            battleWan.enabled = false;
        }
        int len = battleScore.ToString().Length;
        int[] number = new int[8];
        for (int i = 0; i < len; i++)
        {
            int temp = (int)(battleScore % 10);
            battlePointNum[7 - len + i].gameObject.SetActive(true);
            battlePointNum[7 - len + i].spriteName = numberSprite[temp];
            battlePointNum[7 - len + i].MakePixelPerfect();
            battleScore /= 10;
            number[7 - len + i] = temp;

            battleWan.transform.localPosition = new Vector3(122 - 17 * (7 - len), 0, 0);
        }
    }

    /// <summary>
    /// Each tick adds the step and redraws; once the counter reaches or passes the target in the
    /// step's direction, it snaps to the target, stops and redraws. For example, 1000 toward 1234
    /// steps by 4 and passes at 1236 after 59 ticks, then snaps to 1234.
    /// </summary>
    private void AddBattle()
    {
        long newValue = oldBattle + stepBattleChange;
        oldBattle = newValue;

        UpdateBattleScore(newValue);

        if (stepBattleChange > 0)
        {
            if (oldBattle >= Player.Instance.BATTLESCROE)
            {
                stepBattleChange = 0;
                oldBattle = Player.Instance.BATTLESCROE;
                CancelInvoke("AddBattle");
                UpdateBattleScore(oldBattle);
            }
        }
        else if (stepBattleChange < 0)
        {
            if (oldBattle <= Player.Instance.BATTLESCROE)
            {
                stepBattleChange = 0;
                oldBattle = Player.Instance.BATTLESCROE;
                CancelInvoke("AddBattle");
                UpdateBattleScore(oldBattle);
            }
        }
        else
        {
            if (oldBattle == Player.Instance.BATTLESCROE)
            {
                stepBattleChange = 0;
                CancelInvoke("AddBattle");
                UpdateBattleScore(oldBattle);
            }
        }
    }

    /// <summary>
    /// Writes the applied values into the card's saved info, then ResetAttr recomputes the card
    /// from them.
    /// </summary>
    void AddAtt(CardTrainApplyMsgReply reply)
    {
        trainCard.itemSaveInfo.trainHP = reply.hp;
        trainCard.itemSaveInfo.trainATK = reply.atk;
        trainCard.itemSaveInfo.trainPDEF = reply.pdef;
        trainCard.itemSaveInfo.trainMDEF = reply.mdef;
        trainCard.ResetAttr();
    }
    /// <summary>
    /// Init reads the same type, so the choice survives hiding and reopening.
    /// </summary>
    public void SelectSoulTrain()
    {
        type = 1;
        choice[0].SetActive(false);
        choice[1].SetActive(true);
    }
    public void SelectBaseTrain()
    {
        type = 0;
        choice[0].SetActive(true);
        choice[1].SetActive(false);
    }
    IEnumerator DelayHideEffect()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 4; i++)
        {

            applyEffect[i].SetActive(false);
        }
    }

    /// <summary>
    /// Also hides the apply effects so a reopened panel shows none left over from a cut-short
    /// DelayHideEffect.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < 4; i++)
        {
            applyEffect[i].SetActive(false);
        }
    }
}
