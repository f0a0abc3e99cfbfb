/*
 * Shows what a god-weapon activation costs: the material's icon, the required count, and the
 * player's held count, coloured red if short and green otherwise. Show stores the card and weapon
 * data, then fills the labels. ActiveWeapon sends the activation request using ids held in
 * Player.PPTL, not the card passed to Show.
 */
using UnityEngine;

public class ActiveGodWeaponPanel : PanelCommon
{
    static ActiveGodWeaponPanel instance;
    public UISprite icon;
    public UISprite iconBK;
    public UISprite iconBg;
    public UISprite salebg;
    public UILabel tip;
    public UILabel needNum;
    public UILabel haveNum;
    public UILabel txtLabel1;
    public UILabel txtLabel2;

    /// <summary>
    /// Kept from Show so ShowItemTips can open the material's tooltip.
    /// </summary>
    private godweaponData myData;
    private Card mycard;
    public static ActiveGodWeaponPanel Instance
    {
        get { return ActiveGodWeaponPanel.instance; }
    }
    void Awake()
    {
        ActiveGodWeaponPanel.instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80366);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80586);
    }

    /// <summary>
    /// Marks the main menu's current panel before showing; a missing weapon entry leaves the
    /// previous contents on screen.
    /// </summary>
    public void Show(Card card,int weaponID)
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.ActiveGodWeaponPanel;
        }

        base.Show();
        godweaponData data = DataTableManager.Instance.GetgodweaponDataByID(weaponID);

        myData = data;
        mycard = card;
        if (data!=null)
        {
            UpdateGodWeaponInfo(data);
        }
      
    }

    public void UpdateGodWeaponInfo(godweaponData data)
    {
        BaseItemDate itemData;
        int needNumm = 0;
        int haveNumm = 0;
        itemData = DataTableManager.Instance.GetItemDataByID(data.activeStuffID);
        if (itemData != null)
        {
            // The icon is refreshed only when the material exists in the item table.
            staticFun.UpdateItemIconInfo(null, iconBK, icon, iconBg, itemData);
        }
		
		
		needNumm = data.activeStuffNum;
		haveNumm = Player.Instance.GetItemNumByExcelID(data.activeStuffID);                    
        needNum.text = needNumm.ToString();
        // The NGUI colour tag prefixes the number; equal counts count as enough and show green.
        if (haveNumm < needNumm)
            haveNum.text = "[ff0000]" + haveNumm.ToString();  //红色
        else
            haveNum.text = "[00ff00]" + haveNumm.ToString();
        if (itemData != null)
            tip.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80869),
            DataTableManager.Instance.GetTxtDataByID(itemData.name), data.activeStuffNum);
    }

    /// <summary>
    /// When the card's panel position is not -1, the player's current attributes are saved into
    /// PPTL.oldAttr before the request is sent.
    /// </summary>
    public void ActiveWeapon()
    {
        if (mycard.itemSaveInfo.panelPos != -1)
        {
            //立即改变战力造成服务器获得战力比服务器数据小，完成广播再更新
            Player.Instance.CreateAttrs( out Player.Instance.PPTL.oldAttr);
        }

        Messages.RequsetActiveGodWeaponMsg reques = new Messages.RequsetActiveGodWeaponMsg();		
		reques.cardid = Player.Instance.PPTL.GWCardID;
		reques.godweaponid = Player.Instance.PPTL.godWeaponId;
        NetworkManager.Instance.requestActiveGodWeaponMsg.SendMessage(reques);

    }

    public override void Hide()
    {
        base.Hide();
    }

    public void CanelPanel()
    {
        Hide();
    }

    public void ShowItemTips()
    {
        if (myData != null)
        {
            TipsPanel.Instance.ShowItemTipsAtCurPos(myData.activeStuffID, false, 0, 0, 0f);
        }
        else
            return;
    }

    public void HideTips()
    {
        if (TipsPanel.Instance)
        {
            TipsPanel.Instance.Hide();
        }
    }
}
