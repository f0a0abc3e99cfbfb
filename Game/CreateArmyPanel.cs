/*
 * Runs the army-creation dialog. Awake builds twelve selectable icons in a grid and hides the
 * panel. Each Show clears the name fields and preselects a random icon. CreateTeam checks the
 * typed name and the player's gold, then sends a create request with the name and a 1-based icon
 * id. The reply handler registered in Start either stores the new army and gold and opens the army
 * main panel, or shows a notice for the returned error.
 */
using UnityEngine;

using Messages;

public class CreateArmyPanel : PanelCommon
{
    public static CreateArmyPanel instance;

    public UILabel gold;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;

    public UIInput inputTeamName;
    public UILabel nameLabel;

    public UIGrid armyIconInfo;
    public GameObject armyIcons;

    /// <summary>
    /// Prefix for icon sprite names; Show appends the 1-based slot number, giving "Main_Army_1"
    /// through "Main_Army_12".
    /// </summary>
    string armyname = "Main_Army_";

    /// <summary>
    /// One-based id of the selected icon, sent as iconid; JudgeSelectIconState maps it back to slot
    /// armyIconID - 1, so it must stay within 1..12.
    /// </summary>
    [HideInInspector]
    public int armyIconID;

    public override void Show()
    {
        for (int i = 0; i < armyIcon.Length; i++)
        {
            armyIcon[i].SetState(false);
            armyIcon[i].icon.spriteName = armyname + (i + 1).ToString();
            armyIcon[i].icon.MakePixelPerfect();
        }

        // Random slot in 0..11, because the int overload of Range excludes its upper bound; e.g.
        // index 4 gives armyIconID 5 and highlights the icon showing "Main_Army_5".
        int index = UnityEngine.Random.Range(0, armyIcon.Length);
        armyIconID = index + 1;
        gold.text = GameConfigManager.gameConfig.army_need_create_gold.ToString();
        armyIcon[index].SetState(true);
        inputTeamName.value = null;
        nameLabel.text = null;

        base.Show();
    }

    /// <summary>
    /// Fixed pool of twelve icons, filled once in Awake and reused by every Show.
    /// </summary>
    ArmyIcon[] armyIcon = new ArmyIcon[12];

    void Awake()
    {
        for (int i = 0; i < armyIcon.Length; i++)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(armyIcons);

            if (obj != null)
            {
                armyIcon[i] = obj.GetComponent<ArmyIcon>();
                armyIconInfo.AddChild(obj.transform);
            }
        }

        instance = this;
        // Hidden after instance is set, so the panel starts closed but can still be reached
        // through instance.
        Hide();
    }
		
    void Start()
    {
        inputTeamName.label.multiLine = false;
        NetworkManager.Instance.createArmyMsg.OnTRCallBack = OnCreateArmyMsgReply;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81602);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81603) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81604) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80493)+ ":";

        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81602);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81605);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81606);

    }

    public void CreateTeam()
    {        
        CheckName();
    }

    public void CheckName()
    {
        // Weighted length: lowercase a–z and digits 0–9 count 1, and any other character,
        // uppercase included, counts 2; e.g. "ab12" is 4, "AB12" is 6, and six two-weight
        // characters make 12, over the limit of 10.
        int length = 0;

        for(int i = 0; i < inputTeamName.value.Length; i++)
        {
            char theChar = inputTeamName.value[i];
            if ((theChar >= 97 && theChar <= 122) 
                || (theChar >= 48 && theChar <= 57))
            {
                length++;
            }
            else
            {
                length = length + 2;
            }
        }

        //名字长度不合法提示
        if (length == 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80331), 0);
            }
            return;
        }

        //名字不合法提示
        if (!CheckSubmit.CheckRolename(inputTeamName.value) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80332), 0);
            return;
        }

        //屏蔽字检测
        if (BadWordManage.Instance && BadWordManage.Instance.IsHaveBadWord(inputTeamName.value) && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80332), 0);
            return;
        }
               
        //过长提示
        if (length > 10 && NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80333), 0);
            return;
        }
      
        //符合条件 请求创建
        //检测是否黄金符合条件
        if (Player.Instance.GOLD < GameConfigManager.gameConfig.army_need_create_gold)
        {
            // Too little gold for the configured cost, the same value Show puts in the gold label,
            // opens the payment panel and sends nothing.
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowGoToPayPanel();
            }
            return;
        }
        else
        {
            // Sent before the input is cleared, because SendCreateArmyMsg reads the name from
            // inputTeamName.value.
            SendCreateArmyMsg();
            inputTeamName.value = string.Empty; 
        }
    }

    public void SendCreateArmyMsg()
    {
        CreateArmyMsg msg = new CreateArmyMsg();
        msg.name = inputTeamName.value;
        msg.iconid = armyIconID;
        NetworkManager.Instance.createArmyMsg.SendMessage(msg);
    }

    public void OnCreateArmyMsgReply(CreateArmyMsgReply reply)
    {
        // Each known error result shows the notice for its own text id; a result matching no
        // branch shows nothing.
        string notice = string.Empty;

        if (reply.result == "ok")
        {
            //创建军团成功 显示军团主界面 隐藏当前界面 
            Player.Instance.PLAYERSAVEINFO.armyinfo = reply.armyinfo;
            // Army info is stored before the army panel opens, and gold is then replaced by the
            // server's value rather than reduced locally.
            if (MainMenuPanel.Instance)
            {
                MainMenuPanel.Instance.ShowArmyMainPanel();
            }
            Player.Instance.PLAYERSAVEINFO.gold = reply.gold;

        }
        else if (reply.result == "notopen")
        {
            //根据返回码提示对应信息
            notice = DataTableManager.Instance.GetTxtDataByID(900);

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "Error")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(906);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "havearmy")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(935);

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "noGold")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(940);

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "noLevel")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(9936);

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "noCD")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(907);

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "haveName")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(921);

            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }

    }

    /// <summary>
    /// Clears every icon, then highlights slot armyIconID - 1, so only the selected icon stays
    /// highlighted.
    /// </summary>
    public void JudgeSelectIconState()
    {
        for (int i = 0; i < armyIcon.Length; i++)
        {
            armyIcon[i].SetState(false);
        }

        armyIcon[armyIconID - 1].SetState(true);
    }
}
