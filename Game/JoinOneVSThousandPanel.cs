/*
 * Shows the entry panel for a one-versus-thousand stage. Show reads the chosen scene ID and its
 * stage data from Player.Instance.PPTL, turns off the city effect on OneVSThousandPanel, and fills
 * the labels and reward slots. It then asks the server for the fastest clear times. The answer
 * arrives in OnGetLkkPassTimeMsgReply, registered in Start, which stores the seconds and formats
 * them through ShowTime. StartOneVSThousand sends the begin message for the cached scene ID, so
 * Show must have run first to set mySceneID.
 */
using UnityEngine;

public class JoinOneVSThousandPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake, so a later instance overwrites it and Instance returns the last one to wake.
    /// </summary>
    static JoinOneVSThousandPanel instance;
    public UILabel sceneName;                 //关卡名字
    public UILabel needZL;                    //推荐战力
    public UILabel getMoney;                  //收获的银币数量
    public UILabel getCoin;                   //收获的乱舞币数量
    public UILabel serverFirstName;           //服务器最快通关玩家名字
    public UILabel serverFirstTime;           //服务器最快通关时间
    public UILabel myFirstName;               //我最快通关好友名字
    public UILabel myFirstTime;               //我最快通关时间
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

    /// <summary>
    /// Seconds of the server's fastest clear, taken from the reply; zero or less makes ShowTime
    /// show the placeholder text instead of a time.
    /// </summary>
    [HideInInspector]
    public int serversec;   //最大通关时间
    /// <summary>
    /// The player's own clear time in seconds, handled the same way as serversec.
    /// </summary>
    [HideInInspector]
    public int mysec;       //我通关时间

    /// <summary>
    /// Reward slots; InitPanelInfo indexes six of them, so the array needs at least six entries.
    /// </summary>
    public GameObject[] showItem;
    private LkkitousenData myInfo;
    private int mySceneID;

    public static JoinOneVSThousandPanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
        // Hide here goes through the override, which restores the city effect if
        // OneVSThousandPanel already exists.
        Hide();
    }

    public override void Show()
    {
        // Scene ID and data are cached because InitPanelInfo and StartOneVSThousand read these
        // fields, not PPTL.
        mySceneID = Player.Instance.PPTL.jovstpSceneID;
        myInfo = Player.Instance.PPTL.jovstpData;

        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(false);
        }

        base.Show();

        InitPanelInfo();
        // The reply is asynchronous; until it comes, the time labels keep whatever text they had
        // before.
        SendGetLkkPassTimeMsg(mySceneID);
    }



    public override void Hide()
    {
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(true);
        }
        base.Hide();
    }

    private void InitPanelInfo()
    {
        sceneName.text = DataTableManager.Instance.GetTxtDataByID(myInfo.sceneshowname);

        // Large values are shown in units of ten thousand with the text for ID 80224 appended,
        // e.g. 1,250,000 becomes 125 plus that text; integer division drops the remainder.
        if (myInfo.recommendbattlepoint >= 1000000)
        {
            needZL.text = (myInfo.recommendbattlepoint / 10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
        }
        else
        {
            needZL.text = myInfo.recommendbattlepoint.ToString();
        }

        getMoney.text = myInfo.money.ToString();
        getCoin.text = myInfo.lkkitousenpoint.ToString();

        // The sixth entry is always 0, so the loop always hides slot 5 and leaves it free for the
        // holiday drop below.
        int[] itemID = { myInfo.itemID0, myInfo.itemID1, myInfo.itemID2, myInfo.itemID3, myInfo.itemID4, 0 };
        int showLength = 0;
        for (int i = 0; i < 6; i++)
        {
            if (itemID[i] != 0)
            {
                showItem[i].SetActive(true);
                ShowItemInfo itemShow = showItem[i].GetComponent<ShowItemInfo>();
                itemShow.showName = false;

                // The double-award flag is set only when the DAILYBEHAVIOR switch is on, the
                // server's day is Sunday (DayOfWeek 0) and the slot holds the lkkitousen point
                // item.
                int weekday = (int)ServersTimeManage.Instance.GetCurServersTime().DayOfWeek;
                if (DataTableManager.Instance.GetSwitchState(SYSSWITCHER.DAILYBEHAVIOR)
                    && weekday == 0 && itemID[i] == CommonItemID.lkkitousenPoint)
                {
                    itemShow.showDoubleAward = true;
                }
                else
                {
                    itemShow.showDoubleAward = false;
                }

                itemShow.Init(itemID[i], -1);
            }
            else
            {
                showItem[i].SetActive(false);
            }
            if (showItem[i].activeSelf)
            {
                // showLength ends as one past the last active slot, e.g. items in slots 0–2 and
                // zeros in 3 and 4 give 3; a zero between two items leaves a hidden gap but does
                // not lower it.
                showLength = i + 1;
            }
        }

        // The holiday item goes into slot showLength, the first slot after the last shown reward;
        // the check against 6 keeps that index in range. holidayOpenState is compared as the
        // string "True".
        if (showLength < 6 && Player.Instance.PPTL.holidayOpenState == "True")
        {
            HolidayDateData holidayDateData = DataTableManager.Instance.GetHolidayDateDataByID(Player.Instance.PPTL.actholidayid);
            if (holidayDateData != null)
            {
                ItemData drawItemData = DataTableManager.Instance.GetItemDataByID(holidayDateData.dropitem1ID);
                ShowItemInfo itemShow = showItem[showLength].GetComponent<ShowItemInfo>();
                itemShow.showName = true;
                itemShow.Init(drawItemData.id, -1);
                showItem[showLength].SetActive(true);
            }
        }
    }

    public void StartOneVSThousand()
    {
        // A full bag stops the start before any message is sent.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        Messages.BeginLkkitousen sendJOVSTPData = new Messages.BeginLkkitousen();
        sendJOVSTPData.process = mySceneID;
        OneVSThousandPanel.Instance.curSceneID = mySceneID;
        NetworkManager.Instance.startOneVSThousand.SendMessage(sendJOVSTPData);
        // base.Hide skips this class's override, so SetCityEffectState(true) is not called on this
        // path.
        base.Hide();
    }

    void Start()
    {
        // Plain assignment, so this replaces any handler set earlier for this message type.
        NetworkManager.Instance.getLkkpasstime.OnTRCallBack = OnGetLkkPassTimeMsgReply;

        // Captions are filled once at start; several labels reuse text ID 80715.
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80715) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80716) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80718) + ":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80721) + ":";
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80715) + ":";
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80720) + ":";
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80715) + ":";
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80714) + ":";
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80719);
    }

    #region MSG

    void SendGetLkkPassTimeMsg(int ProcessID)
    {
        Messages.GetLkkPassTimeMsg getLKKPassTimeMsg = new Messages.GetLkkPassTimeMsg();
        getLKKPassTimeMsg.processID = ProcessID;
        NetworkManager.Instance.getLkkpasstime.SendMessage(getLKKPassTimeMsg);
    }

    void ShowTime()
    {
        if (serversec > 0)
        {
            // Seconds are split into minutes and remainder, e.g. 125 gives 2, the text for 80492,
            // 5, then the text for 80528.
            serverFirstTime.text = (serversec / 60) + DataTableManager.Instance.GetTxtDataByID(80492) + (serversec % 60) + DataTableManager.Instance.GetTxtDataByID(80528);
        }
        else
        {
            // With no record the name label is replaced by text 80074 and the time cleared,
            // overwriting the name the reply just set.
            serverFirstName.text = DataTableManager.Instance.GetTxtDataByID(80074);
            serverFirstTime.text = string.Empty;
        }

        if (mysec > 0)
        {
            myFirstTime.text = (mysec / 60) + DataTableManager.Instance.GetTxtDataByID(80492) + (mysec % 60) + DataTableManager.Instance.GetTxtDataByID(80528);
        }
        else
        {
            myFirstName.text = DataTableManager.Instance.GetTxtDataByID(80074);
            myFirstTime.text = string.Empty;
        }
    }

    void OnGetLkkPassTimeMsgReply(Messages.GetLkkPassTimeMsgReply reply)
    {
        // Any result other than "ok" shows a fixed "Error" notice and leaves the labels as they
        // were.
        if (reply.result == "ok")
        {
            serverFirstName.text = reply.serverpasstimerolename;      //服务器最快通关玩家名字
            serversec = reply.serverpasstime;                //服务器最快通关时间
            mysec = reply.mypasstime;                  //我通关时间
            // Player.Instance is tested with Unity's implicit bool, so a missing or destroyed
            // player leaves the name label unchanged.
            if (Player.Instance)
            {
                myFirstName.text = Player.Instance.Name;      //我最快通关玩家名字
            }
            ShowTime();
        }
        else
        {
            NoticePanel.Instance.ShowNotice("Error");
        }
    }

    #endregion MSG
}
