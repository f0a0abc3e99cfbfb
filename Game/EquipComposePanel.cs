/*
 * Runs one crafting panel with six modes. composeType holds the mode as 1 to 6, and each mode has
 * its own mode button (selectCompose) and bag tab (selectBag). The mode selectors and bag
 * selectors call each other, so picking either one brings up the matching other. Every mode switch
 * clears all picks, and UpdateEquipList or UpdateCardList refills pooled grid cells from the
 * player's bag with what that mode accepts. Cell clicks go to SelectItem or SelectCard, which fill
 * fixed slot arrays, and UpdateSelectIcon redraws slots, action buttons and the success text from
 * them. Action methods send a request or open a preview panel, and the reply handlers bound in
 * Start update player data, clear slots and start a named result coroutine that IsClick can cut
 * short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;
/// <summary>
/// Panel component. Awake publishes it through Instance and hides it, and Show opens it in mode 1.
/// All state below belongs to the instance except the static instance reference.
/// </summary>
public class EquipComposePanel : PanelCommon
{
    #region 成员变量
    /// <summary>
    /// 运营将神器称为祈愿（ 装备合成－>祈愿石兑换碎片，这个说法已经沿用了很久了。 
    /// 再者 补充一下 实际玩家可能觉得是合成失败； 
    /// 所以宣传的时候大家可以注意下 将神器 现在说的都是祈愿）
    /// </summary>
    public GameObject composeItem;
    /// <summary>
    /// Template cloned by AddNewCardPrefab for each card cell, in the same way composeItem is
    /// cloned by AddNewPrefab for item cells. The CardRebirthIconPrefab read from each clone is
    /// stored straight into cardPrefabs.
    /// </summary>
    public GameObject cardRebirthItem; //卡牌祈愿Icon
    /// <summary>
    /// Mode buttons. selectCompose points at the active one, and SelectButton marks it by disabling
    /// it, so the active mode can't be clicked again until another mode is chosen.
    /// </summary>
    public UIButton equipCompose; //装备碎片兑换
    public UIButton stoneCompose; //祈愿石兑换
    public UIButton equipRecast; //装备祈愿
    public UIButton cardRebirth; //卡牌祈愿
    public UIButton equipSmelt; //碎片回收
    public UIButton cardDecompose; //卡牌分解
    /// <summary>
    /// Scroll bar of the mode button row. Show sets it to 0, and GoLeft and GoRight jump it to 0 or
    /// 1.
    /// </summary>
    public UIScrollBar bnScrollBar; //滑动条

    /// <summary>
    /// UpdateFlagState turns these on or off from Player.CouldCompose and Player.CouldRecast, and
    /// it runs at the start of every UpdateEquipList call.
    /// </summary>
    public GameObject newEquipComposeFlag; //装备碎片兑换上的new标签
    public GameObject newEquipRecastFlag; //装备祈愿上的new标签

    /// <summary>
    /// 背景
    /// </summary>
    public GameObject composeBK;
    /// <summary>
    /// After any mode selector runs, one of the four backgrounds is active: composeBK in modes 1
    /// and 2, rebirthBk in 3 and 4, smeltBK in 5 and decomposeBK in 6.
    /// </summary>
    public GameObject rebirthBk;
    public GameObject smeltBK;
    public GameObject decomposeBK;
    /// <summary>
    /// Point displays shown only in mode 5 and mode 6, next to the LkkitousenPoint and
    /// LuckyDrawPoint labels that those modes refresh.
    /// </summary>
    public GameObject smeltItemCoin;
    public GameObject decomposeCardCoin;
    /// <summary>
    /// 背景旋转
    /// </summary>
    public TweenRotation rebirthBk1;
    public TweenRotation rebirthBk2;
    
    /// <summary>
    /// luckpoint, probability and recastCost are shown or hidden per mode. The probability text is
    /// set by UpdateSelectIcon once five materials are in.
    /// </summary>
    public UILabel luckpoint;
    public UILabel probability;
    public UILabel recastCost;
    /// <summary>
    /// Luck readouts for stars 4, 5 and 6. Each number label shows the stored luck and each bar
    /// shows it divided by 100, so a stored 35 shows as a bar at 0.35.
    /// </summary>
    public UILabel ziNum;
    public UILabel orangeNum;
    public UILabel redNum;
    /// <summary>
    /// Refreshed from Player when mode 6 or mode 5 is entered, and again after a successful
    /// decompose or smelt reply.
    /// </summary>
    public UILabel LuckyDrawPoint;
    public UILabel LkkitousenPoint;
    public UIProgressBar ziProgressBar;
    public UIProgressBar orangeProgressBar;
    public UIProgressBar redProgressBar;
    /// <summary>
    /// Show activates each of these only when the player has a luck record for star 4, 5 or 6
    /// respectively; Awake hides them.
    /// </summary>
    public GameObject zi;
    public GameObject orange;
    public GameObject red;
    /// <summary>
    /// Slot widgets for modes 1 and 2, read by index in step with selectItems, so each array needs
    /// at least five entries. composeItemIcon holds the slot objects that ShowIconBuyType shows or
    /// hides.
    /// </summary>
    public UISprite[] composeIcons;
    public UISprite[] composeIconsbk;
    public UISprite[] composeIconsbg;
    public GameObject[] composeItemIcon;
    /// <summary>
    /// Smelt slot widgets, indexed like selectSmeltItems, so each array needs at least six entries.
    /// </summary>
    public UISprite[] smeltIcons;
    public UISprite[] smeltIconsbk;
    public UISprite[] smeltIconsbg;
    public GameObject[] smeltItemIcon;
    /// <summary>
    /// Decompose slot widgets, indexed like selectDecomposeCard, so each array needs at least three
    /// entries.
    /// </summary>
    public UISprite[] decomposeIcons;
    public UISprite[] decomposeIconsbk;
    public UISprite[] decomposeIconsbg;
    public GameObject[] decomposeCardIcon;
    /// <summary>
    /// Single slots for the recipe (modes 1 and 2), the recast item (mode 3) and the rebirth card
    /// (mode 4). Each trio is an icon, a frame and a background.
    /// </summary>
    public UISprite recipeIcon;
    public UISprite recipeIconbk;
    public UISprite recipeIconbg;
    public UISprite recastIcon;
    public UISprite recastIconbk;
    public UISprite recastIconbg;
    public UISprite rebirthIcon;
    public UISprite rebirthIconbk;
    public UISprite rebirthIconbg;
    /// <summary>
    /// UpdateSelectIcon shows ziBaozhu when all five material slots are full and lanBaozhu
    /// otherwise.
    /// </summary>
    public UISprite ziBaozhu;
    public UISprite lanBaozhu;
    /// <summary>
    /// Action buttons. UpdateSelectIcon keeps only those for the current mode active, and the
    /// result coroutines turn off their colliders while an effect plays.
    /// </summary>
    public GameObject putBN;
    public GameObject composeBN;
    public GameObject recastBN;
    public GameObject rebirthBN;
    public GameObject composeAllStone;
    public GameObject getRecipe;
    public GameObject smeltBN;
    public GameObject decomposeBN;
    /// <summary>
    /// Hint label shown in modes 2 to 6, with a text table entry chosen by each mode selector.
    /// </summary>
    public UILabel tips;

    /// <summary>
    /// Bag tabs. Each bag selector hides every other tab, shows its own and records it in
    /// selectBag. bagRecipe becomes current only through SelectBagRecipe, which leaves tab
    /// visibility unchanged.
    /// </summary>
    public UIButton bagEquip;
    public UIButton bagRecipe;
    public UIButton bagStone;
    public UIButton bagEquipRecast;
    public UIButton bagCardRebirth;
    public UIButton bagSmeltEquip;
    public UIButton bagCardDecompose;

    /// <summary>
    /// Item cells sit in itemGrid and card cells in cardGrid. Only one view is visible at a time;
    /// the card view is used in modes 4 and 6.
    /// </summary>
    public UIScrollView itemView;
    public UIGrid itemGrid;
    public UIScrollView cardView;
    public UIGrid cardGrid;

    /// <summary>
    /// 散射光和特效combin3上的叶子
    /// </summary>
    public GameObject BK;


    /***********添加文本*************/
    public UILabel txtLabel1;//装备选择
    /// <summary>
    /// Static captions filled once in Awake from the text table; nothing else in this class writes
    /// them.
    /// </summary>
    public UILabel txtLabel2;//左侧物品
    public UILabel txtLabel3;//刀兵
    public UILabel txtLabel4;//拳套
    public UILabel txtLabel5;//耳饰
    public UILabel txtLabel6;//铠甲
    public UILabel txtLabel7;//武器
    public UILabel txtLabel8;//手套
    public UILabel txtLabel9;//戒指
    public UILabel txtLabel10;//发饰
    public UILabel txtLabel11;//头盔
    public UILabel txtLabel12;//祈愿石
    public UILabel txtLabel13;//祈愿石合成祈愿灵装
    public UILabel txtLabel14;//回收高品质：紫色品质已上
    public UILabel txtLabel15;//回收低品质：不包含二条属性装备
    public UILabel txtLabel16;//选择衣装：选择属性与待祈愿装备一致的材料
    public UILabel txtLabel17;//材料装备：放入白色品质及10锻以下素材
    public UILabel txtLabel18;//材料装备：放入武器类装备
    public UILabel txtLabel19;//合成装备
    public UILabel txtLabel20;//当前幸运值：
    public UILabel txtLabel21;//成功率：
    public UILabel txtLabel22;//祈愿费用：
    public UILabel txtLabel23;//刀兵
    public UILabel txtLabel24;//拳套
    public UILabel txtLabel25;//衣装
    public UILabel txtLabel26;//碎片回收 回收装备碎片
    public UILabel txtLabel27;//卡牌分解 分解卡牌
    /*****************************/

    /// <summary>
    /// 合成的特效
    /// </summary>
    public GameObject EffectCompose;
    /// <summary>
    /// Used by position: 0 to 4 follow the five material slots, 5 the recipe slot, 6 lights once
    /// five materials are in, and 7 plays during the compose result coroutines. The list therefore
    /// needs at least eight entries.
    /// </summary>
    public List<AddUIEffect> ComposeEffectElement;

    //碎片回收方面
    public AddUIEffect SmeltEffect;
    #endregion

    #region 私有变量
    /// <summary>
    /// Set in each ok reply to the reply's point total minus the player's total before it is
    /// overwritten. For example, 120 returned against 100 held gives 20, which the result or award
    /// panel then shows.
    /// </summary>
    int getPoint = 0;   //回收或分解获得的积分
    /// <summary>
    /// Count passed to the compose result panel. It is 1 after a single compose; after a batch
    /// stone compose it is the rise in the first result item's count.
    /// </summary>
    int addNum = 0;
    /// <summary>
    /// Pooled item cells. AddNewPrefab appends the GameObject and its ComposeItemPrefab together,
    /// so index i of both lists is the same cell. Unused cells are hidden and reused on the next
    /// refresh.
    /// </summary>
    private List<GameObject> equipItems = new List<GameObject>();
    private List<ComposeItemPrefab> equipPrefabs = new List<ComposeItemPrefab>();

    /// <summary>
    /// Pooled card cells, grown by AddNewCardPrefab and reused the same way as the item cells.
    /// </summary>
    private List<CardRebirthIconPrefab> cardPrefabs = new List<CardRebirthIconPrefab>();

    /// <summary>
    /// Result items of the last compose reply, kept so the delayed result coroutine and IsClick can
    /// show them.
    /// </summary>
    private Messages.TempItemInfos itemInfos = new Messages.TempItemInfos();

    /// <summary>
    /// Set in Awake and read through Instance.
    /// </summary>
    private static EquipComposePanel instance = null;
    /// <summary>
    /// 0 until the first mode selector runs, then 1 to 6. ShowIconBuyType, SelectItem and ShowRule
    /// branch on it.
    /// </summary>
    private int composeType = 0;

    /// <summary>
    /// Active mode button and bag tab. Show sets both to null so the next selector can't take its
    /// same-mode early return.
    /// </summary>
    private UIButton selectCompose = null;
    private UIButton selectBag = null;

    /// <summary>
    /// Cell references for the picks: 0 to 4 match selectItems, 5 is the recipe and 6 the recast
    /// item. In mode 5, smelt slot i also writes entry i, using indexes 0 to 5.
    /// </summary>
    private ComposeItemPrefab[] selectPrefabs = new ComposeItemPrefab[7];
    private CardRebirthIconPrefab selectCardPrefabs = null;
    /// <summary>
    /// Cells of the picked decompose cards, kept parallel to selectDecomposeCard.
    /// </summary>
    private CardRebirthIconPrefab[] selectDCardPrefabs = new CardRebirthIconPrefab[3];
    /// <summary>
    /// The five material slots; compose requests need all five filled.
    /// </summary>
    private Item[] selectItems = new Item[5];
    private Item selectRecipe = null;
    /// <summary>
    /// The star every material must share. The first material sets it to its own STAR. A recipe
    /// picked first sets it to the recipe's STAR minus 1, so a star-6 recipe allows only star-5
    /// materials, and a star-4 first material allows only a star-5 recipe.
    /// </summary>
    private int selectStar = 0;
    /// <summary>
    /// Picks for modes 3 to 6: one recast item, one rebirth card, up to six smelt items and up to
    /// three decompose cards.
    /// </summary>
    private Item selectRecast = null;
    private Card selectCard = null;
    private Item[] selectSmeltItems = new Item[6];
    private Card[] selectDecomposeCard = new Card[3];
    private bool haveShowTips = false;
    #endregion

    #region 成员方法
    /// <summary>
    /// Returns the panel set by the latest Awake, or null before any Awake has run.
    /// </summary>
    public static EquipComposePanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Publishes instance, hides the effect and luck badge objects, fills the static captions and
    /// then hides the panel. Mode setup waits for Show.
    /// </summary>
    void Awake()
    {
        instance = this;

        BK.SetActive(false);
        zi.SetActive(false);
        orange.SetActive(false);
        red.SetActive(false);



        /*************初始化Label显示值**************/
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(70352);

        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81669);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81670);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81671);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81672);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81673);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81674);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(81675);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81676);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80583);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(81424);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(81677);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80585);
        // For these five captions a colon is appended in code after the looked-up text.
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(81678) + ":";
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(81679) + ":";
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(81680) + ":";
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(81681) + ":";
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(81682) + ":";
        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(81683);
        txtLabel20.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel21.text = DataTableManager.Instance.GetTxtDataByID(81684);
        txtLabel22.text = DataTableManager.Instance.GetTxtDataByID(81685);

        txtLabel23.text = DataTableManager.Instance.GetTxtDataByID(80589); //当前拥有
        txtLabel24.text = DataTableManager.Instance.GetTxtDataByID(80343); //塞入材料
        txtLabel25.text = DataTableManager.Instance.GetTxtDataByID(80589); //当前拥有
        txtLabel26.text = DataTableManager.Instance.GetTxtDataByID(80343); //塞入材料
        txtLabel27.text = DataTableManager.Instance.GetTxtDataByID(80493); //消耗材料
        /*******************************************/
        Hide();
    }

    /// <summary>
    /// Binds each request channel's reply callback to a handler in this class. Plain assignment
    /// replaces whatever callback the channel held before.
    /// </summary>
    void Start()
    {
        NetworkManager.Instance.equipCompose.OnTRCallBack = OnEquipComposeReply;
        NetworkManager.Instance.stoneCompose.OnTRCallBack = OnStoneComposeReply;
        NetworkManager.Instance.stoneAllCompose.OnTRCallBack = OnStoneAllComposeReply;
        NetworkManager.Instance.equipRecast.OnTRCallBack = OnEquipRecastReply;
        NetworkManager.Instance.cardRebirth.OnTRCallBack = OnCardRebirthReply;
        NetworkManager.Instance.equipSmelt.OnTRCallBack = OnEquipSmeltReply;
        NetworkManager.Instance.cardDecompose.OnTRCallBack = OnCardDecomposeReply;
    }

    /// <summary>
    /// Lets other code read the current mode number.
    /// </summary>
    public int GetComposeType()
    {
        return composeType;
    }
    /// <summary>
    /// false hides every entry of ComposeEffectElement, including 6 and 7. true restores the slot
    /// effects through UpdataEffect and then calls UpdateSelectIcon, which also decides effect 6 in
    /// modes 1 and 2.
    /// </summary>
    public void SetLuckEffectState(bool state)
    {
        if (!state)
        {
            foreach (AddUIEffect e in ComposeEffectElement)
                e.gameObject.SetActive(false);
        }
        else
        {
            UpdataEffect();
            UpdateSelectIcon();
        }

    }
    /// <summary>
    /// A selected button is marked by disabling it. null is ignored, so callers can pass
    /// selectCompose or selectBag before anything has been chosen.
    /// </summary>
    void SelectButton(UIButton button)
    {
        if (button != null)
        {
            button.isEnabled = false;
        }
    }

    /// <summary>
    /// Re-enables a previously selected button; null is ignored.
    /// </summary>
    void UnSelectButton(UIButton button)
    {
        if (button != null)
        {
            button.isEnabled = true;
        }
    }
    /// <summary>
    /// 更新幸运值
    /// </summary>
    public void UpdataLuckyNumber()
    {
        // Writes the stored luck for stars 4, 5 and 6 into the number labels and bars; a missing
        // star or an empty list shows 0. A stored value of 100 or more is clamped to 100 in the
        // saved record itself. For example, 130 becomes 100 both on screen, with the bar full at
        // 1.0, and in PLAYERSAVEINFO.
        List<Equipcompose_luckpoint> LuckyNumList = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist;
        if (LuckyNumList.Count > 0)
        {
            // The loop covers stars 4 to 7, but only 4, 5 and 6 have a branch.
            for (int star = 4; star < 8; star++)
            {
                if (star == 4)
                {
                    // Find returns the first record for this star, or null when there is none.
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    if (LuckyNum == null)
                    {
                        ziNum.text = "0";
                        ziProgressBar.value = 0;
                    }
                    else
                    {
                        if (LuckyNum.luckpoint >= 100)
                        {
                            LuckyNum.luckpoint = 100;
                        }
                        ziNum.text = LuckyNum.luckpoint.ToString();
                        ziProgressBar.value = (float)LuckyNum.luckpoint / 100;
                    }
                }
                if (star == 5)
                {
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    if (LuckyNum == null)
                    {
                        orangeNum.text = "0";
                        orangeProgressBar.value = 0;
                    }
                    else
                    {
                        if (LuckyNum.luckpoint >= 100)
                        {
                            LuckyNum.luckpoint = 100;
                        }
                        orangeNum.text = LuckyNum.luckpoint.ToString();
                        orangeProgressBar.value = (float)LuckyNum.luckpoint / 100;
                    }
                }
                if (star == 6)
                {
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    if (LuckyNum == null)
                    {
                        redNum.text = "0";
                        redProgressBar.value = 0;
                    }
                    else
                    {
                        if (LuckyNum.luckpoint >= 100)
                        {
                            LuckyNum.luckpoint = 100;
                        }
                        redNum.text = LuckyNum.luckpoint.ToString();
                        redProgressBar.value = (float)LuckyNum.luckpoint / 100;
                    }

                }

            }
        }
        else
        {
            ziNum.text = "0";
            ziProgressBar.value = 0;
            orangeNum.text = "0";
            orangeProgressBar.value = 0;
            redNum.text = "0";
            redProgressBar.value = 0;
        }
    }

    /// <summary>
    /// 更新特效
    /// </summary>
    void UpdataEffect()
    {

        // Effects 0 to 4 track the five material slots one to one, and effect 5 tracks the recipe.
        // Effects 6 and 7 are left to UpdateSelectIcon and the result coroutines.
        for (int i = 0; i < selectItems.Length; i++)
        {
            if (selectItems[i] != null)
            {
                ComposeEffectElement[i].gameObject.SetActive(true);
            }
            else
            {
                ComposeEffectElement[i].gameObject.SetActive(false);
            }
        }

        if (selectRecipe != null)
        {
            ComposeEffectElement[5].gameObject.SetActive(true);
        }
        else
        {
            ComposeEffectElement[5].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Re-runs the current mode's selector with updateInfo set, which skips its same-mode return so
    /// the bag list and slots are rebuilt; picks are cleared on the way. Only modes 1 to 4 have a
    /// branch, so in modes 5 and 6 the call does nothing.
    /// </summary>
    public void JustUpdateInfo()
    {
        if (selectCompose == equipCompose)
            SelectEquipCompose(true);
        else if (selectCompose == stoneCompose)
            SelectStoneCompose(true);
        else if (selectCompose == equipRecast)
            SelectEquipRecast(true);
        else if (selectCompose == cardRebirth)
            SelectCardRebirth(true);
    }
    /// <summary>
    /// Without updateInfo, a repeat click on the active mode returns at once. Otherwise it records
    /// mode 1, moves the disabled state to this button, shows composeBK and clears all picks. It
    /// then redraws slots, luck and effects and makes bagEquip the bag tab.
    /// </summary>
    public void SelectEquipCompose(bool updateInfo = false)
    {
        if (selectCompose == equipCompose && !updateInfo)
            return;

        // Set before ShowIconBuyType below, which reads composeType to choose the visible slot
        // groups.
        composeType = 1;

        UnSelectButton(selectCompose);
        selectCompose = equipCompose;
        SelectButton(selectCompose);
        composeBK.SetActive(true);
        rebirthBk.SetActive(false);
        smeltBK.SetActive(false);
        decomposeBK.SetActive(false);

        smeltItemCoin.SetActive(false);
        decomposeCardCoin.SetActive(false);
        // Picks are cleared before the redraws so the slots come up empty. This also happens on an
        // updateInfo refresh.
        CleanBagSelectItem();
        CleanAllItem();
        UpdateSelectIcon();
        ShowIconBuyType();
        UpdataLuckyNumber();
        UpdataEffect();
        probability.gameObject.SetActive(false);
        luckpoint.gameObject.SetActive(true);
        recastCost.gameObject.SetActive(false);
        tips.gameObject.SetActive(false);

        // When this is reached from SelectBagEquip, selectBag already equals bagEquip, so the call
        // back is skipped and the two selectors don't loop. With updateInfo, the bag list is
        // rebuilt anyway.
        if (selectBag != bagEquip)
            SelectBagEquip();
        else if (updateInfo)
            SelectBagEquip(updateInfo);
    }
    /// <summary>
    /// Mode 2 setup. It follows the same steps as mode 1, but hides the luck label, shows a hint
    /// and uses bagStone as the tab.
    /// </summary>
    public void SelectStoneCompose(bool updateInfo = false)
    {
        if (selectCompose == stoneCompose && !updateInfo)
            return;

        composeType = 2;

        UnSelectButton(selectCompose);
        selectCompose = stoneCompose;
        SelectButton(selectCompose);
        composeBK.SetActive(true);
        rebirthBk.SetActive(false);
        smeltBK.SetActive(false);
        decomposeBK.SetActive(false);

        smeltItemCoin.SetActive(false);
        decomposeCardCoin.SetActive(false);
        CleanBagSelectItem();
        CleanAllItem();
        UpdateSelectIcon();
        ShowIconBuyType();
        UpdataEffect();
        probability.gameObject.SetActive(false);
        luckpoint.gameObject.SetActive(false);
        recastCost.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        tips.text = DataTableManager.Instance.GetTxtDataByID(81147);

        if (selectBag != bagStone)
            SelectBagStone();
        else if (updateInfo)
            SelectBagStone(updateInfo);
    }
    /// <summary>
    /// Mode 3 setup. It shares rebirthBk with mode 4, hides the luck display and any compose
    /// effects still lit from modes 1 and 2, and uses bagEquipRecast as the tab.
    /// </summary>
    public void SelectEquipRecast(bool updateInfo = false)
    {
        if (selectCompose == equipRecast && !updateInfo)
            return;

        composeType = 3;

        UnSelectButton(selectCompose);
        selectCompose = equipRecast;
        SelectButton(selectCompose);
        composeBK.SetActive(false);
        rebirthBk.SetActive(true);
        smeltBK.SetActive(false);
        decomposeBK.SetActive(false);

        smeltItemCoin.SetActive(false);
        decomposeCardCoin.SetActive(false);
        CleanBagSelectItem();
        CleanAllItem();
        UpdateSelectIcon();
        ShowIconBuyType();
        probability.gameObject.SetActive(false);
        luckpoint.gameObject.SetActive(false);
        SetLuckEffectState(false);
        recastCost.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        tips.text = DataTableManager.Instance.GetTxtDataByID(81148);
        if (selectBag != bagEquipRecast)
            SelectBagRecastEquip();
        else if (updateInfo)
            SelectBagRecastEquip(updateInfo);
    }
    /// <summary>
    /// Mode 4 setup. Its tab, bagCardRebirth, switches the grid to the card view.
    /// </summary>
    public void SelectCardRebirth(bool updateInfo = false)
    {
        if (selectCompose == cardRebirth && !updateInfo)
            return;

        composeType = 4;

        UnSelectButton(selectCompose);
        selectCompose = cardRebirth;
        SelectButton(selectCompose);
        composeBK.SetActive(false);
        rebirthBk.SetActive(true);
        smeltBK.SetActive(false);
        decomposeBK.SetActive(false);

        smeltItemCoin.SetActive(false);
        decomposeCardCoin.SetActive(false);
        CleanBagSelectItem();
        CleanAllItem();
        UpdateSelectIcon();
        ShowIconBuyType();
        probability.gameObject.SetActive(false);
        luckpoint.gameObject.SetActive(false);
        SetLuckEffectState(false);
        recastCost.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        tips.text = DataTableManager.Instance.GetTxtDataByID(81149);
        if (selectBag != bagCardRebirth)
            SelectBagRebirthCard();
        else if (updateInfo)
            SelectBagRebirthCard(updateInfo);
    }
    /// <summary>
    /// 碎片回收
    /// </summary>
    /// <param name="updateInfo"></param>
    public void SelectEquipSmelt(bool updateInfo = false)
    {
        // The point label is refreshed before the same-mode return, so clicking the active smelt
        // button still updates it.
        if (Player.Instance != null)
        {
            LkkitousenPoint.text = Player.Instance.LkkitousenPoint.ToString();
        }
        if (selectCompose == equipSmelt && !updateInfo)
            return;

        // Mode 5 setup: smeltBK and smeltItemCoin on, luck and compose effects off, and
        // bagSmeltEquip as the tab.
        composeType = 5;

        UnSelectButton(selectCompose);
        selectCompose = equipSmelt;
        SelectButton(selectCompose);
        composeBK.SetActive(false);
        rebirthBk.SetActive(false);
        smeltBK.SetActive(true);
        decomposeBK.SetActive(false);

        smeltItemCoin.SetActive(true);
        decomposeCardCoin.SetActive(false);
        CleanBagSelectItem();
        CleanAllItem();
        UpdateSelectIcon();
        ShowIconBuyType();
        probability.gameObject.SetActive(false);
        luckpoint.gameObject.SetActive(false);
        SetLuckEffectState(false);
        recastCost.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        string smelt = DataTableManager.Instance.GetTxtDataByID(807);
        tips.text = smelt;
        if (selectBag != bagSmeltEquip)
            SelectBagSmeltEquip();
        else if (updateInfo)
            SelectBagSmeltEquip(updateInfo);
    }
    /// <summary>
    /// 卡牌分解
    /// </summary>
    /// <param name="updateInfo"></param>
    public void SelectCardDecompose(bool updateInfo = false)
    {
        // As in mode 5, the point label updates even when mode 6 is already active.
        if (Player.Instance != null)
        {
            LuckyDrawPoint.text = Player.Instance.LuckyDrawPoint.ToString();
        }
        if (selectCompose == cardDecompose && !updateInfo)
            return;

        // Mode 6 setup. Its tab, bagCardDecompose, switches the grid to the card view.
        composeType = 6;

        UnSelectButton(selectCompose);
        selectCompose = cardDecompose;
        SelectButton(selectCompose);
        composeBK.SetActive(false);
        rebirthBk.SetActive(false);
        smeltBK.SetActive(false);
        decomposeBK.SetActive(true);                //分解图片

        decomposeCardCoin.SetActive(true);
        smeltItemCoin.SetActive(false);
        CleanBagSelectItem();
        CleanAllItem();
        UpdateSelectIcon();
        ShowIconBuyType();
        probability.gameObject.SetActive(false);
        luckpoint.gameObject.SetActive(false);
        SetLuckEffectState(false);
        recastCost.gameObject.SetActive(false);
        tips.gameObject.SetActive(true);
        string decompose = DataTableManager.Instance.GetTxtDataByID(806);
        tips.text = decompose;
        if (selectBag != bagCardDecompose)
            SelectBagDecomposeCard();
        else if (updateInfo)
            SelectBagDecomposeCard(updateInfo);
    }
    /// <summary>
    /// 清空所有的缓存选择
    /// </summary>
    private void CleanBagSelectItem()
    {
        // Forgets the cell references for the seven item slots and the rebirth card. The picked
        // items themselves are cleared by CleanAllItem.
        for (int i = 0; i < selectPrefabs.Length; i++)
            selectPrefabs[i] = null;
        selectCardPrefabs = null;
    }

    /// <summary>
    /// Empties every pick for all six modes at once. selectStar keeps its old value until the next
    /// first pick or AutoPut sets it.
    /// </summary>
    private void CleanAllItem()
    {
        for (int i = 0; i < selectItems.Length; i++)
            selectItems[i] = null;
        selectRecipe = null;
        selectRecast = null;
        selectCard = null;

        //碎片回收
        for (int i = 0; i < selectSmeltItems.Length; ++i)
        {
            selectSmeltItems[i] = null;
        }

        //卡牌分解
        for (int i = 0; i < selectDecomposeCard.Length; ++i)
        {
            selectDecomposeCard[i] = null;
        }
    }

    /// <summary>
    /// 显示购买框
    /// </summary>
    private void ShowIconBuyType()
    {
        // Each slot group is active only in its own mode: material and recipe slots in 1 and 2,
        // recast in 3, rebirth in 4, smelt in 5 and decompose in 6. With composeType 0, every
        // group is hidden.
        bool buy = false;
        if (composeType == 1 || composeType == 2)
            buy = true;
        for (int i = 0; i < composeItemIcon.Length; i++)
            composeItemIcon[i].SetActive(buy);
        recipeIcon.gameObject.SetActive(buy);
        recipeIconbk.gameObject.SetActive(buy);
        recipeIconbg.gameObject.SetActive(buy);

        buy = false;
        if (composeType == 3)
            buy = true;
        recastIcon.gameObject.SetActive(buy);
        recastIconbk.gameObject.SetActive(buy);
        recastIconbg.gameObject.SetActive(buy);

        buy = false;
        if (composeType == 4)
            buy = true;
        rebirthIcon.gameObject.SetActive(buy);
        rebirthIconbk.gameObject.SetActive(buy);
        rebirthIconbg.gameObject.SetActive(buy);

        //碎片回收显示
        buy = false;
        if (composeType == 5)
            buy = true;
        for (int i = 0; i < smeltItemIcon.Length; i++)
            smeltItemIcon[i].SetActive(buy);
        //卡牌分解显示
        buy = false;
        if (composeType == 6)
            buy = true;
        for (int i = 0; i < decomposeCardIcon.Length; i++)
            decomposeCardIcon[i].SetActive(buy);

    }

    /// <summary>
    /// Hides every other tab and the card view, shows bagEquip with the item view and rebuilds the
    /// list. It then switches to mode 1 if another mode is active; SelectEquipCompose sees this tab
    /// already chosen and doesn't call back.
    /// </summary>
    public void SelectBagEquip(bool updateInfo = false)
    {
        if (selectBag == bagEquip && !updateInfo)
            return;
        UnSelectButton(selectBag);
        bagStone.gameObject.SetActive(false);
        bagEquipRecast.gameObject.SetActive(false);
        bagRecipe.gameObject.SetActive(false);
        bagCardRebirth.gameObject.SetActive(false);
        bagSmeltEquip.gameObject.SetActive(false);
        bagCardDecompose.gameObject.SetActive(false);
        cardView.gameObject.SetActive(false);

        selectBag = bagEquip;
        bagEquip.gameObject.SetActive(true);
        itemView.gameObject.SetActive(true);
        SelectButton(selectBag);
        UpdateEquipList();
        if (selectCompose != equipCompose)
            SelectEquipCompose();
    }

    /// <summary>
    /// Stone tab. Same steps as SelectBagEquip, ending in mode 2.
    /// </summary>
    public void SelectBagStone(bool updateInfo = false)
    {
        if (selectBag == bagStone && !updateInfo)
            return;

        UnSelectButton(selectBag);
        bagEquip.gameObject.SetActive(false);
        bagEquipRecast.gameObject.SetActive(false);
        bagRecipe.gameObject.SetActive(false);
        bagCardRebirth.gameObject.SetActive(false);
        bagSmeltEquip.gameObject.SetActive(false);
        bagCardDecompose.gameObject.SetActive(false);
        cardView.gameObject.SetActive(false);

        selectBag = bagStone;
        bagStone.gameObject.SetActive(true);
        itemView.gameObject.SetActive(true);
        SelectButton(selectBag);
        UpdateEquipList();
        if (selectCompose != stoneCompose)
            SelectStoneCompose();
    }

    /// <summary>
    /// Makes bagRecipe the current tab without changing tab visibility, the view or composeType,
    /// and without calling a mode selector. It is reached from ClickRecipeIcon when the recipe slot
    /// is empty.
    /// </summary>
    public void SelectBagRecipe()
    {
        if (selectBag == bagRecipe)
            return;

        UnSelectButton(selectBag);
        selectBag = bagRecipe;
        SelectButton(selectBag);
        UpdateEquipList();
    }

    /// <summary>
    /// Recast tab. Uses the item view and ends in mode 3.
    /// </summary>
    public void SelectBagRecastEquip(bool updateInfo = false)
    {
        if (selectBag == bagEquipRecast && !updateInfo)
            return;

        UnSelectButton(selectBag);
        bagEquip.gameObject.SetActive(false);
        bagStone.gameObject.SetActive(false);
        bagRecipe.gameObject.SetActive(false);
        bagCardRebirth.gameObject.SetActive(false);
        bagSmeltEquip.gameObject.SetActive(false);
        bagCardDecompose.gameObject.SetActive(false);
        cardView.gameObject.SetActive(false);

        selectBag = bagEquipRecast;
        bagEquipRecast.gameObject.SetActive(true);
        itemView.gameObject.SetActive(true);
        SelectButton(selectBag);
        UpdateEquipList();
        if (selectCompose != equipRecast)
            SelectEquipRecast();
    }

    /// <summary>
    /// Rebirth tab. Swaps the item view for the card view and ends in mode 4.
    /// </summary>
    public void SelectBagRebirthCard(bool updateInfo = false)
    {
        if (selectBag == bagCardRebirth && !updateInfo)
            return;

        UnSelectButton(selectBag);
        bagEquip.gameObject.SetActive(false);
        bagStone.gameObject.SetActive(false);
        bagRecipe.gameObject.SetActive(false);
        bagEquipRecast.gameObject.SetActive(false);
        bagSmeltEquip.gameObject.SetActive(false);
        bagCardDecompose.gameObject.SetActive(false);
        itemView.gameObject.SetActive(false);

        selectBag = bagCardRebirth;
        bagCardRebirth.gameObject.SetActive(true);
        cardView.gameObject.SetActive(true);
        SelectButton(selectBag);
        UpdateEquipList();
        if (selectCompose != cardRebirth)
            SelectCardRebirth();

    }

    /// <summary>
    /// 碎片回收
    /// </summary>
    /// <param name="updateInfo"></param>
    public void SelectBagSmeltEquip(bool updateInfo = false)
    {
        // Smelt tab. Uses the item view and ends in mode 5.
        if (selectBag == bagSmeltEquip && !updateInfo)
            return;

        UnSelectButton(selectBag);
        bagEquip.gameObject.SetActive(false);
        bagStone.gameObject.SetActive(false);
        bagRecipe.gameObject.SetActive(false);
        bagEquipRecast.gameObject.SetActive(false);
        bagCardRebirth.gameObject.SetActive(false);
        //卡牌分解
        bagCardDecompose.gameObject.SetActive(false);
        cardView.gameObject.SetActive(false);

        selectBag = bagSmeltEquip;
        bagSmeltEquip.gameObject.SetActive(true);
        itemView.gameObject.SetActive(true);
        SelectButton(selectBag);
        UpdateEquipList();
        if (selectCompose != equipSmelt)
            SelectEquipSmelt();
    }
    /// <summary>
    /// 卡牌分解
    /// </summary>
    /// <param name="updateInfo"></param>
    public void SelectBagDecomposeCard(bool updateInfo = false)
    {
        // Decompose tab. Uses the card view and ends in mode 6.
        if (selectBag == bagCardDecompose && !updateInfo)
            return;

        UnSelectButton(selectBag);
        bagEquip.gameObject.SetActive(false);
        bagStone.gameObject.SetActive(false);
        bagRecipe.gameObject.SetActive(false);
        bagEquipRecast.gameObject.SetActive(false);
        bagCardRebirth.gameObject.SetActive(false);
        //碎片回收
        bagSmeltEquip.gameObject.SetActive(false);
        itemView.gameObject.SetActive(false);

        selectBag = bagCardDecompose;
        bagCardDecompose.gameObject.SetActive(true);
        cardView.gameObject.SetActive(true);
        SelectButton(selectBag);
        UpdateEquipList();
        if (selectCompose != cardDecompose)
            SelectCardDecompose();
    }

    /// <summary>
    /// Builds the list the current tab accepts and fills pooled cells with it in order. It re-marks
    /// cells whose item is still picked and hides the leftover cells. Card tabs hand over to
    /// UpdateCardList.
    /// </summary>
    private void UpdateEquipList()
    {
        UpdateFlagState();

        List<BaseItem> bagItems = new List<BaseItem>();
        if (selectBag == bagEquip)
        {
            // Recipes with ID below 36001 appear in the equipment tab, and those from 36001 up
            // appear in the stone tab, so each recipe shows in exactly one of the two.
            foreach (BaseItem i in Player.Instance.GetBag(ITEMTYPE.RECIPE))
            {
                if (36001 > i.ID)
                {
                    bagItems.Add(i);
                }
            }
            foreach (BaseItem i in Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP))
            {
                // Only equipment with advLevel, baseLevel and auenchexp all 0 is listed here and
                // in the smelt tab. The recast tab lists the rest, so a piece of equipment appears
                // either in the recast tab or in the other two.
                if (i.itemSaveInfo.advLevel == 0 && i.itemSaveInfo.baseLevel == 0 && i.itemSaveInfo.auenchexp == 0)
                {
                    bagItems.Add(i);
                }
            }
            // SortEquipItem orders this mixed list of recipes and equipment; see its comment
            // below.
            bagItems.Sort((a, b) => SortEquipItem(a, b));
        }
        else if (selectBag == bagStone)
        {
            foreach (BaseItem i in Player.Instance.GetBag(ITEMTYPE.STONE))
            {
                bagItems.Add(i);
            }
            foreach (BaseItem i in Player.Instance.GetBag(ITEMTYPE.RECIPE))
            {
                if (36001 <= i.ID)
                {
                    bagItems.Add(i);
                }
            }
            // The arguments to ItemSort are swapped, which reverses whatever order it defines. The
            // recast and smelt tabs use the same pattern.
            bagItems.Sort((a, b) => Item.ItemSort(b, a));
        }
        else if (selectBag == bagEquipRecast)
        {
            foreach (BaseItem i in Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP))
            {
                if (i.itemSaveInfo.advLevel > 0 || i.itemSaveInfo.baseLevel > 0 || i.itemSaveInfo.auenchexp > 0)
                {
                    bagItems.Add(i);
                }
            }
            bagItems.Sort((a, b) => Item.ItemSort(b, a));
        }
        else if (selectBag == bagCardRebirth)
        {
            // Card tabs return early, so item cells and itemView are left as they are.
            UpdateCardList();
            return;
        }
        else if (selectBag == bagSmeltEquip)
        {
            foreach (BaseItem i in Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP))
            {
                if (i.itemSaveInfo.advLevel == 0 && i.itemSaveInfo.baseLevel == 0 && i.itemSaveInfo.auenchexp == 0)
                {
                    bagItems.Add(i);
                }
            }
            bagItems.Sort((a, b) => Item.ItemSort(b, a));
        }
        else if (selectBag == bagCardDecompose)
        {
            UpdateCardList();
            return;
        }

        // Cell i shows bagItems[i]. When the pool is short, one cell is added and the same fill
        // runs. If the cell still doesn't exist at index i, the item is logged and skipped.
        for (int i = 0; i < bagItems.Count; i++)
        {
            if (i < equipPrefabs.Count)
            {
                equipPrefabs[i].UpdateInfo(bagItems[i], itemView);
                equipItems[i].SetActive(true);
                // Picks are matched by reference. The picked recipe binds to slot 5 and the recast
                // item to slot 6; otherwise material slots and then smelt slots are searched. A
                // match repoints selectPrefabs at this cell and marks it.
                if (selectRecipe == bagItems[i])
                {
                    selectPrefabs[5] = equipPrefabs[i];
                    selectPrefabs[5].SelectMe();
                }
                else if (selectRecast == bagItems[i])
                {
                    selectPrefabs[6] = equipPrefabs[i];
                    selectPrefabs[6].SelectMe();
                }
                else
                {
                    for (int j = 0; j < selectItems.Length; j++)
                    {
                        if (selectItems[j] == bagItems[i])
                        {
                            selectPrefabs[j] = equipPrefabs[i];
                            selectPrefabs[j].SelectMe();
                            break;
                        }
                    }
                    for (int j = 0; j < selectSmeltItems.Length; j++)
                    {
                        if (selectSmeltItems[j] == bagItems[i])
                        {
                            selectPrefabs[j] = equipPrefabs[i];
                            selectPrefabs[j].SelectMe();
                            break;
                        }
                    }
                }
            }
            else
            {
                AddNewPrefab();
                if (i < equipPrefabs.Count)
                {
                    equipPrefabs[i].UpdateInfo(bagItems[i], itemView);
                    equipItems[i].SetActive(true);
                    if (selectRecipe == bagItems[i])
                    {
                        selectPrefabs[5] = equipPrefabs[i];
                        selectPrefabs[5].SelectMe();
                    }
                    else if (selectRecast == bagItems[i])
                    {
                        selectPrefabs[6] = equipPrefabs[i];
                        selectPrefabs[6].SelectMe();
                    }
                    else
                    {
                        for (int j = 0; j < selectItems.Length; j++)
                        {
                            if (selectItems[j] == bagItems[i])
                            {
                                selectPrefabs[j] = equipPrefabs[i];
                                selectPrefabs[j].SelectMe();
                                break;
                            }
                        }
                        for (int j = 0; j < selectSmeltItems.Length; j++)
                        {
                            if (selectSmeltItems[j] == bagItems[i])
                            {
                                selectPrefabs[j] = equipPrefabs[i];
                                selectPrefabs[j].SelectMe();
                                break;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("装备合成面板生成Prefab出错:" + i);
                    continue;
                }
            }
        }
        // Cells past the end of the list are hidden, then the view and grid are laid out again.
        for (int i = bagItems.Count; i < equipPrefabs.Count; i++)
            equipItems[i].SetActive(false);
        itemView.ResetPosition();
        itemGrid.Reposition();
    }

    /// <summary>
    /// Two equipment items, or two non-equipment items, use ItemSort with the arguments swapped. A
    /// mixed pair sorts by TYPE, higher enum value first: for TYPE values 3 and 1 the result is -1,
    /// so the TYPE 3 item comes first.
    /// </summary>
    int SortEquipItem(BaseItem a, BaseItem b)
    {
        if (a.IsEquip() && b.IsEquip())
            return Item.ItemSort(b, a);
        else if (!a.IsEquip() && !b.IsEquip())
            return Item.ItemSort(b, a);
        else
            return (int)(a.TYPE) > (int)(b.TYPE) ? -1 : ((int)(a.TYPE) < (int)(b.TYPE) ? 1 : 0);
    }

    /// <summary>
    /// 更新卡魂祈愿的素材选取窗口现实的内容
    /// </summary>
    void UpdateCardList()
    {
        // Fills the card grid for the rebirth or decompose tab, using the same pooling and
        // re-marking pattern as UpdateEquipList.
        List<Card> bagItems = new List<Card>();
        // Rebirth filtering needs each card's weapon state, so the player's godweaponBag is
        // scanned once per card.
        if (selectBag == bagCardRebirth)
        {
            CardData cd;
            // Read once here; the inner loop below compares each card's godweaponID with the ids
            // in this bag.
            int godWeaponNum = Player.Instance.PLAYERSAVEINFO.godweaponBag.Count;
            List<GodWeaponSaveInfo> godWeaponList = Player.Instance.PLAYERSAVEINFO.godweaponBag;
            bool isActivite = false;
            int godWeaponID = -1;
            foreach (BaseItem i in Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_CARD))
            {
                Card card = i as Card;
                cd = DataTableManager.Instance.GetCardDataByID(card.ID);
                // A card counts as active when its card data names a godweaponID other than -1 and
                // the godweaponBag entry with that id has activeState not 0. An id missing from
                // the bag leaves the card inactive.
                godWeaponID = cd.godweaponID;
                isActivite = false;
                if (godWeaponID == -1)//如果挂在卡牌上的武神槽是空的话则设置不是已激活状态
                    isActivite = false;
                else
                    for (int j = 0; j < godWeaponNum; j++)
                    {
                        if (godWeaponID == godWeaponList[j].id)
                        {
                            if (godWeaponList[j].activeState == 0)
                                isActivite = false;
                            else
                                isActivite = true;
                            break;
                        }
                    }
                // Rebirth lists only cards that are not equipped, not tied to an active weapon,
                // owned (haveCard) and above level 1.
                if (!(card.isEquip) && !isActivite && card.haveCard && card.cardLevel > 1)
                    bagItems.Add(card);
            }
        }
        else if (selectBag == bagCardDecompose)
        {
            foreach (BaseItem i in Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_CARD))
            {
                Card card = i as Card;
                //装备的卡牌不能参与分解，大于9级的卡牌不能参与分解
                if (!card.isEquip && card.haveCard && card.cardLevel <= 9)
                    bagItems.Add(card);
            }
        }
        
        // Higher STAR comes first. The comparer is only read for its sign, so -11 acts like -1.
        // List.Sort isn't stable, so the order among equal stars isn't fixed.
        bagItems.Sort((a, b) => a.STAR > b.STAR ? -11 : (a.STAR < b.STAR ? 1 : 0));
        // Cell i shows bagItems[i]. In the rebirth tab the single picked card is re-marked; in the
        // decompose tab every decompose slot holding this card is re-marked.
        for (int i = 0; i < bagItems.Count; i++)
        {
            if (i < cardPrefabs.Count)
            {
                cardPrefabs[i].gameObject.SetActive(true);
                cardPrefabs[i].UpdateInfo(bagItems[i]);
                //祈愿
                if (selectBag == bagCardRebirth)
                {
                    if (selectCard == bagItems[i])
                    {
                        selectCardPrefabs = cardPrefabs[i];
                        selectCardPrefabs.SelectMe();
                    }
                }
                //分解
                else if (selectBag == bagCardDecompose)
                {
                    for (int j = 0; j < selectDecomposeCard.Length; j++)
                    {
                        if (selectDecomposeCard[j] == bagItems[i])
                        {
                            selectDCardPrefabs[j] = cardPrefabs[i];
                            selectDCardPrefabs[j].SelectMe();
                        }
                    }
                }
            }
            else
            {
                AddNewCardPrefab();
                if (i < cardPrefabs.Count)
                {
                    cardPrefabs[i].gameObject.SetActive(true);
                    cardPrefabs[i].UpdateInfo(bagItems[i]);
                    //祈愿
                    if (selectBag == bagCardRebirth)
                    {
                        if (selectCard == bagItems[i])
                        {
                            selectCardPrefabs = cardPrefabs[i];
                            selectCardPrefabs.SelectMe();
                        }
                    }
                    //分解
                    else if (selectBag == bagCardDecompose)
                    {
                        for (int j = 0; j < selectDecomposeCard.Length; j++)
                        {
                            if (selectDecomposeCard[j] == bagItems[i])
                            {
                                selectDCardPrefabs[j] = cardPrefabs[i];
                                selectDCardPrefabs[j].SelectMe();
                            }
                        }
                    }
                }
            }
        }
        for (int i = bagItems.Count; i < cardPrefabs.Count; i++)
            cardPrefabs[i].gameObject.SetActive(false);
        cardView.ResetPosition();
        cardGrid.Reposition();
    }

    /// <summary>
    /// Clones composeItem and appends the clone and its ComposeItemPrefab to the two lists at the
    /// same index. It then parents the clone to itemGrid and sets its scale to 1. When the clone is
    /// null nothing is added, which UpdateEquipList detects by checking the list count again.
    /// </summary>
    private void AddNewPrefab()
    {
        //生成一个背包格子
        GameObject obj = Instantiate(composeItem) as GameObject;
        if (obj != null)
        {
            //添加到背包列表中
            ComposeItemPrefab equipItem = obj.GetComponent<ComposeItemPrefab>();
            equipItems.Add(obj);
            equipPrefabs.Add(equipItem);
            //添加到Grid中
            itemGrid.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Card counterpart of AddNewPrefab: clones cardRebirthItem into cardGrid and appends its
    /// CardRebirthIconPrefab.
    /// </summary>
    private void AddNewCardPrefab()
    {
        //生成一个背包格子
        GameObject obj = Instantiate(cardRebirthItem) as GameObject;
        if (obj != null)
        {
            //添加到背包列表中
            CardRebirthIconPrefab equipItem = obj.GetComponent<CardRebirthIconPrefab>();
            cardPrefabs.Add(equipItem);
            //添加到Grid中
            cardGrid.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Lays out the item grid again when other code asks.
    /// </summary>
    public void RepositionGrid()
    {
        itemGrid.Reposition();
    }

    /// <summary>
    /// Opens the panel in mode 1 and shows the luck badges. It also positions the guide during the
    /// compose guide step, and switches to mode 2 when LogicManage asks for it.
    /// </summary>
    public override void Show()
    {
        if (selectCompose != null)
        {
            // The previous mode button is re-enabled here because selectCompose is nulled next,
            // after which it could no longer be unselected.
            UnSelectButton(selectCompose);
        }
        if (MainMenuPanel.Instance != null)
        {
            // Tells MainMenuPanel which panel is open.
            MainMenuPanel.Instance.panelType = PANELTYPE.EquipCompose;
        }
        selectCompose = null;//---①
        selectBag = null;
        SmeltEffect.gameObject.SetActive(false);
        base.Show();
        SelectEquipCompose(false);
        // Scrolls the mode button row back to its start.
        bnScrollBar.value = 0;
        //--①这样做是为了避免如果本来就面装备合成界面而触发的SelectEquipCompose函数内判断会导致不实质改变任何内容的BUG

        List<Equipcompose_luckpoint> LuckyNumList = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist;
        // Each badge is shown when a luck record for its star exists, even one at 0. The loop has
        // the same shape as UpdataLuckyNumber.
        if (LuckyNumList.Count > 0)
        {
            for (int star = 4; star < 8; star++)
            {
                if (star == 4)
                {
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    if (LuckyNum == null)
                    {
                        zi.SetActive(false);
                    }
                    else
                    {
                        zi.SetActive(true);
                    }
                }
                if (star == 5)
                {
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    if (LuckyNum == null)
                    {
                        orange.SetActive(false);
                    }
                    else
                    {
                        orange.SetActive(true);
                    }
                }
                if (star == 6)
                {
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    if (LuckyNum == null)
                    {
                        red.SetActive(false);
                    }
                    else
                    {
                        red.SetActive(true);
                    }
                }

            }
        }
        else
        {
            zi.SetActive(false);
            orange.SetActive(false);
            red.SetActive(false);
        }

        // During the compose guide step, the guide points at putBN. AutoPut then moves it to
        // composeBN, and Compose ends the step.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Compose)
        {
            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.ResetGuideGO(false);
                GuidePanel.Instance.SetGuideGO(putBN, new Vector3(0f, 30f), DataTableManager.Instance.GetTxtDataByID(1537), new Vector3(0f, 200f), 160);
            }
        }
        // GetRecipe stores composeType here before opening the recipe source panel, so leaving
        // from mode 2 reopens the panel in mode 2. The value is then reset to 0.
        if (LogicManage.Instance.selectCompseType == 2)
        {
            SelectStoneCompose();
            LogicManage.Instance.selectCompseType = 0;
        }
    }

    /// <summary>
    /// 选中Item,返回值为操作类型表示
    /// -1:导致超出上限的选择，有特殊信息提醒
    /// 1:选中成功
    /// 2:超过上限，选择失败
    /// 3:卸载选中的
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public int SelectItem(ComposeItemPrefab prefab)
    {
        // A cell without an item is refused with 2.
        if (prefab.GetItem() == null)
        {
            Debug.LogError("合成界面ItemPrefab装备为空！");
            return 2;
        }
        // 对于可能超过forbidComposeStart的判断，但是不会超过forbidComposeEnd
        if (composeType == 1 || composeType == 2)
        {
            // In modes 1 and 2, a non-recipe item whose STAR equals forbidComposeStart is refused
            // with -1 and a notice. Recipes skip this check.
            if (prefab.GetItem().STAR == GameConfigManager.gameConfig.forbidComposeStart && prefab.GetItem().TYPE != ITEMTYPE.RECIPE)
            {
                if (NoticePanel.Instance) NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81150), 0);
                return -1;
            }
        }

        // The order of checks matters. A first material or first recipe sets selectStar, and a
        // click on a picked item unpicks it before any limit applies. Then come the five-slot
        // limit, the star match and finally placement.
        if (selectCompose == equipCompose || selectCompose == stoneCompose)
        {
            // Non-recipe items of STAR 8 or more are refused as materials.
            if (prefab.GetItem().TYPE != ITEMTYPE.RECIPE && prefab.GetItem().STAR >= 8)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81151), 0);
                return 2;
            }
            // The first material fills slot 0 and fixes selectStar. For example, a star-4 item
            // means later materials need STAR 4 and a recipe needs STAR 5.
            if (SelectItemNum() == 0 && prefab.GetItem().TYPE != ITEMTYPE.RECIPE && selectRecipe == null)//如果一个都没选并且选择的物品也不是配方
            {
                selectPrefabs[0] = prefab;
                selectItems[0] = prefab.GetItem();
                selectStar = selectItems[0].STAR;
                UpdateSelectIcon();
                UpdataEffect();
                return 1;
            }
            // With no materials picked, a recipe click replaces any earlier recipe, unmarks its
            // cell, and sets selectStar to the recipe's STAR minus 1. Clicking the same recipe
            // again falls through to the unpick below.
            if (SelectItemNum() == 0 && prefab.GetItem().TYPE == ITEMTYPE.RECIPE && selectRecipe != prefab.GetItem())//如果一个都没选并且选择的物品是配方
            {
                if (selectPrefabs[5] != null)
                    selectPrefabs[5].UnSelectMe();
                selectPrefabs[5] = prefab;
                selectRecipe = prefab.GetItem();
                selectStar = selectRecipe.STAR - 1;
                UpdateSelectIcon();
                UpdataEffect();
                return 1;
            }
            //选择过后再次点击，取消选择
            for (int i = 0; i < selectItems.Length; i++)
            {
                // Only a marked cell is unpicked here: slot i and its cell reference are cleared
                // and 3 is returned.
                if (selectItems[i] == prefab.GetItem() && prefab.IsSelect())
                {
                    selectPrefabs[i] = null;
                    selectItems[i] = null;
                    UpdateSelectIcon();
                    UpdataEffect();
                    return 3;
                }
            }
            // Unpicking the recipe leaves selectStar unchanged.
            if (selectRecipe == prefab.GetItem())
            {
                selectPrefabs[5] = null;
                selectRecipe = null;
                UpdateSelectIcon();
                UpdataEffect();
                return 3;
            }
            //超过上限，选择失败
            if (SelectItemNum() >= 5 && prefab.GetItem().TYPE != ITEMTYPE.RECIPE)
            {
                // The slot limit applies to materials only, so a recipe can still be picked or
                // swapped while all five slots are full.
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81152), 0);
                return 2;
            }
            //星级错误，选择失败
            if ((prefab.GetItem().TYPE == ITEMTYPE.RECIPE && prefab.GetItem().STAR != selectStar + 1)
                || (prefab.GetItem().TYPE != ITEMTYPE.RECIPE && prefab.GetItem().STAR != selectStar))
            {
                // Star mismatch. With selectStar 5, only a STAR 6 recipe or a STAR 5 material gets
                // past the check above.
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81153), 0);
                return 2;
            }
            //选择配方
            if (prefab.GetItem().TYPE == ITEMTYPE.RECIPE)
            {
                // A valid recipe replaces any earlier one and unmarks that cell.
                if (selectPrefabs[5] != null)
                    selectPrefabs[5].UnSelectMe();
                selectPrefabs[5] = prefab;
                selectRecipe = prefab.GetItem();
                UpdateSelectIcon();
                UpdataEffect();
                return 1;
            }
            //可以选择
            for (int i = 0; i < selectItems.Length; i++)
            {

                // A material goes into the first empty slot.
                if (selectItems[i] == null)
                {
                    selectPrefabs[i] = prefab;
                    selectItems[i] = prefab.GetItem();
                    UpdateSelectIcon();
                    UpdataEffect();
                    return 1;
                }
            }
            Debug.LogError("装备合成界面，不明原因选取失败！");
        }
        else if (selectCompose == equipRecast)
        {
            // Mode 3 holds one item. Clicking it again clears it and returns 3; another item
            // replaces it, its old cell is unmarked, and 1 is returned.
            if (selectRecast == prefab.GetItem())
            {
                selectPrefabs[6] = null;
                selectRecast = null;
                UpdateSelectIcon();
                return 3;
            }
            if (selectPrefabs[6] != null)
                selectPrefabs[6].UnSelectMe();
            selectPrefabs[6] = prefab;
            selectRecast = prefab.GetItem();
            UpdateSelectIcon();
            return 1;
        }
        else if (selectCompose == equipSmelt)
        {
            // Mode 5 holds up to six items. A second click on a marked cell unpicks it, and a new
            // pick is refused with a notice when all six slots are full.
            for (int i = 0; i < selectSmeltItems.Length; i++)
            {
                if (selectSmeltItems[i] == prefab.GetItem() && prefab.IsSelect())
                {
                    selectPrefabs[i] = null;
                    selectSmeltItems[i] = null;
                    UpdateSelectIcon();
                    return 3;
                }
            }
            if (SelectSmeltItemNum() >= 6)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81154), 0);
                return 2;
            }
            else
            {
                for (int i = 0; i < selectSmeltItems.Length; i++)
                {
                    if (selectSmeltItems[i] == null)
                    {
                        selectPrefabs[i] = prefab;
                        selectSmeltItems[i] = prefab.GetItem();
                        UpdateSelectIcon();
                        return 1;
                    }
                }
            }

        }
        // Other modes, and any case that falls through, return 2.
        return 2;
    }

    /// <summary>
    /// 选中一张卡
    /// -1:导致超出上限的选择，有特殊信息提醒
    /// 1:选中成功
    /// 2:超过上限，选择失败
    /// 3:卸载选中的
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public int SelectCard(CardRebirthIconPrefab prefab)
    {
        // Same return codes as SelectItem, for card cells.
        if (prefab.GetCard() == null)
        {
            Debug.LogError("合成界面CardPrefab装备为空！");
            return 2;
        }

        // Mode 4 holds one card. Clicking it again clears it; another card replaces it and unmarks
        // the old cell.
        if (selectCompose == cardRebirth)
        {
            if (selectCard == prefab.GetCard())
            {
                selectCardPrefabs = null;
                selectCard = null;
                UpdateSelectIcon();
                return 3;
            }
            if (selectCardPrefabs != null)
                selectCardPrefabs.UnSelectMe();
            selectCardPrefabs = prefab;
            selectCard = prefab.GetCard();
            UpdateSelectIcon();
            return 1;
        }
        //分解卡牌
        else if (selectCompose == cardDecompose)
        {
            // Mode 6 holds up to three cards. A card already in a slot is removed from it without
            // checking whether its cell is marked.
            for (int i = 0; i < selectDecomposeCard.Length; i++)
            {
                if (selectDecomposeCard[i] == prefab.GetCard())
                {
                    selectDCardPrefabs[i] = null;
                    selectDecomposeCard[i] = null;
                    UpdateSelectIcon();
                    return 3;
                }
            }
            // With three cards picked, a fourth is refused with a notice.
            if (SelectDecomposeCardNum() >= 3)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81155), 0);
                return 2;
            }
            else
            {
                for (int i = 0; i < selectDecomposeCard.Length; i++)
                {
                    if (selectDecomposeCard[i] == null)
                    {
                        selectDCardPrefabs[i] = prefab;
                        selectDecomposeCard[i] = prefab.GetCard();
                        UpdateSelectIcon();
                        return 1;
                    }
                }
            }

        }

        // Other modes return 2.
        return 2;
    }

    /// <summary>
    /// 已选中的物品数量
    /// </summary>
    /// <returns></returns>
    public int SelectItemNum()
    {
        // Counts filled material slots. SelectItem, UpdateSelectIcon, AutoPut and Compose compare
        // the result with 5.
        int star = 0;
        foreach (Item temp in selectItems)
            if (temp != null)
                star++;
        return star;
    }

    /// <summary>
    /// Counts filled smelt slots; the limit is 6.
    /// </summary>
    public int SelectSmeltItemNum()
    {
        int num = 0;
        foreach (Item temp in selectSmeltItems)
            if (temp != null)
                num++;
        return num;
    }

    /// <summary>
    /// Counts filled decompose slots; the limit is 3.
    /// </summary>
    public int SelectDecomposeCardNum()
    {
        int num = 0;
        foreach (Card temp in selectDecomposeCard)
            if (temp != null)
                num++;
        return num;
    }

    /// <summary>
    /// Clicking a filled material slot empties it. The bag cell is unmarked only if the slot's cell
    /// reference still shows this item. The five ClickItemIcon methods differ only in the slot
    /// index.
    /// </summary>
    public void ClickItemIcon1()
    {
        if (selectItems[0] != null)
        {
            if (selectPrefabs[0] != null && selectPrefabs[0].GetItem() == selectItems[0])
            {
                selectItems[0] = null;
                selectPrefabs[0].UnSelectMe();
                selectPrefabs[0] = null;
            }
            else
            {
                selectItems[0] = null;
                selectPrefabs[0] = null;
            }
            UpdateSelectIcon();
        }
    }

    public void ClickItemIcon2()
    {
        if (selectItems[1] != null)
        {
            if (selectPrefabs[1] != null && selectPrefabs[1].GetItem() == selectItems[1])
            {
                selectItems[1] = null;
                selectPrefabs[1].UnSelectMe();
                selectPrefabs[1] = null;
            }
            else
            {
                selectItems[1] = null;
                selectPrefabs[1] = null;
            }
            UpdateSelectIcon();
        }
    }

    public void ClickItemIcon3()
    {
        if (selectItems[2] != null)
        {
            if (selectPrefabs[2] != null && selectPrefabs[2].GetItem() == selectItems[2])
            {
                selectItems[2] = null;
                selectPrefabs[2].UnSelectMe();
                selectPrefabs[2] = null;
            }
            selectItems[2] = null;
            selectPrefabs[2] = null;
            UpdateSelectIcon();
        }
    }

    public void ClickItemIcon4()
    {
        if (selectItems[3] != null)
        {
            if (selectPrefabs[3] != null && selectPrefabs[3].GetItem() == selectItems[3])
            {
                selectItems[3] = null;
                selectPrefabs[3].UnSelectMe();
                selectPrefabs[3] = null;
            }
            else
            {
                selectItems[3] = null;
                selectPrefabs[3] = null;
            }
            UpdateSelectIcon();
        }
    }

    public void ClickItemIcon5()
    {
        if (selectItems[4] != null)
        {
            if (selectPrefabs[4] != null && selectPrefabs[4].GetItem() == selectItems[4])
            {
                selectItems[4] = null;
                selectPrefabs[4].UnSelectMe();
                selectPrefabs[4] = null;
            }
            else
            {
                selectItems[4] = null;
                selectPrefabs[4] = null;
            }
            UpdateSelectIcon();
        }
    }

    /// <summary>
    /// A filled recipe slot is emptied the same way; clicking an empty one switches the bag to
    /// bagRecipe.
    /// </summary>
    public void ClickRecipeIcon()
    {
        if (selectRecipe != null)
        {
            if (selectPrefabs[5] != null && selectPrefabs[5].GetItem() == selectRecipe)
            {
                selectRecipe = null;
                selectPrefabs[5].UnSelectMe();
                selectPrefabs[5] = null;
            }
            else
            {
                selectRecipe = null;
                selectPrefabs[5] = null;
            }
            UpdateSelectIcon();
        }
        else
        {
            SelectBagRecipe();
        }
    }

    /// <summary>
    /// Empties the recast slot, unmarking its cell when it still shows the item.
    /// </summary>
    public void ClickRecastIcon()
    {
        if (selectRecast != null)
        {
            if (selectPrefabs[6] != null && selectPrefabs[6].GetItem() == selectRecast)
            {
                selectRecast = null;
                selectPrefabs[6].UnSelectMe();
                selectPrefabs[6] = null;
            }
            else
            {
                selectRecast = null;
                selectPrefabs[6] = null;
            }
            UpdateSelectIcon();
        }
    }

    /// <summary>
    /// Empties the rebirth card slot the same way.
    /// </summary>
    public void ClickRebirthIcon()
    {
        if (selectCard != null)
        {
            if (selectCardPrefabs != null && selectCardPrefabs.GetCard() == selectCard)
            {
                selectCard = null;
                selectCardPrefabs.UnSelectMe();
                selectCardPrefabs = null;
            }
            else
            {
                selectCard = null;
                selectCardPrefabs = null;
            }
            UpdateSelectIcon();
        }
    }

    /// <summary>
    /// Redraws every slot group from its pick array, then sets the action buttons for the current
    /// mode. In modes 1 and 2 with five materials, it also sets the success text. An empty slot
    /// gets a null atlas and sprite with its frame and background hidden; a filled one is drawn by
    /// staticFun.UpdateItemIconInfo.
    /// </summary>
    private void UpdateSelectIcon()
    {
        for (int i = 0; i < selectItems.Length; i++)
        {
            if (selectItems[i] == null)
            {
                composeIcons[i].atlas = null;
                composeIcons[i].spriteName = null;
                composeIconsbk[i].enabled = false;       //装备背框
                composeIconsbg[i].enabled = false;       //装备背景物
            }
            else
            {
                composeIconsbk[i].enabled = true;       //装备背框
                composeIconsbg[i].enabled = true;       //装备背景物
                staticFun.UpdateItemIconInfo(null, composeIconsbk[i], composeIcons[i], composeIconsbg[i], selectItems[i]);
            }
        }
        if (selectRecipe == null)
        {
            recipeIcon.atlas = null;
            recipeIcon.spriteName = null;
            recipeIconbk.enabled = false;       //装备背框
            recipeIconbg.enabled = false;       //装备背景物
        }
        else
        {
            recipeIconbk.enabled = true;       //装备背框
            recipeIconbg.enabled = true;       //装备背景物
            staticFun.UpdateItemIconInfo(null, recipeIconbk, recipeIcon, recipeIconbg, selectRecipe);
        }
        if (selectRecast == null)
        {
            recastIcon.atlas = null;
            recastIcon.spriteName = null;
            recastIconbk.enabled = false;       //装备背框
            recastIconbg.enabled = false;       //装备背景物
            if (selectCompose == equipRecast)  //祈愿按钮|需更换
                recastCost.gameObject.SetActive(false);
        }
        else
        {
            recastIconbk.enabled = true;       //装备背框
            recastIconbg.enabled = true;       //装备背景物
            staticFun.UpdateItemIconInfo(null, recastIconbk, recastIcon, recastIconbg, selectRecast);
            // The cost label shows only for a recast item of STAR 5 or more. EquipRecast uses the
            // same threshold to choose between sending at once and opening a preview.
            if (selectRecast.STAR >= 5)
                recastCost.gameObject.SetActive(true);
            else
                recastCost.gameObject.SetActive(false);
        }
        if (selectCard == null)
        {
            rebirthIcon.atlas = null;
            rebirthIcon.spriteName = null;
            rebirthIconbk.enabled = false;       //装备背框
            rebirthIconbg.enabled = false;       //装备背景物
            if (selectCompose == cardRebirth)
                recastCost.gameObject.SetActive(false);
        }
        else
        {
            rebirthIconbk.enabled = true;       //装备背框
            rebirthIconbg.enabled = true;       //装备背景物
            staticFun.UpdateItemIconInfo(null, rebirthIconbk, rebirthIcon, rebirthIconbg, selectCard);
            // A picked rebirth card always shows the cost label.
            recastCost.gameObject.SetActive(true);
        }

        for (int i = 0; i < selectSmeltItems.Length; i++)
        {
            if (selectSmeltItems[i] == null)
            {
                smeltIcons[i].atlas = null;
                smeltIcons[i].spriteName = null;
                smeltIconsbk[i].enabled = false;       //装备背框
                smeltIconsbg[i].enabled = false;       //装备背景物
            }
            else
            {
                smeltIconsbk[i].enabled = true;       //装备背框
                smeltIconsbg[i].enabled = true;       //装备背景物
                staticFun.UpdateItemIconInfo(null, smeltIconsbk[i], smeltIcons[i], smeltIconsbg[i], selectSmeltItems[i]);
            }
        }

        for (int i = 0; i < selectDecomposeCard.Length; i++)
        {
            if (selectDecomposeCard[i] == null)
            {
                decomposeIcons[i].atlas = null;
                decomposeIcons[i].spriteName = null;
                decomposeIconsbk[i].enabled = false;       //装备背框
                decomposeIconsbg[i].enabled = false;       //装备背景物
            }
            else
            {
                decomposeIconsbk[i].enabled = true;       //装备背框
                decomposeIconsbg[i].enabled = true;       //装备背景物
                staticFun.UpdateItemIconInfo(null, decomposeIconsbk[i], decomposeIcons[i], decomposeIconsbg[i], selectDecomposeCard[i]);
            }
        }

        // Modes 1 and 2 switch between a ready state with five materials and a filling state below
        // that. The other modes each show only their own action button.
        if (selectCompose == equipCompose || selectCompose == stoneCompose)
        {
            recastBN.gameObject.SetActive(false);
            rebirthBN.gameObject.SetActive(false);
            getRecipe.gameObject.SetActive(true);
            smeltBN.SetActive(false);
            decomposeBN.SetActive(false);
            // Ready state: compose button shown and put button hidden, effect 6 and the rate label
            // on, and the batch button shown only in mode 2.
            if (SelectItemNum() >= 5)
            {
                composeBN.SetActive(true);
                if (selectCompose == stoneCompose) composeAllStone.SetActive(true); else composeAllStone.SetActive(false);
                putBN.SetActive(false);
                ComposeEffectElement[6].gameObject.SetActive(true);
                probability.gameObject.SetActive(true);
                lanBaozhu.gameObject.SetActive(false);
                ziBaozhu.gameObject.SetActive(true);

                // Stone rate. groupid comes from the last material with a ComposeStuff entry. A
                // recipe gives 100%, groupid 8 or more gives 11%, and anything else shows a text
                // table entry.
                if (selectCompose == stoneCompose)
                {
                    probability.text = DataTableManager.Instance.GetTxtDataByID(81156);
                    Item temp = null;
                    int point = 0, groupid = -1;
                    ComposeStuff cs = null;
                    for (int i = 0; i < selectItems.Length; i++)
                    {
                        temp = selectItems[i];
                        // All five slots are filled here, since the count check above passed.
                        cs = DataTableManager.Instance.GetComposeStuff(temp.itemSaveInfo.id);
                        if (cs == null)
                            continue;
                        point += cs.point;
                        groupid = cs.groupid;
                    }
                    if (selectRecipe != null) { probability.text = "100%"; }
                    else if (groupid == 8) { probability.text = "11%"; }
                    else if (groupid == 9) { probability.text = "11%"; }
                    else if (groupid == 10) { probability.text = "11%"; }
                    else if (groupid >= 11) { probability.text = "11%"; }
                    else
                        probability.text = DataTableManager.Instance.GetTxtDataByID(80074);
                }
                else if (selectCompose == equipCompose && selectRecipe != null)
                {
                    // Mode 1 with a recipe shows 100% and refreshes the luck readout for the star
                    // below the recipe. A STAR 5 recipe refreshes star 4, STAR 6 refreshes star 5
                    // and STAR 7 refreshes star 6.
                    probability.text = "100%";

                    List<Equipcompose_luckpoint> LuckyNumList = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist;

                    // In this branch the saved record itself is clamped at 100, as in
                    // UpdataLuckyNumber.
                    if (selectRecipe.STAR == 5)
                    {
                        Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == 4);
                        if (LuckyNum == null)
                        {
                            ziNum.text = "0";
                            ziProgressBar.value = 0;
                        }
                        else
                        {
                            if (LuckyNum.luckpoint >= 100)
                            {
                                LuckyNum.luckpoint = 100;
                            }
                            ziNum.text = LuckyNum.luckpoint.ToString();
                            ziProgressBar.value = (float)LuckyNum.luckpoint / 100;
                        }
                    }
                    if (selectRecipe.STAR == 6)
                    {
                        Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == 5);
                        if (LuckyNum == null)
                        {
                            orangeNum.text = "0";
                            orangeProgressBar.value = 0;
                        }
                        else
                        {
                            if (LuckyNum.luckpoint >= 100)
                            {
                                LuckyNum.luckpoint = 100;
                            }
                            orangeNum.text = LuckyNum.luckpoint.ToString();
                            orangeProgressBar.value = (float)LuckyNum.luckpoint / 100;
                        }
                    }
                    if (selectRecipe.STAR == 7)
                    {
                        Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == 6);
                        if (LuckyNum == null)
                        {
                            redNum.text = "0";
                            redProgressBar.value = 0;
                        }
                        else
                        {
                            if (LuckyNum.luckpoint >= 100)
                            {
                                LuckyNum.luckpoint = 100;
                            }
                            redNum.text = LuckyNum.luckpoint.ToString();
                            redProgressBar.value = (float)LuckyNum.luckpoint / 100;
                        }
                    }
                }
                else
                {
                    // Mode 1 without a recipe. star and groupid come from the last material with a
                    // ComposeStuff entry, and luck of 100 or more for that star shows 100%.
                    // Otherwise groupid 1 or 2 shows 100%, 3 shows 15%, 4 shows 6.25%, 5 and up
                    // shows 1.75%, and anything else shows a text table entry.
                    Item temp = null;
                    int point = 0, groupid = -1;
                    ComposeStuff cs = null;
                    int star = 0;
                    for (int i = 0; i < selectItems.Length; i++)
                    {
                        temp = selectItems[i];
                        cs = DataTableManager.Instance.GetComposeStuff(temp.itemSaveInfo.id);
                        if (cs == null)
                            continue;
                        point += cs.point;
                        groupid = cs.groupid;
                        star = temp.STAR;
                    }
                    List<Equipcompose_luckpoint> LuckyNumList = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist;
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    bool ShowBaoZhu = false;
                    // With no luck record for the star, or no ComposeStuff entry at all (star
                    // stays 0), the display falls back to the usual readout.
                    if (LuckyNum == null)
                    {
                        UpdataLuckyNumber();
                    }

                    else
                    {
                        // Unlike UpdataLuckyNumber, values of 100 or more are clamped only in the
                        // local copy, so the stored record keeps its value.
                        if (star == 4)
                        {
                            int luckpoint = LuckyNum.luckpoint;
                            if (luckpoint >= 100)//幸运值达到100触发规定2
                            {
                                luckpoint = 100;
                                ziProgressBar.value = luckpoint;
                                ShowBaoZhu = true;
                            }
                            ziProgressBar.value = ((float)luckpoint / 100);
                            ziNum.text = luckpoint.ToString();

                        }
                        if (star == 5)
                        {
                            int luckpoint = LuckyNum.luckpoint;
                            if (luckpoint >= 100)//幸运值达到100触发规定2
                            {
                                luckpoint = 100;
                                orangeProgressBar.value = luckpoint;
                                ShowBaoZhu = true;
                            }
                            orangeProgressBar.value = ((float)luckpoint / 100);
                            orangeNum.text = luckpoint.ToString();
                        }
                        if (star == 6)
                        {
                            int luckpoint = LuckyNum.luckpoint;
                            if (luckpoint >= 100)//幸运值达到100触发规定2
                            {
                                luckpoint = 100;
                                redProgressBar.value = luckpoint;
                                ShowBaoZhu = true;
                            }
                            redProgressBar.value = ((float)luckpoint / 100);
                            redNum.text = luckpoint.ToString();
                        }
                        UpdataEffect();
                    }
                    // The luck flag takes priority over groupid.
                    if (ShowBaoZhu)//幸运值达到界限
                    {
                        probability.text = "100%";
                    }
                    else if (groupid == 1)//规定1
                    {
                        probability.text = "100%";
                    }
                    else if (groupid == 2)//规定4
                    {
                        probability.text = "100%";
                    }
                    else if (groupid == 3)//战衣规定4
                    {
                        probability.text = "15%";
                    }
                    else if (groupid == 4)//战衣规定5
                    {
                        probability.text = "6.25%";
                    }
                    else if (groupid >= 5)//战衣规定5
                    {
                        probability.text = "1.75%";
                    }
                    else
                    {
                        probability.text = DataTableManager.Instance.GetTxtDataByID(80074);
                    }
                }
            }
            else
            {
                // Filling state: rate, effect 6 and compose buttons hidden, put button shown.
                probability.gameObject.SetActive(false);
                ComposeEffectElement[6].gameObject.SetActive(false);
                UpdataEffect();
                UpdataLuckyNumber();
                lanBaozhu.gameObject.SetActive(true);
                ziBaozhu.gameObject.SetActive(false);
                composeBN.SetActive(false);
                composeAllStone.SetActive(false);
                getRecipe.SetActive(false);
                smeltBN.SetActive(false);
                decomposeBN.SetActive(false);
                // In this branch selectCompose is mode 1 or 2, so the recipe button ends up shown
                // and the batch button shows only in mode 2.
                if (selectCompose == stoneCompose) composeAllStone.SetActive(true);
                if (selectCompose == equipCompose || selectCompose == stoneCompose) getRecipe.SetActive(true);
                putBN.SetActive(true);
            }

        }
        else if (selectCompose == equipRecast)
        {
            // Mode 3 shows only recastBN.
            recastBN.SetActive(true);
            composeBN.SetActive(false);
            composeAllStone.SetActive(false);
            putBN.SetActive(false);
            rebirthBN.SetActive(false);
            getRecipe.SetActive(false);
            smeltBN.SetActive(false);
            decomposeBN.SetActive(false);
        }
        else if (selectCompose == cardRebirth)
        {
            // Mode 4 shows only rebirthBN.
            recastBN.SetActive(false);
            composeBN.SetActive(false);
            composeAllStone.SetActive(false);
            putBN.SetActive(false);
            rebirthBN.SetActive(true);
            getRecipe.SetActive(false);
            smeltBN.SetActive(false);
            decomposeBN.SetActive(false);
        }
        else if (selectCompose == equipSmelt)//碎片回收
        {
            // Mode 5 shows only smeltBN.
            recastBN.SetActive(false);
            composeBN.SetActive(false);
            composeAllStone.SetActive(false);
            putBN.SetActive(false);
            rebirthBN.SetActive(false);
            getRecipe.SetActive(false);
            smeltBN.SetActive(true);
            decomposeBN.SetActive(false);
        }
        else if (selectCompose == cardDecompose)//卡牌分解
        {
            // Mode 6 shows only decomposeBN.
            recastBN.SetActive(false);
            composeBN.SetActive(false);
            composeAllStone.SetActive(false);
            putBN.SetActive(false);
            rebirthBN.SetActive(false);
            getRecipe.SetActive(false);
            smeltBN.SetActive(false);
            decomposeBN.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the empty material slots with unpicked listed items of one star, plus a recipe one
    /// star higher if none is picked. Candidate stars are tried in order, and the first one that
    /// fills every empty slot is kept. A failed star has its marks undone.
    /// </summary>
    public void AutoPut()
    {
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Compose)
        {
            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.ResetGuideGO(false);
                GuidePanel.Instance.SetGuideGO(composeBN, new Vector3(0f, -10f), DataTableManager.Instance.GetTxtDataByID(1538), new Vector3(-150f, -50f), 120, new Vector3(0f, 0f, 180f));
            }
        }
        // Leaves the recipe tab first so the cells hold the mode's usual list.
        if (selectBag == bagRecipe)
        {
            if (equipCompose == selectCompose)
            {
                SelectBagEquip();
            }
            else if (stoneCompose == selectCompose)
            {
                SelectBagStone();
            }
        }
        List<ComposeItemPrefab> itemList = new List<ComposeItemPrefab>();
        List<ComposeItemPrefab> recipeList = new List<ComposeItemPrefab>();


        // Only visible cells are candidates, split into recipes and other items. Their order
        // follows the sorted bag list.
        for (int i = 0; i < equipPrefabs.Count; i++)
        {
            if (!equipItems[i].activeSelf)
                continue;
            if (equipPrefabs[i].GetItem().TYPE == ITEMTYPE.RECIPE)
            {
                recipeList.Add(equipPrefabs[i]);
            }
            else
            {
                itemList.Add(equipPrefabs[i]);
            }
        }
        List<int> starList = new List<int>();
        // If anything is already picked, selectStar is the only candidate. Otherwise stars come
        // from recipes (as STAR minus 1) and then from items, both scanned from the end of their
        // lists.
        if (SelectItemNum() > 0 || selectRecipe != null)
            starList.Add(selectStar);
        else
        {
            for (int i = recipeList.Count - 1; i >= 0; i--)
            {
                // Find returns 0 when no entry matches. With starList [4], checking 4 returns 4
                // and adds nothing, while checking 5 returns 0 and adds 5.
                if (starList.Find(x => x == recipeList[i].GetItem().STAR - 1) <= 0)
                    starList.Add(recipeList[i].GetItem().STAR - 1);
            }
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                if (starList.Find(x => x == itemList[i].GetItem().STAR) <= 0)
                    starList.Add(itemList[i].GetItem().STAR);
            }
        }
        // Copies of the current picks, so a star attempt can be built up and then either committed
        // or rolled back.
        ComposeItemPrefab[] tempPrefabs = new ComposeItemPrefab[7];
        Item[] tempItems = new Item[5];
        //---保存现场

        for (int i = 0; i < selectPrefabs.Length; i++)
        {
            tempPrefabs[i] = selectPrefabs[i];
        }
        for (int i = 0; i < selectItems.Length; i++)
        {
            tempItems[i] = selectItems[i];
        }
        foreach (int xingji in starList)
        {
            // Stars above 7 are skipped.
            if (xingji > 7)
                continue;
            bool isSelect = true;
            // For each empty slot, the first visible unmarked item of this star (other than
            // forbidComposeStart) is marked and placed. If a slot can't be filled, the attempt
            // stops and counts as failed.
            for (int i = 0; i < selectItems.Length; i++)
            {
                if (tempItems[i] == null)
                {
                    isSelect = false;
                    foreach (ComposeItemPrefab j in itemList)
                    {
                        if (j.gameObject.activeSelf == false)
                            break;
                        if (!j.IsSelect() && xingji == j.GetItem().STAR && !j.IsSelect() && xingji == j.GetItem().STAR && xingji != GameConfigManager.gameConfig.forbidComposeStart)
                        {
                            isSelect = true;
                            tempPrefabs[i] = j;
                            tempItems[i] = j.GetItem();
                            j.SelectMe();
                            break;
                        }
                    }
                    if (tempItems[i] == null)
                        break;
                }
            }
            // On success, the temporary picks are committed, selectStar is set, a recipe is added
            // if none is picked, the slots are redrawn and no further stars are tried.
            if (isSelect)
            {
                // selectStar changes only once a star has filled every slot.
                selectStar = xingji;
                for (int i = 0; i < selectItems.Length; i++)
                {
                    // Slots picked before AutoPut keep their item, since the temporary arrays
                    // copied them; empty slots receive the new items.
                    if ((selectItems[i] != null) && (tempItems[i] != selectItems[i]))
                    {
                        selectPrefabs[i] = tempPrefabs[i];
                        selectItems[i] = tempItems[i];
                    }
                    if (selectItems[i] == null)
                    {
                        selectPrefabs[i] = tempPrefabs[i];
                        selectItems[i] = tempItems[i];
                    }
                }
                // The recipe must be exactly one star above the chosen materials, the same rule
                // SelectItem applies.
                if (selectRecipe == null)
                {
                    foreach (ComposeItemPrefab j in recipeList)
                    {
                        if (j.gameObject.activeSelf == false)
                            break;
                        if (!j.IsSelect() && xingji == j.GetItem().STAR - 1)
                        {
                            selectRecipe = j.GetItem();
                            j.SelectMe();
                            selectPrefabs[5] = j;
                            break;
                        }
                    }
                }
                UpdateSelectIcon();
                break;
            }
            else
            {
                // On failure, every cell in temporary slots 0 to 4 is unmarked and cleared,
                // including cells picked before AutoPut ran.
                for (int i = 0; i < selectItems.Length; i++)
                {
                    if (tempPrefabs[i] != null)
                    {
                        tempPrefabs[i].UnSelectMe();
                        tempPrefabs[i] = null;
                    }
                    tempItems[i] = null;
                }
            }
        }

        // If the slots still aren't full, the cells of the real picks are marked again, undoing
        // the rollback for them, and a notice is shown.
        if (SelectItemNum() < 5)
        {
            for (int x = 0; x < 5; x++)
            {
                if (selectPrefabs[x] != null)
                {
                    selectPrefabs[x].SelectMe();
                }
            }
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81157), 0);
        }
        UpdataEffect();

    }
    /// <summary>
    /// 点击合成
    /// </summary>
    public void Compose()
    {
        // Sends a compose request for five materials in mode 1 or mode 2. The guide step is closed
        // before the material check, so even a refused compose ends it.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Compose)
        {
            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.ResetGuideGO(false);
                GuidePanel.Instance.Hide();
                Player.Instance.NewPlayerGuide = GuideStep.Step_ComposeEnd;
                Messages.NewPlayerGuideMsg msg = new Messages.NewPlayerGuideMsg();
                msg.guideID = (int)Player.Instance.NewPlayerGuide;
                NetworkManager.Instance.newPlayerGuid.SendMessage(msg);
            }
        }
        // With fewer than five materials, only a notice is shown and nothing is sent.
        if (SelectItemNum() < 5)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81158), 0);
        }
        else
        {
            // 重新赋值,在服务端返回的时候使用
            Player.Instance.PPTL.ecrpstarNow = selectStar;
            if (selectCompose == equipCompose)
            {
                // The same forbidComposeStart rule as SelectItem, checked again at send time.
                if (selectStar == GameConfigManager.gameConfig.forbidComposeStart)
                {
                    if (NoticePanel.Instance)
                        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81150), 0);
                    return;
                }
                // The MongodbID of every material is sent; "-1" as recipemongoid means no recipe.
                Messages.ComposeItemMessage msg = new Messages.ComposeItemMessage();
                foreach (Item item in selectItems)
                {
                    msg.composeStuffIDs.Add(item.MongodbID);
                }
                if (selectRecipe != null)
                    msg.recipemongoid = selectRecipe.MongodbID;
                else
                    msg.recipemongoid = "-1";
                //选择了祈愿石==NULL
                if (selectRecipe == null)
                {
                    // Without a recipe, groupid and star come from the first material with a
                    // ComposeStuff entry, whereas UpdateSelectIcon keeps the last.
                    int temppoint = -1;
                    int star = 0;
                    for (int i = 0; i < selectItems.Length; i++)
                    {
                        ComposeStuff temp = DataTableManager.Instance.GetComposeStuff(selectItems[i].itemSaveInfo.id);
                        if (temp != null)
                        {
                            temppoint = temp.groupid;
                            star = selectItems[i].STAR;
                            break;
                        }
                    }
                    //幸运值系统
                    List<Equipcompose_luckpoint> LuckyNumList = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist;
                    Equipcompose_luckpoint LuckyNum = LuckyNumList.Find(x => x.star == star);
                    bool ShowBaoZhu = false;
                    // Luck of 100 or more for star 4, 5 or 6 sends at once. Otherwise groupid
                    // above 2 goes through ShowComposeMakeSurePanel with the message, and lower
                    // values send at once. With a recipe, the request is sent at once.
                    if (LuckyNum != null)
                    {
                        if (star == 4)
                        {
                            int luckpoint = LuckyNum.luckpoint;
                            if (luckpoint >= 100)//幸运值达到100触发规定2
                            {
                                ShowBaoZhu = true;
                            }
                        }
                        if (star == 5)
                        {
                            int luckpoint = LuckyNum.luckpoint;
                            if (luckpoint >= 100)//幸运值达到100触发规定2
                            {
                                ShowBaoZhu = true;
                            }
                        }
                        if (star == 6)
                        {
                            int luckpoint = LuckyNum.luckpoint;
                            if (luckpoint >= 100)//幸运值达到100触发规定2
                            {
                                ShowBaoZhu = true;
                            }
                        }
                    }
                    //幸运值系统
                    if (ShowBaoZhu)//幸运值达到界限
                    {
                        NetworkManager.Instance.equipCompose.SendMessage(msg);
                    }
                    else if (temppoint > 2)
                    {
                        // The message is handed to the confirm panel, and this method sends
                        // nothing on this path.
                        if (ShowPanel.Inst != null)
                            ShowPanel.Inst.ShowComposeMakeSurePanel(msg, null);
                    }
                    else
                    {
                        NetworkManager.Instance.equipCompose.SendMessage(msg);
                    }
                }
                else
                {
                    NetworkManager.Instance.equipCompose.SendMessage(msg);
                }
            }
            else if (selectCompose == stoneCompose)
            {
                // Only the first material's MongodbID is sent. Without a recipe, groupid 8 or more
                // goes through the confirm panel with the stone message.
                Messages.ComposeStoneMsg msg = new Messages.ComposeStoneMsg();
                msg.stonemongoid = selectItems[0].MongodbID;
                if (selectRecipe != null)
                    msg.recipemongoid = selectRecipe.MongodbID;
                else
                    msg.recipemongoid = "-1";
                if (selectRecipe == null)
                {
                    int temppoint = -1;
                    ComposeStuff temp = null;
                    for (int i = 0; i < selectItems.Length; i++)
                    {
                        temp = DataTableManager.Instance.GetComposeStuff(selectItems[i].itemSaveInfo.id);
                        if (temp != null)
                        {
                            temppoint = temp.groupid;
                            break;
                        }
                    }
                    if (temppoint >= 8)
                    {
                        if (ShowPanel.Inst != null)
                            ShowPanel.Inst.ShowComposeMakeSurePanel(null, msg);
                    }
                    else
                    {
                        NetworkManager.Instance.stoneCompose.SendMessage(msg);
                    }
                }
                else
                {
                    NetworkManager.Instance.stoneCompose.SendMessage(msg);
                }
            }
        }
    }

    /// <summary>
    /// 点击批量祈愿石合成
    /// </summary>
    public void ComposeAllStone()
    {
        // Needs five materials and a recipe, and each missing case gives its own notice. It then
        // sends the first material's id together with the recipe's.
        if (SelectItemNum() < 5)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81159), 0);
        }
        else
        {
            Player.Instance.PPTL.ecrpstarNow = selectStar;
            Messages.ComposeAllStoneMsg msg = new Messages.ComposeAllStoneMsg();
            msg.stonemongoid = selectItems[0].MongodbID;
            if (selectRecipe != null)
                msg.recipemongoid = selectRecipe.MongodbID;
            else
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81160), 0);
                return;
            }
            NetworkManager.Instance.stoneAllCompose.SendMessage(msg);

        }
    }

    /// <summary>
    /// 点击碎片回收
    /// </summary>
    public void SmeltEquip()
    {
        // Needs at least one smelt pick. Nothing is sent here; the picks go to
        // ShowResultPreviewPanelT with type 4.
        if (SelectSmeltItemNum() <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81161), 0);
        }
        else
        {
            List<BaseItem> SelectSmeltItem = new List<BaseItem>();
            for (int i = 0; i < selectSmeltItems.Length; ++i)
            {
                if (selectSmeltItems[i] != null)
                {
                    SelectSmeltItem.Add(selectSmeltItems[i]);
                }
            }
            ShowPanel.Inst.ShowResultPreviewPanelT(SelectSmeltItem, 4);
        }
    } 
    #region 合成石的合成
    /// <summary>
    /// On ok, decodes the result items and branches on whether the first result item's star is
    /// above the material star, updating luck accordingly. It then removes materials and recipe,
    /// adds the results and points, and starts the result effect. Error codes show notices, and any
    /// exception is logged rather than passed up.
    /// </summary>
    void OnEquipComposeReply(Messages.ComposeItemMessageReply reply)
    {
        try
        {
            if (reply.result.Equals("ok"))
            {
                // reply.items is a JSON string, decoded with JsonFx into TempItemInfos.
                itemInfos = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
                addNum = 1;
                // Read before the slots are cleared below, because the luck rules depend on it.
                int stuffStar = selectItems[0].STAR;

                ItemData itemData = DataTableManager.Instance.GetItemDataByID(itemInfos.items[0].id);
                // When the first result item's data is missing, or its star isn't above the
                // material star, the configured luck for the material star is added, creating a
                // record if none exists. For example, with 20 configured for star 5 and 60 stored,
                // the record becomes 80.
                if (itemData == null || itemData.star <= stuffStar)
                {
                    List<Equipcompose_luckpoint> LuckyNumList = GameConfigManager.gameConfig.epuipcomposeluckpoint;
                    int addluckpoint = LuckyNumList.Find(x => x.star == stuffStar).luckpoint;
                    Equipcompose_luckpoint LuckyNum = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist.Find(x => x.star == stuffStar);
                    if (LuckyNum != null)
                    {
                        LuckyNum.luckpoint += addluckpoint;
                    }
                    else
                    {
                        Equipcompose_luckpoint LuckyNumadd = new Equipcompose_luckpoint();
                        LuckyNumadd.star = stuffStar;
                        LuckyNumadd.luckpoint = addluckpoint;
                        Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist.Add(LuckyNumadd);
                    }
                }
                else
                {
                    // When the result star is higher, there is no recipe and luck stood at 100 or
                    // more, that luck is reset to 0.
                    Equipcompose_luckpoint LuckyNum = Player.Instance.PLAYERSAVEINFO.equipcompose_luckpointlist.Find(x => x.star == stuffStar);
                    if (LuckyNum != null && selectRecipe == null && LuckyNum.luckpoint >= 100)
                    {
                        LuckyNum.luckpoint = 0;
                    }
                }
                // Each material is deleted from the player's bag and its slot cleared.
                for (int i = 0; i < selectItems.Length; i++)
                {
                    Player.Instance.DeleteItem(selectItems[i]);
                    selectItems[i] = null;
                    selectPrefabs[i] = null;
                }
                // The recipe is consumed through UsedItem rather than deleted like the materials,
                // and its slot is cleared.
                if (selectRecipe != null)
                {
                    Player.Instance.UsedItem(selectRecipe);
                    selectRecipe = null;
                    selectPrefabs[5] = null;
                }
                // Computed before LkkitousenPoint is overwritten a few lines below.
                getPoint = reply.lkkitousenPoint - Player.Instance.LkkitousenPoint;
                foreach (ItemSaveInfo info in itemInfos.items)
                {
                    Player.Instance.AddItem(info);
                }
                Player.Instance.LkkitousenPoint = reply.lkkitousenPoint;
                BK.SetActive(true);
                // Started by name so IsClick can stop it with StopCoroutine.
                StartCoroutine("PlayingComposeResultEffect");
            }
            else if (reply.result.Equals("itemtypeError"))
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81162), 0);
            }
            else if (reply.result.Equals("itemstarError"))
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81163), 0);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Stone reply. A returned stone is added along with the new money; otherwise the first
    /// material is deleted locally. The recipe is consumed, the slots cleared, and results and
    /// points applied as in the equipment reply. This handler has no try/catch.
    /// </summary>
    void OnStoneComposeReply(Messages.ComposeStoneMsgReply reply)
    {
        if (reply.result.Equals("ok"))
        {
            if (reply.stone != null)
            {
                Player.Instance.AddItem(reply.stone);
                Player.Instance.SetMoney(reply.money);
            }
            else
            {
                Player.Instance.DeleteItem(selectItems[0]);
            }
            if (selectRecipe != null)
            {
                Player.Instance.UsedItem(selectRecipe);
                selectRecipe = null;
                selectPrefabs[5] = null;
            }

            for (int i = 0; i < selectItems.Length; i++)
            {
                selectItems[i] = null;
                selectPrefabs[i] = null;
            }
            // Same JSON decode as in OnEquipComposeReply.
            itemInfos = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            getPoint = reply.lkkitousenPoint - Player.Instance.LkkitousenPoint;
            addNum = 1;
            foreach (ItemSaveInfo info in itemInfos.items)
            {
                Player.Instance.AddItem(info);
            }
            Player.Instance.LkkitousenPoint = reply.lkkitousenPoint;
            BK.SetActive(true);
            StartCoroutine("PlayingComposeResultEffect");
        }
        else if (reply.result.Equals("itemtypeError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81162), 0);
        }
        else if (reply.result.Equals("itemstarError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81163), 0);
        }
        else if (reply.result.Equals("insuffcientmoney"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81164), 0);
        }
    }
    /// <summary>
    /// Batch reply. Like the stone reply, but the recipe is consumed reply.composeNum times and the
    /// batch result coroutine runs.
    /// </summary>
    void OnStoneAllComposeReply(Messages.ComposeAllStoneMsgReply reply)
    {
        if (reply.result.Equals("ok"))
        {
            if (reply.stone != null)
            {
                Player.Instance.AddItem(reply.stone);
                Player.Instance.SetMoney(reply.money);
            }
            else
            {
                Player.Instance.DeleteItem(selectItems[0]);
            }
            // UsedItems is given reply.composeNum instead of one.
            if (selectRecipe != null)
            {
                Player.Instance.UsedItems(selectRecipe, reply.composeNum);
                selectRecipe = null;
                selectPrefabs[5] = null;
            }

            for (int i = 0; i < selectItems.Length; i++)
            {
                selectItems[i] = null;
                selectPrefabs[i] = null;
            }
            itemInfos = JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            getPoint = reply.lkkitousenPoint - Player.Instance.LkkitousenPoint;
            addNum = 1;
            if (itemInfos.items.Length > 0)
            {
                // The count is read before AddItem below. So if the bag holds 3 and the reply's
                // curNum is 8, addNum is 5.
                addNum = itemInfos.items[0].curNum - Player.Instance.GetItemNumByExcelID(itemInfos.items[0].id);
            }
            foreach (ItemSaveInfo info in itemInfos.items)
            {
                Player.Instance.AddItem(info);
            }
            Player.Instance.LkkitousenPoint = reply.lkkitousenPoint;
            BK.SetActive(true);
            StartCoroutine("PlayingAllStoneCompose");
        }
        else if (reply.result.Equals("itemtypeError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81162), 0);
        }
        else if (reply.result.Equals("itemstarError"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81163), 0);
        }
        else if (reply.result.Equals("insuffcientmoney"))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81164), 0);
        }
    }
    #endregion
    /*****************装备祈愿***********************/
    /// <summary>
    /// 点击装备祈愿
    /// </summary>
    public void EquipRecast()
    {
        // Needs a recast pick. Items below STAR 5 are sent at once; higher ones open
        // ShowResultPreviewPanel with type 1, and nothing is sent here.
        if (selectRecast == null)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81165), 0);
        }
        else
        {
            if (selectRecast.STAR < 5)
            {
                Messages.ItemRecastMessage msg = new Messages.ItemRecastMessage();
                msg.itemmongoid = selectRecast.MongodbID;
                NetworkManager.Instance.equipRecast.SendMessage(msg);
            }
            else
            {
                ShowPanel.Inst.ShowResultPreviewPanel(selectRecast, 1);
            }
        }
    }
    /// <summary>
    /// On ok: shows the money gain as item -1, sets gold, and adds updated items with their gains.
    /// It then locks TopPanel, clears the recast pick, refreshes the list and starts
    /// ShowAwardPanel.
    /// </summary>
    void OnEquipRecastReply(Messages.ItemRecastMessageReply reply)
    {
        if (reply.result == "ok")
        {
            //银币 
            int getMoney = reply.money - Player.Instance.MONEY;
            // The money gain is computed on the line above, from the value held before this
            // SetMoney.
            Player.Instance.SetMoney(reply.money);
            GetAwardPanel.Instance.SetItemToPanel(-1, getMoney, false, false);  //锻石
            Player.Instance.SetGold(reply.gold);
            //主要是评价表的进化值
            foreach (ItemSaveInfo item in reply.updateItems)
            {
                int oldNum = Player.Instance.GetItemNumByExcelID(item.id);
                // Entries with id 0 or below are skipped.
                if (item.id <= 0)
                {
                    continue;
                }
                else
                {
                    Player.Instance.AddItem(item);
                    GetAwardPanel.Instance.SetItemToPanel(item.id, item.curNum - oldNum, false, false);
                }

            }
            // TopPanel is locked here; ShowAwardPanel locks it again and unlocks it when done.
            TopPanel.Instance.CantUse();
            selectRecast = null;
            selectPrefabs[6] = null;
            UpdateEquipList();
            BK.SetActive(true);
            // The list was already refreshed above, so the coroutine only runs the spin and shows
            // the award panel.
            StartCoroutine("ShowAwardPanel");
        }
        else if (reply.result == "surpassBagHaveItem")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0);
        }
    }
    /// <summary>
    /// 碎片回收
    /// </summary>
    /// <param name="reply"></param>
    void OnEquipSmeltReply(Messages.SmeltItemMessageReply reply)
    {
        // On ok: computes the point gain, deletes the smelted items, starts the smelt effect and
        // stores the new total. It then queues the point gain and any extra items on the award
        // panel. Other results are ignored.
        if (reply.result == "ok")
        {
            getPoint = reply.lkkitousenPoint - Player.Instance.LkkitousenPoint;
            BK.SetActive(true);
            for (int i = 0; i < selectSmeltItems.Length; ++i)
            {
                if (selectSmeltItems[i] != null)
                {
                    Player.Instance.DeleteItem(selectSmeltItems[i]);
                    selectSmeltItems[i] = null;
                }
            }
            // StartCoroutine runs the coroutine up to its first wait immediately. The award
            // entries added after this line are therefore in place before it shows the award panel
            // 0.5 s later.
            StartCoroutine("PlayingSmeltResultPanelt");//播放回收动画
            Player.Instance.LkkitousenPoint = reply.lkkitousenPoint;
            LkkitousenPoint.text = Player.Instance.LkkitousenPoint.ToString();
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.lkkitousenPoint, getPoint, false, false);
            // additems is a JSON string. Each item's gain is its count after AddItem minus its
            // count before.
            if (reply.additems != null)
            {
                Messages.TempItemInfos iteminfo = new Messages.TempItemInfos();
                iteminfo = JsonReader.Deserialize<Messages.TempItemInfos>(reply.additems);
                foreach (ItemSaveInfo info in iteminfo.items)
                {
                    int oldNum = Player.Instance.GetItemNumByExcelID(info.id);
                    Player.Instance.AddItem(info);
                    int curNum = Player.Instance.GetItemNumByExcelID(info.id);
                    GetAwardPanel.Instance.SetItemToPanel(info.id, curNum - oldNum, false, false);
                }


            }
        }
    }
    /// <summary>
    /// 点击卡牌分解
    /// </summary>
    public void DecomposeCard()
    {
        // Needs at least one decompose pick. The cards go to ShowResultPreviewPanelT with type 5,
        // and nothing is sent here.
        if (SelectDecomposeCardNum() <= 0)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81166), 0);
        }
        else
        {
            List<BaseItem> SelectDecomposeCards = new List<BaseItem>();
            for (int i = 0; i < selectDecomposeCard.Length; ++i)
            {
                if (selectDecomposeCard[i] != null)
                {
                    SelectDecomposeCards.Add(selectDecomposeCard[i]);
                }
            }
            ShowPanel.Inst.ShowResultPreviewPanelT(SelectDecomposeCards, 5);
        }
    }
    /// <summary>
    /// 卡牌分解
    /// </summary>
    /// <param name="reply"></param>
    void OnCardDecomposeReply(Messages.CardDecomposeMessageReply reply)
    {
        // On ok: computes the point gain, deletes the cards, and stores the new point total,
        // battle score and attributes. It then queues awards and plays the effect. Known error
        // codes show notices.
        if (reply.result == "ok")
        {
            getPoint = reply.luckydrawPoint - Player.Instance.LuckyDrawPoint;
            BK.SetActive(true);
            // Every filled decompose slot is deleted from the player's cards and cleared; the scan
            // order doesn't affect the result.
            for (int i = selectDecomposeCard.Length - 1; i >= 0; --i)
            {
                if (selectDecomposeCard[i] != null)
                {
                    Player.Instance.DeleteCard(selectDecomposeCard[i]);
                    selectDecomposeCard[i] = null;
                }
            }

            Player.Instance.LuckyDrawPoint = reply.luckydrawPoint;
            LuckyDrawPoint.text = Player.Instance.LuckyDrawPoint.ToString();
            // RefreshAttr runs after BATTLESCROE is set from the reply.
            Player.Instance.BATTLESCROE = reply.battlepoint;
            Player.Instance.RefreshAttr();

            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.luckydrawPoint, getPoint, false, false);
            foreach (ItemSaveInfo info in reply.getitems)
            {
                int oldNum = Player.Instance.GetItemNumByExcelID(info.id);
                Player.Instance.AddItem(info);
                // Only items whose count rose are listed on the award panel.
                if (info.curNum - oldNum > 0)
                    GetAwardPanel.Instance.SetItemToPanel(info.id, info.curNum - oldNum, false, false);
            }
            StartCoroutine("PlayingDecomposeResultPanelt");//播放分解动画
        }
        else if (reply.result == "notopen")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81167), 0);
            }
        }
        else if (reply.result == "carderror")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81168), 0);
            }
        }
        else if (reply.result == "notfinditem")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81169), 0);
        }
    }

    /// <summary>
    /// Locks input and the put and compose buttons, then plays effect 7 for 1.5 s. After that it
    /// refreshes lists and slots and shows the result with addNum. IsClick can stop it and run the
    /// closing steps at once.
    /// </summary>
    IEnumerator PlayingAllStoneCompose()
    {
        TopPanel.Instance.CantUse();
        ComposeEffectElement[7].gameObject.SetActive(true);
        putBN.collider.enabled = false;
        composeBN.collider.enabled = false;
        yield return new WaitForSeconds(1.5f);
        //播放祈愿石合成动画
        UpdateEquipList();              //没有这两句的话一些东西不会更新（以前写的就这样写的）
        UpdateSelectIcon();
        ComposeEffectElement[7].gameObject.SetActive(false);
        ShowPanel.Inst.ShowEquipComposeResultPanel(itemInfos, getPoint, addNum);
        putBN.collider.enabled = true;
        composeBN.collider.enabled = true;
        BK.SetActive(false);
        TopPanel.Instance.DoUse();
    }

    /// <summary>
    /// 播放祈愿石合成动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayingComposeResultEffect()
    {
        // Same as PlayingAllStoneCompose, except that it refreshes luck in mode 1 and passes a
        // count of 1.
        TopPanel.Instance.CantUse();
        ComposeEffectElement[7].gameObject.SetActive(true);
        putBN.collider.enabled = false;
        composeBN.collider.enabled = false;
        yield return new WaitForSeconds(1.5f);

        //播放祈愿石合成动画
        UpdateEquipList();              //没有这两句的话一些东西不会更新（以前写的就这样写的）
        UpdateSelectIcon();
        if (selectCompose == equipCompose)
        {
            UpdataLuckyNumber();
        }
        ComposeEffectElement[7].gameObject.SetActive(false);
        putBN.collider.enabled = true;
        composeBN.collider.enabled = true;
        ShowPanel.Inst.ShowEquipComposeResultPanel(itemInfos, getPoint, 1);
        BK.SetActive(false);
        TopPanel.Instance.DoUse();
    }

    /// <summary>
    /// After a recast or rebirth, steps the background tween durations through 2, 1 and 0 at 0.25 s
    /// intervals, then sets them back to 60 and 50. It then shows the award panel, re-enables the
    /// buttons and unlocks input, about 1 s in all.
    /// </summary>
    IEnumerator ShowAwardPanel()
    {
        TopPanel.Instance.CantUse();
        recastBN.collider.enabled = false;
        rebirthBN.collider.enabled = false;
        yield return new WaitForSeconds(0.25f);
        Rotation(2);
        yield return new WaitForSeconds(0.25f);
        Rotation(1);
        yield return new WaitForSeconds(0.25f);
        Rotation(0);
        yield return new WaitForSeconds(0.25f);
        // GetComponent on the tween's own object returns that same tween, so these lines change
        // duration on the same two tweens.
        rebirthBk1 = rebirthBk1.GetComponent<TweenRotation>();
        rebirthBk1.duration = 60;
        rebirthBk2 = rebirthBk2.GetComponent<TweenRotation>();
        rebirthBk2.duration = 50;
        GetAwardPanel.Instance.ShowAwardPanel();
        recastBN.collider.enabled = true;
        rebirthBN.collider.enabled = true;
        UpdateSelectIcon();
        BK.SetActive(false);
        TopPanel.Instance.DoUse();
    }

    /// <summary>
    /// 碎片回收特效
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayingSmeltResultPanelt()
    {
        // Locks input and smeltBN and plays SmeltEffect for 0.5 s. It then refreshes the lists and
        // shows the award panel.
        TopPanel.Instance.CantUse();
        smeltBN.collider.enabled = false;
        SmeltEffect.gameObject.SetActive(true);                     //播放特效
        yield return new WaitForSeconds(0.5f);

        UpdateEquipList();                                          //没有这两句的话一些东西不会更新（以前写的就这样写的）
        UpdateSelectIcon();
        SmeltEffect.gameObject.SetActive(false);
        smeltBN.collider.enabled = true;
        GetAwardPanel.Instance.ShowAwardPanel();                    //表现奖励
        BK.SetActive(false);
        TopPanel.Instance.DoUse();
    }

    /// <summary>
    ///卡牌分解特效
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayingDecomposeResultPanelt()
    {
        // Decompose version of the smelt coroutine, reusing SmeltEffect with decomposeBN.
        TopPanel.Instance.CantUse();
        decomposeBN.collider.enabled = false;
        SmeltEffect.gameObject.SetActive(true);                     //播放特效
        yield return new WaitForSeconds(0.5f);

        UpdateEquipList();                                          //没有这两句的话一些东西不会更新（以前写的就这样写的）
        UpdateSelectIcon();
        SmeltEffect.gameObject.SetActive(false);
        decomposeBN.collider.enabled = true;
        GetAwardPanel.Instance.ShowAwardPanel();                    //表现奖励
        BK.SetActive(false);
        TopPanel.Instance.DoUse();
    }


    /// <summary>
    /// Sets both background tweens to the given duration in seconds.
    /// </summary>
    void Rotation(int second)
    {
        rebirthBk1 = rebirthBk1.GetComponent<TweenRotation>();
        rebirthBk1.duration = second;
        rebirthBk2 = rebirthBk2.GetComponent<TweenRotation>();
        rebirthBk2.duration = second;
    }
    /// <summary>
    /// Skips a running result effect. It re-enables the recast, rebirth, put and compose button
    /// colliders, stops the mode's coroutine by name and runs that coroutine's closing steps at
    /// once, then unlocks input.
    /// </summary>
    public void IsClick()
    {
        BK.SetActive(true);
        recastBN.collider.enabled = true;
        rebirthBN.collider.enabled = true;
        putBN.collider.enabled = true;
        composeBN.collider.enabled = true;
        if ((selectCompose == equipCompose) || (selectCompose == stoneCompose))
        {
            // StopCoroutine with a name stops coroutines started with that same name, which is how
            // the result coroutines are started.
            StopCoroutine("PlayingComposeResultEffect");
            StopCoroutine("PlayingAllStoneCompose");
            ComposeEffectElement[7].gameObject.SetActive(false);
            UpdateEquipList();              //没有这两句的话一些东西不会更新（以前写的就这样写的）
            UpdateSelectIcon();
            // The result panel is shown with the stored itemInfos, getPoint and addNum.
            ShowPanel.Inst.ShowEquipComposeResultPanel(itemInfos, getPoint, addNum);// 从新播放界面

            BK.SetActive(false);
        }
        else
        {
            // In the other modes only ShowAwardPanel is stopped, and its closing steps run here.
            StopCoroutine("ShowAwardPanel");
            rebirthBk1 = rebirthBk1.GetComponent<TweenRotation>();
            rebirthBk1.duration = 60;
            rebirthBk2 = rebirthBk2.GetComponent<TweenRotation>();
            rebirthBk2.duration = 50;
            GetAwardPanel.Instance.ShowAwardPanel();
            UpdateSelectIcon();
            BK.SetActive(false);
        }
        TopPanel.Instance.DoUse();
    }
    /*****************卡牌祈愿***********************/
    /// <summary>
    /// 点击卡牌祈愿
    /// </summary>
    public void CardRebirth()
    {
        // Needs a rebirth card. It goes to ShowResultPreviewPanel with type 2, and nothing is sent
        // here.
        if (selectCard == null)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81170), 0);
        }
        else
        {
            ShowPanel.Inst.ShowResultPreviewPanel(selectCard, 2);

        }
    }

    /// <summary>
    /// On ok: updates the battle score when it is positive, sets money and gold, and adds updated
    /// items and any new card. It lists positive gains on the award panel, clears the pick and
    /// starts ShowAwardPanel.
    /// </summary>
    void OnCardRebirthReply(Messages.CardRebirthMessageReply reply)
    {
        if (reply.result == "ok")
        {
            if ((reply.battlepoint > 0) && Player.Instance)
                Player.Instance.BATTLESCROE = reply.battlepoint;

            int getMoney = reply.money - Player.Instance.MONEY;
            Player.Instance.SetMoney(reply.money);
            // Money shows on the award panel as item -1, and only when it rose.
            if (getMoney > 0) GetAwardPanel.Instance.SetItemToPanel(-1, getMoney, false, false);
            Player.Instance.SetGold(reply.gold);

            foreach (ItemSaveInfo item in reply.updateItems)
            {
                int oldNum = Player.Instance.GetItemNumByExcelID(item.id);
                Player.Instance.AddItem(item);
                if (item.curNum - oldNum > 0)
                    GetAwardPanel.Instance.SetItemToPanel(item.id, item.curNum - oldNum, false, false);
            }
            if (reply.newcard != null)
            {
                Player.Instance.AddItem(reply.newcard);
                // The new card is looked up in the bag by id after AddItem so its attributes can
                // be reset.
                BaseItem card = Player.Instance.FindCardFromBagByID(reply.newcard.id);
                if (card as Card != null)
                    (card as Card).ResetAttr();
                GetAwardPanel.Instance.SetItemToPanel(reply.newcard.id, 1, false, false);
            }

            selectCard = null;
            selectCardPrefabs = null;
            UpdateEquipList();
            StartCoroutine("ShowAwardPanel");
        }
        else if (reply.result == "surpassBagHaveItem")
        {
            if (NoticePanel.Instance != null)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0);
        }
    }

    /// <summary>
    /// Shows tips for material slot 0 at the cursor; an empty slot shows nothing. The other slot,
    /// recipe and card tip methods follow the same pattern.
    /// </summary>
    public void ShowItemTipsPanel0()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectItems[0] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectItems[0].ID);
            haveShowTips = true;
        }
    }

    public void ShowItemTipsPanel1()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectItems[1] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectItems[1].ID);
            haveShowTips = true;
        }
    }

    public void ShowItemTipsPanel2()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectItems[2] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectItems[2].ID);
            haveShowTips = true;
        }
    }

    public void ShowItemTipsPanel3()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectItems[3] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectItems[3].ID);
            haveShowTips = true;
        }
    }

    public void ShowItemTipsPanel4()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectItems[4] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectItems[4].ID);
            haveShowTips = true;
        }
    }

    public void ShowRecipeTipsPanel()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectRecipe == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectRecipe.ID);
            haveShowTips = true;
        }
    }

    public void ShowRecastTipsPanel()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectRecast == null)
                return;
            //---不知道为啥不能直接传递坐标
            float x = Input.mousePosition.x - Screen.width / 2;
            // Converts the mouse position to a screen-centred point scaled to a 768-pixel-high
            // reference. On a 1536×1080 screen, mouse (1000, 700) gives x = 232 × 768 / 1080 ≈ 165
            // and y = 160 × 768 / 1080 ≈ 114. Screen.width / 2 is integer division.
            float y = Input.mousePosition.y - Screen.height / 2;
            x = (x * (768f / Screen.height));
            y = (y * (768f / Screen.height));
            TipsPanel.Instance.ShowEquipTips(selectRecast, x, y);
            haveShowTips = true;
        }
    }

    public void ShowCardTipsPanel()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectCard == null)
                return;
            //祈愿界面显示卡牌信息直接用公共方法显示 方向居右
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectCard.ID);
            haveShowTips = true;
        }
    }
    //分解里的三个tips
    public void ShowDecomposeCardTipsPanel0()
    {
        // Shows tips for decompose slot 0; slots 1 and 2 work the same way.
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectDecomposeCard[0] == null)
                return;
            //分解界面显示卡牌信息直接用公共方法显示 方向居右
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectDecomposeCard[0].ID);
            haveShowTips = true;
        }
    }

    public void ShowDecomposeCardTipsPanel1()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectDecomposeCard[1] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectDecomposeCard[1].ID);
            haveShowTips = true;
        }
    }

    public void ShowDecomposeCardTipsPanel2()
    {
        haveShowTips = true;
        if (haveShowTips)
        {
            if (selectDecomposeCard[2] == null)
                return;
            TipsPanel.Instance.ShowItemTipsAtCurPos(selectDecomposeCard[2].ID);
            haveShowTips = true;
        }
    }

    /// <summary>
    /// Clears haveShowTips and hides the tips panel.
    /// </summary>
    public void HidTipsPanel()
    {
        haveShowTips = false;
        TipsPanel.Instance.Hide();
    }
    #endregion

    #region new标签处理
    /// <summary>
    /// 更新装备合成和装备祈愿左侧的New标签状态
    /// </summary>
    public void UpdateFlagState()
    {
        // Does nothing when Player.Instance is missing.
        if (Player.Instance)
        {
            if (Player.Instance.CouldCompose())
            {
                newEquipComposeFlag.SetActive(true);
            }
            else
            {
                newEquipComposeFlag.SetActive(false);
            }

            if (Player.Instance.CouldRecast())
            {
                newEquipRecastFlag.SetActive(true);
            }
            else
            {
                newEquipRecastFlag.SetActive(false);
            }
        }
    }
    #endregion

    #region 规则按钮
    /// <summary>
    /// Shows the rule text for the current mode. composeType 0, or any value outside 1 to 6, shows
    /// nothing.
    /// </summary>
    public void ShowRule()
    {
        switch (composeType)
        {
            case 1:
                {
                    RuleTextPanel.Instance.Show(116);
                    break;
                }
            case 2:
                {
                    RuleTextPanel.Instance.Show(117);
                    break;
                }
            case 3:
                {
                    RuleTextPanel.Instance.Show(118);
                    break;
                }
            case 4:
                {
                    RuleTextPanel.Instance.Show(119);
                    break;
                }
            case 5:
                {
                    RuleTextPanel.Instance.Show(139);//碎片回收规则
                    break;
                }
            case 6:
                {
                    RuleTextPanel.Instance.Show(336);//卡牌分解规则
                    break;
                }
        }
    }
    #endregion

    /// <summary>
    /// Stores composeType in LogicManage so Show can return to mode 2, then opens
    /// ShowGetCardWayPanel with 100000.
    /// </summary>
    public void GetRecipe()
    {
        if (ShowPanel.Inst)
        {
            LogicManage.Instance.selectCompseType = composeType;
            ShowPanel.Inst.ShowGetCardWayPanel(100000);
        }
    }

    /// <summary>
    /// Jumps the mode button row to its start.
    /// </summary>
    public void GoLeft()
    {
        if (bnScrollBar.value > 0)
        {
            bnScrollBar.value = 0;
        }
    }

    /// <summary>
    /// Jumps the mode button row to its end.
    /// </summary>
    public void GoRight()
    {
        if (bnScrollBar.value < 1)
        {
            bnScrollBar.value = 1;
        }
    }
}
