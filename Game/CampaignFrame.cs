/*
 * Drives one node on the campaign map, which is either a battle scene or an award chest, and its
 * look and tap behaviour depend on the player's progress. The battle overload of OnInit sets
 * SceneType to 1. It locks or unlocks the node, draws the power number from digit sprites and
 * fills an optional boss badge. The award overload sets SceneType to 2 and hands the lit or dark
 * state to UpdateGetAwardFlag. ClickMe and ShowBossPanel read the scene data, the unlock
 * prerequisite and the boss fields that OnInit stores, so OnInit has to run before any of them.
 */
using UnityEngine;

public class CampaignFrame : MonoBehaviour {
    [HideInInspector]
	public int sceneNum;
	
    [HideInInspector]
	public int index = 0;

    public GameObject lockScene;
    
    public UITexture bossPic;

    public UITexture panelBk;

    public UITexture panelPic;

    public UISprite awardBK;

    public UILabel txtLabel1;
    public UILabel txtLabel2;

    /// <summary>
    /// ClickMe branches on this value: 1 takes the battle path and 2 takes the award path.
    /// </summary>
    public int SceneType
    {
        get;
        set;
    }

    //战役数据
    private CampaignSceneData myCampaignSceneData;
    private CampaignSceneData finalCampaignSceneData;//前一关卡数据
    public bool isAwardScene;

    //宝箱数据
    private SceneAwardData myAwardData;

    public GameObject battleInfo;
    public UISprite[] battlePoint;
    public UISprite battleWan;

    /// <summary>
    /// Maps a decimal digit 0–9 to the sprite name that draws it. The digit is the array index.
    /// </summary>
    private string[] numberName = new string[] {
		"Main_ZhanLi_0","Main_ZhanLi_1","Main_ZhanLi_2","Main_ZhanLi_3","Main_ZhanLi_4",
		"Main_ZhanLi_5","Main_ZhanLi_6","Main_ZhanLi_7","Main_ZhanLi_8","Main_ZhanLi_9"
	};

    public GameObject finishGo;
    public UILabel unLockLevel;
    public UILabel sceneName;

    public UILabel firstWinTips;

    public GameObject baoXiang;
    public GameObject haveGet;
	
	public GameObject awardFalg;

    public GameObject bossPanel;
    public ShowItemInfo bossInfo;

    private int bossId;
    private bool bossKilled = false;

    /// <summary>
    /// Fills the two static captions from the text table. The second one gets a trailing colon.
    /// </summary>
    private void Awake()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80689);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80690)+":";

    }
    private int needScene;
    private SceneData needScenedata;
    /// <summary>
    /// Sets the node up as a battle scene. bossID values of zero or below hide the boss badge and
    /// store -1 as the boss id.
    /// </summary>
    public void OnInit(int inIndex, CampaignSceneData tempData, int bossID = -1, bool killed = false)
    {
        firstWinTips.gameObject.SetActive(false);
        myCampaignSceneData = tempData;
        sceneNum = myCampaignSceneData.id;
        index = inIndex;

        SceneType = 1;
        isAwardScene = false;

        // Holds the scene whose id is one lower than this one. It may be null, and both unlock
        // messages check for that.
        finalCampaignSceneData = DataTableManager.Instance.GetCampaignSceneData(myCampaignSceneData.id - 1);

        needScenedata = DataTableManager.Instance.GetSceneDataByID(myCampaignSceneData.needScenePass);
        // Gives the scene's position inside its chapter. For example, needScenePass 70 with
        // chapterType 2 gives 70 − 64 = 6, and the messages show it as chapter 3, scene 6.
        needScene = myCampaignSceneData.needScenePass - 32 * needScenedata.chapterType;


        bossPic.gameObject.SetActive(true);
        awardBK.gameObject.SetActive(false);
        //修改背景资源
        IconData icondata = DataTableManager.Instance.GetIconDataByID(myCampaignSceneData.bossPic);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icondata.texture, bossPic));

        sceneName.text = "" + DataTableManager.Instance.GetTxtDataByID(myCampaignSceneData.postName);

        // The node is open only when the main story has reached the required scene and this id is
        // at most one past campaign progress. With CampaignProgerss 4, ids 1–5 are open and ids 6
        // and above are locked.
        if (myCampaignSceneData.needScenePass <= Player.Instance.MainProgerss && myCampaignSceneData.id <= Player.Instance.CampaignProgerss + 1)
        {
            lockScene.SetActive(false);

            bossPic.color = Color.white;

            panelBk.color = Color.white;
            panelPic.color = Color.white;

            // Only the one scene right after current progress shows its gold figure as the
            // first-win hint.
            if (myCampaignSceneData.id == Player.Instance.CampaignProgerss + 1)
            {
                firstWinTips.gameObject.SetActive(true);
                firstWinTips.text = myCampaignSceneData.gold.ToString();
            }
        }
        else
        {
            // The unmet main-story requirement is checked first. The previous-scene message shows
            // only when the main story is satisfied and campaign progress is what falls short.
            if (Player.Instance.MainProgerss < myCampaignSceneData.needScenePass)
            {
                unLockLevel.text = string.Format(
                DataTableManager.Instance.GetTxtDataByID(80210), staticFun.PostNum(needScenedata.chapterType + 1), staticFun.PostNum(needScene));
            }
            else
            {
                if (Player.Instance.CampaignProgerss + 1 < myCampaignSceneData.id && finalCampaignSceneData != null)
                {
                    unLockLevel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80211)
                        , DataTableManager.Instance.GetTxtDataByID(finalCampaignSceneData.postName));
                }
            }

            lockScene.SetActive(true);

            bossPic.color = Color.black;

            panelBk.color = Color.black;
            panelPic.color = Color.black;
        }

        battleInfo.SetActive(true);
        int battlePointData = myCampaignSceneData.battlePoint;

        // Values of one million or more are divided by 10000 and the extra sprite is turned on.
        // For example, 1234567 becomes 123.
        if (battlePointData >= 1000000)
        {
            battleWan.enabled = true;
            battlePointData = battlePointData / 10000;
        }
        else
        {
            battleWan.enabled = false;
        }

        // Digits are written from the least significant one, so 123 puts the sprites for 3, 2 and
        // 1 into slots 0, 1 and 2. Once the value reaches zero, every remaining slot is disabled,
        // so a power of 0 shows no digits at all.
        for (int i = 0; i < battlePoint.Length; i++)
        {
            if (battlePointData > 0)
            {
                battlePoint[i].enabled = true;

                int num = battlePointData % 10;

                battlePoint[i].spriteName = numberName[num];

                battlePointData = battlePointData / 10;

            }
            else
            {
                battlePoint[i].enabled = false;
            }
        }

        InitBossPic();

        baoXiang.SetActive(false);
        haveGet.SetActive(false);

        if (bossID > 0)
        {
            bossId = bossID;
            bossKilled = killed;

            bossPanel.SetActive(true);
            // The boss's quality picks its badge background, and quality + 5 is what the icon
            // widget receives.
            BossComeonData tempBossData = DataTableManager.Instance.GetBossComeonDataByID(bossID);

            bossInfo.InitByIcon(tempBossData.bossIcon, DataTableManager.Instance.GetTxtDataByID(tempBossData.bossName), (tempBossData.bossquality+5));
            bossInfo.iconBg.gameObject.SetActive(false);

            CampaignPanel.Instance.UpdateIconBg(bossInfo.bk, tempBossData.bossquality);

            // A killed boss gets the killed flag and a black tint, and ShowBossPanel later refuses
            // to open it.
            if (killed)
            {
                bossInfo.killedflag.SetActive(true);
                bossInfo.icon.color = Color.black;
                bossInfo.bk.color = Color.black;
            }
        }
        else
        {
            bossId = -1;
            bossPanel.SetActive(false);

        }

    }

    /// <summary>
    /// Sets the node up as an award chest. The battle-only widgets are hidden, so ClickMe takes the
    /// SceneType 2 path.
    /// </summary>
    public void OnInit(int inIndex, SceneAwardData tempData)
    {
        bossPanel.SetActive(false);

        firstWinTips.gameObject.SetActive(false);

        battleInfo.SetActive(false);
        myAwardData = tempData;
        sceneNum = myAwardData.id;

        SceneType = 2;
        isAwardScene = true;

        sceneName.text = DataTableManager.Instance.GetTxtDataByID(80212);

        // In award mode this field holds the next scene to play, not the previous one. Only the
        // fresh lookup in ClickMe uses that value.
        finalCampaignSceneData = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss+1);

        // The award's id also serves as a campaign-scene id. UpdateGetAwardFlag uses the resulting
        // scene to decide the lit state, and that scene may be null.
        myCampaignSceneData = DataTableManager.Instance.GetCampaignSceneData(myAwardData.id);

        bossPic.gameObject.SetActive(false);

        awardBK.gameObject.SetActive(true);

        //资源统一处理
        StartCoroutine(IconManage.instance.SetIcon("UI_SceneMiniPic_Prefab",awardBK,"UI_Scene_JL",null));
        
        UpdateGetAwardFlag();
    }


    //更新该场景已经通过的次数标记  
    public void RefreshFinishGo()
    {
        // finishGo shows only when scene info exists and the pass count is still below the allowed
        // number of passes. For example, 1 pass out of 3 shows it, and 3 out of 3 hides it.
        int passnum = Player.Instance.GetPassNum(myCampaignSceneData.id);

        SceneInfoData tempSceneInfo = DataTableManager.Instance.GetSceneInfoData(myCampaignSceneData.id);

        if (tempSceneInfo == null || passnum >= tempSceneInfo.passtimes)
        {
            finishGo.SetActive(false);
        }
        else
        {
            finishGo.SetActive(true);
        }

    }

    public void UpdateGetAwardFlag()
    {
        // List.Find returns the matching element itself, or 0 when nothing matches. A positive
        // result therefore means this award id is recorded as already claimed.
        int setIndex = Player.Instance.SceneAwardInfo.Find(i => { return i == myAwardData.id; });

        if (setIndex > 0)
        {
            haveGet.SetActive(true);
			awardFalg.SetActive(false);
            UISprite baoXiangSprite = baoXiang.GetComponent<UISprite>();
            baoXiangSprite.color = Color.white;
            awardBK.color = Color.white;

            baoXiang.SetActive(false);

        }
        else
        {
            haveGet.SetActive(false);
			awardFalg.SetActive(true);
            UISprite baoXiangSprite = baoXiang.GetComponent<UISprite>();
            baoXiangSprite.color = Color.white;
            awardBK.color = Color.white;

            baoXiang.SetActive(true);
        }

        // Awards whose scene id is below the next playable scene are lit. With CampaignProgerss 4,
        // ids 1–4 are lit, while 5 and above are tinted black and lose their flag. A missing scene
        // also counts as lit.
        if (myCampaignSceneData == null || myCampaignSceneData.id < Player.Instance.CampaignProgerss + 1)
        {
            lockScene.SetActive(false);

            bossPic.color = Color.white;
            panelBk.color = Color.white;
            panelPic.color = Color.white;

        }
        else
        {
            lockScene.SetActive(false);
            bossPic.color = Color.black;
            panelBk.color = Color.black;
            panelPic.color = Color.black;
            UISprite baoXiangSprite = baoXiang.GetComponent<UISprite>();
            baoXiangSprite.color = Color.black;
            awardBK.color = Color.black;
			awardFalg.SetActive(false);
        }

    }

    /// <summary>
    /// Loads the boss texture for the current scene's icon entry. The load runs on the shared
    /// coroutine host, so it keeps running even if this node is deactivated.
    /// </summary>
    public void InitBossPic()
    {
        //修改背景资源
        IconData icondata = DataTableManager.Instance.GetIconDataByID(myCampaignSceneData.bossPic);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icondata.texture, bossPic));
    }

    //调用ShowPanel的方法
    public void ClickMe()
    {
        // Handles a tap on a battle node in three steps. When campaign progress is short, it shows
        // a notice naming the previous scene. Otherwise, when the main story is short, it shows a
        // notice with chapter and scene. Only when both are met does it open the scene's tips
        // panel.
        if (SceneType == 1)
        {
            if (myCampaignSceneData != null && Player.Instance != null)
            {
                if (Player.Instance.CampaignProgerss + 1 < myCampaignSceneData.id)
                {
                    if (NoticePanel.Instance != null && finalCampaignSceneData != null)
                    {
                        NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80213)
                        , DataTableManager.Instance.GetTxtDataByID(finalCampaignSceneData.postName)), 0);
                    }
                }
                else
                {
                    if (Player.Instance.MainProgerss < myCampaignSceneData.needScenePass)
                    {
                        if (NoticePanel.Instance != null)
                        {
                            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(80214), needScenedata.chapterType+1, needScene), 0);
                        }
                    }
                    else
                    {
                        ShowPanel.Inst.ShowCampaignTipsPanel(myCampaignSceneData);
                    }
                }
            }
        }
        else
        {
            // Looks up the next playable scene again on every tap. The chest opens when its
            // chapter is no later than that scene's chapter, or when either lookup fails.
            // Otherwise it shows a notice.
            CampaignSceneData finalCampaignSceneData = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.CampaignProgerss + 1);

            if (finalCampaignSceneData == null || myCampaignSceneData == null || myCampaignSceneData.chapterType <= finalCampaignSceneData.chapterType)
            {
                ShowPanel.Inst.ShowJoinBattlePanel(null, myAwardData, true);
            }
            else
            {
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80215), 0);
            }
        }
    }

    /// <summary>
    /// Only acts when OnInit has stored a boss. A killed boss shows a notice and stops there, and
    /// any other boss opens the info panel for the stored bossId.
    /// </summary>
    public void ShowBossPanel()
    {
        if (bossKilled)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80216),0);
            }

            return;
        }

        if (CampaignPanel.Instance)
        {
            CampaignPanel.Instance.ShowBossInfoPanel(bossId);
        }
    }
}
