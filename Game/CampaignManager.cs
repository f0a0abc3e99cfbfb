/*
 * Enters a campaign stage by setting scene number and type on LogicManage, initialising
 * SceneInfoManage and switching to campaign logic. On exit, a win bumps the daily pass count, and
 * when the stage is beyond current progress it marks a first clear and raises progress. The scene
 * then ends with the pass time.
 */
using UnityEngine;

//讨伐(群魔乱舞)关卡的进入和结束; 结算与普通关卡一样走关卡结束消息
public class CampaignManager : MonoBehaviour {

    public static CampaignManager Instance;

    [HideInInspector]
    public int sceneNum;           //当前讨伐关卡
    [HideInInspector]
    public bool isFirstWin = false; //是否首次通关(回到讨伐界面时展示首通奖励)

    void Awake()
    {
        Instance = this;
    }

    public void EnterCampaign(int id)
    {
        sceneNum = id;
        isFirstWin = false;
        LogicManage.Instance.SceneNum = id;
        LogicManage.Instance.SceneType = 1;
        SceneInfoManage.Instance.Init(id);
        LogicManage.Instance.ChangeLogic(LOGICMODE.Campaign);
    }

    public void ExitCampaign(int win)
    {
        if (win == 1)
        {
            Player.Instance.UpdateLimitInfo("passCampaign", Player.Instance.GetdailyLimitTimes("passCampaign") + 1, Player.Instance.GetdailyLimitAward("passCampaign"));
        }
        if (win == 1 && sceneNum > Player.Instance.CampaignProgerss)
        {
            isFirstWin = true;
            Player.Instance.CampaignProgerss = sceneNum;
        }
        LogicManage.Instance.OnSceneEnd(win, SceneInfoManage.Instance.passTime);
    }
}
