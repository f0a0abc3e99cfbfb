/*
 * Popup that shows equipment attribute totals read from Player.Instance.PPTL. Show fills every
 * label from the current EATtype before calling base.Show, so values are current when the popup
 * appears. equipmentEquip and fashionEquip each pick their own title, captions and pair of
 * percentage fields. HP, attack and both defenses are filled for any type.
 */
using UnityEngine;

public class EquipAttrTips : PanelCommon
{
    private static EquipAttrTips instance;
    public UILabel TopTitlename;
    public UILabel hpLabel;
    public UILabel atkLabel;
    public UILabel adfLabel;
    public UILabel mdfLabel;
    public UILabel hatLabel;
    public UILabel evdLabel;
    public UILabel addTxt;
    public UILabel subTxt;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;

    public EquipAttrTips()
    {
    }

    public static EquipAttrTips Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // Registers the singleton and starts hidden; Instance stays null until this Awake has run.
        instance = this;
        this.Hide();
    }

    private void Start()
    {
        // Static captions come from the text table with a colon appended.
        this.txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(3) + ":";
        this.txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(2) + ":";
        this.txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(4) + ":";
        this.txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(5) + ":";
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void Show()
    {
        this.UpdateInfo(Player.Instance.PPTL.EATtype);
        base.Show();
    }

    private void UpdateInfo(EquipTipsType type)
    {
        // For a type other than these two, the title, captions and percentage labels keep whatever
        // text they last had.
        if (type == EquipTipsType.equipmentEquip)
        {
            this.TopTitlename.text = DataTableManager.Instance.GetTxtDataByID(81143);
            this.addTxt.text = DataTableManager.Instance.GetTxtDataByID(23) + ":";
            this.subTxt.text = DataTableManager.Instance.GetTxtDataByID(24) + ":";
            // Percentages are printed as the raw number followed by "%", e.g. 12 gives "12%".
            this.hatLabel.text = Player.Instance.PPTL.EATDamageSeepen.ToString() + "%";
            this.evdLabel.text = Player.Instance.PPTL.EATDamageDuction.ToString() + "%";
        }
        else if (type == EquipTipsType.fashionEquip)
        {
            this.TopTitlename.text = DataTableManager.Instance.GetTxtDataByID(81144);
            this.addTxt.text = DataTableManager.Instance.GetTxtDataByID(81145) + ":";
            this.subTxt.text = DataTableManager.Instance.GetTxtDataByID(81146) + ":";
            this.hatLabel.text = Player.Instance.PPTL.EATDamageSeepenP.ToString() + "%";
            this.evdLabel.text = Player.Instance.PPTL.EATDamageDuctionpP.ToString() + "%";
        }
        // These four labels are filled for every type.
        this.hpLabel.text = Player.Instance.PPTL.EATHP.ToString();
        this.atkLabel.text = Player.Instance.PPTL.EATAtk.ToString();
        this.adfLabel.text = Player.Instance.PPTL.EATPdef.ToString();
        this.mdfLabel.text = Player.Instance.PPTL.EATMdef.ToString();
    }
}
