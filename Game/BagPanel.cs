/*
 * Bag panel with four tabs numbered 0 to 3: goods, items, equipment and stuff. Each Open method
 * marks its tab through ClickButton and asks ItemContainer to fill bk with that bag type.
 * ClickButton stores the tab in oldPanel so Refresh can reopen it, and it also closes any open
 * item detail panels. Show always starts on the goods tab.
 */
using UnityEngine;

public class BagPanel : PanelCommon
{
    static BagPanel instance;
    public static BagPanel Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject bk;

    public UIButton btGoods;
    public UIButton btItem;
    public UIButton btEquip;
    public UIButton btStuff;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;

    /// <summary>
    /// The last tab chosen, 0 to 3, which Refresh reopens.
    /// </summary>
    private int oldPanel;    
    
    void Awake()
    {
        instance = this;
        // ClickButton runs before Hide so the goods tab is already pressed when the panel first
        // appears.
        ClickButton(0);
        Hide();
    }
    
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80587);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80588);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80589);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80590);
    }

    public override void Show()
    {
        if(MainMenuPanel.Instance != null){
            // Tells the main menu that the bag is now its current panel.
            MainMenuPanel.Instance.panelType = PANELTYPE.BAG;
        }

        base.Show();
        OpenGoods();
    }

    public void OpenGoods()
    {
        ClickButton(0);
        ItemContainer.Instance.OpenPanel(ENUM_BAGTYPE.BAGTYPE_GOODS,bk);
    }
    public void OpenItems()
    {
        ClickButton(1);
        ItemContainer.Instance.OpenPanel(ENUM_BAGTYPE.BAGTYPE_ITEM,bk);
    }
    public void OpenEquip()
    {
        ClickButton(2);
        ItemContainer.Instance.OpenPanel(ENUM_BAGTYPE.BAGTYPE_EQUIP,bk);
    }
    public void OpenStuff()
    {
        ClickButton(3);
        ItemContainer.Instance.OpenPanel(ENUM_BAGTYPE.BAGTYPE_STUFF,bk);
    }

    public void Refresh()
    {
        // Values outside 0 to 3 do nothing here, but ClickButton only ever stores 0 to 3.
        switch(oldPanel)
        {
            case 0:
                OpenGoods();
                break;
            case 1:
                OpenItems();break;
            case 2:
                OpenEquip();break;
            case 3:
                OpenStuff();
                break;
        }
    }
    
    public void ReturnMainWindow()
    {
        MainMenuPanel.Instance.ShowMain();
    }

    /// <summary>
    /// The order is: close the detail panels, return all four buttons to Normal, then press the
    /// chosen one. A number outside 0 to 3 leaves every button Normal.
    /// </summary>
    private void ClickButton(int num)
    {
        oldPanel = num;
        HideChildInfo();
        AllButtonResume();

        switch (num)
        {
            case 0:btGoods.SetState(UIButtonColor.State.Pressed, true);break;
            case 1: btItem.SetState(UIButtonColor.State.Pressed, true); break;
            case 2: btEquip.SetState(UIButtonColor.State.Pressed, true); break;
            case 3: btStuff.SetState(UIButtonColor.State.Pressed, true); break;
        }
    }

    private void AllButtonResume()
    {
        btGoods.SetState(UIButtonColor.State.Normal, true);
        btItem.SetState(UIButtonColor.State.Normal, true);
        btEquip.SetState(UIButtonColor.State.Normal, true);
        btStuff.SetState(UIButtonColor.State.Normal, true);
    }

    public override void Hide()
    {
        // Detail panels opened from the bag are closed together with it.
        HideChildInfo();
        base.Hide();
    }

    /// <summary>
    /// Each detail panel is hidden only if its instance exists, since some may never have been
    /// loaded.
    /// </summary>
    private void HideChildInfo()
    {
        if (EquipInfoPanel.Instance)
        {
            EquipInfoPanel.Instance.Hide();
        }

        if (EquipIntensifyPanel.Instance)
        {
            EquipIntensifyPanel.Instance.Hide();
        }

        if (EquipRefineInfoPanel.Instance)
        {
            EquipRefineInfoPanel.Instance.Hide();
        }

        if (NormalPanel.Instance)
        {
            NormalPanel.Instance.Hide();
        }

        if (ScrapPanel.Instance)
        {
            ScrapPanel.Instance.Hide();
        }

        if (ConsumePanel.Instance)
        {
            ConsumePanel.Instance.Hide();
        }

        if (MaterialPanel.Instance)
        {
            MaterialPanel.Instance.Hide();
        }
    }
}
