/*
 * Lets the player rename their character for a diamond cost that grows with the stored rename
 * count. Show fills in the current name and cost, and ChangeName validates the input locally
 * before sending a ChangeNameMsg through MessageDispatcher. ChangeNameReplay, registered in Start,
 * applies the new name, gold and rename count on success.
 */
using Messages;
using UnityEngine;

public class ChangeNamePanel : PanelCommon
{
    public UIInput nameInput;
    public UILabel costNum;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;


    /// <summary>
    /// Set in Awake to the most recently awakened panel.
    /// </summary>
    static ChangeNamePanel instance;
    public static ChangeNamePanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81706);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81706);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80643);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81707)+":";
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(81708);
        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.changeName.OnTRCallBack = ChangeNameReplay;
    }

    public override void Show()
    {
        nameInput.value = Player.Instance.PLAYERSAVEINFO.name;
        // The cost comes from the VIP cost table keyed by the "changenameNum" achieve count;
        // ChangeName repeats this so its check uses the count at click time.
        long vipChangeNameTimes = Player.Instance.GetAchieveTimes("changenameNum");
        int costDiamond = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.changeName, vipChangeNameTimes);
        costNum.text = costDiamond + DataTableManager.Instance.GetTxtDataByID(81085);
        base.Show();
    }

    public void ChangeName()  //更名
    {
        if (nameInput.value == string.Empty)
        {
           NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80346),NoticeType.Popup);
           return;
        }

        // Lowercase ASCII letters and digits weigh 1 and every other character weighs 2; 4 to 12
        // is accepted. For example "ab12" weighs 4 and passes, "abc" weighs 3 and fails, six other
        // characters weigh 12 and pass, seven weigh 14 and fail.
        int num = 0;
        for (int i = 0; i < nameInput.value.Length; i++)
        {
            char c = nameInput.value[i];
            if ((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
            {
                num += 1;
            }
            else
            {
                num += 2;
            }
        }

        if (!CheckSubmit.CheckRolename(nameInput.value))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80332),NoticeType.Popup);
            return;
        }

        if (num < 4 || num > 12)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80347),NoticeType.Popup);
            return;
        }
        // The bad-word check is skipped when no BadWordManage instance exists.
        if (BadWordManage.Instance && BadWordManage.Instance.IsHaveBadWord(nameInput.value))
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80160),NoticeType.Popup);
            return;
        }
        if (Player.Instance.PLAYERSAVEINFO.name == nameInput.value)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81086),NoticeType.Popup);
            return;
        }

        long vipChangeNameTimes = Player.Instance.GetAchieveTimes("changenameNum");
        int costDiamond = Player.Instance.GetVipBuyTiemsCost(VIPCOSTTYPE.changeName, vipChangeNameTimes);
        // Too little gold opens the pay panel if one exists and sends nothing.
        if (Player.Instance.GOLD < costDiamond)
        {
            if (ShowPanel.Inst)
            {
                ShowPanel.Inst.ShowGoToPayPanel();
            }
            return;
        }
        ChangeNameMsg sendData = new ChangeNameMsg();
        sendData.name = nameInput.value;
        MessageDispatcher.instance.SendMessage(sendData);
    }

    /// <summary>
    /// Success updates the name, sets gold from reply.money and stores reply.changetimes, so the
    /// next Show prices the following rename. Other known results show a notice and leave the panel
    /// open; unknown results do nothing.
    /// </summary>
    public void ChangeNameReplay(ChangeNameMsgReply reply)
    {
        if (reply.result =="ok")
        {
            Player.Instance.Name = reply.info;
            Player.Instance.SetGold(reply.money);
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81087) + ":"+reply.info, NoticeType.Popup);

            Player.Instance.UpdateAchieveInfo("changenameNum", reply.changetimes, 0);
            Hide();
        }
        else if (reply.result == "nomoney")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81088),NoticeType.Popup);
        }
        else if (reply.result == "nameexist")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81089),NoticeType.Popup);
        }
    }

    public void RandomName()
    {        //输入框随机名字
        // The save info's sex value is cast to ENUM_PROFESSION to choose the random name.
        string randomName = RandomNameManager.Instance.GetRandomName((ENUM_PROFESSION)Player.Instance.PLAYERSAVEINFO.sex);
        nameInput.value = randomName;
    }
}
