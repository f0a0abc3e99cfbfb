/*
 * Shows a paged list of requests to join the player's army, ten per page as the paging checks
 * assume, and lets the leader switch automatic acceptance on or off. Show resets to page 1 and
 * sends GetAcceptinfo. The reply handler, registered in Start, stores the list and the total
 * count, then UpdateInfo fills a pool of ArmyRequestPrefab rows that grows on demand and hides
 * surplus rows. Each row sends its own accept or refuse, and OnDealAcceptMemberReply then
 * re-requests the page and the army info. Update shows the previous and next tips when the scroll
 * bar sits at an end, and ChangePage, called when a row press is released, requests the adjacent
 * page under the same conditions.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

public class ArmyRequestInfopanel : PanelCommon
{
    /// <summary>
    /// Set in Awake; rows read currentPage and call ChangePage through it, and
    /// OnDealAcceptMemberReply checks it before refreshing.
    /// </summary>
    public static ArmyRequestInfopanel instance;
    /// <summary>
    /// Kept parallel with armyMemberInfoPrefabList: index i of both lists is the same pooled row,
    /// so both are only ever appended together, in AddArmyMemberInfo.
    /// </summary>
    List<GameObject> armyRequestInfoGOList = new List<GameObject>();
    List<ArmyRequestPrefab> armyMemberInfoPrefabList = new List<ArmyRequestPrefab>();
    /// <summary>
    /// Requests on the current page. On success it is replaced by the reply's list, which is the
    /// same object stored on PPTL.acceptMemberinfo.
    /// </summary>
    List<AcceptMemberinfo> acceptMemberinfo = new List<AcceptMemberinfo>();
    public UIScrollView requestView;
    public UIGrid memberPrefabGrid;
    public GameObject armyRequestPrefab;
    public GameObject check;
    public UILabel noInfoLabel;
    public UIScrollBar requestBar;
    public GameObject lastPageTip;
    public GameObject nextPageTip;
    /// <summary>
    /// 当前页数
    /// </summary>
    [HideInInspector]
    public int currentPage;
    /// <summary>
    /// 入团请求总数
    /// </summary>
    int totalNum;

    /// <summary>
    /// Scroll bar value recorded every frame in Update. UpdateInfo restores it when a refresh is
    /// not a page load, so the list keeps its place.
    /// </summary>
    private float barValue;
    /// <summary>
    /// True only between a GetAcceptinfo reply and the UpdateInfo call it triggers; it decides
    /// whether the scroll position is reset or restored.
    /// </summary>
    private bool haveChangePage;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    /// <summary>
    /// Indexed by the number of rows on the page; a tip shows only when barSize is below the entry,
    /// e.g. 5 rows need barSize &lt; 0.65. Entry 0 is 0, so an empty page never shows a tip.
    /// </summary>
    float[] showLastSize = { 0, 0.85f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.55f, 0.5f, 0.45f, 0.4f };
    float[] showNextSize = { 0, 0.85f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.55f, 0.5f, 0.45f, 0.4f };
    void Awake()
    {
        instance = this;
        // Hiding here also sends the refresh requests made in Hide.
        Hide();
    }

    public override void Show()
    {
        currentPage = 1;
        SendGetAcceptinfo();
        // The check mark mirrors the stored auto-accept setting, with 1 meaning on. After this
        // only a successful SetAutoAccept reply toggles it.
        if(Player.Instance.PPTL.autoType == 1)
        {
            check.gameObject.SetActive(true);
        }
        else
        {
            check.gameObject.SetActive(false);
        }
        base.Show();
        requestView.ResetPosition();
        memberPrefabGrid.Reposition();
    }

    public override void Hide()
    {
        // Before hiding, re-requests the accept list, the army info and the red info, so PPTL
        // counts and the flags set in OnGetAcceptinfoReply reflect any accepts or refusals made
        // here.
        SendGetAcceptinfo();
        SendGetArmyInfoMsg();
        Player.Instance.SendgetRedInfoMsg();
        base.Hide();
    }

    void Start()
    {
        // Routes the three replies to this instance's handlers.
        NetworkManager.Instance.setAutoAccept.OnTRCallBack = new System.Action<SetAutoAcceptReply>(OnSetAutoAcceptReply);
        NetworkManager.Instance.dealAcceptMember.OnTRCallBack = new System.Action<DealAcceptMemberReply>(OnDealAcceptMemberReply);
        NetworkManager.Instance.getAcceptinfo.OnTRCallBack = new System.Action<GetAcceptinfoReply>(OnGetAcceptinfoReply);

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81599);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81600);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80646);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80647);
    }

    void Update()
    {
        // Previous-page tip: the page is not 1, the bar is at the top (value 0), and barSize is
        // below the threshold for the current row count.
        if (currentPage != 1 && requestBar.value == 0 && requestBar.barSize < showLastSize[acceptMemberinfo.Count])
        {
            lastPageTip.SetActive(true);
        }
        else
        {
            lastPageTip.SetActive(false);
        }

        // Next-page tip: the page holds at least 10 rows, requests remain beyond it, and the bar
        // is at the bottom (value 1). E.g. totalNum 23 on page 2 gives 23 - 20 = 3 > 0, so the tip
        // can show; on page 3 it cannot.
        if (acceptMemberinfo.Count >= 10 && totalNum - currentPage * 10 > 0 && requestBar.value == 1 && requestBar.barSize < showNextSize[acceptMemberinfo.Count])
        {
            nextPageTip.SetActive(true);
        }
        else
        {
            nextPageTip.SetActive(false);
        }
        barValue = requestBar.value;
    }
    //发送消息
    public void SendGetAcceptinfo()
    {
        GetAcceptinfo getAcceptinfo = new GetAcceptinfo();
        getAcceptinfo.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
        getAcceptinfo.page = currentPage;
        NetworkManager.Instance.getAcceptinfo.SendMessage(getAcceptinfo);
    }
    //接收消息
    public void OnGetAcceptinfoReply(GetAcceptinfoReply reply)
    {
        // Clearing empties the list object kept from the previous reply, which PPTL also holds.
        // Any result other than ok therefore leaves no rows to draw.
        acceptMemberinfo.Clear();
        if (reply.result == "ok")
        {
            acceptMemberinfo = reply.acceptmemberlist;
            Player.Instance.PPTL.acceptMemberinfo = reply.acceptmemberlist;
            Player.Instance.PPTL.acceptNum = reply.acceptmemberlist.Count;
            // The total across all pages, used by the next-page test.
            totalNum = reply.accepterCount;
            noInfoLabel.gameObject.SetActive(false);
            if (ArmyMemberManagePanel.instance)
            {
                ArmyMemberManagePanel.instance.flag.SetActive(true);
            }
        }
        else if (reply.result == "noacceptmember")
        {
            noInfoLabel.gameObject.SetActive(true);
            if (ArmyMemberManagePanel.instance)
            {
                ArmyMemberManagePanel.instance.flag.SetActive(false);
            }
            Player.Instance.PPTL.acceptNum = 0;
        }
        if (ArmyMainPanel.Instance)
        {
            ArmyMainPanel.Instance.UpdateNewFlag();
        }
        // Marks this refresh as a page load, so UpdateInfo resets the grid and scroll position
        // instead of restoring barValue.
        haveChangePage = true;
        UpdateInfo();
    }

    public void SendGetArmyInfoMsg()
    {
        GetArmyInfoMsg getArmyInfoMsg = new GetArmyInfoMsg();
        getArmyInfoMsg.id = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
        NetworkManager.Instance.getArmyInfoMsg.SendMessage(getArmyInfoMsg);
    }

    void AddArmyMemberInfo()
    {
        GameObject go = Instantiate(armyRequestPrefab) as GameObject;
        if (go != null)
        {
            ArmyRequestPrefab info = go.GetComponent<ArmyRequestPrefab>();
            // Only instances that carry ArmyRequestPrefab join the pool, which keeps the two lists
            // aligned.
            if (info != null)
            {
                memberPrefabGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                armyRequestInfoGOList.Add(go);
                armyMemberInfoPrefabList.Add(info);
            }
        }
    }

    //读取服务器返回的信息，并且开辟内存
    void UpdateInfo()
    {
        // Rows are reused: the first Count rows get data and are shown, and the rest stay pooled
        // but hidden.
        for (int i = 0; i < acceptMemberinfo.Count; i++)
        {
            UpdateArmyMemberInfo(i, acceptMemberinfo[i]);
            armyMemberInfoPrefabList[i].gameObject.SetActive(true);
        }
        for (int i = acceptMemberinfo.Count; i < armyMemberInfoPrefabList.Count; ++i)
        {
            armyMemberInfoPrefabList[i].gameObject.SetActive(false);
        }
        if (haveChangePage)
        {
            memberPrefabGrid.Reposition();
            requestView.ResetPosition();
        }
        else
        {
            // After an accept or refuse, keeps the scroll where Update last saw it.
            requestBar.value = barValue;
        }
        haveChangePage = false;
    }
    //更新读取的信息
    void UpdateArmyMemberInfo(int index, AcceptMemberinfo info)
    {
        // When the index is past the pool, adds one row and retries, so index i always maps to row
        // i of both lists.
        if (index < armyMemberInfoPrefabList.Count)
        {
            armyMemberInfoPrefabList[index].UpdateInfo(info, requestView);
            armyRequestInfoGOList[index].SetActive(true);
        }
        else
        {
            AddArmyMemberInfo();
            UpdateArmyMemberInfo(index, info);
        }
    }

    #region AutoAccept
    public void AutoAccept()
    {
        // An active check mark means auto-accept is on. Turning it on also re-requests the list,
        // and the mark itself changes only in OnSetAutoAcceptReply.
        if (!check.activeSelf)
        {
            SendSetAutoAccept(1);
            SendGetAcceptinfo();
        }
        if (check.activeSelf)
        {
            SendSetAutoAccept(0);
        }
    }

    public void SendSetAutoAccept(int auto)
    {
        SetAutoAccept autoAccept = new SetAutoAccept();
        autoAccept.isAuto = auto;
        autoAccept.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
        NetworkManager.Instance.setAutoAccept.SendMessage(autoAccept);
    }

    public void OnSetAutoAcceptReply(SetAutoAcceptReply reply)
    {
        string btnText = string.Empty;
        if (reply.result == "ok")
        {
            // Flips the mark only once the server confirms the change.
            check.SetActive(!check.activeSelf);
        }
        else if (reply.result == "Error")
        {
            btnText = DataTableManager.Instance.GetTxtDataByID(930);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(btnText, 0);
            }
        }
    }
    #endregion

    #region DealAcceptMember
    public void OnDealAcceptMemberReply(DealAcceptMemberReply reply)
    {
        string btnText = string.Empty;
        if (reply.result == "ok")
        {
            if (instance && ArmyMemberManagePanel.instance)
            {
                // An empty returned list on a later page means its last request was handled, so
                // the panel steps back one page before re-requesting.
                if (reply.acceptmemberlist.Count == 0 && currentPage > 1)
                {
                    currentPage--;
                }
                SendGetAcceptinfo();
                SendGetArmyInfoMsg();
            }
        }
        else if (reply.result == "errorClass")
        {
            btnText = DataTableManager.Instance.GetTxtDataByID(926);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(btnText, 0);
            }
        }
        else if (reply.result == "errorClearAcceptInfo")
        {
            btnText = DataTableManager.Instance.GetTxtDataByID(925);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(btnText, 0);
            }
        }
        else if (reply.result == "errorThisRoleHaveArmy")
        {
            btnText = DataTableManager.Instance.GetTxtDataByID(935);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(btnText, 0);
            }
        }
        else if (reply.result == "errorNoAcceptmember")
        {
            btnText = DataTableManager.Instance.GetTxtDataByID(946);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(btnText, 0);
            }
        }
        else if (reply.result == "errorMemberIsFull")
        {
            btnText = DataTableManager.Instance.GetTxtDataByID(922);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(btnText, 0);
            }
        }
        // Runs for every result with haveChangePage false, redrawing the current rows and
        // restoring the saved bar value.
        UpdateInfo();
    }

    public void ChangePage()
    {
        // Uses the same tests as the tips in Update, so a page loads only while its tip is
        // visible. The bar value cannot be 0 and 1 at once, so at most one block runs per call.
        if (currentPage != 1 && requestBar.value == 0 && requestBar.barSize < showLastSize[acceptMemberinfo.Count])
        {
            currentPage--;
            GetAcceptinfo getAcceptinfo = new GetAcceptinfo();
            getAcceptinfo.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
            getAcceptinfo.page = currentPage;
            NetworkManager.Instance.getAcceptinfo.SendMessage(getAcceptinfo);
        }

        if (acceptMemberinfo.Count >= 10 && totalNum - currentPage * 10 > 0 && requestBar.value == 1 && requestBar.barSize < showNextSize[acceptMemberinfo.Count])
        {
            currentPage++;
            GetAcceptinfo getAcceptinfo = new GetAcceptinfo();
            getAcceptinfo.armyid = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
            getAcceptinfo.page = currentPage;
            NetworkManager.Instance.getAcceptinfo.SendMessage(getAcceptinfo);
        }
    }
    #endregion
}
