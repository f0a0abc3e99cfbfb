/*
 * Shows the awakening bonuses of the card in PPTL.caapCard: flat and percentage gains for HP,
 * attack and both defences, plus the active skill text with an added awakening line. Bonuses are
 * looked up by the card's skill level in the awake table. Static captions are filled from the text
 * table in Start, and Show does nothing when no card is set.
 */
using UnityEngine;

public class CardAwakeAttrPanel : PanelCommon
{
    public static CardAwakeAttrPanel instance;

    public UILabel hpValue;
    public UILabel hpPreValue;
    public UILabel atkValue;
    public UILabel atkPreValue;
    public UILabel pdefValue;
    public UILabel pdefPreValue;
    public UILabel mdefValue;
    public UILabel mdefPreValue;
    public UILabel skillDescribe;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;

    void Awake()
    {
        instance = this;

        Hide();
    }
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81574);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(2);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(2);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(3);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(3);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(4);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(4);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(5);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(5);
    }
    public override void Show()
    {
        Card card = Player.Instance.PPTL.caapCard;
        if (card == null)
        {
            // Without a card the panel stays hidden rather than showing old values.
            return;
        }
        UpdateInfo(card);
        base.Show();
    }

    void UpdateInfo(Card card)
    {
        SkillData skillD = DataTableManager.Instance.GetSkillDataByID(card.skill[(int)SKILLTYPE.ACTIVE]);
        if (skillD != null)
        {
            // Assigning here resets the description, so the awakening line appended below never
            // stacks across repeated Show calls.
            skillDescribe.text = DataTableManager.Instance.GetTxtDataByID(skillD.textID);
        }
        else
        {
            skillDescribe.text = string.Empty;
        }
        // Looked up by cardSkillLevel alone, so any two cards at one level show identical bonuses.
        CardAwakeData cardAaD = DataTableManager.Instance.GetCardAwakeData(card.cardSkillLevel);

        if (cardAaD != null)
        {
            hpValue.text = cardAaD.hp.ToString();
            // Percentages are stored in hundredths, so a stored 1500 displays as 15%.
            hpPreValue.text = cardAaD.hpPer / 100 + "%";
            atkValue.text = cardAaD.atk.ToString();
            atkPreValue.text = cardAaD.atkPer / 100 + "%";
            pdefValue.text = cardAaD.pdef.ToString();
            pdefPreValue.text = cardAaD.pdefPer / 100 + "%";
            mdefValue.text = cardAaD.mdef.ToString();
            mdefPreValue.text = cardAaD.mdefPer / 100 + "%";

            skillDescribe.text += string.Format(DataTableManager.Instance.GetTxtDataByID(81064), cardAaD.skillPer / 100);
        }
        else
        {
            hpValue.text = "0";
            hpPreValue.text = "0%";
            atkValue.text = "0";
            atkPreValue.text = "0%";
            pdefValue.text = "0";
            pdefPreValue.text = "0%";
            mdefValue.text = "0";
            mdefPreValue.text = "0%";

            // With no data for this level every value shows zero, and the skill line still appears
            // with 0.
            skillDescribe.text += string.Format(DataTableManager.Instance.GetTxtDataByID(81064), 0);
        }
    }
}
