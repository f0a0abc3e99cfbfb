/*
 * Shows the two month-card rows (card types 4 and 5 in the player's monthcardlist) and lets the
 * player buy a card or claim its daily award. Awake registers the award-reply callback and hides
 * the panel; Show calls ResrefhInfo, which writes each row's button label, enabled state and
 * remaining days from the saved card data. The click handlers decide what to do by comparing the
 * button label with text-table entries, so the labels written by ResrefhInfo act as the row state.
 * A claim sends GetMonthCardAwardMsg, and the reply updates gold, marks the card claimed and
 * refreshes the rows.
 */
using UnityEngine;

/// <summary>
/// 月卡界面
/// </summary>
public class MonthcardWelfarePanel : PanelCommon {
    /// <summary>
    /// Set only in Awake; other panels reach this one through Instance.
    /// </summary>
    static MonthcardWelfarePanel instance;
    public static MonthcardWelfarePanel Instance
    {
        get
        {
            return instance;
        }
    }

    public UILabel buttonlabel1;
    public UILabel buttonlabel2;
    public UIButton button1;
    public UIButton button2;
    public UILabel daytitlelab1;
    public UILabel daytitlelab2;
    public UILabel daylab1;
    public UILabel daylab2;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;
    public UILabel txtLabel14;

    void Awake()
    {
        instance = this;

        // The reply handler is attached in Awake rather than in Show, so claim replies are handled
        // even while the panel is hidden; the assignment replaces any earlier handler on
        // mongthcardMsg.
        NetworkManager.Instance.mongthcardMsg.OnTRCallBack = OnGetMonthCardAwardMsgReply;

        Hide();
    }

    void Start () 
    {
        // Static captions; ids 80450, 80453 and 80456 are reused for labels 10 to 12, and 81553
        // for both 13 and 14.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80449);

        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80450);

        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80451);

        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80452);

        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80453);

        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80454);

        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80455);

        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80456);

        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80458);

        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80450);

        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80453);

        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80456);

        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(81553);

        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(81553);
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
            MainMenuPanel.Instance.panelType = PANELTYPE.MonthcardWelfarePanel;

        // Rows are rebuilt before base.Show so the panel does not appear with labels from the last
        // time it was open.
        ResrefhInfo();

        base.Show();

        BoonActivePanel.Instance.SetSelectPanelState();
    }



    public void ClickButton1()
    {           
        // The label text is the row state: 81377 is what ResrefhInfo writes when there is no card
        // or it has expired, 81378 when an unclaimed award is waiting; any other label, such as
        // the claimed text 80864, makes the click do nothing.
        if (buttonlabel1.text == DataTableManager.Instance.GetTxtDataByID(81377))
        {
            if (MainMenuPanel.Instance)
            {
                MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
            }
        }
        else if (buttonlabel1.text == DataTableManager.Instance.GetTxtDataByID(81378))
        {
            // These checks repeat the server's overdue and Awarded results locally, so those cases
            // show a notice without a request; the text ids match those used in
            // OnGetMonthCardAwardMsgReply.
            MonthCardInfo info = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 4);
            if (info == null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81379), 0);
                return;
            }
            else
            {
                if (info.durationofdate == 0)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81380), 0);
                    return;
                }
                else if (info.awardFlag == 1)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81381), 0);
                    return;
                }
            }
            Messages.GetMonthCardAwardMsg reqMsg = new Messages.GetMonthCardAwardMsg();
            reqMsg.montycardtype = 4;
            NetworkManager.Instance.mongthcardMsg.SendMessage(reqMsg);
        }
    }

    public void ClickButton2()
    {
        // Same flow as ClickButton1, for card type 5.
        if (buttonlabel2.text == DataTableManager.Instance.GetTxtDataByID(81377))
        {
            if (MainMenuPanel.Instance)
            {
                MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
            }
        }
        else if (buttonlabel2.text == DataTableManager.Instance.GetTxtDataByID(81378))
        {
            MonthCardInfo info = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 5);
            if (info == null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81379), 0);
                return;
            }
            else
            {
                if (info.durationofdate == 0)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81380), 0);
                    return;
                }
                else if (info.awardFlag == 1)
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81381), 0);
                    return;
                }
            }
            Messages.GetMonthCardAwardMsg reqMsg = new Messages.GetMonthCardAwardMsg();
            reqMsg.montycardtype = 5;
            NetworkManager.Instance.mongthcardMsg.SendMessage(reqMsg);
        }
    }

    public void ResrefhInfo()
    {
        // Each row has three states: no card or durationofdate 0 shows the buy text with the
        // button enabled and days hidden; awardFlag 1 shows the claimed text, disables the button
        // and shows remaining days; anything else shows the claim text and remaining days. E.g. a
        // type 4 card with durationofdate 12 and awardFlag 0 gives the claim label and "12".
        MonthCardInfo info = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 4);
        if (info == null)
        {
            buttonlabel1.text = DataTableManager.Instance.GetTxtDataByID(81377);
            button1.isEnabled = true;
            daytitlelab1.gameObject.SetActive(false);
            daylab1.gameObject.SetActive(false);
        }
        else
        {
            if (info.durationofdate == 0)//已过期
            {
                button1.isEnabled = true;
                buttonlabel1.text = DataTableManager.Instance.GetTxtDataByID(81377);
                daytitlelab1.gameObject.SetActive(false);
                daylab1.gameObject.SetActive(false);
            }
            else if (info.awardFlag == 1)
            {
                buttonlabel1.text = DataTableManager.Instance.GetTxtDataByID(80864);
                button1.isEnabled = false;
                daytitlelab1.gameObject.SetActive(true);
                daylab1.gameObject.SetActive(true);
                daylab1.text = info.durationofdate.ToString();
            }
            else
            {
                buttonlabel1.text = DataTableManager.Instance.GetTxtDataByID(81378);
                daytitlelab1.gameObject.SetActive(true);
                daylab1.gameObject.SetActive(true);
                daylab1.text = info.durationofdate.ToString();
            }
        }

        // Reuses info for card type 5 with the same three-state rules.
        info = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 5);
        if (info == null)
        {
            buttonlabel2.text = DataTableManager.Instance.GetTxtDataByID(81377);
            button2.isEnabled = true;
            daytitlelab2.gameObject.SetActive(false);
            daylab2.gameObject.SetActive(false);
        }
        else
        {
            if (info.durationofdate == 0)//已过期
            {
                buttonlabel2.text = DataTableManager.Instance.GetTxtDataByID(81377);
                button2.isEnabled = true;
                daytitlelab2.gameObject.SetActive(false);
                daylab2.gameObject.SetActive(false);
            }
            else if (info.awardFlag == 1)
            {
                buttonlabel2.text = DataTableManager.Instance.GetTxtDataByID(80864);
                button2.isEnabled = false;
                daytitlelab2.gameObject.SetActive(true);
                daylab2.gameObject.SetActive(true);
                daylab2.text = info.durationofdate.ToString();
            }
            else
            {
                buttonlabel2.text = DataTableManager.Instance.GetTxtDataByID(81378);
                daytitlelab2.gameObject.SetActive(true);
                daylab2.gameObject.SetActive(true);
                daylab2.text = info.durationofdate.ToString();
            }
        }


    }

    //领取奖励的相应
    void OnGetMonthCardAwardMsgReply(Messages.GetMonthCardAwardMsgReply reply)
    {
        // Result strings are matched exactly; any other value leaves the panel unchanged with no
        // notice.
        switch (reply.result)
        {
            case "ok":
                // reply.gold is the new gold total, not the award; the award is the difference
                // from the gold read before SetGold. E.g. 500 before and 800 in the reply sets
                // gold to 800 and shows 300; reading GOLD after SetGold would give 0.
                int beforgold = reply.gold;
                int moneygold = Player.Instance.GOLD;
                Player.Instance.SetGold(beforgold);
                GetAwardPanel.Instance.SetItemToPanel(-2, beforgold - moneygold, false, false, false, false, false);

                // Marks every saved card of the replied type as claimed, so ResrefhInfo switches
                // that row to the disabled claimed state without waiting for new save data.
                foreach (MonthCardInfo info in Player.Instance.PLAYERSAVEINFO.monthcardlist)
                {
                    if (info.type == reply.type)
                    {
                        info.awardFlag = 1;
                    }
                }

                ResrefhInfo();

                GetAwardPanel.Instance.ShowAwardPanel();

                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
                break;
            case "overdue":
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81380), 0);
                break;
            case "Awarded":
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81381), 0);
                break;
        }

    }

    //是否已经领取过了 有没有奖励可领取 true表示有可领取的 false表示没可领取的
    public bool IsHaveGetAward()
    {
        // Returns true as soon as card type 4 or 5 exists, has days left and is unclaimed, the
        // same conditions under which ResrefhInfo shows the claim label.
        MonthCardInfo info = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 4);
        if (info != null && info.durationofdate != 0 && info.awardFlag != 1)
        {
            return true;
        }
        info = Player.Instance.PLAYERSAVEINFO.monthcardlist.Find(x => x.type == 5);
        if (info != null && info.durationofdate != 0 && info.awardFlag != 1)
        {
            return true;
        }
        return false;
    }
}
