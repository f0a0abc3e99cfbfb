/*
 * Runs the boss-raid flow. EnterBossComeOn loads the boss's scene and switches the logic mode.
 * ExitBossComeOn reports the result and requests a fresh boss list. Update also requests the list
 * whenever the game enters the capital.
 */
using UnityEngine;

//BOSS来袭: 进入BOSS关卡, 结束后结算并刷新BOSS列表
public class BossComeOnManager : MonoBehaviour {

    public static BossComeOnManager Instance;

    private int bossID;

    private bool inCapital;

    void Awake()
    {
        Instance = this;
    }

    //每次回到主城时向服务器要一次BOSS列表
    void Update()
    {
        bool capital = LogicManage.Instance != null && LogicManage.Instance.m_eMode == LOGICMODE.Capital;
        // inCapital holds the previous frame's value, so the request fires only on the frame the
        // mode turns to Capital, not on every frame there. It also fires on the first frame if
        // play starts in the capital.
        if (capital && !inCapital)
        {
            NetworkManager.Instance.getBossComeonInfo.SendMessage(new Messages.RequestBossComeonInfo());
        }
        inCapital = capital;
    }

    public void EnterBossComeOn(int id)
    {
        BossComeonData data = DataTableManager.Instance.GetBossComeonDataByID(id);
        if (data == null)
        {
            // An id with no table row leaves every setting unchanged.
            return;
        }
        bossID = id;
        LogicManage.Instance.SceneNum = data.sceneid;
        LogicManage.Instance.SceneType = 2;
        SceneInfoManage.Instance.Init(data.sceneid);
        LogicManage.Instance.ChangeLogic(LOGICMODE.BossComeOn);
    }

    public void ExitBossComeOn(int win)
    {
        Debug.Log("ExitBossComeOn:" + bossID + "-" + win);
        // Passes the win flag and SceneInfoManage's passTime to LogicManage before requesting the
        // updated list.
        LogicManage.Instance.OnSceneEnd(win, SceneInfoManage.Instance.passTime);
        NetworkManager.Instance.getBossComeonInfo.SendMessage(new Messages.RequestBossComeonInfo());
    }
}
