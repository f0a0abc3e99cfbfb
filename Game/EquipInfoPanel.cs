/*
 * Shows an equipment item's attributes in one of three modes: an equipped item from the character
 * view (Show), a bag item (ShowInBagPanel), or table item data from an exchange list
 * (ShowInExchangePanel). Each mode refreshes the NewEquipAttr child, chooses which action buttons
 * are visible, positions the panel, and sets the same background height and footer positions. The
 * first two modes remember the item in showItem, and the button handlers (replace, take off, wear,
 * sell, god attribute panel) act on it. Hide clears showItem, and the static captions are filled
 * from the text table once in Awake.
 */
using UnityEngine;

/// <summary>
/// 装备信息显示面板类
/// </summary>
public class EquipInfoPanel : PanelCommon
{
    /// <summary>
    /// 显示属性界面
    /// </summary>
    public NewEquipAttr attrShow;

    /// <summary>
    /// 道具父类
    /// </summary>
    public GameObject commonObject;

    /// <summary>
    /// 升级按钮
    /// </summary>
    public GameObject okBt;

    /// <summary>
    /// 强化按钮
    /// </summary>
    public GameObject intensifyBt;

    /// <summary>
    /// 精炼按钮
    /// </summary>
    public GameObject refineBt;

    /// <summary>
    /// 升星按钮
    /// </summary>
    public GameObject addStarBt;

    /// <summary>
    /// 穿载按钮
    /// </summary>
    public GameObject wearBt;

    /// <summary>
    /// 显示界面位置
    /// </summary>
    public Vector3 showEquipPanelPos;

    /// <summary>
    /// 背景图
    /// </summary>
    public UITexture panelBK;

    /// <summary>
    /// 低通图L
    /// </summary>
    public GameObject bottomL;

    /// <summary>
    /// 低通图R
    /// </summary>
    public GameObject bottomR;

    /// <summary>
    /// 滚动界面
    /// </summary>
    public UIScrollView infoView;

    /// <summary>
    /// 装备信息
    /// </summary>
    public UILabel txtLabel1;

    /// <summary>
    /// 等级
    /// </summary>
    public UILabel txtLabel2;

    /// <summary>
    /// 特技
    /// </summary>
    public UILabel txtLabel3;

    /// <summary>
    /// 开启方式
    /// </summary>
    public UILabel txtLabel4;

    /// <summary>
    /// 职业
    /// </summary>
    public UILabel txtLabel5;

    /// <summary>
    /// 对应职业
    /// </summary>
    public UILabel txtLabel6;

    /// <summary>
    /// 性别
    /// </summary>
    public UILabel txtLabel7;

    /// <summary>
    /// 对应性别
    /// </summary>
    public UILabel txtLabel8;

    /// <summary>
    /// 强化
    /// </summary>
    public UILabel txtLabel9;

    /// <summary>
    /// 精炼
    /// </summary>
    public UILabel txtLabel10;

    /// <summary>
    /// 仙魔契约
    /// </summary>
    public UILabel txtLabel11;

    /// <summary>
    /// 卖
    /// </summary>
    public UILabel txtLabel12;

    /// <summary>
    /// 等级强化
    /// </summary>
    public UILabel txtLabel13;

    /// <summary>
    /// 升级
    /// </summary>
    public UILabel txtLabel14;

    /// <summary>
    /// 升星
    /// </summary>
    public UILabel txtLabel15;

    /// <summary>
    /// 单例
    /// </summary>
    static EquipInfoPanel instance;

    /// <summary>
    /// 当前显示道具
    /// </summary>
    Item showItem;

    /// <summary>
    /// 单例
    /// </summary>
    public static EquipInfoPanel Instance
    {
        get
        {
            // Null until Awake has run on the scene's instance.
            return instance;
        }
    }

    /// <summary>
    /// 初始化设置单例
    /// </summary>
    void Awake()
    {
        instance = this;

        // Captions come from the text table by ID; those that precede a value get a colon
        // appended.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80910);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80829) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80576);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80630) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80833);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80834) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80831);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80830) + ":";
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81642);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(81643);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80580);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80627);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(81644);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(81645);

        // Calls base.Hide directly; showItem is already null at this point.
        base.Hide();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void Hide()
    {
        // After hiding, the handlers below see a null showItem until the next Show or
        // ShowInBagPanel.
        showItem = null;
        base.Hide();
    }

    /// <summary>
    /// 显示界面（在角色界面）
    /// </summary>
    /// <param name="item">道具</param>
    public void Show(Item item)
    {
        // The scroll reset and the level-2 panel closing run before the null check, so they happen
        // even when nothing is shown.
        infoView.SetDragAmount(0f, 0f, false);
        PanelManage.Instance.ClosePanelByLevel(2);

        if (item == null)
            return;

        if (attrShow)
        {
            // PanelType 0 marks the character view and 1 the bag view; ShowInExchangePanel leaves
            // whatever value was set last.
            attrShow.PanelType = 0;
            attrShow.Refresh(item);

            // When the star panel is collapsed (y scale 0), the god attribute block moves up to y
            // 32; otherwise it sits at -114, below the star panel.
            if (attrShow.starPanel.localScale.y == 0)
            {
                attrShow.godAttrPanel.transform.localPosition = new Vector3(22, 32, 0);
            }
            else
            {
                attrShow.godAttrPanel.transform.localPosition = new Vector3(22, -114, 0);
            }
        }

        commonObject.SetActive(true);
        okBt.SetActive(true);
        intensifyBt.SetActive(true);
        // Refine is offered only for STAR 4 and above.
        if (item.STAR > 3)
        {
            refineBt.SetActive(true);
        }
        else
        {
            refineBt.SetActive(false);
        }
        // Wear is hidden in this mode and shown only by ShowInBagPanel.
        wearBt.SetActive(false);

        //开放条件--装备有魔法属性加成--开关-开启
        if (Player.Instance.LEVEL >= GameConfigManager.gameConfig.equipAddStar_show_level
                && item.starAttr[0].type != ENUM_EFFECTTYPE.EFFECTTYPE_INVALID            //装备星级魔法属性加成
                && DataTableManager.Instance.GetSwitchState(SYSSWITCHER.EquipAddStarPanel)) //后台设置开关
        {
            // The add-star button appears only when the player level reaches the configured
            // threshold, the item's first star attribute is valid and the server switch is on. To
            // fit four buttons in the row, the other three shrink to 0.8 and shift left.
            okBt.transform.localPosition = new Vector3(-168, -28, 0);
            okBt.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            intensifyBt.transform.localPosition = new Vector3(-63, -28, 0);
            intensifyBt.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            refineBt.transform.localPosition = new Vector3(40, -28, 0);
            refineBt.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            addStarBt.SetActive(true);
        }
        else
        {
            // Three-button layout at full scale with wider spacing.
            okBt.transform.localPosition = new Vector3(-148, -18, 0);
            okBt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            intensifyBt.transform.localPosition = new Vector3(-7, -18, 0);
            intensifyBt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            refineBt.transform.localPosition = new Vector3(135, -18, 0);
            refineBt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            addStarBt.SetActive(false);
        }

        // The panel is shown first, then moved to its configured position.
        base.Show();

        base.transform.localPosition = new Vector3(showEquipPanelPos.x, showEquipPanelPos.y, showEquipPanelPos.z);
        // All three modes use this background height and these footer positions.
        panelBK.height = 650;
        bottomL.transform.localPosition = new Vector3(-202, -606, 0);
        bottomR.transform.localPosition = new Vector3(202, -606, 0);
        // Stored last; ReplyEquip, TackOffEquip, Wear, Sell and ShowGodAttrPanel all act on this
        // item.
        showItem = item;

        // During the intensify guide step, the guide pointer is attached to the intensify button.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Intensify && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.SetGuideGO(intensifyBt, new Vector3(0, 10), DataTableManager.Instance.GetTxtDataByID(1528), new Vector3(0, 170f), 120, default(Vector3));
        }
    }

    /// <summary>
    /// 在背包里显示装备
    /// </summary>
    /// <param name="item">道具</param>
    public void ShowInBagPanel(Item item)
    {
        if (item == null)
            return;

        if (attrShow)
        {
            attrShow.PanelType = 1;
            attrShow.Refresh(item);
        }

        commonObject.SetActive(true);
        // Only Wear is offered for a bag item; the upgrade, intensify, refine and add-star buttons
        // are all hidden.
        okBt.SetActive(false);
        intensifyBt.SetActive(false);
        refineBt.SetActive(false);
        addStarBt.SetActive(false);
        wearBt.SetActive(true);

        base.Show();
        Vector3 chipPos = new Vector3(-248, -28f, 0);
        // Bag mode uses a fixed position instead of showEquipPanelPos.
        gameObject.transform.localPosition = chipPos;

        panelBK.height = 650;
        bottomL.transform.localPosition = new Vector3(-202, -606, 0);
        bottomR.transform.localPosition = new Vector3(202, -606, 0);
        showItem = item;
    }

  
    /// <summary>
    /// 显示兑换的装备
    /// </summary>
    /// <param name="item">装备</param>
    public void ShowInExchangePanel(ItemData item)
    {
        // Takes table ItemData rather than an Item, and leaves showItem unchanged.
        if (item == null)
            return;

        if (attrShow)
        {
            attrShow.Refresh(item);
        }

        // Hides the commonObject container, which Show and ShowInBagPanel turn back on.
        commonObject.SetActive(false);
        base.Show();
        gameObject.transform.localPosition = new Vector3(239f, -31f, 0);

        panelBK.height = 650;
        bottomL.transform.localPosition = new Vector3(-202, -606, 0);
        bottomR.transform.localPosition = new Vector3(202, -606, 0);
    }
   

    /// <summary>
    /// 替换装备按钮
    /// </summary>
    public void ReplyEquip()
    {
        // Returns before any state change when the bag is full, showing the bag-full panel
        // instead.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        // The current attributes go into PPTL.oldAttr only when panelPos is not -1.
        if (showItem.itemSaveInfo.panelPos != -1)
        {
            Player.Instance.CreateAttrs(out Player.Instance.PPTL.oldAttr);
        }
        Player.Instance.PPTL.ShowInitCEP(showItem.TYPE);
        // Registers this panel's Hide as the hide callback before the change-equip panel opens.
        ShowPanel.Inst.SetHideFunc(Hide, false);
        ShowPanel.Inst.ShowChangeEquipPanel();
    }

    /// <summary>
    /// 脱下装备
    /// </summary>
    public void TackOffEquip()
    {
        Player.Instance.SendTackOffEquip2Server(showItem);
        // Hides immediately after sending, without waiting for a server reply.
        Hide();
    }

    /// <summary>
    /// 穿戴装备
    /// </summary>
    public void Wear()
    {
        // Wearing also requires free bag space.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        Player.Instance.SendChangeItem2Server(showItem, -1);
        BagPanel.Instance.Refresh();
    }

    /// <summary>
    /// 出售装备
    /// </summary>
    public void Sell()
    {
        Player.Instance.SendSellItem2Server(showItem);
        // The bag is refreshed right after the request is sent; this panel stays open.
        BagPanel.Instance.Refresh();
    }

    /// <summary>
    /// 显示仙魔属性界面
    /// </summary>
    public void ShowGodAttrPanel()
    {
        // ShowPanel is null-checked here but not in HideGodAttrPanel.
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowGodAttrPanel(showItem);
        }
    }

    /// <summary>
    /// 隐藏仙魔属性界面
    /// </summary>
    public void HideGodAttrPanel()
    {
        ShowPanel.Inst.HideGodAttrPanel();
    }
}
