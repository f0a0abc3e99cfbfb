/*
 * Shows a paged list of armies, ten per page, and applies the results of join applications. Show,
 * checkBox and ChangePage request a page with the current auto type. The list reply refills
 * showArmyInfo, computes the page count and calls UpdateInfo, which grows a reusable pool of
 * ArmyPrefab rows and hides spare ones. Update shows a previous or next hint when the scroll bar
 * sits at either end, and ChangePage uses the same tests to step currentPage. GetArmyID stores the
 * army and action that OnAcceptArmyMsgReply later applies to the player's application lists.
 */
using UnityEngine;
using System.Collections.Generic;

using Messages;

public class JoinArmyPanel : PanelCommon
{
    public static JoinArmyPanel instance;

    public UILabel tips;

    /// <summary>
    /// One-based page sent with every list request; Awake sets it to 1, and Show keeps the page
    /// last requested.
    /// </summary>
    private int currentPage;
    private int totalPage;

    public UILabel page;

    /// <summary>
    /// Parallel lists: index i of each holds the same row and its ArmyPrefab; AddNewArmyPrefab
    /// appends to both together.
    /// </summary>
    private List<GameObject> armyGameObjectList = new List<GameObject>();
    private List<ArmyPrefab> armyPrefabList = new List<ArmyPrefab>();

    public GameObject armyPrefab;
    public GameObject createArmy;
    public GameObject check;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;

    private int curType = 0;

    public UIScrollBar armyItemsBar;
    public GameObject lastPageTip;
    public GameObject nextPageTip;
    /// <summary>
    /// Armies on the current page; its count also indexes showLastSize and showNextSize, whose 11
    /// entries cover counts 0 to 10.
    /// </summary>
    private List<ShowArmyInfo> showArmyInfo = new List<ShowArmyInfo>();

    public UIGrid armyPrefabGrid;
    public UIScrollView armyView;
    /// <summary>
    /// Saved by GetArmyID; OnAcceptArmyMsgReply takes the army id and action from here, not from
    /// the reply.
    /// </summary>
    private string getID;
    private int getType;

    /// <summary>
    /// Scroll value from the last frame, restored by UpdateInfo when the list refreshes without a
    /// page change.
    /// </summary>
    private float barValue = 0;

    /// <summary>
    /// Army count from the last "ok" reply, used to tell whether rows exist beyond currentPage *
    /// 10.
    /// </summary>
    private int totalNum = 0;
    private bool haveChangePage = false;

    void Awake()
    {
        instance = this;
        curType = 0;
        currentPage = 1;
        Hide();
    }

    void Start()
    {
        NetworkManager.Instance.showAllArmyMsg.OnTRCallBack = OnShowAllArmyMsgReply;
        NetworkManager.Instance.acceptArmyMsg.OnTRCallBack = OnAcceptArmyMsgReply;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81602);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81615);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80493);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81607);

        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80646);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80647);
    }

    /// <summary>
    /// Per-count barSize limits: a page hint or move needs the bar's size below the entry for the
    /// current row count, e.g. 0.27 with ten rows or 0.8 with one.
    /// </summary>
    float[] showLastSize = new float[11] { 0.0f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.5f, 0.4f, 0.35f, 0.3f, 0.27f};

    float[] showNextSize = new float[11] { 0.0f, 0.8f,0.75f, 0.7f, 0.65f, 0.6f, 0.5f, 0.4f, 0.35f, 0.3f, 0.27f};

    void Update()
    {
        //刷新ui提示
        if (currentPage != 1 && armyItemsBar.value == 0 && armyItemsBar.barSize < showLastSize[showArmyInfo.Count])
        {
            lastPageTip.SetActive(true);
        }
        else
        {
            lastPageTip.SetActive(false);
        }
        // Next page needs at least ten rows, armies past this page and the bar at its end;
        // totalNum 25 on page 2 leaves 25 - 20 = 5, so a page 3 exists, while page 3 gives -5.
        if (showArmyInfo.Count >= 10 && totalNum - currentPage * 10 > 0 && armyItemsBar.value == 1 && armyItemsBar.barSize < showNextSize[showArmyInfo.Count])
        {
            nextPageTip.SetActive(true);
        }
        else
        {
            nextPageTip.SetActive(false);
        }

        barValue = armyItemsBar.value;
    }

    public override void Show()
    {        
        // During the army guide step, the guide closes, the step is recorded and reported with
        // guide id 113, and the guide state is reset to LastPlayerGuide and sent to the server.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Army)
        {
            if (GuidePanel.Instance != null)
            {
                //创建完军队后隐藏引导页
                GuidePanel.Instance.ResetGuideGO(false);
                GuidePanel.Instance.Hide();


                //安装军队引导标志
                Player.Instance.AddGuideStep(GuideStep.Step_Army);
                Messages.AddGuideInfoMsg msg = new Messages.AddGuideInfoMsg();
                msg.guideID = 113;
                NetworkManager.Instance.addGuidInfo.SendMessage(msg);

                Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;



                Messages.NewPlayerGuideMsg guidemsg = new Messages.NewPlayerGuideMsg();
                guidemsg.guideID = (int)(Player.Instance.NewPlayerGuide);
                NetworkManager.Instance.newPlayerGuid.SendMessage(guidemsg);

            }
        }


        //刷新军团列表
        SendShowAllArmyMsg(curType);
        // The check mark stays hidden until the list reply sets it from the stored auto type.
        check.SetActive(false);
        base.Show();
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.JoinTeamPanel;
        }
        armyPrefabGrid.Reposition();
        armyView.ResetPosition();
    }

    private void UpdateInfo()
    {
        for (int i = 0; i < showArmyInfo.Count; i++)
        {
            UpdateArmyItemInfo(i, showArmyInfo[i]);
            armyPrefabList[i].armyIcon.MakePixelPerfect();
            armyPrefabList[i].armyIcon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        // Rows past the current page are hidden, not destroyed, so the pool only grows; after a
        // 10-row page, a 3-row page hides rows 3 to 9.
        for (int i = showArmyInfo.Count; i < armyPrefabList.Count; i++)
        {
            armyPrefabList[i].gameObject.SetActive(false);
            armyPrefabList[i].armyIcon.MakePixelPerfect();
            armyPrefabList[i].armyIcon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }

        if (haveChangePage)
        {
            armyPrefabGrid.Reposition();
            armyView.ResetPosition();
        }
        else
        {
            armyItemsBar.value = barValue;
        }

        // Reset so that later refreshes, such as after an accept reply, keep the scroll position
        // unless a new list reply sets the flag again.
        haveChangePage = false;

    }


    private void UpdateArmyItemInfo(int index, ShowArmyInfo info)
    {
        // When index equals the pool size, one row is added and the call repeats; UpdateInfo fills
        // indices in order, so one row per call is enough.
        if (index < armyPrefabList.Count)
        {
            armyPrefabList[index].UpdateInfo(info, armyView);
            armyGameObjectList[index].SetActive(true);
        }
        else
        {
            AddNewArmyPrefab();
            UpdateArmyItemInfo(index, info);
        }
    }

    //自动加入设置
    public void checkBox()
    {
        // Neither branch changes check, so only one runs: a hidden mark turns auto mode on and a
        // visible one turns it off. Both restart at page 1, and the reply then sets check from
        // PPTL.curAutoType.
        if (!check.activeSelf)
        {
            //开启自动
            ShowAllArmyMsg msg = new ShowAllArmyMsg();
            currentPage = 1;
            msg.autotype = 1;
            msg.page = currentPage;
            NetworkManager.Instance.showAllArmyMsg.SendMessage(msg);
            curType = 1;
            Player.Instance.PPTL.curAutoType = 1;
        }

        if (check.activeSelf)
        {
            //取消自动
            ShowAllArmyMsg msg = new ShowAllArmyMsg();
            currentPage = 1;
            msg.autotype = 0;
            msg.page = currentPage;
            NetworkManager.Instance.showAllArmyMsg.SendMessage(msg);
            curType = 0;
            Player.Instance.PPTL.curAutoType = 0;
        }
    }

    //创建军队界面入口
    public void ShowCreatTeam()
    {
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowCreateTeamPanel();
        }
    }

    //新增军队信息节点
    private void AddNewArmyPrefab()
    {
        GameObject go = (GameObject)GameObject.Instantiate(armyPrefab);
        if (go != null)
        {
            ArmyPrefab newPrefab = go.GetComponent<ArmyPrefab>();
            if (newPrefab != null)
            {
                //添加到信息显示栏并赋值
                armyPrefabGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                armyGameObjectList.Add(go);
                armyPrefabList.Add(newPrefab);                
            }
        }
    }

    //显示军队规则
    public void ShowRule()
    {
        if (RuleTextPanel.Instance)
        {
            RuleTextPanel.Instance.Show(155);
        }
    }

    //发出查找军团信息请求
    public void SendShowAllArmyMsg(int type)
    {
        ShowAllArmyMsg msg = new ShowAllArmyMsg();
        // Requests currentPage with the given auto type; OnShowAllArmyMsgReply refills the list.
        msg.autotype = type;
        msg.page = currentPage;
        NetworkManager.Instance.showAllArmyMsg.SendMessage(msg);
    }

    //查找军团信息回应
    public void OnShowAllArmyMsgReply(ShowAllArmyMsgReply reply)
    {
        //清除原有的军团数据
        showArmyInfo.Clear();

        // showArmyInfo was cleared for every reply, so a result other than "ok" or "noarmy" leaves
        // an empty list, and UpdateInfo hides all rows.
        if (reply.result == "ok")
        {
            if (Player.Instance.PPTL.curAutoType == 0)
            {
                check.SetActive(false);
            }
            else
            {
                check.SetActive(true);
            }

            //存入军团数据
            for (int i = 0; i < reply.armyinfo.Count; i++)
            {
                showArmyInfo.Add(reply.armyinfo[i]);
            }

            //关闭无军团提示
            tips.gameObject.SetActive(false);

            //计算总页数
            totalPage = reply.armynum / 10;
            totalNum = reply.armynum;
            // Rounds the page count up: armynum 25 gives 25 / 10 = 2, plus 1 for the remainder, so
            // 3 pages; armynum 20 stays at 2.
            if (reply.armynum % 10 != 0)
            {
                totalPage += 1;
            }
            page.text = currentPage + " / " + totalPage;

            // Makes UpdateInfo reposition the grid and scroll back to the start for the new page.
            haveChangePage = true;

        }

        else if (reply.result == "noarmy")
        {
            //当前没有军团
            if (curType == 0)
            {
                // Here check follows curType, and totalPage and totalNum keep their earlier
                // values.
                check.SetActive(false);
            }
            else
            {
                check.SetActive(true);
            }

            for (int i = 0; i < reply.armyinfo.Count; i++)
            {
                showArmyInfo.Add(reply.armyinfo[i]);
            }

            //显示无军团提示
            tips.gameObject.SetActive(true);
        }

        if (reply.armynum == 0)
        {
            // A zero armynum hides the page label; otherwise it shows currentPage over the last
            // computed totalPage.
            page.gameObject.SetActive(false);
        }
        else
        {
            page.gameObject.SetActive(true);
            page.text = currentPage + " / " + totalPage;
        }

        //刷新军团列表
        UpdateInfo();

    }

    //翻页按钮
    public void ChangePage()
    {
        //往前翻页
        if (currentPage != 1 && armyItemsBar.value == 0 && armyItemsBar.barSize < showLastSize[showArmyInfo.Count])
        {
            // currentPage moves before the request, so the reply's label shows the new page.
            ShowAllArmyMsg msg = new ShowAllArmyMsg();
            msg.autotype = curType;
            currentPage--;
            msg.page = currentPage;
            NetworkManager.Instance.showAllArmyMsg.SendMessage(msg);
        }

        //向后翻页
        if (showArmyInfo.Count >= 10 && totalNum - currentPage * 10 > 0 && armyItemsBar.value == 1 && armyItemsBar.barSize < showNextSize[showArmyInfo.Count])
        {
            // The bar value cannot be 0 and 1 at once, so one call moves at most one page.
            ShowAllArmyMsg msg = new ShowAllArmyMsg();
            msg.autotype = curType;
            currentPage++;
            msg.page = currentPage;
            NetworkManager.Instance.showAllArmyMsg.SendMessage(msg);
        }
    }
    /// <summary>
    /// Must run before the accept reply arrives; as handled there, type 1 applies and type 0
    /// cancels.
    /// </summary>
    public void GetArmyID(string id, int type)
    {
        getID = id;
        getType = type;
    }

    //请求加入申请列表回应
    public void OnAcceptArmyMsgReply(AcceptArmyMsgReply reply)
    {
        string notice = string.Empty;
        if (reply.result == "ok")
        {
            // For an apply, the id goes to Player.AddArmyApplist and PPTL.applist. A reply armyId
            // other than "0" brings army info, which is stored before the army main panel opens.
            if (getType == 1)
            {
                //发出加入申请
                Player.Instance.AddArmyApplist(getID);
                Player.Instance.PPTL.applist.Add(getID);
                if (reply.armyinfo.armyId != "0")
                {
                    Player.Instance.PLAYERSAVEINFO.armyinfo = reply.armyinfo;
                    if (ShowPanel.Inst)
                    {
                        if (MainMenuPanel.Instance)
                        {
                            ShowPanel.Inst.SetHideFunc(MainMenuPanel.Instance.HideAllWindow, true);
                        }
                        ShowPanel.Inst.ShowArmyMainPanel();
                    }
                }

            }
            else if (getType == 0)
            {
                //取消申请
                Player.Instance.PLAYERSAVEINFO.armyinfo.applist.Remove(getID);
                // A cancel removes the id from both lists; any other getType changes nothing.
                Player.Instance.PPTL.applist.Remove(getID);
            }
        }
        else if (reply.result == "notopen")
        {
            //根据返回码提示对应信息
            notice = DataTableManager.Instance.GetTxtDataByID(900);
            // Each error result shows the notice for its own text id; an unmatched result shows
            // nothing, and the list still refreshes.
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "erroracceptparamter")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(908);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "errorMemberIsFull")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(922);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "nocd")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(947);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "errorThisRoleHaveArmy")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(935);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "erroraddmember")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(941);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "errorclear")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(925);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "erroraccpet")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(942);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }
        else if (reply.result == "haveaccpet")
        {
            notice = DataTableManager.Instance.GetTxtDataByID(943);
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(notice, 0);
            }
        }

        //刷新军团列表
        UpdateInfo();        
    }
}
