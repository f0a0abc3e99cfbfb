/*
 * Drives the chapter map: a curved chapter selector (uiCL) and a scrolling row of scene posts
 * (contextPanel). Awake builds sceneDataList, a per-chapter table mapping slot to scene id, in
 * which a scene with an award takes two equal consecutive slots and the second marks its award
 * post. Start and ChangeBattlePanel pick the chapter from the last played or furthest scene.
 * ChangeChapterPanel then sizes and positions the scroll window, and UpdatePost and InitPost fill
 * posts from the table as they come into view. Dragging or the arrow buttons go through a
 * debounced ChangeDrag, which blocks moving past the player's progress, and Update maps the scroll
 * position to lightSlider.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

public class ScenePanel : PanelCommon
{
	public static ScenePanel Instance;
	public UIEventListener touchGO;
    public UIEventListener gotoForward;
    public UIEventListener gotoNext;

	public UICurveList uiCL;
	[HideInInspector]public GameObject frameEffect;

    /// <summary>
    /// Scene ids by [chapter type, slot]; rows are indexed directly by chapter type and each row
    /// holds sumNum slots.
    /// </summary>
    private int[,] sceneDataList;
    /// <summary>
    /// Number of slots used in each chapter row, award duplicates included.
    /// </summary>
    private int[] typeSceneNum;
    private int typeNum;
    private int sceneNum;
    private int awardNum;
    private int sumNum;

	//场景站点预设
	public GameObject postPrefab;
    public TweenRotation tr;
    public SGUIWrapContent contextPanel;
    public ChapterStarAwardPanel awardPanel;
    public GameObject RankingBN;
    private bool isStart;
    private int chapterNum;
    private int sceneId;
    private int chapterType;
    private float tempTickCount;
    private List<ScenePostInfo> postList = new List<ScenePostInfo>();
    private List<GameObject> postGoList = new List<GameObject>();
    private bool initPrefab;
    public bool setLastScene;

    public TweenPosition tp;
    public UISlider lightSlider;   
    
    public UIPanel infoPanel;
    /// <summary>
    /// Scroll limits for the post window; Update and ChangeChapterPanel move the right-hand limits
    /// by the current chapter's unused slots.
    /// </summary>
    private int minX1 = 255;
    private int maxX1 = -6542;
    private int minX2 = 322;
    private int maxX2 = 7119;
    private int tempX1;
    private int tempX2;
    private int startIndex;
    private int maxIndex = 34;

	/// <summary>
	/// The table is built here so it exists before Start or any Show; Hide runs last, after the
	/// listeners are wired.
	/// </summary>
	void Awake ()
	{
        uiCL.nodeNum = DataTableManager.sceneChapterMaxType + 1;
        typeNum = DataTableManager.sceneChapterMaxType + 1;
        typeSceneNum = new int[typeNum];
        // 32 scene slots plus 8 award slots give 40 slots per chapter.
        sceneNum = 32;
        awardNum = 8;
        sumNum = sceneNum + awardNum;
        sceneDataList = new int[typeNum, sumNum];
        UpdateDataList();

		Instance = this;
		touchGO.onDrag = ChangeDrag;
        gotoForward.onDrag = ChangeDrag;
        gotoForward.onClick = GotoForwardChapter;
        gotoNext.onDrag = ChangeDrag;
        gotoNext.onClick = GotoNextChapter;
        setLastScene = false;

		Hide();
	} 

    void Start()
    {
        // During the listed guide steps the map always opens at scene 1.
        if (Player.Instance.NewPlayerGuide == GuideStep.Step_Begin || 
            Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle1 ||
            Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard2 ||
            Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle2 ||
            Player.Instance.NewPlayerGuide == GuideStep.Step_EquipCard3 ||
            Player.Instance.NewPlayerGuide == GuideStep.Step_JoinBattle3 ||
            Player.Instance.NewPlayerGuide == GuideStep.Step_TreasureBox)
        {
            Player.Instance.LastSceneID = 1;
        }
        // Ids of 10001 and above, or ids not found in the scene table, fall back to the main
        // progress scene; if that is not found either, chapterNum becomes -1 and the panel stays
        // empty because ChangeChapterPanel and Update return early.
        if (Player.Instance.LastSceneID < 10001)
        {
            SceneData scene = DataTableManager.Instance.GetSceneDataByID(Player.Instance.LastSceneID);
            if (scene != null)
            {
                // Position of the scene inside its chapter; for example id 40 in chapter type 1
                // gives 40 - 32 - 1 = 7. ChangeChapterPanel uses it only when chapterType matches
                // the shown chapter.
                sceneId = scene.id - scene.chapterType * sceneNum - 1;
                chapterType = scene.chapterType;
                chapterNum = scene.chapterType;
                uiCL.OpenPos(chapterNum - 1);
            }
            else
            {
                scene = DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss);
                if (scene != null)
                {
                    chapterNum = scene.chapterType;
                    uiCL.OpenPos(chapterNum - 1);
                    Player.Instance.LastSceneID = Player.Instance.MainProgerss;
                }
                else
                {
                    chapterNum = -1;
                    uiCL.OpenPos(chapterNum);
                }
            }
        }
        else
        {
            SceneData scene = DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss);
            if (scene != null)
            {
                chapterNum = scene.chapterType;
                uiCL.OpenPos(chapterNum - 1);
                Player.Instance.LastSceneID = Player.Instance.MainProgerss;
            }
            else
            {
                chapterNum = -1;
                uiCL.OpenPos(chapterNum);
            }
        }
        ChangeChapterPanel(chapterNum);
        // Lets later Show calls refresh the chapter; the first refresh is the call just above.
        isStart = true;
    }

    //刷新滑竿
    void Update()
    {
        if (chapterNum < 0)
        {
            return;
        }
        // The right-hand limit is maxX1 shifted by 200 per unused slot. For example, with 30 slots
        // used the limit is -6542 + 10 * 200 = -4542, and x = -2145 gives (-2145 - 255) / (-4542 -
        // 255 - 3) = 0.5.
        if (infoPanel.transform.localPosition.x > minX1)
        {
            lightSlider.value = 0.0f;
        }
        else if (infoPanel.transform.localPosition.x < (maxX1 + (sumNum - typeSceneNum[chapterNum]) * 200))
        {
            lightSlider.value = 1.0f;
        }
        else
        {
            lightSlider.value = (infoPanel.transform.localPosition.x - minX1) /
                            ((maxX1 + (sumNum - typeSceneNum[chapterNum]) * 200) - minX1 - 3);
        }
    }
    
    //预设加载
    public void createPostGo()
    {
        // Seven posts are made once; initPrefab stops later Show calls from adding more.
        if (!initPrefab)
        {
            for (int i = 0; i < 7; i++)
            {
                GameObject tempGo = Instantiate(postPrefab) as GameObject;
                if (tempGo != null)
                {
                    tempGo.transform.parent = contextPanel.transform;
                    tempGo.transform.localScale = Vector3.one;
                    postGoList.Add(tempGo);

                    ScenePostInfo tempScript = tempGo.GetComponent<ScenePostInfo>();
                    postList.Add(tempScript);
                }
            }
            initPrefab = true;
        }
    }
	
	//刷新场景站点
    public void UpdatePost(GameObject go, int i1, int i2)
    {
        // Wrap callback in which i2 is the slot. A slot equal to the previous one is the award
        // post of that scene; otherwise it is a scene post, which is skipped when it already shows
        // this scene id or is inactive.
        if (i1 < typeSceneNum[chapterNum])
        {
            if (i2 > 0 && sceneDataList[chapterNum, i2] == sceneDataList[chapterNum, i2 - 1])
            {
                SceneAwardData tempAwardData = DataTableManager.Instance.GetSceneAwardByID(sceneDataList[chapterNum, i2]);
                ScenePostInfo currentPostInfoItem = go.GetComponent<ScenePostInfo>();
                if (tempAwardData != null && currentPostInfoItem != null)
                {
                    if (go.activeSelf)
                    {
                        currentPostInfoItem.OnInit(tempAwardData);
                    }
                }
                else
                {
                    Debug.LogError("sceneAwardData = null");
                }
            }
            else
            {
                SceneData tempData = DataTableManager.Instance.GetSceneDataByID(sceneDataList[chapterNum, i2]);
                ScenePostInfo currentPostInfoItem = go.GetComponent<ScenePostInfo>();
                if (currentPostInfoItem != null && tempData != null && 
                    currentPostInfoItem.sceneNum != tempData.id && go.activeSelf)
                {
                    currentPostInfoItem.OnInit((tempData.id - tempData.chapterType * sceneNum - 1), tempData);
                }
            }
        }
    }

    /// <summary>
    /// Fills one row per chapter type in the table's enumeration order, which must list each
    /// chapter's scenes together, since a type seen again after another restarts at slot 0. A scene
    /// with award data is written twice; for example scenes 33 (with an award) and 34 in type 1
    /// give slots 33, 33, 34 and typeSceneNum[1] = 3. More than 40 slots in one type would overflow
    /// the row.
    /// </summary>
    public void UpdateDataList()
    {
        Dictionary<int, SceneData> tempData = DataTableManager.Instance.GetSceneDataTable();
        int tempType = 0; //需用章节类型从0开始
        int tempId = 0;   //跟章节类型相对应的数据
        foreach (KeyValuePair<int, SceneData> pair in tempData)
        {
            if (tempType != pair.Value.chapterType)
            {
                tempId = 0;
                tempType = pair.Value.chapterType;
            }
            sceneDataList[tempType, tempId] = pair.Value.id;
            tempId++;
            typeSceneNum[tempType] = tempId;
            
            //查看这个场景是否有奖励
            SceneAwardData tempAwardData = DataTableManager.Instance.GetSceneAwardByID(pair.Value.id);
            if (tempAwardData != null)
            {
                sceneDataList[tempType, tempId] = pair.Value.id;
                tempId++;
                typeSceneNum[tempType] = tempId;
            }
        }
    }

    public override void Show()
    {   
        // Posts are created before base.Show, and the chapter is refreshed only once Start has
        // run, because Start does the first refresh itself.
        createPostGo();

        MainMenuPanel.Instance.panelType = PANELTYPE.ScenePanel;
        UpdateGetAwardState();
        base.Show();
        if (isStart)
        {
            ChangeChapterPanel(chapterNum);
        }
        if (Player.Instance.isPlayChapterLockEffect)
        {
            int chapterId = DataTableManager.Instance.GetChapterIDBySceneID(Player.Instance.MainProgerss);
            uiCL.PlayLockEffect(chapterId);
        }
    }
    
    //是否可以点击领取章节奖励
    public void UpdateGetAwardState()
    {
        uiCL.UpdateChildState();
    }
    
    /// <summary>
    /// The parameterless and GameObject forms both move one chapter on through ChangeDrag; the
    /// GameObject form is the onClick handler.
    /// </summary>
    public void GotoNextChapter()
    {
        Vector2 delta = new Vector2(0.0f, 1.0f);
        ChangeDrag(null, delta);
    }

    public void GotoForwardChapter(GameObject go)
    {
        Vector2 delta = new Vector2(0.0f, -1.0f);
        ChangeDrag(null, delta);
    }

    public void GotoNextChapter(GameObject go)
    {
        Vector2 delta = new Vector2(0.0f, 1.0f);
        ChangeDrag(null, delta);
    }
	
	//改变化章节状态
	private void ChangeDrag (GameObject go, Vector2 delta)
	{
        // This is set before the debounce, so even ignored drags mark the chapter.
        Instance.setLastScene = true; //save the play chapter message
        // Uses unscaled time; drags within 0.5 s of the last accepted one are ignored.
        float now = Time.realtimeSinceStartup;
        if (now - tempTickCount < 0.5)
        {
            return;
        }
        int i = chapterNum;
        tempTickCount = now;
        // Moving on is refused with notice 81034 while MainProgerss is below 1000, the scene after
        // it exists and the shown chapter is at or past that scene's chapter. For example, with
        // progress 40 and scene 41 in chapter 2, viewing chapter 2 blocks the move. The debounce
        // time has already been taken by this point.
        if (DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss+1) != null && delta.y > 0.0f
            && i >= DataTableManager.Instance.GetChapterIDBySceneID(Player.Instance.MainProgerss + 1)
            && Player.Instance.MainProgerss < 1000)
        {
            if (null != NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81034));
            }
            return;
        }

		uiCL.OnChange(delta.y > 0.0f);

        // The dial tween turns 30 degrees from its current angle in the drag direction, but only
        // when uiCL allows the slip.
        if (delta.y > 0.0f && uiCL.IsCanSlip(true))
        {
            Vector3 toAngle = tr.gameObject.transform.eulerAngles;
            toAngle.z += 30f;

            tr.from = tr.gameObject.transform.eulerAngles;
            tr.to = toAngle;
            tr.ResetToBeginning();
            tr.PlayForward();
        }
        else if (delta.y <= 0.0f && uiCL.IsCanSlip(false))
        {
            Vector3 toAngle = tr.gameObject.transform.eulerAngles;
            toAngle.z -= 30f;

            tr.from = tr.gameObject.transform.eulerAngles;
            tr.to = toAngle;
            tr.ResetToBeginning();
            tr.PlayForward();
        }
	}

    //编辑章节信息
    public void UpdateChapterStarAwardPanel(int n)
    {
        awardPanel.UpdatePanelInfo(n);
    }

    //更新编辑章节信息
    public void ReupdateChapterStarAwardPanel()
    {
        awardPanel.ReupdatePanelInfo();
    }
    
    //拉构更改章节数
    public void ChangeChapterPanel(int n)
    {
        if (n < 0)
        {
            return;
        }
        // Wrap indices run over the chapter's used slots only.
        contextPanel.maxIndex = typeSceneNum[n] - 1;
        contextPanel.onInitializeItem = UpdatePost;
        chapterNum = n;

        tempX1 = minX1;
        tempX2 = minX2;
        startIndex = -1;
        // Only the chapter of the last played scene opens scrolled to it. startIndex = sceneId +
        // (sceneId + 1) / 4 with integer division, so sceneId 7 gives 9 and both edges shift by 9
        // item sizes.
        if (chapterType == chapterNum)
        {
            startIndex = sceneId + (sceneId + 1) / 4;
            tempX1 -= contextPanel.itemSize * startIndex;
            tempX2 += contextPanel.itemSize * startIndex;
        }

        // temp is the chapter's unused slot count. The window edges are clamped so they never pass
        // the chapter's last item: the left edge takes the larger of tempX1 and temp1, and the
        // right edge the smaller of tempX2 and temp2.
        int temp = (sceneNum + awardNum - typeSceneNum[chapterNum]);
        int temp1 = maxX1 + contextPanel.itemSize * temp;
        int temp2 = maxX2 - contextPanel.itemSize * temp;
        contextPanel.ResetWindow((tempX1 > temp1 ? tempX1 : temp1),
            (tempX2 < temp2 ? tempX2 : temp2));
        // The top-post callback is cleared while UpdateTopChildren runs and is only set again at
        // the end.
        contextPanel.onInitTopPrefabs = null;
        contextPanel.UpdateTopChildren();

        // Caps startIndex against maxIndex; for example a full 40-slot chapter gives 34 - 0 - 1 =
        // 33.
        int tempEnd = maxIndex - (sceneNum + awardNum - typeSceneNum[chapterNum]) - 1;
        if (startIndex > tempEnd)
        {   
            startIndex = tempEnd;
        }

        // Children are placed and filled from startIndex only when there is a start position and
        // the chapter uses more than 8 slots.
        if (startIndex > 0 && temp < 32)
        {
            contextPanel.SetChildrenPosition(startIndex);
            contextPanel.onInitPrefabs = OnInitPost;
            contextPanel.UpdateChildren(startIndex);
        }

        UpdateChapterStarAwardPanel(chapterNum);

        contextPanel.onInitTopPrefabs = OnInitTopPost;

        // The slide-in tween starts after 0.05 s through Invoke, which finds StartPlayTween by
        // name.
        Invoke("StartPlayTween", 0.05f);
    }

    private void StartPlayTween()
    {
        if (tp)
        {
            tp.ResetToBeginning();
            tp.PlayForward();
        }
    }

	/// <summary>
	/// Same chapter lookup as Start for the given scene, but it only reopens uiCL and resets item
	/// positions; the post window is not rebuilt here.
	/// </summary>
	public void ChangeBattlePanel(int sceneID, int chapterTypeNum)
	{
        if (sceneID < 10001)
        {
            SceneData scene = DataTableManager.Instance.GetSceneDataByID(sceneID);
            if (scene != null)
            {
                sceneId = scene.id - scene.chapterType * sceneNum - 1;
                chapterType = scene.chapterType;
                chapterNum = scene.chapterType;
                uiCL.OpenPos(chapterNum - 1);
            }
            else
            {
                scene = DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss);
                if (scene != null)
                {
                    chapterNum = scene.chapterType;
                    uiCL.OpenPos(chapterNum - 1);
                    sceneID = Player.Instance.MainProgerss;
                }
                else
                {
                    chapterNum = -1;
                    uiCL.OpenPos(chapterNum);
                }
            }
        }
        else
        {
            SceneData scene = DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss);
            if (scene != null)
            {
                chapterNum = scene.chapterType;
                uiCL.OpenPos(chapterNum - 1);
                sceneID = Player.Instance.MainProgerss;
            }
            else
            {
                chapterNum = -1;
                uiCL.OpenPos(chapterNum);
            }
        }
        uiCL.InitItemPos();
        if (frameEffect)
        {
            frameEffect.SetActive(false);
        }
	}

    public void OnInitTopPost(List<Transform> posts)
    {
        InitPost(posts, 0);
    }

    public void OnInitPost(List<Transform> posts, int id)
    {
        InitPost(posts, id);
    }

    /// <summary>
    /// Fills posts from slot id onward, with posts[k] taking slot id + k, for at most as many slots
    /// as the chapter uses; for example id 9 with 7 posts fills slots 9 to 15. Award and scene
    /// posts are told apart as in UpdatePost, and inactive posts are skipped.
    /// </summary>
    private void InitPost(List<Transform> posts, int id)
    {
        int length = (posts.Count < typeSceneNum[chapterNum] ? posts.Count : typeSceneNum[chapterNum]);
        for (int i = id; i < length + id; i++)
        {
            if (i > 0 && sceneDataList[chapterNum, i] == sceneDataList[chapterNum, i - 1])
            {
                SceneAwardData tempAwardData = DataTableManager.Instance.GetSceneAwardByID(sceneDataList[chapterNum, i]);
                ScenePostInfo currentPostInfoItem = posts[i - id].GetComponent<ScenePostInfo>();

                if (tempAwardData != null && currentPostInfoItem != null && posts[i - id].gameObject.activeSelf)
                {
                    currentPostInfoItem.OnInit(tempAwardData);
                }
            }
            else
            {
                SceneData tempData = DataTableManager.Instance.GetSceneDataByID(sceneDataList[chapterNum, i]);
                ScenePostInfo currentPostInfoItem = posts[i - id].GetComponent<ScenePostInfo>();

                if (tempData != null && currentPostInfoItem != null && posts[i - id].gameObject.activeSelf)
                {
                    currentPostInfoItem.OnInit((tempData.id - tempData.chapterType * sceneNum - 1), tempData);
                }
            }
        }
    }
    public void OpenaSceneRankingPanel()
    {
        if (null != BountyRankingPanel.Instance)
        {
            // Below the configured level, notice 81427 is formatted with that level and shown.
            // This gate applies only while NoticePanel exists; otherwise the ranking opens at any
            // level.
            if (Player.Instance.PLAYERSAVEINFO.level < GameConfigManager.gameConfig.scenerank_open_level && 
                null != NoticePanel.Instance)
            {
                string tempContent = string.Format(
                    DataTableManager.Instance.GetTxtDataByID(81427), GameConfigManager.gameConfig.scenerank_open_level);
                NoticePanel.Instance.ShowNotice(tempContent);
                return;
            }
            BountyRankingPanel.Instance.ShowByPanelType(RANKINGTYPE.SceneStartRanking);
        }
    }
}
