/*
 * Switches scenes asynchronously while preloading the panels for the current logic mode, and holds
 * scene activation until both are ready. GotoSceneAsync stores the stage id and starts LoadScene.
 * LoadScene calls beginLoad, starts the level load with activation held, and waits for the level
 * and the panels together while publishing their average in progress. It then activates the scene
 * and waits for it to finish. Finally it sets progress to 1 and calls endLoad.
 * LogicManage.Instance.m_eMode must already be the target mode, because that mode selects the
 * preloader.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 场景切换：异步加载场景，同时预加载目标场景的界面，都好了才激活场景；进度给加载界面显示
/// </summary>
public class SceneManager : MonoBehaviour
{
    public static SceneManager Instance;

    //当前关卡表ID（场景怪物池用）
    public int curSceneID;
    public float progress;

    void Awake()
    {
        Instance = this;
        // Kept across loads, so the loading coroutine running on this object survives the scene it
        // replaces.
        DontDestroyOnLoad(gameObject);
    }

    public void GotoSceneAsync(string sceneName, Action beginLoad = null, Action endLoad = null, int sceneID = 0)
    {
        // Set before loading starts, so the new scene can read the stage id while it loads.
        curSceneID = sceneID;
        StartCoroutine(LoadScene(sceneName, beginLoad, endLoad));
    }

    IEnumerator LoadScene(string sceneName, Action beginLoad, Action endLoad)
    {
        if (beginLoad != null)
            beginLoad();
        progress = 0f;
        AsyncOperation op = Application.LoadLevelAsync(sceneName);
        // While activation is held, Unity stops the operation's progress at 0.9 and isDone stays
        // false. That is why the wait below checks 0.9 instead of isDone.
        op.allowSceneActivation = false;

        Func<bool> isLoadOK;
        Func<float> loadProcess;
        BeforeInitPanel(LogicManage.Instance.m_eMode, out isLoadOK, out loadProcess);
        while (op.progress < 0.9f || !isLoadOK())
        {
            // The average of level and panel progress. For example, 0.9 and 0.4 give 0.65.
            progress = (op.progress + loadProcess()) * 0.5f;
            yield return null;
        }

        // Activation waits until the panels report loaded, so they are ready when the new scene
        // starts.
        op.allowSceneActivation = true;
        while (!op.isDone)
            yield return null;
        progress = 1f;
        if (endLoad != null)
            endLoad();
    }

    //按逻辑模式预加载目标场景的界面
    void BeforeInitPanel(LOGICMODE mode, out Func<bool> isLoadOK, out Func<float> loadProcess)
    {
        // Each mode picks a preloader and its two status callbacks. PK, CrossRank, VieWeapon and
        // FriendPK share PKPanelManage. Any mode not listed falls back to BattlePanelManage.
        switch (mode)
        {
            case LOGICMODE.Login:
                // Only the login preloader receives this component as an argument.
                LoginPanelManage.BeforeInitPanel(this);
                isLoadOK = LoginPanelManage.IsLoadOK;
                loadProcess = LoginPanelManage.LoadProcess;
                break;
            case LOGICMODE.Capital:
                PanelManage.BeforeInitPanel();
                isLoadOK = PanelManage.IsLoadOK;
                loadProcess = PanelManage.LoadProcess;
                break;
            case LOGICMODE.PK:
            case LOGICMODE.CrossRank:
            case LOGICMODE.VieWeapon:
            case LOGICMODE.FriendPK:
                PKPanelManage.BeforeInitPanel();
                isLoadOK = PKPanelManage.IsLoadOK;
                loadProcess = PKPanelManage.LoadProcess;
                break;
            case LOGICMODE.Siege:
                SiegePanelManage.BeforeInitPanel();
                isLoadOK = SiegePanelManage.IsLoadOK;
                loadProcess = SiegePanelManage.LoadProcess;
                break;
            case LOGICMODE.GrabGrain:
                GrabGrainPanelManage.BeforeInitPanel();
                isLoadOK = GrabGrainPanelManage.IsLoadOK;
                loadProcess = GrabGrainPanelManage.LoadProcess;
                break;
            case LOGICMODE.BossHunting:
                BossHuntingPanelManage.BeforeInitPanel();
                isLoadOK = BossHuntingPanelManage.IsLoadOK;
                loadProcess = BossHuntingPanelManage.LoadProcess;
                break;
            case LOGICMODE.CrossPKScene:
                CrossPKPanelManage.BeforeInitPanel();
                isLoadOK = CrossPKPanelManage.IsLoadOK;
                loadProcess = CrossPKPanelManage.LoadProcess;
                break;
            case LOGICMODE.Guide:
                GuidPanelmanage.BeforeInitPanel();
                isLoadOK = GuidPanelmanage.IsLoadOK;
                loadProcess = GuidPanelmanage.LoadProcess;
                break;
            default:
                BattlePanelManage.BeforeInitPanel();
                isLoadOK = BattlePanelManage.IsLoadOK;
                loadProcess = BattlePanelManage.LoadProcess;
                break;
        }
    }
}
