/*
 * Draws one join-request row and sends the leader's decision on it. UpdateInfo copies the name,
 * level, power, head icon and VIP border from an AcceptMemberinfo and keeps its id. Accept and
 * Refuse send DealAcceptMember with that id, the panel's current page and the army id. Releasing a
 * press on the row asks ArmyRequestInfopanel to change page.
 */
using UnityEngine;
using Messages;

public class ArmyRequestPrefab : MonoBehaviour
{
    /// <summary>
    /// 请求者的Id,用来发服务器
    /// </summary>
    string id;
    /// <summary>
    /// 申请者头像
    /// </summary>
    public UISprite headBK;
    /// <summary>
    /// 头像图标
    /// </summary>
    public UISprite headIcon;
    public UISprite headVIPBorder;
    /// <summary>
    /// 申请者名字
    /// </summary>
    public UILabel playerName;
    /// <summary>
    /// 申请者等级
    /// </summary>
    public UILabel level;
    /// <summary>
    /// 战力
    /// </summary>
    public UILabel battlePointNum;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;

    /// <summary>
    /// Cached in Awake, then given the list's scroll view in UpdateInfo so that dragging a row
    /// scrolls the list.
    /// </summary>
    private UIDragScrollView myDrag;

    void Awake()
    {
        myDrag = GetComponent<UIDragScrollView>();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80242) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80644);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81601);
    }

    /// <summary>
    /// 更新界面信息
    /// </summary>
    /// <param name="info">消息</param>
    public void UpdateInfo(AcceptMemberinfo info, UIScrollView scrollView)
    {
        // A null entry hides the row instead of drawing it.
        if (info != null)
        {
            this.gameObject.SetActive(true);
            playerName.text = info.name;
            id = info.id;
            level.text = info.level.ToString();
            UpdateBP(info.battleSC);
            headIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fasionid, (ENUM_PROFESSION)info.sex);
            Player.Instance.VipIcon(info.vip, headVIPBorder);

            myDrag.scrollView = scrollView;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新战力值信息
    /// </summary>
    /// <param name="BP">战力值</param>
    public void UpdateBP(long BP)
    {
        // Values below 999999 show in full. Larger ones are divided by 10000 with integer
        // truncation and get a suffix text: e.g. 1234567 shows 123 plus the suffix, and 999999
        // itself shows 99.
        if (BP < 999999)
        {
            battlePointNum.text = BP.ToString();
        }
        else
        {
            BP = BP / 10000;
            battlePointNum.text = BP.ToString() + DataTableManager.Instance.GetTxtDataByID(80224);

        }
    }

    /// <summary>
    /// 发送信息,type=1接受加入公会的请求
    /// </summary>
    /// <param name="type">0：拒绝，1：接受</param>
    public void SendDealAcceptMember(int type)
    {
        DealAcceptMember dealAcceptMember = new DealAcceptMember();
        dealAcceptMember.isAccept = type;
        dealAcceptMember.roleid = id;
        // The page is sent so the reply's list describes the panel's current page. Without the
        // panel, it logs an error and falls back to page 1.
        if (ArmyRequestInfopanel.instance)
        {
            dealAcceptMember.page = ArmyRequestInfopanel.instance.currentPage;
        }
        else
        {
            Debug.LogError("页数出错");
            dealAcceptMember.page = 1;
        }
        dealAcceptMember.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
        NetworkManager.Instance.dealAcceptMember.SendMessage(dealAcceptMember);
    }

    public void Accept()
    {
        SendDealAcceptMember(1);
    }
    public void Refuse()
    {
        SendDealAcceptMember(0);
    }
    private void OnPress(bool isDown)
    {
        // Acts on release only, so a drag that ends at a scroll end runs the page-change checks.
        if (!isDown)
        {
            if (ArmyRequestInfopanel.instance != null)
            {
                ArmyRequestInfopanel.instance.ChangePage();
            }
        }
    }
}
