/*
 * Draws the destiny skill tree for one of three tabs and handles tab switching and resetting. The
 * fixed destinyInfo table lists four rows of skill ids per tab. UpdatePanelInfo walks that table
 * and compares each skill with the player's saved destiny list to decide whether it is learnable,
 * at what level and whether to show an upgrade arrow. The result goes to pooled DestinyPrefab
 * items, created on demand for each row. Show and the ShowPanelN buttons set paneltype, then
 * UpdateBnState restyles the tab buttons before the tree is redrawn. A reset sends a request, and
 * DestinyResetReply, registered in Start, applies the returned gold and items and clears the saved
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestinyPanel : PanelCommon
{

    /// <summary>
    /// Public static field set in Awake. DestinyLvUpPanel and DestinyResetTipsPanel use it to read
    /// paneltype, redraw the tree and send the reset.
    /// </summary>
    public static DestinyPanel Instance;
    public UILabel destinyCoin;

    public GameObject destinyPrefab;
    public UIGrid[] grids;
    public GameObject[] destinyBn;
    public GameObject[] DSBn;
    public UISprite[] BNLink;
    public UITexture bkPanel;
    private Vector3 position1;
    private Vector3 position2;
    public GameObject resetButton;
    public UILabel txtLabel;

    /// <summary>
    /// Current tab, 0 to 2. It indexes destinyBn and the first dimension of destinyInfo, and
    /// paneltype + 1 is the destiny type used in the saved list and in requests.
    /// </summary>
    [HideInInspector]
    public int paneltype;
    int oldtype;
    /// <summary>
    /// Parallel pools per tree row. Index j of prefabGoList[i] and prefabList[i] refers to the same
    /// instantiated item, since AddOnePrefab appends to both together.
    /// </summary>
    List<List<GameObject>> prefabGoList = new List<List<GameObject>>();
    List<List<DestinyPrefab>> prefabList = new List<List<DestinyPrefab>>();

    /// <summary>
    /// Indexed [tab, row, slot]: 3 tabs, 4 rows and 10 slots, where -1 ends a row. For example, tab
    /// 1 row 2 holds 32 to 35, so slot 4 stops the walk and hides any pooled items from slot 4 on.
    /// </summary>
    int[,,] destinyInfo = new int[,,]{
        {
            {1,2,3,4,5,-1,-1,-1,-1,-1},
            {6,7,8,9,10,11,-1,-1,-1,-1},
            {12,13,14,15,-1,-1,-1,-1,-1,-1},
            {16,17,18,19,20,-1,-1,-1,-1,-1}
        },
        {
            {21,22,23,24,25,-1,-1,-1,-1,-1},
            {26,27,28,29,30,31,-1,-1,-1,-1},
            {32,33,34,35,-1,-1,-1,-1,-1,-1},
            {36,37,38,39,40,-1,-1,-1,-1,-1}
        },
        {
            {41,42,43,44,45,-1,-1,-1,-1,-1},
            {46,47,48,49,50,51,-1,-1,-1,-1},
            {52,53,54,55,-1,-1,-1,-1,-1,-1},
            {56,57,58,59,60,-1,-1,-1,-1,-1}
        }
    };
    void Awake()
    {
        Instance = this;
        position1 = new Vector3(0, 0, 0);
        position2 = new Vector3(102, 0, 0);
        paneltype = 0;
        oldtype = paneltype;
        // One pool list per row, matching the four rows of destinyInfo and the four grids.
        for (int i = 0; i < 4; i++)
        {
            prefabGoList.Add(new List<GameObject>());
            prefabList.Add(new List<DestinyPrefab>());
        }
        Hide();
    }
    // Use this for initialization
    void Start()
    {
        NetworkManager.Instance.destinyResetmsg.OnTRCallBack = DestinyResetReply;
        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(80634);//重置［3f7388］消耗

    }

    public override void Show()
    {
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.DestinyPanel;
        }
        // When the player is at the destiny guide step, opening the panel completes it. The guide
        // overlay is closed and the step is recorded locally and on the server. The guide pointer
        // then returns to the player's last guide step, which is sent as well.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Destiny && GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ResetGuideGO(false);
            GuidePanel.Instance.Hide();
            Player.Instance.AddGuideStep(GuideStep.Step_Destiny);
            Messages.AddGuideInfoMsg addguidemsg = new Messages.AddGuideInfoMsg();
            addguidemsg.guideID = 111;
            NetworkManager.Instance.addGuidInfo.SendMessage(addguidemsg);
            Player.Instance.NewPlayerGuide = Player.Instance.LastPlayerGuide;
            Messages.NewPlayerGuideMsg msg = new Messages.NewPlayerGuideMsg();
            msg.guideID = (int)Player.Instance.NewPlayerGuide;
            NetworkManager.Instance.newPlayerGuid.SendMessage(msg);

        }
        // The tab comes from PPTL, and oldtype is synced so both start on the same tab.
        paneltype = Player.Instance.PPTL.panelType;
        oldtype = paneltype;
        UpdateBnState(true);
        UpdatePanelInfo();
        base.Show();
    }

    /// <summary>
    /// Each tab button remembers the previous tab, switches paneltype and redraws.
    /// </summary>
    public void ShowPanel0()
    {
        oldtype = paneltype;
        paneltype = 0;
        UpdateBnState(false);
        UpdatePanelInfo();
    }
    public void ShowPanel1()
    {
        oldtype = paneltype;
        paneltype = 1;
        UpdateBnState(false);
        UpdatePanelInfo();

    }
    public void ShowPanel2()
    {
        oldtype = paneltype;
        paneltype = 2;
        UpdateBnState(false);
        UpdatePanelInfo();

    }

    /// <summary>
    /// 更新按钮状态.
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    public void UpdateBnState(bool isShow)
    {
        // Only the selected tab's destinyBn stays active.
        destinyBn[0].SetActive(false);
        destinyBn[1].SetActive(false);
        destinyBn[2].SetActive(false);
        destinyBn[paneltype].SetActive(true);
        // The selected tab's side button sits at x -395 with full scale, and the others at x -387
        // with 0.9 scale. Its link sprite gets alpha 1 against 0.5 for the rest. Any paneltype
        // other than 0 or 1 is styled as tab 2.
        if (paneltype == 0)
        {
            bkPanel.color = new Color(76.0f / 255.0f, 180 / 255.0f, 129 / 255.0f);
            DSBn[0].transform.localPosition = new Vector3(-395.0f, 200f, 0);
            DSBn[0].transform.localScale = Vector3.one;
            DSBn[1].transform.localPosition = new Vector3(-387f, 20f, 0);
            DSBn[1].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            DSBn[2].transform.localPosition = new Vector3(-387f, -160f, 0);
            DSBn[2].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            BNLink[0].alpha = 1f;
            BNLink[1].alpha = 0.5f;
            BNLink[2].alpha = 0.5f;
        }
        else if (paneltype == 1)
        {
            bkPanel.color = new Color(202f / 255, 111f / 255, 1);
            DSBn[0].transform.localPosition = new Vector3(-387f, 200f, 0);
            DSBn[0].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            DSBn[1].transform.localPosition = new Vector3(-395f, 20f, 0);
            DSBn[1].transform.localScale = Vector3.one;
            DSBn[2].transform.localPosition = new Vector3(-387f, -160f, 0);
            DSBn[2].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            BNLink[0].alpha = 0.5f;
            BNLink[1].alpha = 1f;
            BNLink[2].alpha = 0.5f;
        }
        else
        {
            bkPanel.color = new Color(29f / 255, 96f / 255, 209f / 255);
            DSBn[0].transform.localPosition = new Vector3(-387f, 200f, 0);
            DSBn[0].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            DSBn[1].transform.localPosition = new Vector3(-387f, 20f, 0);
            DSBn[1].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            DSBn[2].transform.localPosition = new Vector3(-395f, -160f, 0);
            DSBn[2].transform.localScale = Vector3.one;
            BNLink[0].alpha = 0.5f;
            BNLink[1].alpha = 0.5f;
            BNLink[2].alpha = 1f;
        }
    }

    public void UpdatePanelInfo()
    {

        destinyCoin.text = GetStuffNum(GameConfigManager.gameConfig.destiny_stuff_id).ToString();
        DestinyTypeInfo type = null;
        foreach (DestinyTypeInfo typeinfo in Player.Instance.PLAYERSAVEINFO.destinyList)
        {
            if (typeinfo.destinyType - 1 == paneltype)
            {
                type = typeinfo;
                break;
            }
        }
        // The reset button appears when any destiny type is saved, not only the current tab's.
        if (Player.Instance.PLAYERSAVEINFO.destinyList.Count == 0)
        {
            resetButton.SetActive(false);
        }
        else
        {
            resetButton.SetActive(true);
        }
        // Nothing is saved for this tab, so each row's first skill is learnable at level 0 and
        // every later skill is locked at level -1, with no arrows.
        if (type == null)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    if (destinyInfo[paneltype, i, j] > -1)
                    {
                        bool isStudy = false;
                        int level = -1;
                        if (j == 0)
                        {
                            isStudy = true;
                            level = 0;
                        }
                        else
                        {
                            isStudy = false;
                            level = -1;
                        }
                        // Slots are visited in order from 0, so at most one item is missing here,
                        // and a single AddOnePrefab makes index j valid.
                        if (prefabList[i].Count <= j)
                        {
                            AddOnePrefab(i);
                        }
                        prefabList[i][j].Init(destinyInfo[paneltype, i, j], isStudy, level, false);
                        prefabGoList[i][j].SetActive(true);
                    }
                    else
                    {
                        // The row end has been reached, so pooled items left over from a longer
                        // row are hidden.
                        for (int m = j; m < prefabGoList[i].Count; m++)
                        {
                            prefabGoList[i][m].SetActive(false);
                        }
                        break;
                    }


                }
            }




        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    bool isStudy = false;
                    int level = -1;
                    bool isShowFlag = false;//是否展示箭头
                    if (destinyInfo[paneltype, i, j] > -1)
                    {
                        // A skill found in the saved list is learned at its saved level. Beyond
                        // the first slot, the arrow shows while that level is below the skill's
                        // max.
                        foreach (DestinyInfo info in type.destinyInfoList)
                        {
                            if (info.destinyId == destinyInfo[paneltype, i, j])
                            {
                                isStudy = true;
                                level = info.destinyLevel;
                                if (j == 0)
                                {
                                    isShowFlag = false;
                                }
                                else
                                {
                                    DestinyData data = DataTableManager.Instance.GetDestinyDataByID(destinyInfo[paneltype, i, j]);
                                    if (level < data.levelMax)
                                    {
                                        isShowFlag = true;
                                    }
                                    else
                                    {
                                        isShowFlag = false;
                                    }
                                    break;
                                }
                            }

                        }
                        // An unsaved skill in slot 0 is learnable at level 0. In a later slot, its
                        // level 1 data names a prerequisite skill and level. If the saved list has
                        // that skill at or above the level, e.g. needed 3 and saved 4, the skill
                        // is learnable at 0 with an arrow. If it is below, or the prerequisite
                        // isn't saved at all, the skill stays locked at -1.
                        if (isStudy == false)
                        {
                            if (j == 0)
                            {
                                isStudy = true;
                                level = 0;
                                isShowFlag = false;
                            }
                            else
                            {
                                DestinyLevelData levelData = DataTableManager.Instance.GetDestinyLevelDataByDidAndLv(destinyInfo[paneltype, i, j], 1);
                                foreach (DestinyInfo info in type.destinyInfoList)
                                {
                                    if (info.destinyId == levelData.needDestiny)
                                    {
                                        if (info.destinyLevel >= levelData.needDestinyLevel)
                                        {
                                            isStudy = true;
                                            level = 0;
                                            isShowFlag = true;
                                        }
                                        else
                                        {
                                            isStudy = false;
                                            level = -1;
                                            isShowFlag = false;
                                        }
                                        break;
                                    }
                                }
                            }

                        }

                        if (prefabList[i].Count <= j)
                        {
                            AddOnePrefab(i);
                        }
                        prefabList[i][j].Init(destinyInfo[paneltype, i, j], isStudy, level, isShowFlag);
                        prefabGoList[i][j].SetActive(true);

                    }
                    else
                    {
                        for (int k = j; k < prefabGoList[i].Count; k++)
                        {
                            prefabGoList[i][k].SetActive(false);
                        }
                        break;
                    }

                }
            }
        }

    }
    void AddOnePrefab(int n)
    {
        // New items are parented to the row's grid, reset to unit scale and left inactive; the
        // caller activates them after Init.
        GameObject item = (GameObject)Instantiate(destinyPrefab);
        if (item != null)
        {
            DestinyPrefab itemInfo = item.GetComponent<DestinyPrefab>();
            prefabGoList[n].Add(item);
            prefabList[n].Add(itemInfo);
            grids[n].AddChild(item.transform);
            item.transform.localScale = Vector3.one;
            item.SetActive(false);
        }
    }

    public void DestinyReset()
    {
        // Only opens the confirmation popup; the request goes out later through SendResetMsg.
        if (ShowPanel.Inst)
        {
            ShowPanel.Inst.ShowDestinyResetPanel();
        }

    }

    public void SendResetMsg()
    {
        // The request carries no fields; the reply arrives in DestinyResetReply.
        Messages.DestinyResetMsg msg = new Messages.DestinyResetMsg();
        NetworkManager.Instance.destinyResetmsg.SendMessage(msg);

    }
    public void DestinyResetReply(Messages.DestinyResetMsgReply reply)
    {
        if (reply.result == "ok")
        {
            if (reply.battlePpint > 0)
            {
                Player.Instance.BATTLESCROE = reply.battlePpint;
            }

            Player.Instance.SetGold(reply.gold);
            Messages.TempItemInfos tempItemInfos = new Messages.TempItemInfos();
            // The returned items arrive as a JSON string deserialised with JsonFx.
            tempItemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
            foreach (ItemSaveInfo info in tempItemInfos.items)
            {
                // The count before AddItem is read so the gain can be computed. For example, 3
                // held and curNum 8 lists 5 on the award panel; items with no gain are not listed.
                int oldnum = Player.Instance.GetItemNumByExcelID(info.id);
                Player.Instance.AddItem(info);
                if (info.curNum - oldnum > 0)
                {
                    GetAwardPanel.Instance.SetItemToPanel(info.id, info.curNum - oldnum);
                }
            }
            // After the refunds the attributes and the whole saved destiny list are cleared, so
            // the redraw falls into the empty layout for every tab.
            Player.Instance.ClearDestinyAttr();
            Player.Instance.PLAYERSAVEINFO.destinyList.Clear();
            Player.Instance.RefreshBattleScore();

            UpdatePanelInfo();
            GetAwardPanel.Instance.ShowAwardPanel();

        }
        else if (reply.result == "playerlevelerror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81124), 0);
            }
        }
        else if (reply.result == "golderror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(940), 0);
            }
        }
        else if (reply.result == "destinyerror")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81129), 0);
            }
        }
        else
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(reply.result.ToString(), 0);
            }
        }
    }

}
