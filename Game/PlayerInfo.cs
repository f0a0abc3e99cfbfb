/*
 * Keeps the top-bar player readouts in step with Player.Instance: VIP digits, name, level,
 * experience, and animated counters for energy, money, gold, silver and the battle score. Start
 * caches each value and polls InvokeInfo every 0.2 s. When a polled value differs from its cache,
 * the cached value moves into the old* field and the matching Contorl* method runs, but only while
 * its isChange* flag is true. That method works out a per-tick step, plays a scale tween and shows
 * a signed change label placed by TopPanel.Instance.topstat. It then repeats the matching
 * Update*Info every 0.02 s, which moves old* by the step and redraws. When old* reaches or passes
 * the player's value, Update*Info snaps to it, hides the label, sets the flag back to true and
 * cancels itself.
 */
using UnityEngine;
using System.Text;

public class PlayerInfo : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static PlayerInfo Instacne;
	public UILabel nameLabel;
	public UISprite vipNumS;
	public UISprite vipNumG;
    /// <summary>
    /// Local positions for vipNumS: the units slot when the VIP level has one digit, the tens slot
    /// when it has two, with vipNumG then showing the units.
    /// </summary>
    Vector3 tensPos = new Vector3(21,0,0);
    Vector3 unitsPos = new Vector3(30, 0, 0);

	public UILabel[] energyLabel;
	public UILabel[] moneyLabel;
	public UILabel[] goldLabel;
	public UILabel[] silverLabel;

    public GameObject ZDLChangeShow;
    public UILabel ZDLChange;
    public GameObject MoneyChangeShow;
    public UILabel MoneyChange;
    public GameObject MoneyArea;
    public GameObject GoldChangeShow;
    public UILabel GoldChange;
    public GameObject GoldArea;
    public GameObject SilverChangeShow;
    public UILabel SilverChange;
    public GameObject SilverArea;
    public GameObject EnergyChangeShow;
    public UILabel EnergyChange;
    public GameObject Energy;
    public GameObject MoneyAreaInEquip;
    public GameObject GoldAreaInEquip;
    public GameObject EnergyInEquip;
    public GameObject MoneyAreaInRecharge;
    public GameObject GoldAreaInRecharge;
    public GameObject SilverAreaInRecharge;
    public Color[] ZDLChangeColor;
    public GameObject name;
    public UILabel exp;
    public UISlider expSlider;
    public UILabel level;
    public GameObject zhandouli;//总战斗力
    public GameObject zhandoulinum;//战斗力具体数值
    public GameObject[] zhandoulinums;
    public GameObject wan;
    public TweenScale zhandouliNumChange;
    public TweenScale[] energyNumChange;
    public TweenScale[] moneyNumChange;
    public TweenScale[] goldNumChange;
    public TweenScale[] silverNumchange;

    /// <summary>
    /// Battle counter state: BattlePoint is the last polled score, oldBattlePoint is the value
    /// currently drawn and moved each tick, stepBattleChange is the per-tick delta, and
    /// isChangeBattlePoint is false while a count runs.
    /// </summary>
    private long oldBattlePoint;
    private long BattlePoint;
    private long stepBattleChange;
    private bool isChangeBattlePoint;

    /// <summary>
    /// Indexed by a single decimal digit, 0 to 9.
    /// </summary>
    private string[] vipName = new string[]{
    "Main_VIPS_0",
    "Main_VIPS_1",
    "Main_VIPS_2",
    "Main_VIPS_3",
    "Main_VIPS_4",
    "Main_VIPS_5",
    "Main_VIPS_6",
    "Main_VIPS_7",
    "Main_VIPS_8",
    "Main_VIPS_9"};

    /// <summary>
    /// Digit sprites for the battle score, indexed by digit value 0 to 9.
    /// </summary>
    private string[] numberSprite = new string[]{
    "Main_zhandouli_0",
    "Main_zhandouli_1",
    "Main_zhandouli_2",
    "Main_zhandouli_3",
    "Main_zhandouli_4",
    "Main_zhandouli_5",
    "Main_zhandouli_6",
    "Main_zhandouli_7",
    "Main_zhandouli_8",
    "Main_zhandouli_9"};

    /// <summary>
    /// Reused builders that are cleared by setting Length to 0 before each format, to avoid a new
    /// builder per tick.
    /// </summary>
    private StringBuilder sbEXP = new StringBuilder();
    private StringBuilder sbEnergyText = new StringBuilder();
    private StringBuilder sbMoneyText = new StringBuilder();
    private StringBuilder sbGoldText = new StringBuilder();
    private StringBuilder sbSilverText = new StringBuilder();

    private int oldEnergyNum;
    private int EnergyNum;
    private int stepEnergyNum;
    private bool isChangeEnergyNum;

    private int oldMoneyNum;
    private int MoneyNum;
    private int stepMoneyNum;
    private bool isChangeMoneyNum;

    private int oldGoldNum;
    private int GoldNum;
    private int stepGoldNum;
    private bool isChangeGoldNum;

    private int oldSilverNum;
    private int SilverNum;
    private int stepSilverNum;
    private bool isChangeSilverNum;
    void Awake()
    {
        PlayerInfo.Instacne = this;
    }
    /// <summary>
    /// All flags start true and every old* value equals its current value, so the first InvokeInfo
    /// takes each Contorl* method's no-change branch and simply draws the values.
    /// </summary>
    void Start()
    {
        isChangeBattlePoint = true;
        isChangeEnergyNum = true;
        isChangeMoneyNum = true;
        isChangeGoldNum = true;
        isChangeSilverNum = true;
        stepBattleChange = 0;
        stepEnergyNum = 0;
        stepMoneyNum = 0;
        stepGoldNum = 0;
        stepSilverNum = 0;

        BattlePoint = Player.Instance.BATTLESCROE;
        EnergyNum = Player.Instance.Energy;
        MoneyNum = Player.Instance.MONEY;
        GoldNum = Player.Instance.GOLD;
        SilverNum = Player.Instance.SILVER;

        oldBattlePoint = BattlePoint;
        oldEnergyNum = EnergyNum;
        oldMoneyNum = MoneyNum;
        oldGoldNum = GoldNum;
        oldSilverNum = SilverNum;
        // The first poll runs immediately, then every 0.2 s for the life of the component.
        InvokeRepeating("InvokeInfo", 0f, 0.2f);
    }

    void InvokeInfo()
    {
        if (Player.Instance)
        {
            int vipLevel = Player.Instance.VipLevel;
            // Levels under 10 use one sprite and hide vipNumG. From 10 up, the level is split into
            // digits: 12 gives tens 1 on vipNumS at tensPos and units 2 on vipNumG.
            if (vipLevel < 10)
            {
                vipNumS.transform.localPosition = unitsPos;
                vipNumG.enabled = false;
                vipNumS.spriteName = vipName[vipLevel];
                vipNumS.MakePixelPerfect();
            }
            else
            {
                vipNumS.transform.localPosition = tensPos;
                vipNumG.enabled = true; 
                int tens = vipLevel / 10;
                int units = vipLevel % 10;
                vipNumS.spriteName = vipName[tens];
                vipNumS.MakePixelPerfect();
                vipNumG.spriteName = vipName[units];
                vipNumG.MakePixelPerfect();
            }
            // Name, level and experience are refreshed only while the name object is active.
            if (name.activeSelf)
            {
                // The level table gives the experience needed for the current level; with 300 of
                // 1200 the label reads "300/1200" and the slider is set to 0.25.
                int max = DataTableManager.Instance.GetPlayerLevel(Player.Instance.LEVEL).exp;
                sbEXP.Length = 0;
                sbEXP.AppendFormat("{0}/{1}", Player.Instance.EXP, max);
                exp.text = sbEXP.ToString();
                expSlider.value = (float)Player.Instance.EXP / (float)max;
                level.text = Player.Instance.LEVEL.ToString();
                nameLabel.text = Player.Instance.PLAYERSAVEINFO.name;
            }
            // Each detection moves the previously cached value into old* so the counter animates
            // from it, and updates the cache so the same change is not detected twice.
            if (SilverNum != Player.Instance.SILVER)
            {
                oldSilverNum = SilverNum;
                SilverNum = Player.Instance.SILVER;
                isChangeSilverNum = true;
            }
            if (GoldNum != Player.Instance.GOLD)
            {
                oldGoldNum = GoldNum;
                GoldNum = Player.Instance.GOLD;
                isChangeGoldNum = true;
               
            }

            if (MoneyNum != Player.Instance.MONEY)
            {
                oldMoneyNum = MoneyNum;
                MoneyNum = Player.Instance.MONEY;
                isChangeMoneyNum = true;
               
            }
            if (EnergyNum != Player.Instance.Energy)
            {
                oldEnergyNum = EnergyNum;
                EnergyNum = Player.Instance.Energy;
                isChangeEnergyNum = true;
             }
            if (BattlePoint != Player.Instance.BATTLESCROE)
            {
                oldBattlePoint = BattlePoint;
                BattlePoint = Player.Instance.BATTLESCROE;
                isChangeBattlePoint = true;
            }
            // Each Contorl* runs only while its flag is true. During a count the flag is false, so
            // a new count cannot start until Update*Info finishes the current one.
            if (isChangeSilverNum)
            {
                ContorlSilverNumInfo();
            }
            if (isChangeGoldNum)
            {
                ContorlGoldChange();
            }
            if (isChangeMoneyNum)
            {

                ContorlMoneyChange();
            }
            if (isChangeEnergyNum)
            {

                ContorlEnergyChange();
            }
            if (isChangeBattlePoint)
            {
                ContorlBattleChange();
            }
        }
    }
    /// <summary>
    /// Does nothing unless zhandouli is active. The flag then stays true, so the change is looked
    /// at again on the next poll.
    /// </summary>
    void ContorlBattleChange()
    {
        if (zhandouli.activeSelf)
        {
            if (oldBattlePoint != Player.Instance.BATTLESCROE)
            {
                stepBattleChange = 0;
                long change = Player.Instance.BATTLESCROE - oldBattlePoint;
                // A change larger than 50 in size is split into about 50 ticks: 1234 gives a step
                // of 24. Integer division can leave the count short of the target, and Update*Info
                // snaps the last step to the real value. A smaller change moves by 1 per tick, so
                // 30 takes 30 ticks.
                if (change > 50 || change < -50)
                {
                    stepBattleChange = change / 50;
                }
                else if(change == 0)
                {
                    stepBattleChange = 0;
                }
                else
                {
                    stepBattleChange = change > 0 ? 1 : -1;
                }
                // The scale tween and the visible change label are used only in the Equip top
                // state. In other states the label is hidden, but the count still runs.
                if (TopPanel.Instance.topstat == TOPSTAT.Equip)
                {
                    zhandouliNumChange.ResetToBeginning();
                    zhandouliNumChange.PlayForward();
                }
                isChangeBattlePoint = false;
                ZDLChangeShow.SetActive(true);
                float posX;
                if (TopPanel.Instance.topstat == TOPSTAT.Equip)
                {
                    posX = zhandouli.transform.localPosition.x + 20f;
                }
                else
                {
                    ZDLChangeShow.SetActive(false);
                    posX = 0;
                }

                if (change > 0)
                {
                    (ZDLChange).transform.localPosition = new Vector3(posX, 31f, 0);
                    // Changes under 1,000,000 are shown in full. Larger ones are divided by 10000
                    // and followed by text-table entry 80224, so 2,345,678 shows "+234" plus that
                    // text. The bracketed hex and [-] are colour tags in the label's markup.
                    if (change < 1000000)
                    {
                        ZDLChange.text = "[B6FF1D]+" + change.ToString() + "[-]";
                    }
                    else
                    {
                        change /= 10000;
                        ZDLChange.text = "[B6FF1D]+" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                    }

                }
                else if (change < 0)
                {
                    (ZDLChange).transform.localPosition = new Vector3(posX, 31f, 0);
                    // The sign is written literally, so the magnitude is made positive before
                    // formatting.
                    change = -change;
                    if (change < 1000000)
                    {
                        ZDLChange.text = "[FF0000]-" + change.ToString() + "[-]";
                    }
                    else
                    {
                        change /= 10000;
                        ZDLChange.text = "[FF0000]-" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                    }
                }
                else
                {
                    ZDLChangeShow.SetActive(false);
                }
                // Cancelling first ensures only one repeating counter runs. Ticks start after 0.2
                // s and repeat every 0.02 s.
                CancelInvoke("UpdateBattleLevelInfo");
                InvokeRepeating("UpdateBattleLevelInfo", 0.2f, 0.02f);
            }
            else
            {
                // The score equals the drawn value, so the cache is synced and the score is
                // redrawn once. With the step at zero, UpdateBattleLevelInfo sees equal values and
                // sets the flag back to true.
                BattlePoint = Player.Instance.BATTLESCROE;
                oldBattlePoint = BattlePoint;
                UpdateBattleLevelInfo();
            }
        }
    }

    void ContorlEnergyChange()
    {
        // The energy counter runs only in the World, Equip and Scene top states. In any other
        // state the flag stays true and the change waits for a later poll.
        if (TopPanel.Instance.topstat == TOPSTAT.World || TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
        {
            if (oldEnergyNum != Player.Instance.Energy)
            {
                stepEnergyNum = 0;
                int change = Player.Instance.Energy - oldEnergyNum;
                if (change > 50 || change < -50)
                {

                    stepEnergyNum = change / 50;
                }
                else if(change == 0)
                {
                    stepEnergyNum = 0;
                }
                else
                {
                    stepEnergyNum = change > 0 ? 1 : -1;
                }
                // Tween 0 belongs to the World layout and tween 1 to the Equip and Scene layouts.
                if (TopPanel.Instance.topstat == TOPSTAT.World)
                {

                    energyNumChange[0].ResetToBeginning();
                    energyNumChange[0].PlayForward();
                }
                else
                {
                    energyNumChange[1].ResetToBeginning();
                    energyNumChange[1].PlayForward();
                }
                isChangeEnergyNum = false;
                EnergyChangeShow.SetActive(true);
                float posX;
                // The label is placed 20 units right of the energy readout for the current layout,
                // at height 30.
                if (TopPanel.Instance.topstat == TOPSTAT.World)
                {
                    posX = Energy.transform.localPosition.x + 20f;
                }
                else if (TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
                {
                    posX = EnergyInEquip.transform.localPosition.x + 20f;
                }
                else
                {
                    posX = 0;
                    EnergyChangeShow.SetActive(false);
                }
                if (change > 0)
                {
                    (EnergyChange).transform.localPosition = new Vector3(posX, 30f, 0);
                    EnergyChange.text = "[B6FF1D]+" + change.ToString()+ "[-]";
                }
                else if (change < 0)
                {
                    (EnergyChange).transform.localPosition = new Vector3(posX, 30f, 0);
                    change = -change;
                    EnergyChange.text = "[F20014]-" + change.ToString()+ "[-]";
                }
                else
                {
                    EnergyChangeShow.SetActive(false);
                }
                CancelInvoke("UpdateEnergyNumInfo");
                InvokeRepeating("UpdateEnergyNumInfo", 0.2f, 0.02f);
            }
            else
            {
                EnergyNum = Player.Instance.Energy;
                oldEnergyNum = EnergyNum;
                UpdateEnergyNumInfo();
            }
        }
    }

    /// <summary>
    /// Unlike energy and battle, money is counted in every top state. Tweens 0, 1 and 2 match
    /// World, Equip or Scene, and Luckydraw; any other state plays no tween.
    /// </summary>
    void ContorlMoneyChange()
    {
        if (oldMoneyNum != Player.Instance.MONEY)
        {

            stepMoneyNum = 0;
            int change = Player.Instance.MONEY - oldMoneyNum;
            if (change > 50 || change < -50)
            {

                stepMoneyNum = change / 50;
            }
            else if (change == 0)
            {
                stepMoneyNum = 0;
            }
            else
            {
                stepMoneyNum = change > 0 ? 1 : -1;
            }
            if (TopPanel.Instance.topstat == TOPSTAT.World)
            {

                moneyNumChange[0].ResetToBeginning();
                moneyNumChange[0].PlayForward();
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
            {
                moneyNumChange[1].ResetToBeginning();
                moneyNumChange[1].PlayForward();
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Luckydraw)
            {
                moneyNumChange[2].ResetToBeginning();
                moneyNumChange[2].PlayForward();
            }
            isChangeMoneyNum = false;
            MoneyChangeShow.SetActive(true);
            float posX;
            // World offsets the label 25 units from its money area. Equip and Scene use the equip
            // area, and every other state uses the recharge area.
            if (TopPanel.Instance.topstat == TOPSTAT.World)
            {
                posX = MoneyArea.transform.localPosition.x + 25f;
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
            {
                posX = MoneyAreaInEquip.transform.localPosition.x + 20f;
            }
            else
            {
                posX = MoneyAreaInRecharge.transform.localPosition.x + 20f;
            }
            if (change > 0)
            {
                (MoneyChangeShow).transform.localPosition = new Vector3(posX, 7f, 0);
                if (change < 1000000)
                {
                    MoneyChange.text = "[B6FF1D]+" + change.ToString()+ "[-]";
                }
                else
                {
                    change /= 10000;
                    MoneyChange.text = "[B6FF1D]+" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                }

            }
            else if (change < 0)
            {
                (MoneyChangeShow).transform.localPosition = new Vector3(posX, 7f, 0);
                change = -change;
                if (change < 1000000)
                {
                    MoneyChange.text = "[F20014]-" + change.ToString() + "[-]";
                }
                else
                {
                    change /= 10000;
                    MoneyChange.text = "[F20014]-" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                }
            }
            else
            {
                MoneyChangeShow.SetActive(false);
            }
            CancelInvoke("UpdateMoneyNumInfo");
            InvokeRepeating("UpdateMoneyNumInfo", 0.2f, 0.02f);
        }
        else
        {
            MoneyNum = Player.Instance.MONEY;
            oldMoneyNum = MoneyNum;
            UpdateMoneyNumInfo();
        }
    }

    /// <summary>
    /// Same scheme as money, except GoldChangeShow is switched on only when the change is nonzero.
    /// </summary>
    void ContorlGoldChange()
    {
        if (oldGoldNum != Player.Instance.GOLD)
        {

            stepGoldNum = 0;
            int change = Player.Instance.GOLD - oldGoldNum;
            if (change > 50 || change < -50)
            {
                stepGoldNum = change / 50;
            }
            else if (change == 0)
            {
                stepGoldNum = 0;
            }
            else
            {
                stepGoldNum = change > 0 ? 1 : -1;
            }
            if (TopPanel.Instance.topstat == TOPSTAT.World)
            {

                goldNumChange[0].ResetToBeginning();
                goldNumChange[0].PlayForward();
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
            {
                goldNumChange[1].ResetToBeginning();
                goldNumChange[1].PlayForward();
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Luckydraw)
            {
                goldNumChange[2].ResetToBeginning();
                goldNumChange[2].PlayForward();
            }
            isChangeGoldNum = false;
            float posX;
            if (TopPanel.Instance.topstat == TOPSTAT.World)
            {
                posX = GoldArea.transform.localPosition.x + 20f;
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
            {
                posX = GoldAreaInEquip.transform.localPosition.x + 20f;
            }
            else
            {
                posX = GoldAreaInRecharge.transform.localPosition.x + 20f;
            }
            if (change > 0)
            {
                (GoldChangeShow).transform.localPosition = new Vector3(posX, 30f, 0);
                GoldChangeShow.SetActive(true);
                if (change < 1000000)
                {
                    GoldChange.text = "[B6FF1D]+" + change.ToString()+ "[-]";
                }
                else
                {
                    change /= 10000;
                    GoldChange.text = "[B6FF1D]+" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                }

            }
            else if (change < 0)
            {
                (GoldChangeShow).transform.localPosition = new Vector3(posX, 30f, 0);
                GoldChangeShow.SetActive(true);
                change = -change;
                if (change < 1000000)
                {
                    GoldChange.text = "[F20014]-" + change.ToString() + "[-]";
                }
                else
                {
                    change /= 10000;
                    GoldChange.text = "[F20014]-" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                }
            }
            else
            {
                GoldChangeShow.SetActive(false);
            }
            CancelInvoke("UpdateGoldNumInfo");
            InvokeRepeating("UpdateGoldNumInfo", 0.2f, 0.02f);
        }
        else
        {
            GoldNum = Player.Instance.GOLD;
            oldGoldNum = GoldNum;
            UpdateGoldNumInfo();
        }
    }

    /// <summary>
    /// Same scheme as money, except tween 0 serves World and tween 1 serves every other state. The
    /// change label is hidden in Equip and Scene, with offsets of 10 units.
    /// </summary>
    void ContorlSilverNumInfo()
    {
        if (oldSilverNum != Player.Instance.SILVER)
        {
            stepSilverNum = 0;
            int change = Player.Instance.SILVER - oldSilverNum;
            if (change > 50 || change < -50)
            {
                stepSilverNum = change / 50;
            }
            else if (change == 0)
            {
                stepSilverNum = 0;
            }
            else
            {
                stepSilverNum = change > 0 ? 1 : -1;
            }
            if (TopPanel.Instance.topstat == TOPSTAT.World)
            {

                silverNumchange[0].ResetToBeginning();
                silverNumchange[0].PlayForward();
            }
            else
            {
                silverNumchange[1].ResetToBeginning();
                silverNumchange[1].PlayForward();
            }
            isChangeSilverNum = false;
            SilverChangeShow.SetActive(true);
            float posX;
            if (TopPanel.Instance.topstat == TOPSTAT.World)
            {
                posX = SilverArea.transform.localPosition.x + 10f;
            }
            else if (TopPanel.Instance.topstat == TOPSTAT.Equip || TopPanel.Instance.topstat == TOPSTAT.Scene)
            {
                posX = 0;
                SilverChangeShow.SetActive(false);
            }
            else
            {
                posX = SilverAreaInRecharge.transform.localPosition.x + 10f;
            }
            if (change > 0)
            {
                (SilverChangeShow).transform.localPosition = new Vector3(posX, 30f, 0);
                if (change < 1000000)
                {
                    SilverChange.text = "[B6FF1D]+" + change.ToString()+ "[-]";
                }
                else
                {
                    change /= 10000;
                    SilverChange.text = "[B6FF1D]+" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                }

            }
            else if (change < 0)
            {
                (SilverChangeShow).transform.localPosition = new Vector3(posX, 30f, 0);
                change = -change;
                if (change < 1000000)
                {
                    SilverChange.text = "[F20014]-" + change.ToString() + "[-]";
                }
                else
                {
                    change /= 10000;
                    SilverChange.text = "[F20014]-" + change.ToString() + DataTableManager.Instance.GetTxtDataByID(80224) + "[-]";
                }
            }
            else
            {
                SilverChangeShow.SetActive(false);
            }
            CancelInvoke("UpdateSilverNumInfo");
            InvokeRepeating("UpdateSilverNumInfo", 0.2f, 0.02f);
        }
        else
        {
            SilverNum = Player.Instance.SILVER;
            oldSilverNum = SilverNum;
            UpdateSilverNumInfo();
        }
    }

    /// <summary>
    /// Advances the drawn score by one step and renders it with up to six digit sprites. Scores of
    /// 1,000,000 or more are divided by 10000 for display only, with wan shown; oldBattlePoint
    /// keeps the full value.
    /// </summary>
    public void UpdateBattleLevelInfo()
    {
        long battleChange = oldBattlePoint + stepBattleChange;
        oldBattlePoint = battleChange;
        if (battleChange < 1000000)
        {
            if (wan != null)
            {
                wan.SetActive(false);
            }
        }
        else
        {
            battleChange /= 10000;
            if (wan != null)
            {
                wan.SetActive(true);
            }
        }
        // Slot 0 gets the lowest digit. Once the remaining value reaches 0, all higher slots are
        // hidden: 4725 fills slots 0 to 3 with 5, 2, 7 and 4, and a score of 0 shows no digits.
        for (int j = 0; j < 6; j++)
        {
            if (battleChange <= 0)
            {
                zhandoulinums[j].gameObject.SetActive(false);
            }
            else
            {
                zhandoulinums[j].gameObject.SetActive(true);
                zhandoulinums[j].GetComponent<UISprite>().spriteName = numberSprite[battleChange % 10];
                zhandoulinums[j].GetComponent<UISprite>().MakePixelPerfect();
                battleChange /= 10;
                int temp;
                if (wan != null && wan.activeSelf)
                {
                    // The digit container moves 1 unit left per extra digit, starting from 31 when
                    // wan is shown and from 58 otherwise.
                    temp = 31 - j * 1;
                }
                else
                {
                    temp = 58 - j * 1;
                }
                zhandoulinum.transform.localPosition = new Vector3(temp, 0, 0);
            }
        }
        // The count ends once the drawn value reaches or passes the score. It is then snapped to
        // the score, the label is hidden, the flag is set back and the repeat is cancelled. Digits
        // drawn on an overshooting tick are corrected on the next poll's no-change redraw.
        if (stepBattleChange > 0)
        {
            if (oldBattlePoint >= Player.Instance.BATTLESCROE)
            {
                ZDLChangeShow.SetActive(false);
                stepBattleChange = 0;
                oldBattlePoint = Player.Instance.BATTLESCROE;
                isChangeBattlePoint = true;
                CancelInvoke("UpdateBattleLevelInfo");
            }
        }
        else if (stepBattleChange < 0)
        {
            if (oldBattlePoint <= Player.Instance.BATTLESCROE)
            {
                ZDLChangeShow.SetActive(false);
                stepBattleChange = 0;
                oldBattlePoint = Player.Instance.BATTLESCROE;
                isChangeBattlePoint = true;
                CancelInvoke("UpdateBattleLevelInfo");
            }
        }
        else
        {
            if (oldBattlePoint == Player.Instance.BATTLESCROE)
            {
                ZDLChangeShow.SetActive(false);
                stepBattleChange = 0;
                isChangeBattlePoint = true;
                CancelInvoke("UpdateBattleLevelInfo");
            }
        }
    }
    
    /// <summary>
    /// Advances the drawn energy by one step and writes "current/max" to both energy labels. A
    /// negative value is shown as 0, but oldEnergyNum itself is not clamped.
    /// </summary>
    public void UpdateEnergyNumInfo()
    {
        int change = oldEnergyNum + stepEnergyNum;
        oldEnergyNum = change;
        sbEnergyText.Length = 0;
        if (change < 0)
        {
            sbEnergyText.AppendFormat("0/{0}", Player.Instance.GetEnergyMax());
            energyLabel[0].text = sbEnergyText.ToString();
            energyLabel[1].text = sbEnergyText.ToString();
        }
        else
        {
            sbEnergyText.AppendFormat("{0}/{1}", change, Player.Instance.GetEnergyMax());
            energyLabel[0].text = sbEnergyText.ToString();
            energyLabel[1].text = sbEnergyText.ToString();
        }
        // End checks mirror UpdateBattleLevelInfo: reaching or passing Player.Instance.Energy
        // snaps, hides the label, sets the flag back and cancels the repeat.
        if (stepEnergyNum > 0)
        {
            if (oldEnergyNum >= Player.Instance.Energy)
            {
                EnergyChangeShow.SetActive(false);
                stepEnergyNum = 0;
                isChangeEnergyNum = true;
                oldEnergyNum = Player.Instance.Energy;
                CancelInvoke("UpdateEnergyNumInfo");
            }
            
        }
        else if (stepEnergyNum < 0)
        {
            if (oldEnergyNum <= Player.Instance.Energy)
            {
                EnergyChangeShow.SetActive(false);
                stepEnergyNum = 0;
                isChangeEnergyNum = true;
                oldEnergyNum = Player.Instance.Energy;
                CancelInvoke("UpdateEnergyNumInfo");
            }
        }
        else
        {
            if (oldEnergyNum == Player.Instance.Energy)
            {
                EnergyChangeShow.SetActive(false);
                stepEnergyNum = 0;
                isChangeEnergyNum = true;
                CancelInvoke("UpdateEnergyNumInfo");
            }
        }
    }

    /// <summary>
    /// Advances the drawn money by one step and writes it to all three money labels. A negative
    /// value resets both the local value and oldMoneyNum to 0, and no label is written on that
    /// tick.
    /// </summary>
    public void UpdateMoneyNumInfo()
    {
        int change = oldMoneyNum + stepMoneyNum;
        oldMoneyNum = change;
        if (change < 0)
        {
            change = 0;
            oldMoneyNum = 0;
        }
        else if (change > 1000000)
        {
            sbMoneyText.Length = 0;
            sbMoneyText.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80892), change / 10000);
            moneyLabel[0].text = sbMoneyText.ToString();
            moneyLabel[1].text = sbMoneyText.ToString();
            moneyLabel[2].text = sbMoneyText.ToString();
        }
        else
        {

            moneyLabel[0].text = change.ToString();
            moneyLabel[1].text = change.ToString();
            moneyLabel[2].text = change.ToString();
        }
        // End checks stop the count once the player's money is reached or passed in the direction
        // of the step, then snap to the exact value.
        if (stepMoneyNum > 0)
        {
            if (oldMoneyNum >= Player.Instance.MONEY)
            {
                MoneyChangeShow.SetActive(false);
                stepMoneyNum = 0;
                isChangeMoneyNum = true;
                oldMoneyNum = Player.Instance.MONEY;
                CancelInvoke("UpdateMoneyNumInfo");
            }
        }
        else if(stepMoneyNum < 0)
        {
            if (oldMoneyNum <= Player.Instance.MONEY)
            {
                MoneyChangeShow.SetActive(false);
                stepMoneyNum = 0;
                isChangeMoneyNum = true;
                oldMoneyNum = Player.Instance.MONEY;
                CancelInvoke("UpdateMoneyNumInfo");
            }
        }
        else
        {
            if (oldMoneyNum == Player.Instance.MONEY)
            {
                MoneyChangeShow.SetActive(false);
                stepMoneyNum = 0;
                isChangeMoneyNum = true;
                CancelInvoke("UpdateMoneyNumInfo");
            }
        }
    }

    /// <summary>
    /// Same counting and display rules as UpdateMoneyNumInfo, applied to gold and its three labels.
    /// </summary>
    public void UpdateGoldNumInfo()
    {
        int change = oldGoldNum + stepGoldNum;
        oldGoldNum = change;

        if (change < 0)
        {
            change = 0;
            oldGoldNum = 0;
        }
        else if (change > 1000000)
        {
            sbGoldText.Length = 0;
            sbGoldText.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80892), change / 10000);
            goldLabel[0].text = sbGoldText.ToString();
            goldLabel[1].text = sbGoldText.ToString();
            goldLabel[2].text = sbGoldText.ToString();

        }
        else
        {

            goldLabel[0].text = change.ToString();
            goldLabel[1].text = change.ToString();
            goldLabel[2].text = change.ToString();
        }
        if (stepGoldNum > 0)
        {
            if (oldGoldNum >= Player.Instance.GOLD)
            {
                GoldChangeShow.SetActive(false);
                stepGoldNum = 0;
                isChangeGoldNum = true;
                oldGoldNum = Player.Instance.GOLD;
                CancelInvoke("UpdateGoldNumInfo");
            }
        }
        else if (stepGoldNum < 0)
        {
            if (oldGoldNum <= Player.Instance.GOLD)
            {
                GoldChangeShow.SetActive(false);
                stepGoldNum = 0;
                isChangeGoldNum = true;
                oldGoldNum = Player.Instance.GOLD;
                CancelInvoke("UpdateGoldNumInfo");
            }
        }
        else
        {
            if (oldGoldNum == Player.Instance.GOLD)
            {
                GoldChangeShow.SetActive(false);
                stepGoldNum = 0;
                isChangeGoldNum = true;
                CancelInvoke("UpdateGoldNumInfo");
            }
        }

    }

    /// <summary>
    /// Same counting and display rules as UpdateMoneyNumInfo, but silver has only two labels.
    /// </summary>
    public void UpdateSilverNumInfo()
    {
        int change = oldSilverNum + stepSilverNum;
        oldSilverNum = change;
        if (change < 0)
        {
            change = 0;
            oldSilverNum = 0;
        }
        else if (change > 1000000)
        {
            sbSilverText.Length = 0;
            sbSilverText.AppendFormat(DataTableManager.Instance.GetTxtDataByID(80892), change / 10000);
            silverLabel[0].text = sbSilverText.ToString();
            silverLabel[1].text = sbSilverText.ToString();

        }
        else
        {

            silverLabel[0].text = change.ToString();
            silverLabel[1].text = change.ToString();
        }
        if (stepSilverNum > 0)
        {
            if (oldSilverNum >= Player.Instance.SILVER)
            {
                SilverChangeShow.SetActive(false);
                stepSilverNum = 0;
                isChangeSilverNum = true;
                oldSilverNum = Player.Instance.SILVER;
                CancelInvoke("UpdateSilverNumInfo");
            }
        }
        else if (stepSilverNum < 0)
        {
            if (oldSilverNum <= Player.Instance.SILVER)
            {
                SilverChangeShow.SetActive(false);
                stepSilverNum = 0;
                isChangeSilverNum = true;
                oldSilverNum = Player.Instance.SILVER;
                CancelInvoke("UpdateSilverNumInfo");
            }
        }
        else
        {
            if (oldSilverNum == Player.Instance.SILVER)
            {
                SilverChangeShow.SetActive(false);
                stepSilverNum = 0;
                isChangeSilverNum = true;
                CancelInvoke("UpdateSilverNumInfo");
            }
        }
    }


    public void ShowInfoPanel()
    {
        ShowPanel.Inst.ShowInfoPanel(Player.Instance.PPTL.ShowEndIFP);
    }
    
}
