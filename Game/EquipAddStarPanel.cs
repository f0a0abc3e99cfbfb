/*
 * Drives the equipment star-raising panel: it shows the chosen item's star count, its two star
 * attributes next to the values they would reach at the next level, the cost of the next attempt,
 * and a progress bar over the item's auenchexp field. Show takes the item from
 * Player.Instance.PPTL.easpItem and calls Refresh, which reads the DataTableManager tables and
 * ends with RefreshStar. The two Send methods check level, star cap and cost before sending a
 * request. The reply handlers wired in Start apply the server's exp and cost figures, refresh the
 * panel and play effects; they may also lock the buttons until a 1.4-second coroutine unlocks
 * them. oldExpNum is shared by Show and both handlers so each reply can show the exp it added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Messages;

public class EquipAddStarPanel : PanelCommon
{
    /// <summary>
    /// Single live panel; Awake destroys any later copy, so other code can reach the panel through
    /// this field.
    /// </summary>
    public static EquipAddStarPanel Instance;

    public UILabel equipName;
    public UISprite equipIcon;
    public UISprite equipIconBk;
    public UISprite equipIconBg;
    public UILabel quality;
    public Transform starPanel;
    //小星星的属性
    public List<UILabel> starAttrLable;
    public List<UILabel> starAttrVLable;
    public List<UILabel> upStarAttrVLable;
    //待提升的属性
    public UILabel attrTipsLabel;
    public UILabel attrTipsVLabel;

    public Transform bnNode;

    public UISprite consumeType;
    public UILabel consumeNum;
    public UILabel consumeName;
    public Vector3 showPos;

    public UILabel qualityTxt;
    public UIGrid starGrid;
    public UISprite[] star;
    /// <summary>
    /// Item being upgraded; every display and request method reads it, so it must be set (Show does
    /// this) before Refresh, RefreshStar or the Send methods run.
    /// </summary>
    public Item ShowItem { get; set; }
    public UISlider addStarJindu;
    public UILabel nowExp;

    public GameObject startBn;
    public GameObject addStarBn;

    public GameObject starEffect1;
    public GameObject starEffect2;
    public GameObject baojiEffect;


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

    public TweenScale starExpNum;
    public UILabel addExpNum;
    /// <summary>
    /// Exp value at the last Show or reply; the gain popup shows the new exp minus this.
    /// </summary>
    int oldExpNum = 0;

    /// <summary>
    /// Digit sprites indexed by value, so ShowResult can only show counts 0 to 9.
    /// </summary>
    string[] numberSprite = new string[] { "Main_Intensify_0", "Main_Intensify_1", "Main_Intensify_2", "Main_Intensify_3", 
                                           "Main_Intensify_4", "Main_Intensify_5", "Main_Intensify_6", "Main_Intensify_7", 
                                           "Main_Intensify_8", "Main_Intensify_9" };

    void Awake()
    {
        // Runs before the singleton check, so even a copy that is about to be destroyed hides its
        // popup.
        addExpNum.gameObject.SetActive(false);
        if (Instance != null)
        {
            UnityEngine.Object.DestroyObject(this.gameObject);
            return;
        }
        Instance = this;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81697);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80829) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80831);

        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80380) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80379) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81719);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81644);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(81698);
        // Ends hidden so the panel only appears through Show.
        Hide();
    }

    public override void Hide()
    {
        // The gain popup is switched off on close so it does not linger when the panel is
        // reopened.
        if (addExpNum.gameObject.activeSelf)
        {
            addExpNum.gameObject.SetActive(false);
        }
        base.Hide();
    }
    void Start()
    {
        // Plain assignment, so each handler replaces any earlier one; replies that arrive before
        // Start has run would not reach this panel.
        NetworkManager.Instance.equipAddStar.OnTRCallBack = OnAddStarMsgReply;
        NetworkManager.Instance.equipAddFiveStars.OnTRCallBack = OnAddFivesStarMsgReply;
    }

    public void Refresh()
    {
        if (ShowItem == null)
        {
            return;
        }
  
        List<QuenchStarExpData> listAll = new List<QuenchStarExpData>();
        listAll = DataTableManager.Instance.GetAllQuenchStarExpData();
        // Row for the star level after the current one, keyed by that level, the item's STAR and
        // ID / 1000 (integer division, so ID 12034 gives 12); null at the top level, which the
        // attribute code below treats as "no further level".
        QuenchStarEquipData nextEquipAddStarData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) + 1, ShowItem.STAR, ShowItem.ID / 1000);
        QuenchStarExpData nextquenchStarExpData = new QuenchStarExpData();

        // Picks the exp row whose cost is shown: normally the next level's row, but a STAR 6 item
        // at 3 or more and any item already at the table's row count stay on the current row.
        if (ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) < DataTableManager.Instance.GetAllQuenchStarExpData().Count)
        {
            if (ShowItem.STAR == 6 && ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) >= 3)
            {
                nextquenchStarExpData = DataTableManager.Instance.GetQuenchStarExpDataByID(ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp));
            }
            else
            {
                nextquenchStarExpData = DataTableManager.Instance.GetQuenchStarExpDataByID(ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) + 1);
            }
        }
        else
        {
            nextquenchStarExpData = DataTableManager.Instance.GetQuenchStarExpDataByID(ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp));
        }

        staticFun.UpdateItemIconInfo(equipName, equipIconBk, equipIcon, equipIconBg, ShowItem);
        quality.color = equipName.color;
        qualityTxt.color = equipName.color;
        quality.text = ShowItem.QUALITY.ToString();

        // An invalid first star attribute means the item has no star attributes, so the attribute
        // block is collapsed by setting its y scale to 0.
        if (ShowItem.starAttr[0].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
        {
            // Checking the current scale makes open and close happen only on a change of state.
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

            float atterValue;
            float nextArrtValue;
            // Bonuses for the two attributes at the next level; they stay 0 when there is no next
            // row, so the "next" values below then equal the current ones.
            int[] attrValue = new int[2];
            if (nextEquipAddStarData != null)
            {
                attrValue[0] = nextEquipAddStarData.attribValue1;
                attrValue[1] = nextEquipAddStarData.attribValue2;
                EffectTootipsData effectTootipsData = DataTableManager.Instance.GetEffectTootipsDataByID(nextEquipAddStarData.addattribId);
                attrTipsLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80377), ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) + 1, DataTableManager.Instance.GetTxtDataByID(effectTootipsData.prefixid));
                attrTipsVLabel.text = "+" + nextEquipAddStarData.addattribValue;
            }
            else
            {
                attrTipsLabel.text = "            " + DataTableManager.Instance.GetTxtDataByID(80378);
                attrTipsVLabel.text = string.Empty;
            }
 
            for (int i = 0; i < 2; i++)
            {
                // Recomputes allStarAattr from the current exp before each slot is read.
                ShowItem.GetAllStarAttr(ShowItem.itemSaveInfo.auenchexp);
                if (ShowItem.starAttr[i].type == ENUM_EFFECTTYPE.EFFECTTYPE_INVALID)
                {
                    if (starAttrLable[i].gameObject.activeSelf)
                    {
                        starAttrLable[i].gameObject.SetActive(false);
                        starAttrVLable[i].gameObject.SetActive(false);
                        upStarAttrVLable[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    starAttrLable[i].gameObject.SetActive(true);
                    starAttrVLable[i].gameObject.SetActive(true);
                    upStarAttrVLable[i].gameObject.SetActive(true);
                    EffectTootipsData effectTootipsData = DataTableManager.Instance.GetEffectTootipsDataByID((int)ShowItem.starAttr[i].type);
                    starAttrLable[i].text = string.Format("{0}:", DataTableManager.Instance.GetTxtDataByID(effectTootipsData.prefixid));
                    atterValue = ShowItem.allStarAattr[i];
                    QuenchStarEquipData nowQuenchStarEquipData = DataTableManager.Instance.GeQuenchStarEquipDataBySIT(ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp), ShowItem.STAR, ShowItem.ID / 1000);
                    if (nowQuenchStarEquipData != null)
                    {
                        // The current level's extra attribute counts only toward the slot whose
                        // type matches that row's addattribId.
                        if ((int)ShowItem.starAttr[i].type == nowQuenchStarEquipData.addattribId)
                        {
                            atterValue = atterValue + ShowItem.GetNowStarAttr(ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp));

                        }
                    }
                    nextArrtValue = atterValue + attrValue[i];
                    // Percent values are stored in hundredths: 1250 shows as "+12.5%" and 1300 as
                    // "+13.0%"; other values are cut to whole numbers and the next value gets an
                    // arrow.
                    if (ShowItem.starAttr[i].IsPercent())
                    {
                        starAttrVLable[i].text = string.Format("+{0}%", (atterValue / 100).ToString("f1"));
                        upStarAttrVLable[i].text = string.Format("+{0}%", (nextArrtValue / 100).ToString("f1"));
                    }
                    else
                    {
                        starAttrVLable[i].text = ((int)atterValue).ToString();
                        upStarAttrVLable[i].text = "→" + ((int)nextArrtValue).ToString();
                    }
                }
            }
        }

        //待消耗的
        int excelID = 0;
        // Cost type 1 shows only the required amount; item 31006 shows owned/required, e.g.
        // "4/10". Any other ID leaves the name and number labels as they were and looks up icon 0.
        if (nextquenchStarExpData.castItemID1 == 1)
        {
            excelID = 30076;
            consumeName.text = DataTableManager.Instance.GetTxtDataByID(80379);
            consumeNum.text = (nextquenchStarExpData.castNum1).ToString();
        }
        else if (nextquenchStarExpData.castItemID1 == 31006)
        {
            excelID = 30050;
            consumeName.text = DataTableManager.Instance.GetTxtDataByID(80380) + "：";
            int nowNum = Player.Instance.GetItemNumByExcelID(nextquenchStarExpData.castItemID1);
            consumeNum.text = nowNum + "/" + (nextquenchStarExpData.castNum1);
        }
        IconData iconData = DataTableManager.Instance.GetIconDataByID(excelID);
        if (iconData != null)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, consumeType, iconData.name, false));
        }


        //淬星进度条信息
        int equipAddStar = ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp);

        // Table exp values act as cumulative thresholds, so the bar shows progress inside the
        // current level. For example, at level 2 with thresholds 100 and 250 and exp 175, the
        // value is (175-100)/(250-100) = 0.5 and the text is "75/150".
        if (equipAddStar == 0)
        {
            addStarJindu.value = (float)ShowItem.itemSaveInfo.auenchexp / listAll[0].exp;
            nowExp.text = ShowItem.itemSaveInfo.auenchexp + "/" + listAll[0].exp;
        }
        else if (ShowItem.STAR == 6 && equipAddStar >= 3) //铂金要特殊处理一下。
        {
            // At its cap, a STAR 6 item stays on the band between rows 1 and 2 rather than reading
            // a row past its cap.
            addStarJindu.value = (float)(ShowItem.itemSaveInfo.auenchexp - listAll[1].exp) / (listAll[2].exp - listAll[1].exp);
            nowExp.text = (ShowItem.itemSaveInfo.auenchexp - listAll[1].exp) + "/" + (listAll[2].exp - listAll[1].exp);
        }
        else if (ShowItem.STAR > 6 && equipAddStar >= 5)
        {
            // Items above STAR 6 at level 5 or more stay on the band between rows 3 and 4 for the
            // same reason.
            addStarJindu.value = (float)(ShowItem.itemSaveInfo.auenchexp - listAll[3].exp) / (listAll[4].exp - listAll[3].exp);
            nowExp.text = (ShowItem.itemSaveInfo.auenchexp - listAll[3].exp) + "/" + (listAll[4].exp - listAll[3].exp);
        }
        else
        {
            addStarJindu.value = (float)(ShowItem.itemSaveInfo.auenchexp - listAll[equipAddStar - 1].exp) / (listAll[equipAddStar].exp - listAll[equipAddStar - 1].exp);
            nowExp.text = (ShowItem.itemSaveInfo.auenchexp - listAll[equipAddStar - 1].exp) + "/" + (listAll[equipAddStar].exp - listAll[equipAddStar - 1].exp);
        }
        startBn.SetActive(true);
        RefreshStar();
    }

    /// <summary>
    /// Fills the first N star slots, where N is the level from GetEquipAddStar, and leaves the rest
    /// as empty outlines; call it after ShowItem is set.
    /// </summary>
    public void RefreshStar()
    {

        int equipAddStar = ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp);
        // STAR 6 items use only three slots, so slots 3 and up are hidden and the grid is shifted
        // 28 units right.
        if (ShowItem.STAR == 6)
        {
            starGrid.transform.localPosition = new Vector3(28f, -33f, 0f);
            for (int i = 3; i < star.Length; i++)
            {

                star[i].gameObject.SetActive(false);
            }
        }
        else
        {
            starGrid.transform.localPosition = new Vector3(0f, -33f, 0f);
            for (int i = 0; i < star.Length; i++)
            {
                star[i].gameObject.SetActive(true);
            }
        }
        for (int i = 0; i < star.Length; i++)
        {
            if (i < equipAddStar)
            {
                star[i].spriteName = "UI_Card_Star";
            }
            else
            {
                star[i].spriteName = "UI_Card_StarBK";
            }
            // Resizes each slot to its new sprite's native size.
            star[i].MakePixelPerfect();
        }

    

    }

    /// <summary>
    /// Returns the currency or item ID and the amount the next level needs; both are 0 when no row
    /// exists for the next level. castType1 1 maps to money, 2 to gold, and anything else to
    /// castItemID1.
    /// </summary>
    void EpuipRefineGetStuffIDAndNum(Item item, out int excelID, out int num)
    {
        excelID = 0;
        num = 0;
        QuenchStarExpData quenchStarExpData = DataTableManager.Instance.GetQuenchStarExpDataByID(item.GetEquipAddStar(item.itemSaveInfo.auenchexp) + 1);
        if (quenchStarExpData == null)
        {
            return;
        }

        if (quenchStarExpData.castType1 == 1)
        {
            excelID = CommonItemID.money;
        }
        else if (quenchStarExpData.castType1 == 2)
        {
            excelID = CommonItemID.gold;
        }
        else
        {
            excelID = quenchStarExpData.castItemID1;
        }

        num = quenchStarExpData.castNum1;
    }

    /// <summary>
    /// 面板关闭
    /// </summary>
    void CloseWidget(Transform widget)
    {
        // Only the y scale changes, so width and depth survive; Refresh reads this y value to
        // decide whether to open the block again.
        Vector3 scale = widget.localScale;
        scale.y = 0;
        widget.localScale = scale;
    }
    /// <summary>
    /// 面板打开
    /// </summary>
    void OpenWidget(Transform widget)
    {
        Vector3 scale = widget.localScale;
        scale.y = 1;
        widget.localScale = scale;
    }

    /// <summary>
    /// Checks run in order: item present, player level, star cap for the item's STAR, then cost.
    /// Each failure shows a notice and sends nothing.
    /// </summary>
    public void SendAddStarMessage()
    {
        if (ShowItem == null)
        {
            Debug.LogError("装备信息面板丢失调用的装备，无法淬星！");
            return;
        }

        if (Player.Instance.LEVEL < GameConfigManager.gameConfig.equipAddStar_open_level)
        {
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80382), GameConfigManager.gameConfig.equipAddStar_open_level), 0);
            return;
        }

        if (ShowItem.STAR == 6 && ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) >= 3)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80383), 0);
            return;
        }

        if (ShowItem.STAR > 6 && ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) >= 5)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80383), 0);
            return;
        }

        int excelID;
        int num;
        int haveNum;
        EpuipRefineGetStuffIDAndNum(ShowItem, out excelID, out num);
        haveNum = GetHaveStuffNum(excelID);
        // Money is compared with the player's balance; any other cost ID, gold included, is
        // compared with the stuff-bag count from GetHaveStuffNum.
        if (excelID == CommonItemID.money)
        {
            if (Player.Instance.MONEY < num)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80384), 0);
                return;
            }
        }
        else
        {
            if (haveNum < num)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80385), 0);
                return;
            }
        }

        // The player's attributes are snapshotted into PPTL.oldAttr before the request, so the
        // snapshot holds the values from before the upgrade.
        if (ShowItem.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

        StartAuenchStarMsg sendMsg = new StartAuenchStarMsg();
        sendMsg.id = ShowItem.itemSaveInfo.mongodbID;
        // Mode 1 comes back on the reply, and there it makes the handler lock the buttons.
        sendMsg.seleteMod = 1;
        NetworkManager.Instance.equipAddStar.SendMessage(sendMsg);

    }

    /// <summary>
    /// On "ok" the item's exp and cost info are taken from the server, and the local cost is
    /// brought in line with the server's remaining count. Then the panel refreshes and effects
    /// play. "noItemnum" shows a fixed text, and any other result string is shown as it is.
    /// </summary>
    void OnAddStarMsgReply(StartAuenchStarMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // A zero or negative battle point leaves the stored score unchanged.
            if (reply.battlePoint > 0)
            {//刷新战力
                Player.Instance.BATTLESCROE = reply.battlePoint;
            }
            bool isEquiped = false;
            int failPos = -1;
            // If the item sits in one of the six equip slots, it is taken off before its exp
            // changes and put back into the same slot afterward, so whatever equip and unequip
            // apply is based on the new values.
            for (int i = 0; i < 6; i++)
            {
                if (Player.Instance.EquipItems[i] == ShowItem)
                {
                    isEquiped = true;
                    failPos = i;
                    Player.Instance.TackOffItem(ShowItem);
                    break;
                }
            }

            ShowItem.itemSaveInfo.auenchexp = reply.exp;
            ShowItem.GetAllStarAttr(ShowItem.itemSaveInfo.auenchexp);
            ShowItem.itemSaveInfo.auenchcastinfo = reply.castinfo;
            // The server sends the amount left, not the amount spent. ID 1 sets money directly.
            // For items, the difference is removed: local 10 and server 7 removes 3.
            if (reply.castid == 1)
            {
                Player.Instance.SetMoney(reply.castcurcount);
            }
            else
            {
                int num = Player.Instance.GetItemNumByExcelID(reply.castid);
                int count = reply.castcurcount;
                Player.Instance.MinusItemNum(reply.castid, num - count);
            }
            if (isEquiped)
            {
                Player.Instance.PutOnItem(ShowItem, failPos);
            }

            starExpNum.ResetToBeginning();
            starExpNum.PlayForward();
            addExpNum.gameObject.SetActive(true);
            // NGUI colour markup around the gain, e.g. old 120 and new 180 shows "+60".
            addExpNum.text = string.Format("[B6FF1D]+{0}[-]", (ShowItem.itemSaveInfo.auenchexp - oldExpNum).ToString());
            oldExpNum = ShowItem.itemSaveInfo.auenchexp;

            Refresh();
            starEffect1.SetActive(true);
            // Moves the glow to the bar's new position after Refresh has updated the slider.
            ShowForeverEffect(addStarJindu.value);
            // The critical flag arrives as the text "True", not as a boolean.
            if (reply.isCratical == "True")
            {

                baojiEffect.SetActive(true);
                // Started by name, so the coroutine runs on this component and stops if it is
                // disabled.
                StartCoroutine("WaitBaojiTime");

            }
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(6, ShowItem);
            }
            if (reply.seleteMod == 1)
            {
                //按钮播放动画中关闭点击，动画结束后开启点击
                startBn.collider.enabled = false;
                addStarBn.collider.enabled = false;
                StartCoroutine("WaitEffectTime");
            }
            
        }
        else if (reply.result == "noItemnum")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(966), 0);
            }
        }
        else
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(reply.result, 0);
            }
        }
    }

    /// <summary>
    /// Same checks as SendAddStarMessage, but every early return shows startBn again with its
    /// collider on, so a failed request leaves the start button usable.
    /// </summary>
    public void SendAddFiveStarsMessage()
    {
        if (ShowItem == null)
        {
            Debug.LogError("装备信息面板丢失调用的装备，无法淬星！");
            return;
        }

        if (Player.Instance.LEVEL < GameConfigManager.gameConfig.equipAddStar_open_level)
        {
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80382), GameConfigManager.gameConfig.equipAddStar_open_level), 0);
            return;
        }

        if (ShowItem.STAR == 6 && ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) >= 3)
        {
            startBn.SetActive(true);
            startBn.collider.enabled = true;
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80383), 0);
            return;
        }

        if (ShowItem.STAR > 6 && ShowItem.GetEquipAddStar(ShowItem.itemSaveInfo.auenchexp) >= 5)
        {
            startBn.SetActive(true);
            startBn.collider.enabled = true;
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80383), 0);
            return;
        }

        int excelID;
        int num;
        int haveNum;
        EpuipRefineGetStuffIDAndNum(ShowItem, out excelID, out num);
        haveNum = GetHaveStuffNum(excelID);
        if (excelID == CommonItemID.money)
        {
            if (Player.Instance.MONEY < num)
            {
                startBn.SetActive(true);
                startBn.collider.enabled = true;
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80384), 0);
                return;
            }
        }
        else
        {
            if (haveNum < num)
            {
                startBn.SetActive(true);
                startBn.collider.enabled = true;
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80385), 0);
                return;
            }
        }

        if (ShowItem.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }

        StartAuenchStarSomeTimesMsg sendMsg = new StartAuenchStarSomeTimesMsg();
        sendMsg.id = ShowItem.itemSaveInfo.mongodbID;
        NetworkManager.Instance.equipAddFiveStars.SendMessage(sendMsg);

    }

    /// <summary>
    /// Same flow as the single reply, but costs come as a list of entries, each with an ID and the
    /// amount left. A positive hitnum shows that number through ShowResult, and the buttons are
    /// always locked.
    /// </summary>
    void OnAddFivesStarMsgReply(StartAuenchStarSomeTimesMsgReply reply)
    {
        if (reply.result == "ok")
        {
            if (reply.battlePoint > 0)
            {//刷新战力
                Player.Instance.BATTLESCROE = reply.battlePoint;
            }
            bool isEquiped = false;
            int failPos = -1;
            for (int i = 0; i < 6; i++)
            {
                if (Player.Instance.EquipItems[i] == ShowItem)
                {
                    isEquiped = true;
                    failPos = i;
                    Player.Instance.TackOffItem(ShowItem);
                    break;
                }
            }

            ShowItem.itemSaveInfo.auenchexp = reply.exp;
            ShowItem.GetAllStarAttr(ShowItem.itemSaveInfo.auenchexp);
            ShowItem.itemSaveInfo.auenchcastinfo = reply.castinfo;
            List<CastInfo> castlist = new List<CastInfo>();
            castlist = reply.castlist;
            // Entries are applied in list order. ID 1 sets money to the figure given, and any
            // other ID removes local count minus server count.
            for (int i = 0; i < castlist.Count; i++)
            {
                if (castlist[i].castID == 1)
                {
                    Player.Instance.SetMoney(castlist[i].castNum);
                }
                else
                {
                    int num = Player.Instance.GetItemNumByExcelID(castlist[i].castID);
                    int count = castlist[i].castNum;
                    Player.Instance.MinusItemNum(castlist[i].castID, num - count);
                }
            }

            if (isEquiped)
            {
                Player.Instance.PutOnItem(ShowItem, failPos);
            }

            starExpNum.ResetToBeginning();
            starExpNum.PlayForward();
            addExpNum.gameObject.SetActive(true);
            addExpNum.text = string.Format("[B6FF1D]+{0}[-]", (ShowItem.itemSaveInfo.auenchexp - oldExpNum).ToString());
            oldExpNum = ShowItem.itemSaveInfo.auenchexp;

            Refresh();
            starEffect1.SetActive(true);

            if (reply.hitnum > 0)
            {//播放暴击
                // hitnum indexes numberSprite, so it must be between 0 and 9.
                ShowResult(reply.hitnum);
                baojiEffect.SetActive(true);
                StartCoroutine("WaitBaojiTime");
            }
            // Runs after Refresh, so the glow follows the updated slider value.
            ShowForeverEffect(addStarJindu.value);
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowAttrPanel(6, ShowItem);
            }

            // Both buttons stay locked until WaitEffectTime unlocks them.
            startBn.collider.enabled = false;
            addStarBn.collider.enabled = false;
            StartCoroutine("WaitEffectTime");
        }
        else if (reply.result == "noItemnum")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
            }

        }
        else
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(reply.result, 0);
            }
        }
    }

    /// <summary>
    /// After 1.4 seconds, hides the gain popup and the burst effect and unlocks both buttons.
    /// </summary>
    IEnumerator WaitEffectTime()
    {
        yield return new WaitForSeconds(1.4f);
        addExpNum.gameObject.SetActive(false);
        startBn.collider.enabled = true;
        addStarBn.collider.enabled = true;
        starEffect1.SetActive(false);
    }

    /// <summary>
    /// Clears the critical effect 1.4 seconds after it starts.
    /// </summary>
    IEnumerator WaitBaojiTime()
    {
        yield return new WaitForSeconds(1.4f);
        baojiEffect.SetActive(false);
    }

    /// <summary>
    /// 获取背包拥有的消耗物数量excelID
    /// </summary>
    int GetHaveStuffNum(int excelID)
    {
        // Adds up CURNUM over every stack with this ID, e.g. stacks of 5 and 3 give 8; returns 0
        // when none are found.
        int haveNum = 0;
        List<BaseItem> bagStuff = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_STUFF);
        Item item = null;
        for (int i = 0; i < bagStuff.Count; i++)
        {
            if (bagStuff[i].ID == excelID)
            {
                item = bagStuff[i] as Item;
                haveNum += item.CURNUM;
            }
        }
        return haveNum;
    }

    /// <summary>
    /// 面板显示时调用
    /// </summary>
    public override void Show()
    {
        // The item comes from the player's shared PPTL.easpItem, so it must be set before the
        // panel is shown.
        ShowItem = Player.Instance.PPTL.easpItem;
        Refresh();
        startBn.collider.enabled = true;
        addStarBn.collider.enabled = true;
        // The one-shot burst starts off, while the lasting glow is turned on and placed on the
        // bar.
        starEffect1.SetActive(false);
        starEffect2.SetActive(true);
        ShowForeverEffect(addStarJindu.value);
        baojiEffect.SetActive(false);
        base.Show();
        // Sets the gain baseline to the exp at opening, so the first reply shows only what that
        // request added.
        oldExpNum = ShowItem.itemSaveInfo.auenchexp;
        textPosition.gameObject.SetActive(false);
        infoScale.gameObject.SetActive(false);
        transform.localPosition = new Vector3(showPos.x, showPos.y, showPos.z);
    }

    public void ShowForeverEffect(float value)
    {
        // Maps slider 0..1 onto x from -130 to 130: 0 gives -130, 0.5 gives 0, and 1 gives 130.
        starEffect2.transform.localPosition = new Vector3(-130f + 260 * value, 50f);
    }

    public void ShowResult(int addNum)
    {
        // Picks the digit sprite, e.g. 3 gives "Main_Intensify_3", then restarts the scale tween
        // so it plays again each time.
        addLevel.spriteName = numberSprite[addNum];
        addLevel.MakePixelPerfect();
        infoScale.gameObject.SetActive(true);
        infoScale.ResetToBeginning();
        infoScale.PlayForward();
        Result.OnShow();
    }

    /// <summary>
    /// Re-enables the button component, sets it back to its Normal look, and turns the add-star
    /// collider on again.
    /// </summary>
    public void SetRefineButtonActive()
    {
        button.enabled = true;
        button.SetState(UIButtonColor.State.Normal, true);
        addStarBn.collider.enabled = true;
    }

    public void HideTextPosition()
    {
        textPosition.gameObject.SetActive(false);
    }

    public void HideInfocale()
    {
        infoScale.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the burst effect after 1.4 seconds, the same delay the other coroutines use.
    /// </summary>
    private IEnumerator EffectWaitTime()
    {
        yield return new WaitForSeconds(1.4f);
        starEffect1.SetActive(false);
    }
}
