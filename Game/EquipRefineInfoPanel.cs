/*
 * Displays an equipment item's refine state and sends the refine request, then applies the
 * server's answer. Show takes the item from Player.Instance.PPTL.eripItem into ShowItem, and
 * Refresh fills the widgets: level, up to three refine attributes, the god attribute, the money
 * cost, and required versus owned material. Refine checks player level, material and money before
 * sending an EpuipRefineMsg. Start registers OnRefineMsgReply as the reply handler; a successful
 * reply updates the item, money and bag, plays the result tween and calls Refresh again. Refresh
 * and Refine compute the money cost with the same formula, so a change to one must be copied to
 * the other.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

public class EquipRefineInfoPanel : PanelCommon
{
    /// <summary>
    /// Single live panel; Awake destroys any later copy, so other code reaches the panel through
    /// this field.
    /// </summary>
    public static EquipRefineInfoPanel Instance;

    public UILabel equipName;
    public UISprite equipIcon;
    public UISprite equipIconBk;
    public UISprite equipIconBg;
    public UILabel advLevel;
    public UILabel upAdvLevel;
    public UILabel quality;
    public Transform advPanel;
    public List<UILabel> advAttrLable;
    public List<UILabel> advAttrVLable;
    public List<UILabel> upAdvAttrVLable;

    public Transform godAttrPanel;
    public UILabel godAttr;
    public UILabel godAttrAdd;
    public UILabel godAttrNum;

    public Transform bnNode;
    public UISprite stuffIcon;
    public UISprite stuffIconBk;
    public UISprite stuffIconBg;
    public UILabel NeedNum;
    public UILabel Line;
    public UILabel HaveNum;

    public UILabel consumeMoney;
    /// <summary>
    /// Local position applied on every Show, after the base Show has run.
    /// </summary>
    public Vector3 showPos;

    public UILabel qualityTxt;
    public TweenPosition textPosition;
    public TweenScale textScale;
    public TweenScale infoScale;

    public UISprite addLevel;
    public UIButton button;
    public SGUIPlaySound Result;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;

    /// <summary>
    /// Digit sprites for the result animation, indexed by the number passed to ShowResult, so valid
    /// indexes are 0 to 9.
    /// </summary>
    private string[] numberSprite = { "Main_Intensify_0", "Main_Intensify_1", "Main_Intensify_2", "Main_Intensify_3",
                                      "Main_Intensify_4", "Main_Intensify_5", "Main_Intensify_6", "Main_Intensify_7",
                                      "Main_Intensify_8", "Main_Intensify_9" };

    /// <summary>
    /// Item the panel describes and refines; Refresh does nothing while it is null, and Refine logs
    /// an error and returns.
    /// </summary>
    public Item ShowItem { get; set; }

    private void Awake()
    {
        // Duplicate guard: the copy returns before overwriting Instance or touching labels.
        if (Instance != null)
        {
            DestroyObject(gameObject);
            return;
        }

        Instance = this;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81696);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80829) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80833);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80834) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80379) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81695);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80830) + ":";
        // The panel starts hidden; Hide also closes the god attribute panel through
        // ShowPanel.Inst.
        Hide();
    }

    // Use this for initialization
    void Start()
    {
        // Refine replies reach OnRefineMsgReply only after this assignment, so a request sent
        // before Start runs gets no handling here.
        NetworkManager.Instance.equipRefineNetWork.OnTRCallBack = OnRefineMsgReply;
    }

    /// <summary>
    /// 刷新装备信息
    /// </summary>
    public void Refresh()
    {
        if (ShowItem == null)
        {
            return;
        }

        // 更新装备信息
        staticFun.UpdateItemIconInfo(equipName, equipIconBk, equipIcon, equipIconBg, ShowItem);
        quality.color = equipName.color;
        qualityTxt.color = equipName.color;
        quality.text = ShowItem.QUALITY.ToString();

        float value, nextValue;
        int stuffExcelID, stuffNum, stuffNumMax;

        //获取精炼所需消耗的道具 stuffNum拥有的 stuffNumMax需要的
        EpuipRefineGetStuffIDAndNum(ShowItem, out stuffExcelID, out stuffNumMax);

        // Only the first refine slot decides whether the whole refine panel is visible; an item
        // whose first attribute is invalid shows none of the three.
        if (ShowItem.advAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID) //没有精炼附魔属性
        {
            // Panels are collapsed by y scale rather than deactivated; checking the current scale
            // skips redundant writes.
            if (advPanel.localScale.y > 0)
            {
                CloseWidget(advPanel);
            }
        }
        else //装备存在精炼附魔属性
        {
            if (advPanel.localScale.y < 1)
            {
                OpenWidget(advPanel);
            }
            advLevel.text = ShowItem.ADVLEVEL.ToString();
            // An id of 0 (no refine table row) or -1 (unsupported star) means no next level, so
            // the arrow and next level are hidden.
            if (stuffExcelID <= 0)
            {
                upAdvLevel.gameObject.SetActive(false);
            }
            else
            {
                upAdvLevel.gameObject.SetActive(true);
                upAdvLevel.text = "→" + (ShowItem.ADVLEVEL + 1).ToString();
            }

            // Expects advAttr and all three label lists to hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                if (ShowItem.advAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    // The three labels of a slot are toggled together, so the name label's state
                    // stands for all three.
                    if (advAttrLable[i].gameObject.activeSelf)
                    {
                        advAttrLable[i].gameObject.SetActive(false);
                        advAttrVLable[i].gameObject.SetActive(false);
                        upAdvAttrVLable[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    advAttrLable[i].gameObject.SetActive(true);
                    advAttrVLable[i].gameObject.SetActive(true);
                    upAdvAttrVLable[i].gameObject.SetActive(true);
                    EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID((int)ShowItem.advAttr[i].type);
                    advAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectData.prefixid));
                    // Current value is base plus one step per refine level; the next value adds
                    // one more step. Example: value 50, valueAdd 10, ADVLEVEL 3 gives 80 and 90;
                    // as a percent this shows "+0.8%" and "+0.9%".
                    value = ShowItem.advAttr[i].value + ShowItem.ADVLEVEL * ShowItem.advAttr[i].valueAdd;
                    nextValue = ShowItem.advAttr[i].value + ShowItem.ADVLEVEL * ShowItem.advAttr[i].valueAdd + ShowItem.advAttr[i].valueAdd;
                    if (ShowItem.advAttr[i].IsPercent())
                    {
                        advAttrVLable[i].text = string.Format("+{0}%", (value / 100.0f).ToString("f1"));
                        upAdvAttrVLable[i].text = string.Format("+{0}%", (nextValue / 100.0f).ToString("f1"));
                    }
                    else
                    {
                        advAttrVLable[i].text = ((int)value).ToString();
                        upAdvAttrVLable[i].text = ((int)nextValue).ToString();
                    }
                }
                // Runs after the slot was activated above, so with no next level the next-value
                // label ends hidden for every slot.
                if (stuffExcelID <= 0)
                {
                    upAdvAttrVLable[i].gameObject.SetActive(false);
                }
            }
        }


        if (ShowItem.godAttr.type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            CloseWidget(godAttrPanel);
        }
        else
        {
            OpenWidget(godAttrPanel);
            // 更新神属性信息
            if (ShowItem.godAttr.type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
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
                ItemData itemData = DataTableManager.Instance.GetItemDataByID(ShowItem.itemSaveInfo.id);
                GodAttrData godAttrData = DataTableManager.Instance.GetGodAttrDataByID(itemData.godAttr);
                EffectTootipsData effectData = DataTableManager.Instance.GetEffectTootipsDataByID(godAttrData.attr);
                // The bonus is computed from the god attribute row linked through the item table
                // and the item's saved refine level.
                value = ShowItem.CalcGodAttr(godAttrData, ShowItem.itemSaveInfo.advLevel);
                godAttrAdd.text = " + " + value;
                // Shown one-based out of a fixed maximum of 10, for example "( 3/10)" when
                // GetGodLevel returns 2.
                int godLevel = Item.GetGodLevel(ShowItem.itemSaveInfo.advLevel) + 1;
                godAttrNum.text = "( " + godLevel + "/" + 10 + ")";
                godAttr.text = DataTableManager.Instance.GetTxtDataByID(effectData.prefixid).ToString();
            }
        }
        
        //刷新精炼消耗
        float itemRefineC1 = GameConfigManager.gameConfig.itemRefineC1;
        float itemRefineC2 = GameConfigManager.gameConfig.itemRefineC2;
        float itemRefineC3 = GameConfigManager.gameConfig.itemRefineC3;
        float itemRefineC4 = GameConfigManager.gameConfig.itemRefineC4;
        float itemRefineC9 = GameConfigManager.gameConfig.itemRefineC9;
        // Cost is for the next level, ADVLEVEL + 1.
        float level = (float)ShowItem.ADVLEVEL + 1;
        // Cost is (C1·C2^L + L·C3 + L²·C4)·C9, truncated to int. Example with C1=100, C2=2, C3=10,
        // C4=1, C9=1 and ADVLEVEL 2, so L=3: 800 + 30 + 9 = 839.
        int consumeNumber = (int)((itemRefineC1 * Mathf.Pow(itemRefineC2, level) + level * itemRefineC3 + Mathf.Pow(level, 2) * itemRefineC4) * itemRefineC9);
        consumeMoney.text = consumeNumber.ToString();
        // 装备精炼所需石头
        if (stuffExcelID <= 0)
        {
            stuffIconBk.gameObject.SetActive(false);
        }
        else
        {
            stuffIconBk.gameObject.SetActive(true);
            // Owned count sums every stack in the stuff bag with this id.
            stuffNum = GetHaveStuffNum(stuffExcelID);
            ItemData stuffData = DataTableManager.Instance.GetItemDataByID(stuffExcelID);
            if (stuffExcelID != -1)
            {
                staticFun.UpdateItemIconInfo(null, stuffIconBk, stuffIcon, stuffIconBg, stuffData);
            }
            // The owned count turns green when it covers the requirement and red otherwise; the
            // other two labels stay white.
            if (stuffNum >= stuffNumMax)
            {
                NeedNum.color = new Color(1f, 1f, 1f);
                Line.color = new Color(1f, 1f, 1f);
                HaveNum.color = new Color(0f, 1f, 0f);
            }
            else
            {
                NeedNum.color = new Color(1f, 1f, 1f);
                Line.color = new Color(1f, 1f, 1f);
                HaveNum.color = new Color(1f, 0f, 0f);
            }
            NeedNum.text = stuffNumMax.ToString();
            Line.text = "/";
            HaveNum.text = stuffNum.ToString();
        }
    }

    //获得精炼所需消耗的道具
    void EpuipRefineGetStuffIDAndNum(Item item, out int excelID, out int num)
    {
        // These defaults stay when the refine table has no row for the current level, so the
        // caller gets id 0 and count 0.
        excelID = 0;
        num = 0;
        EquipRefine equipRefine = DataTableManager.Instance.GetEquipRefine(item.ADVLEVEL);
        if (equipRefine == null)
        {
            return;
        }
        // Star ratings 4 to 8 each read their own item and count columns of the row for the
        // current refine level; any other star yields -1 for both.
        switch (item.STAR)
        {
            case 4:
                excelID = equipRefine.item1;
                num = equipRefine.num1;
                break;
            case 5:
                excelID = equipRefine.item2;
                num = equipRefine.num2;
                break;
            case 6:
                excelID = equipRefine.item3;
                num = equipRefine.num3;
                break;
            case 7:
                excelID = equipRefine.item4;
                num = equipRefine.num4;
                break;
            case 8:
                excelID = equipRefine.item5;
                num = equipRefine.num5;
                break;
            default:
                excelID = -1;
                num = -1;
                break;
        }
    }

    //关闭窗口
    void CloseWidget(Transform widget)
    {
        // Collapses the widget vertically; x and z scale are left unchanged so OpenWidget can
        // restore it.
        Vector3 scale = widget.localScale;
        scale.y = 0;
        widget.localScale = scale;
    }

    //显示窗口
    void OpenWidget(Transform widget)
    {
        Vector3 scale = widget.localScale;
        scale.y = 1;
        widget.localScale = scale;
    }

    /// <summary>
    /// 点击精炼按钮
    /// </summary>
    public void Refine()
    {
        if (ShowItem == null)
        {
            Debug.LogError("装备信息面板丢失调用的装备，无法精炼！");
            return;
        }

        // Refine level may not reach the player's level; an item at ADVLEVEL 10 needs a player
        // level of at least 11.
        if (ShowItem.ADVLEVEL >= Player.Instance.LEVEL)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80401), 0);
            return;
        }
        int stuffExcelID, stuffNum, stuffNumMax;
        //获取精炼所需消耗的道具 stuffNum拥有的 stuffNumMax需要的
        EpuipRefineGetStuffIDAndNum(ShowItem, out stuffExcelID, out stuffNumMax);
        stuffNum = GetHaveStuffNum(stuffExcelID);
        // A count of -1 marks a star rating with no refine column and is rejected before the
        // material check.
        if (stuffNumMax < 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80402), 0);
            return;
        }
        // Short on material: the panel opened with id 100005 is shown as well as the notice. With
        // no table row, both counts are 0, so this check passes and the id check below rejects the
        // request.
        if (stuffNum < stuffNumMax)
        {
            ShowPanel.Inst.ShowGetCardWayPanel(100005);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80403), 0);
            return;
        }
        if (stuffExcelID <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80404), 0);
            return;
        }
        //计算精炼消耗
        float itemRefineC1 = GameConfigManager.gameConfig.itemRefineC1;
        float itemRefineC2 = GameConfigManager.gameConfig.itemRefineC2;
        float itemRefineC3 = GameConfigManager.gameConfig.itemRefineC3;
        float itemRefineC4 = GameConfigManager.gameConfig.itemRefineC4;
        float itemRefineC9 = GameConfigManager.gameConfig.itemRefineC9;
        float level = (float)ShowItem.ADVLEVEL + 1;
        int consumeNumber = (int)((itemRefineC1 * Mathf.Pow(itemRefineC2, level) + level * itemRefineC3 + Mathf.Pow(level, 2) * itemRefineC4) * itemRefineC9);
        // Money is checked last, after every material check, using the same cost formula as
        // Refresh.
        if (Player.Instance.MONEY < consumeNumber)
        {
            ShowPanel.Inst.ShowGetCardWayPanel(100003);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80400), 0);
            return;
        }
        // Items with a panelPos other than -1 get snapshots of the player's attributes and refine
        // level written into PPTL before the request goes out.
        if (ShowItem.itemSaveInfo.panelPos != -1)//装备是有装备栏里
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
            Player.Instance.RefineLv(out Player.Instance.PPTL.refineLv);
        }
        EpuipRefineMsg msg = new EpuipRefineMsg();
        // The server identifies the item by its stored mongodbID in the "equipItems" bag.
        msg.mongodbID = ShowItem.itemSaveInfo.mongodbID;
        msg.bagname = "equipItems";
        MessageDispatcher.instance.SendMessage(msg);
    }

    void OnRefineMsgReply(EpuipRefineMsgReply reply)
    {
        // Any result other than "ok" is ignored: no notice, and the panel is left as it was.
        if (reply.result == "ok")
        {
            // A non-positive battle score in the reply leaves the player's score unchanged.
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }
            bool bPutOn = false;
            int pos = -1;
            // Checks the six equip slots by reference; a worn item is taken off before its level
            // changes and put back in the same slot afterwards.
            for (int i = 0; i < 6; i++)
            {
                if (Player.Instance.EquipItems[i] == ShowItem)
                {
                    bPutOn = true;
                    pos = i;
                    Player.Instance.TackOffItem(ShowItem);
                    break;
                }
            }
            ShowItem.ADVLEVEL = reply.advLevelNum;
            // The spent money is the difference between old and new balance, so it must be read
            // before SetMoney replaces the balance.
            ShowItem.IntensifyCost += Player.Instance.MONEY - reply.money;
            Player.Instance.SetMoney(reply.money);
            List<BaseItem> itemList = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_STUFF);
            Item stuffItem = null;
            // Finds the first stuff-bag entry with the consumed id; its ID is then used to remove
            // reply.stuffNum units from the bag.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].ID == reply.stuffExcelID)
                {
                    stuffItem = itemList[i] as Item;
                    break;
                }
            }
            Player.Instance.MinusItemNum(stuffItem.ID, reply.stuffNum);
            // The result always shows "+1", since each successful reply advances one refine level.
            ShowResult(1);
            if (bPutOn)
            {
                Player.Instance.PutOnItem(ShowItem, pos);
            }
            if (Player.Instance)
            {
                Player.Instance.RefreshBattleScore();
            }
            // Refresh runs after the level, money and bag are updated, so the labels show the new
            // level and the next cost.
            Refresh();
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(AttrPanelShowType.EquipInfoShowRefine, ShowItem);
            }
        }
    }

    int GetHaveStuffNum(int excelID)
    {
        // Returns 0 when no stack matches, including for ids 0 and -1.
        int haveNum = 0;
        List<BaseItem> items = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_STUFF);
        Item stuffItem = null;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].ID == excelID)
            {
                stuffItem = items[i] as Item;
                haveNum += stuffItem.CURNUM;
            }
        }
        return haveNum;
    }

    public override void Show()
    {
        // The item to show is taken from PPTL each time, so the caller must set eripItem before
        // Show.
        ShowItem = Player.Instance.PPTL.eripItem;
        Refresh();
        SetRefineButtonActive();
        base.Show();
        // Result tween objects from an earlier refine are hidden so they do not replay when the
        // panel reopens.
        textPosition.gameObject.SetActive(false);
        infoScale.gameObject.SetActive(false);
        this.transform.localPosition = new Vector3(showPos.x, showPos.y, showPos.z);
    }

    public void ShowResult(int addNum)
    {
        // The button stays disabled until SetRefineButtonActive runs, which Show and
        // HideTextPosition call.
        button.enabled = false;
        button.SetState(UIButtonColor.State.Disabled, true);
        addLevel.spriteName = numberSprite[addNum];
        addLevel.MakePixelPerfect();
        infoScale.gameObject.SetActive(true);
        textPosition.gameObject.SetActive(true);
        textScale.gameObject.SetActive(true);
        // Each tween is reset before it plays forward, so repeated refines restart the animation
        // from its first frame.
        infoScale.ResetToBeginning();
        textPosition.ResetToBeginning();
        textScale.ResetToBeginning();
        infoScale.PlayForward();
        textPosition.PlayForward();
        textScale.PlayForward();
        Result.OnShow();
    }

    public void SetRefineButtonActive()
    {
        button.enabled = true;
        button.SetState(UIButtonColor.State.Normal, true);
    }

    public void HideTextPosition()
    {
        // Ends the text part of the result animation and re-enables the refine button.
        textPosition.gameObject.SetActive(false);
        SetRefineButtonActive();
    }

    public void HideInfocale()
    {
        infoScale.gameObject.SetActive(false);
    }

    public void ShowGodAttrPanel()
    {
        // Does nothing when no ShowPanel instance exists.
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowGodAttrPanel(ShowItem);
        }
    }

    public void HideGodAttrPanel()
    {
        ShowPanel.Inst.HideGodAttrPanel();
    }

    public override void Hide()
    {
        // Hiding this panel also closes the god attribute panel opened from it.
        HideGodAttrPanel();
        base.Hide();
    }
}
