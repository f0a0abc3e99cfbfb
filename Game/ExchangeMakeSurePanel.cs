/*
 * Drives a two-stage purchase dialog made of an optional quantity picker and a confirmation view.
 * Both views are fed from the exchange parameters stored on Player.Instance.PPTL, which the caller
 * must fill before Show. Show copies those parameters into fields and dims effects on other open
 * panels. It then opens the picker when the item ID is positive, or the confirmation view
 * otherwise. The picker's plus and minus buttons run Invoke chains that speed up while held, and
 * SetNumExchange scales the unit cost and yield by the chosen quantity before sending.
 * SendExchangeMessage picks a request by style code and calls Hide on every path, and Hide
 * restores the effects that Show suppressed.
 */
using Messages;
using System;
using UnityEngine;

/// <summary>
/// Reached by other code through the static Instance, which Awake sets to the most recently woken
/// copy.
/// </summary>
public class ExchangeMakeSurePanel : PanelCommon
{
    //设置数量界面
    public GameObject setNumPanel;
    public UISprite icon;
    public UISprite iconBK;
    public UISprite iconBg;
    /// <summary>
    /// Switched on only for the equipment scrap, card scrap and tradable card scrap item types.
    /// </summary>
    public GameObject scrap;
    /// <summary>
    /// Enabled only for items whose type falls between SHARDS_INIT and SHARDS_RESERVED1, with its
    /// look taken from the item's star value; cards always disable it.
    /// </summary>
    public UISprite salebg;
    public UILabel itemName;
    /// <summary>
    /// Shows the per-unit yield getNum, not the total for the chosen quantity.
    /// </summary>
    public UILabel itemNum;
    public UILabel numText;
    public UILabel itemDes;
    /// <summary>
    /// Displays curNum; every step of the press loops rewrites it.
    /// </summary>
    public UILabel inputNum;
    /// <summary>
    /// The caption labels are filled once in Awake from the text table and never changed
    /// afterwards; txtLabel2 and txtLabel8 receive the same entry.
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
    //确认界面
    public GameObject makeSurePanel;
    /// <summary>
    /// Shows costnum formatted with "f0", so a float cost of 12.6 reads as 13.
    /// </summary>
    public UILabel costNumLabel;
    public UILabel getNumLabel;
    /// <summary>
    /// Container for the remaining-times row; hidden when lTimes is -1.
    /// </summary>
    public GameObject leftText;
    public UILabel leftTimes;
    /// <summary>
    /// Sprite and size are reassigned per style in UpdateMakeSureInfo on each confirmation.
    /// </summary>
    public UISprite costIcon;

    /// <summary>
    /// Stays null until this panel's object has run Awake.
    /// </summary>
    static ExchangeMakeSurePanel instance;
    public static ExchangeMakeSurePanel Instance { get { return instance; } }

    /// <summary>
    /// Style code copied from PPTL.emspstyle in Show. It selects the target ID in Show, the icon
    /// and yield line in UpdateMakeSureInfo and the request in SendExchangeMessage, and each of the
    /// three switches covers a different set of values.
    /// </summary>
    private int mystyle;
    /// <summary>
    /// Target ID sent with some requests; Show sets it from emspid or to 0 by style, and a style
    /// with no case there leaves the value from an earlier Show.
    /// </summary>
    int myid;
    //花费数量
    float costnum;
    //获得数量
    int getNum;
    //竞技场兑换下标
    int arenaItemIndex;
    /// <summary>
    /// Item name shown in the yield line for styles 8 through 11 and 23 in place of a text-table
    /// entry.
    /// </summary>
    string iName;
    /// <summary>
    /// Remaining-times count from emsplTimes; -1 hides the counter, and any other value, including
    /// 0, is shown.
    /// </summary>
    long lTimes;
    /// <summary>
    /// A positive value opens the quantity picker in Show; SetNumExchange sets it to -1 before
    /// sending.
    /// </summary>
    int myItemID;

    /// <summary>
    /// Chosen quantity. The press loops keep it between 1 and maxNum, and only UpdateSetNumPanel
    /// resets it to 1, so on the direct confirmation path it keeps its last value.
    /// </summary>
    int curNum = 1;
    /// <summary>
    /// Upper bound from emspMaxNum. If it is below 1, the first add clamps curNum down to it; for
    /// example, maxNum 0 gives curNum 0.
    /// </summary>
    int maxNum;
    /// <summary>
    /// True while a plus or minus button is held; the step methods reschedule themselves only while
    /// it is set.
    /// </summary>
    bool isPressState = false;
    /// <summary>
    /// Delay in seconds before the next repeated step; each Start method resets it to 0.5 and
    /// ChangePressSpeed lowers it.
    /// </summary>
    float pressSpeed = 0.5f;
    /// <summary>
    /// Amount added or removed per step. A press starts it at 1 or 10, and it grows by one per tick
    /// once the delay has bottomed out.
    /// </summary>
    int timesUseNum = 1;

    /// <summary>
    /// Sprite names for the cost icon: style 0 uses index 1, styles 9, 10 and 11 use indices 3, 4
    /// and 5, and the other handled styles use index 2.
    /// </summary>
    string[] iconNames = { "null", "Main_YinPiao5", "Main_Icon_Yuanbao_xiao", "Main_Icon_Weiwang", "Main_Icon_shentie", "Main_Icon_Guanyin" };
    /// <summary>
    /// Registers the singleton, fills the static captions from the text table and starts hidden;
    /// calling Hide here also runs its effect-restoring calls on any of those panels that already
    /// exist.
    /// </summary>
    void Awake()
    {
        instance = this;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80591) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80366);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80478);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80486);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80202);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80365);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80636);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81666);
		txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80366);
        Hide();
    }

    /// <summary>
    /// Reads the emsp fields once, so changes to them while the panel is open take effect only at
    /// the next Show.
    /// </summary>
    public override void Show()
    {
        // Turns off effects on other panels while the dialog is open. Hide reverses each of these
        // calls, so a panel added here needs a matching call there.
        if (MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
        {
            MainMenuPanel.Instance.HideMainEffect();
        }
        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.HideAllVoitureEffect(4);
        }
        if (GrabGrainRevengePanel.Instance && GrabGrainRevengePanel.Instance.IsShow())
        {
            GrabGrainRevengePanel.Instance.HideAllVoitureEffect();
        }
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetL2PanelCityEffectState(false);
        }
        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.SetAttackEffect(false);
        }

        if (OtherSiegePanel.Instance != null)
        {
            OtherSiegePanel.Instance.SetAttackEffect(false);
        }
        if (EquipComposePanel.Instance != null)
        {
            EquipComposePanel.Instance.SetLuckEffectState(false);
        }
        if (ShakeMoneyPanel.Instance != null)
        {
            ShakeMoneyPanel.Instance.SetStarEffectState(false);
        }
        if (ArmyWarPanel.instance != null)
        {
            ArmyWarPanel.instance.SetAttackEffect(false);
        }
        if (ArmyMainPanel.Instance != null)
        {
            ArmyMainPanel.Instance.SetEffectState(false);
        }
        if (ArmyHeavenPanel.Instance != null)
        {
            ArmyHeavenPanel.Instance.SetEffectState(false);
        }

        if (ActivityPanel.Instance != null)
        {
            ActivityPanel.Instance.SetEffectState(false);
        }

        if(ScenePanel.Instance && ScenePanel.Instance.IsShow() && ScenePanel.Instance.frameEffect)
        {
            ScenePanel.Instance.frameEffect.SetActive(false);
        }

        if(CampaignPanel.Instance && CampaignPanel.Instance.IsShow() && CampaignPanel.Instance.frameEffect)
        {
            CampaignPanel.Instance.frameEffect.SetActive(false);
        }

        // Styles whose request carries an ID take emspid and the others use 0; styles 13 to 17 and
        // 19 have no case, so myid keeps whatever value it held before.
        int id = Player.Instance.PPTL.emspid;
        mystyle = Player.Instance.PPTL.emspstyle;
        switch (mystyle)
        {
            case 0: myid = id; break;
            case 1: myid = 0; break;
            case 2: myid = 0; break;
            case 3: myid = 0; break;
            case 4: myid = id; break;
            case 5: myid = id; break;
            case 6: myid = id; break;
            case 7: myid = 0; break;
            case 8: myid = id; break;   //由id获取数量	文庙市场，竞技场买东西
            case 9: myid = id; break;
            case 10: myid = id; break;   //兵贸兑换
            case 11: myid = id; break;  //竞技场商店
            case 12: myid = 0; break; //斩妖除魔
            case 18: myid = id; break;
            case 20: myid = 0; break;
            case 21: myid = 0; break;
            case 22: myid = id; break;
            case 23: myid = id; break; //购买名剑物品
        }

        // All values are copied as per-unit figures; the cost is converted to float because
        // SetNumExchange multiplies it in place.
        costnum = Player.Instance.PPTL.emspcost;
        getNum = Player.Instance.PPTL.emspget;
        lTimes = Player.Instance.PPTL.emsplTimes;
        iName = Player.Instance.PPTL.emspName;
        arenaItemIndex = Player.Instance.PPTL.emspIndex;
        myItemID = Player.Instance.PPTL.emspItemID;
        maxNum = Player.Instance.PPTL.emspMaxNum;

        // A positive item ID makes the player choose a quantity first; for example, emspItemID 0
        // goes straight to the confirmation view.
        if (myItemID > 0)
        {
            UpdateSetNumPanel();
        }
        else
        {
            UpdateMakeSureInfo();
        }

        // The view is chosen and filled before the base class shows the panel.
        base.Show();
    }

    /// <summary>
    /// Resets the quantity to 1 and fills the picker from the item table, falling back to the card
    /// table when no item matches. If neither table has the ID, the icon, name and description keep
    /// their previous content.
    /// </summary>
    public void UpdateSetNumPanel()
    {
        curNum = 1;
        inputNum.text = curNum.ToString();
        ItemData itemData = DataTableManager.Instance.GetItemDataByID(myItemID);
        if (itemData != null)
        {
            staticFun.UpdateItemIconInfo(itemName, iconBK, icon, iconBg, itemData);
            itemDes.text = DataTableManager.Instance.GetTxtDataByID(itemData.description);
            // Only the three scrap types show the scrap marker; every other item type hides it.
            if (itemData.itemType == ITEMTYPE.EQUIPSCRAP || itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.DEAL_CARDSCRAP)
            {
                scrap.SetActive(true);
            }
            else
            {
                scrap.SetActive(false);
            }
            if (salebg != null)
            {
                // This range test depends on the enum's numeric order between SHARDS_INIT and
                // SHARDS_RESERVED1.
                if (itemData.itemType >= ITEMTYPE.SHARDS_INIT && itemData.itemType <= ITEMTYPE.SHARDS_RESERVED1)
                {
                    salebg.enabled = true;
                    staticFun.UpdateItemSaleBg(salebg, itemData.star);
                }
                else
                {
                    salebg.enabled = false;
                }
            }
        }
        else
        {
            // Cards never show the scrap marker or the sale background.
            CardData cardData = DataTableManager.Instance.GetCardDataByID(myItemID);
            if (cardData != null)
            {
                staticFun.UpdateItemIconInfo(itemName, iconBK, icon, iconBg, cardData);
                itemDes.text = DataTableManager.Instance.GetTxtDataByID(cardData.description);
                scrap.SetActive(false);
                salebg.enabled = false;
            }
        }

        // The count and its caption copy the name label's color, taken after the icon update above
        // has run.
        itemNum.text = getNum.ToString();
        itemNum.color = itemName.color;
        numText.color = itemName.color;
        // Shows the picker and hides the confirmation view.
        setNumPanel.SetActive(true);
        makeSurePanel.SetActive(false);
    }

    /// <summary>
    /// Runs every 0.2 s while a button is held and shortens the step delay by 0.02 s per tick.
    /// Starting from 0.5, it takes 24 ticks, about 4.8 s, to reach roughly 0.02 s. After that, each
    /// tick grows the step size by one instead, so with the 1-step buttons each step adds 2 at
    /// about 5 s, then 3, and so on.
    /// </summary>
    void ChangePressSpeed()
    {
        if (pressSpeed > 0.03f)
            pressSpeed -= 0.02f;
        else
        {
            timesUseNum++;
        }
    }
    //增加数目
    public void StartAddSellNum()
    {
        pressSpeed = 0.5f;
        timesUseNum = 1;
        isPressState = true;
        Invoke("AddOneTimesSellNum", 0f);
        InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
    }

    /// <summary>
    /// Adds the step only while the result stays below maxNum; otherwise it snaps to maxNum and
    /// ends the press. For example, with curNum 8, step 2 and maxNum 10, 10 is not below 10, so
    /// curNum becomes 10 and the loop stops.
    /// </summary>
    void AddOneTimesSellNum()
    {
        if (curNum + timesUseNum < maxNum)
        {
            curNum += timesUseNum;
            inputNum.text = curNum.ToString();
            // Reschedules itself with the current delay, so each step uses the latest pressSpeed.
            if (isPressState)
                Invoke("AddOneTimesSellNum", pressSpeed);
        }
        else
        {
            curNum = maxNum;
            inputNum.text = curNum.ToString();
            EndAddSellNum();
        }
    }

    /// <summary>
    /// Release handler: cancels this button's queued step and the speed-up ticks, which would
    /// otherwise keep firing every 0.2 s.
    /// </summary>
    public void EndAddSellNum()
    {
        isPressState = false;
        CancelInvoke("AddOneTimesSellNum");
        CancelInvoke("ChangePressSpeed");
    }

    /// <summary>
    /// Works like StartAddSellNum but starts with a step of 10, which still grows by one per tick
    /// once the delay has bottomed out.
    /// </summary>
    public void StartAdd10SellNum()
    {
        pressSpeed = 0.5f;
        timesUseNum = 10;
        isPressState = true;
        Invoke("Add10OneTimesSellNum", 0f);
        InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
    }

    /// <summary>
    /// For example, curNum 95 with maxNum 100 gives 105, which is not below 100, so curNum becomes
    /// 100 and the press ends.
    /// </summary>
    void Add10OneTimesSellNum()
    {
        if (curNum + timesUseNum < maxNum)
        {
            curNum += timesUseNum;
            inputNum.text = curNum.ToString();
            if (isPressState)
                Invoke("Add10OneTimesSellNum", pressSpeed);
        }
        else
        {
            curNum = maxNum;
            inputNum.text = curNum.ToString();
            EndAdd10SellNum();
        }
    }

    /// <summary>
    /// Cancels only the ten-step increment chain and the speed-up ticks; the other buttons' chains
    /// are left as they are.
    /// </summary>
    public void EndAdd10SellNum()
    {
        isPressState = false;
        CancelInvoke("Add10OneTimesSellNum");
        CancelInvoke("ChangePressSpeed");
    }

    //减少数目
    public void StartMinusSellNum()
    {
        pressSpeed = 0.5f;
        timesUseNum = 1;
        isPressState = true;
        Invoke("MinusOneTimesSellNum", 0f);
        InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
    }

    /// <summary>
    /// Subtracts only while curNum is larger than the step, so the count never drops below 1;
    /// otherwise it sets 1 and ends the press. For example, curNum 3 with step 3 gives 1, not 0.
    /// </summary>
    void MinusOneTimesSellNum()
    {
        if (curNum > timesUseNum)
        {
            curNum -= timesUseNum;
            inputNum.text = curNum.ToString();
            if (isPressState)
                Invoke("MinusOneTimesSellNum", pressSpeed);
        }
        else
        {
            curNum = 1;
            inputNum.text = curNum.ToString();
            EndMinusSellNum();
        }
    }

    /// <summary>
    /// Cancels the single-step decrement chain and the speed-up ticks.
    /// </summary>
    public void EndMinusSellNum()
    {
        isPressState = false;
        CancelInvoke("MinusOneTimesSellNum");
        CancelInvoke("ChangePressSpeed");
    }

    /// <summary>
    /// Decrement counterpart of StartAdd10SellNum, starting with a step of 10.
    /// </summary>
    public void StartMinus10SellNum()
    {
        pressSpeed = 0.5f;
        timesUseNum = 10;
        isPressState = true;
        Invoke("Minus10OneTimesSellNum", 0f);
        InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
    }

    /// <summary>
    /// For example, curNum 15 steps to 5, and since 5 is not above 10 the next step sets it to 1
    /// and stops.
    /// </summary>
    void Minus10OneTimesSellNum()
    {
        if (curNum > timesUseNum)
        {
            curNum -= timesUseNum;
            inputNum.text = curNum.ToString();
            if (isPressState)
                Invoke("Minus10OneTimesSellNum", pressSpeed);
        }
        else
        {
            curNum = 1;
            inputNum.text = curNum.ToString();
            EndMinus10SellNum();
        }
    }

    /// <summary>
    /// Cancels the ten-step decrement chain and the speed-up ticks.
    /// </summary>
    public void EndMinus10SellNum()
    {
        isPressState = false;
        CancelInvoke("Minus10OneTimesSellNum");
        CancelInvoke("ChangePressSpeed");
    }

    /// <summary>
    /// Confirm handler of the picker, which sends directly without opening the confirmation view.
    /// It multiplies the unit cost and yield by curNum; for example, a cost of 20 and a yield of 5
    /// with curNum 3 become 60 and 15, and these totals drive the balance check.
    /// </summary>
    public void SetNumExchange()
    {
        // Marks the picker's item as used; the next Show reads a fresh value from PPTL.
        myItemID = -1;
        costnum *= curNum;
        getNum *= curNum;
        SendExchangeMessage();
    }

    /// <summary>
    /// Fills the confirmation view shown when no quantity is chosen: the rounded cost, the optional
    /// remaining-times row, and a cost icon and yield line chosen by mystyle.
    /// </summary>
    public void UpdateMakeSureInfo()
    {
        costNumLabel.text = costnum.ToString("f0");
        if (lTimes == -1)
        {
            leftText.SetActive(false);
        }
        else
        {
            leftText.SetActive(true);
            leftTimes.text = lTimes.ToString();
        }

        // Each case sets a cost sprite and builds a yield line in NGUI color markup, with the
        // count in one color followed by a description in another. Styles 18, 22 and any value
        // without a case leave the icon and line from the previous showing.
        switch (mystyle)
        {
            // 银票
            case 0:
                // Style 0 uses a 40x43 icon; every other case uses 40x35.
                costIcon.spriteName = iconNames[1];
                costIcon.width = 40; costIcon.height = 43;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(80530);
                break;
            // 元宝购买体力
            case 1:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(80126);
                break;
            // 元宝购买竞技场次数
            case 2:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81178);
                break;
            // 元宝购买劝降次数
            case 3:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81179);
                break;
            // 元宝购买试探次数
            case 4:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81180);
                break;
            // 扩充副本个数
            case 5:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81181);
                break;
            //购买世界招募次数
            case 6:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81182);
                break;
            //购买彩玄世剑塔求索次数
            case 7:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81183);
                break;
            //兑换文庙以及市场限购物品
            case 8:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                // Shop styles put spaces around the count and append the item name instead of a
                // text-table entry.
                getNumLabel.text = "[FE9A00] " + getNum + " [A4D5FF]" + iName;
                break;
            //兑换军威
            case 9:
                // Styles 9, 10 and 11 each use their own cost sprite from iconNames, indices 3, 4
                // and 5.
                costIcon.spriteName = iconNames[3];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00] " + getNum + " [A4D5FF]" + iName;
                break;
            //兵贸兑换神铁
            case 10:
                costIcon.spriteName = iconNames[4];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00] " + getNum + " [A4D5FF]" + iName;
                break;
            //兑换国印
            case 11:
                costIcon.spriteName = iconNames[5];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00] " + getNum + " [A4D5FF]" + iName;
                break;
            // 购买斩妖除魔
            case 12:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81184);
                break;
            //购买比武次数
            case 13:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(80640);
                break;

            //购买围猎次数
            case 14:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(80640);
                break;
            //购买酒馆英雄出逃
            case 15:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81185);
                break;
            //购買緊急援助
            case 16:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(80640);
                break;
            //购买跨服争霸次数
            case 17:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(80640);
                break;
            case 20:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + DataTableManager.Instance.GetTxtDataByID(81186);
                break;
            case 21:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                // This case appends a literal string instead of a text-table entry.
                getNumLabel.text = "[FE9A00]" + getNum + "[A4D5FF]" + "挑战次数";
                break;
            //购买名剑物品
            case 23:
                costIcon.spriteName = iconNames[2];
                costIcon.width = 40; costIcon.height = 35;
                if (costIcon.name == "null")
                { costIcon.gameObject.SetActive(false); }
                else
                { costIcon.gameObject.SetActive(true); }
                getNumLabel.text = "[FE9A00] " + getNum + " [A4D5FF]" + iName;
                break;
        }

        // Shows the confirmation view and hides the picker.
        setNumPanel.SetActive(false);
        makeSurePanel.SetActive(true);
    }

    /// <summary>
    /// Confirm handler that sends the request for mystyle. Currency-priced styles first compare
    /// costnum against the player's balance, and on a shortfall they close the panel without
    /// sending.
    /// </summary>
    public void SendExchangeMessage()
    {
        // Style 0 is priced in SILVER and shows a two-second notice when the balance falls short.
        if (mystyle == 0)
        {
            if (costnum > Player.Instance.SILVER)
            {
                NoticePanel.Instance.ShowNotice("银票不足!", NoticePanel.Timer.TWO_SECOND);
                Hide();
                return;
            }

            Messages.Paysilvernote2goldmsg msg = new Messages.Paysilvernote2goldmsg();
            msg.id = myid;
            MessageDispatcher.instance.SendMessage(msg);
        }
        else if (mystyle == 1)
        {
            // Gold-priced styles open the payment prompt, when ShowPanel exists, instead of
            // sending.
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyEnergy msg = new Messages.BuyEnergy();
            MessageDispatcher.instance.SendMessage(msg);
        }
        else if (mystyle == 2)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyJoinJJcCountMsg msg = new Messages.BuyJoinJJcCountMsg();
            // Some requests go through a dedicated NetworkManager channel rather than
            // MessageDispatcher.
            NetworkManager.Instance.jjcBuyCount.SendMessage(msg);
        }
        else if (mystyle == 3)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyToken msg = new Messages.BuyToken();
            NetworkManager.Instance.buyTokenNum.SendMessage(msg);
        }
        else if (mystyle == 4)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.AddSceneCountMsg msg = new Messages.AddSceneCountMsg();
            msg.sceneid = myid;
            NetworkManager.Instance.addSceneCount.SendMessage(msg);
        }
        else if (mystyle == 5)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            // Styles 5 and 6 leave the request to the grab-grain panels and send nothing when
            // those panels do not exist.
            if (GrabGrainPanel.Instance)
            {
                GrabGrainPanel.Instance.SendBuyGrabTimesMsg();
            }
        }
        else if (mystyle == 6)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            if (GrabGrainRevengePanel.Instance)
            {
                GrabGrainRevengePanel.Instance.SendBuyGrabRevengeTimesMsg();
            }
        }
        else if (mystyle == 7)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyPlunderNum msg = new Messages.BuyPlunderNum();
            NetworkManager.Instance.buyPlunderNum.SendMessage(msg);
        }
        else if (mystyle == 8)
        {
            // Style 8 passes only myid to the wandering shop panel, with no local balance check
            // and no quantity.
            WanderShopPanel.Instance.SendBugMsg(myid);
        }
        else if (mystyle == 9 || mystyle == 10 || mystyle == 11)
        {
            // Styles 9 to 11 share one request that carries myid and curNum, with no local balance
            // check.
            Messages.AnyExchangeMsg msg = new Messages.AnyExchangeMsg();
            msg.id = myid;
            msg.exchangenum = curNum;
            NetworkManager.Instance.anyExchange.SendMessage(msg);
        }
        else if (mystyle == 12)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyFriendPKMsg msg = new Messages.BuyFriendPKMsg();
            NetworkManager.Instance.buyFriendPK.SendMessage(msg);
        }
        else if (mystyle == 13)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyHuntingNum msg = new Messages.BuyHuntingNum();
            NetworkManager.Instance.BuyHuntingTimes.SendMessage(msg);
        }
        else if (mystyle == 14)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyCampaignTimesMsg msg = new Messages.BuyCampaignTimesMsg();
            NetworkManager.Instance.buyCampaign.SendMessage(msg);
        }
        else if (mystyle == 15)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyHelpFriendTimes msg = new Messages.BuyHelpFriendTimes();
            NetworkManager.Instance.buyHelpTimesMsg.SendMessage(msg);
        }
        else if (mystyle == 16)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyArmyWarNumMsg msg = new Messages.BuyArmyWarNumMsg();
            NetworkManager.Instance.buyArmyWarNumMsg.SendMessage(msg);
        }
        else if (mystyle == 17)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyMultiserverKofNumMsg msg = new Messages.BuyMultiserverKofNumMsg();
            NetworkManager.Instance.buyMultiserverKofNumMsg.SendMessage(msg);
        }
        else if (mystyle == 18)
        {
            // Styles 18 and 22 send myid with curNum and do no local balance check.
            Messages.BuyMultiserverKofItemMsg msg = new Messages.BuyMultiserverKofItemMsg();
            msg.dataId = myid;
            msg.buyNum = curNum;
            NetworkManager.Instance.buyMultiserverKofItemMsg.SendMessage(msg);
        }
        else if (mystyle == 20)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.BuyLkkBossNum msg = new Messages.BuyLkkBossNum();
            NetworkManager.Instance.buyLkkBossNum.SendMessage(msg);
        }
        else if (mystyle == 21)
        {
            if (costnum > Player.Instance.GOLD)
            {
                if (ShowPanel.Inst)
                {
                    ShowPanel.Inst.ShowGoToPayPanel();
                }
                Hide();
                return;
            }
            Messages.RequestBuyMultiserverJJCPKcount msg = new Messages.RequestBuyMultiserverJJCPKcount();
            NetworkManager.Instance.buyCrossRankCount.SendMessage(msg);
        }
        else if (mystyle == 22)
        {
            Messages.BuyArmyPointItemMsg msg = new Messages.BuyArmyPointItemMsg();
            msg.dataId = myid;
            msg.buyNum = curNum;
            NetworkManager.Instance.buyArmyPointItemMsg.SendMessage(msg);
        }
        else if (mystyle == 23)
        {
            // Style 23 hands only myid to the weapon shop panel, like style 8.
            VieWeaponShopPanel.Instance.SendBugMsg(myid);
        }

        // Reached after any branch, including styles without one such as 19, so the panel closes
        // after every request.
        Hide();
    }

    /// <summary>
    /// Reverses Show's effect suppression on each panel that exists or is showing, then hides
    /// through the base class. ArmyWarPanel and ActivityPanel are restored through their own
    /// refresh calls rather than a plain on switch.
    /// </summary>
    public override void Hide()
    {
        // MainMenuPanel is checked for existence before its panel type is read, because Hide also
        // runs from Awake.
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.MAIN)
        {
            MainMenuPanel.Instance.ShowMainEffect();
        }
        if (GrabGrainPanel.Instance && GrabGrainPanel.Instance.IsShow())
        {
            GrabGrainPanel.Instance.ShowAllVoitureEffect(4);
        }
        if (GrabGrainRevengePanel.Instance && GrabGrainRevengePanel.Instance.IsShow())
        {
            GrabGrainRevengePanel.Instance.ShowAllVoitureEffect();
        }
        if (EquipComposePanel.Instance != null)
        {
            EquipComposePanel.Instance.SetLuckEffectState(true);
        }
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetL2PanelCityEffectState(true);
        }
        if (SiegePanel.Instance != null)
        {
            SiegePanel.Instance.SetAttackEffect(true);
        }
        if (OtherSiegePanel.Instance != null)
        {
            OtherSiegePanel.Instance.SetAttackEffect(true);
        }
        if (ShakeMoneyPanel.Instance != null)
        {
            ShakeMoneyPanel.Instance.SetStarEffectState(true);
        }
        if (ArmyWarPanel.instance != null)
        {
            ArmyWarPanel.instance.ShowAttackEffect();
        }
        if (ArmyMainPanel.Instance != null)
        {
            ArmyMainPanel.Instance.SetEffectState(true);
        }
        if (ArmyHeavenPanel.Instance != null)
        {
            ArmyHeavenPanel.Instance.SetEffectState(true);
        }

        if (ActivityPanel.Instance != null)
        {
            ActivityPanel.Instance.UpDateActivityEffect();
        }

        if (ScenePanel.Instance && ScenePanel.Instance.IsShow() && ScenePanel.Instance.frameEffect)
        {
            ScenePanel.Instance.frameEffect.SetActive(true);
        }

        if(CampaignPanel.Instance && CampaignPanel.Instance.IsShow() && CampaignPanel.Instance.frameEffect)
        {
            CampaignPanel.Instance.frameEffect.SetActive(true);
        }
        base.Hide();
    }

    /// <summary>
    /// Cancel handler: closes the panel without sending anything.
    /// </summary>
    public void CanelPanel()
    {
        Hide();
    }
}
