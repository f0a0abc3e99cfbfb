/*
 * Runs and displays a chain of single quick passes on one scene. StartQuickPass stores the scene
 * and the continue flag, then asks JoinBattlePanel to start. Each time AddInfo receives a result,
 * it shows the panel, stores the first entry, counts a daily use and adds one row. When
 * continuing, it schedules StartNextPass half a second later, which sends another one-pass request
 * unless no passes remain, energy runs short or BreakQuickPass has been called. The chain goes on
 * only while AddInfo is called again. Hide refuses to close until every stored result has a row,
 * and fills in any missing ones first.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

/// <summary>
/// Desc: 连续挑战Panel
/// </summary>
public class QuickPassSceneResultPanel : PanelCommon
{
    #region Field - Private
    /// <summary>
    /// Instance
    /// </summary>
    private static QuickPassSceneResultPanel instance;

    /// <summary>
    /// resultList
    /// </summary>
    private List<QuickPassSceneReply.PassResult> resultList = new List<QuickPassSceneReply.PassResult>();

    /// <summary>
    /// prefabList
    /// </summary>
    private List<GameObject> prefabList = new List<GameObject>();

    /// <summary>
    /// isContinueQuickPass
    /// </summary>
    private bool isContinueQuickPass;

    /// <summary>
    /// mySceneID
    /// </summary>
    private int mySceneID;

    /// <summary>
    /// isBreak
    /// </summary>
    private bool isBreak;
    #endregion

    #region Field -Public
    /// <summary>
    /// cellPrefab文件
    /// </summary>
    public GameObject quickPassResultCell;

    /// <summary>
    /// scrollview
    /// </summary>
    public UIScrollView infoView;

    /// <summary>
    /// uigrid
    /// </summary>
    public UIGrid infoGrid;

    /// <summary>
    /// 结束战斗按钮，有播放结果的时候隐藏
    /// </summary>
    public GameObject button;
    #endregion

    #region Property
    /// <summary>
    /// Instance
    /// </summary>
    public static QuickPassSceneResultPanel Instance
    {
        get { return instance; }
    }
    #endregion
    #region Method - MonoBehaviour

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        instance = this;

        // Both lists are empty at this point, so Hide passes its row check and hides the panel.
        this.Hide();
    }
    #endregion

    #region Method - Override
    /// <summary>
    /// 隐藏Panel
    /// </summary>
    public override void Hide()
    {
        // A first close while rows are missing only adds them in one go and keeps the panel open;
        // a second close then passes this check.
        if (prefabList.Count != resultList.Count)
        {
            this.AddaLeftResultTopanel();
            return;
        }
        // Rows and results are both emptied, so the next chain numbers its rows from 1 again.
        foreach (GameObject go in prefabList)
        {
            DestroyImmediate(go);
        }
        prefabList.Clear();
        resultList.Clear();
        // Restores the scene panel's frame effect, which Show switches off.
        if (ScenePanel.Instance && ScenePanel.Instance.IsShow() && ScenePanel.Instance.frameEffect != null)
        {
            ScenePanel.Instance.frameEffect.SetActive(true);
        }
        base.Hide();
    }

    /// <summary>
    /// 显示Panel
    /// </summary>
    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.QuickPassScenePanel;
        }

        if (ScenePanel.Instance && ScenePanel.Instance.IsShow() && ScenePanel.Instance.frameEffect != null)
        {
            ScenePanel.Instance.frameEffect.SetActive(false);
        }

        base.Show();
        // The button stays hidden while a chain runs; AddInfo, StartNextPass or the row methods
        // turn it on when the chain ends.
        button.SetActive(false);
    }
    #endregion

    #region Method - Public
    /// <summary>
    /// StartQuickPass
    /// </summary>
    public void StartQuickPass(bool isContinue, int sceneID)
    {
        isContinueQuickPass = isContinue;
        mySceneID = sceneID;
        // A stop requested during an earlier chain is cleared.
        isBreak = false;
        if (JoinBattlePanel.Instance)
        {
            JoinBattlePanel.Instance.QuickPassScene();
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="info">Info.</param>
    public void AddInfo(List<QuickPassSceneReply.PassResult> info)
    {
        // 显示
        this.Show();

        // Only the first entry of each reply is kept, and one row is added per call.
        resultList.Add(info[0]);

        // Adds one to the daily counter kept under the passPost key.
        long quickTimes = Player.Instance.GetdailyLimitTimes("passPost");
        Player.Instance.SetdailyLimitTimes("passPost", quickTimes + 1, -1);

        this.AddOneResultToPanel();
        if (isContinueQuickPass)
        {
            // The next request goes out 0.5 s after this row is added.
            Invoke("StartNextPass", 0.5f);
        }
        else
        {
            // Single pass: the list is reset to its start and the button appears at once.
            infoView.ResetPosition();
            infoGrid.Reposition();
            this.button.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the next pass.
    /// </summary>
    public void StartNextPass()
    {
        int mainStage = GameConfigManager.gameConfig.mainlineconsumelife;
        // The chain ends when the scene has no passes left, energy is below the configured cost
        // per stage, or BreakQuickPass was called; the view is then moved to the end and the
        // button is shown.
        if (Player.Instance.GetPassNum(mySceneID) < 1 ||
            Player.Instance.Energy < mainStage ||
            isBreak)
        {
            infoView.SetDragAmount(0, 1, false);
            infoGrid.Reposition();
            this.button.SetActive(true);
            return;
        }
        QuickPassScene msg = new QuickPassScene();
        msg.sceneID = mySceneID;
        // Each request asks for one pass, so results arrive and are shown one at a time.
        msg.count = 1;
        NetworkManager.Instance.quickPassScene.SendMessage(msg);
    }

    /// <summary>
    /// 停止连续挑战
    /// </summary>
    public void BreakQuickPass()
    {
        // Only StartNextPass reads this, so the pass already under way still completes and is
        // shown.
        isBreak = true;
    }

    /// <summary>
    /// 增加一条结果到Panel
    /// </summary>
    public void AddOneResultToPanel()
    {
        // Adds a row for the first stored result that has none; index ends as that result's
        // 1-based position, which the cell also uses as its title number.
        if (prefabList.Count < resultList.Count)
        {
            int index = 0;
            foreach (QuickPassSceneReply.PassResult result in resultList)
            {
                index++;
                if (index - 1 == prefabList.Count)
                {
                    GameObject newGo = Instantiate(quickPassResultCell) as GameObject;
                    if (newGo != null)
                    {
                        QuickPassSceneResultCell cellPrefab = newGo.transform.FindChild("QuickPassSceneResult").GetComponent<QuickPassSceneResultCell>();
                        prefabList.Add(newGo);
                        infoGrid.AddChild(newGo.transform);
                        cellPrefab.UpdateInfo(index, result.addExp, result.money, result.items, result.drops);
                        newGo.transform.localScale = Vector3.one;
                        break;
                    }
                }
            }

            // With two or fewer results the view just resets. Otherwise it moves to the end, the
            // two rows before the newest slide up and the newest scales in; for example, at index
            // 5 rows 3 and 4 slide and row 5 scales.
            if (resultList.Count <= 2)
            {
                infoView.ResetPosition();
                infoGrid.Reposition();
            }
            else
            {
                infoView.SetDragAmount(0, 1, false);
                infoGrid.Reposition();

                int i = 0;
                foreach (GameObject go1 in prefabList)
                {
                    i++;
                    if (index >= 5 && i == index - 2)
                    {
                        QuickPassSceneResultCell cellPrefab = go1.transform.FindChild("QuickPassSceneResult").GetComponent<QuickPassSceneResultCell>();
                        cellPrefab.PlayMyTweenPosition();
                    }
                    if (index >= 4 && i == index - 1)
                    {
                        QuickPassSceneResultCell cellPrefab = go1.transform.FindChild("QuickPassSceneResult").GetComponent<QuickPassSceneResultCell>();
                        cellPrefab.PlayMyTweenPosition();
                    }
                    if (i == index)
                    {
                        QuickPassSceneResultCell cellPrefab = go1.transform.FindChild("QuickPassSceneResult").GetComponent<QuickPassSceneResultCell>();
                        cellPrefab.PlayMyTweenScale();
                    }
                }
            }
        }
        else
        {

            // Nothing is left to add: the view is moved to the end when there are several rows,
            // and the button is shown.
            if (resultList.Count > 1)
            {
                infoView.SetDragAmount(0, 1, false);
                infoGrid.Reposition();
            }
            this.button.SetActive(true);

        }
    }
    /// <summary>
    /// 增加剩余结果到Panel
    /// </summary>
    public void AddaLeftResultTopanel()
    {
        // Used by Hide: builds rows, in order, for every result from the first missing one onward,
        // with no tweens.
        if (prefabList.Count < resultList.Count)
        {
            int index = 0;
            foreach (QuickPassSceneReply.PassResult result in resultList)
            {
                index++;
                if (index - 1 >= prefabList.Count)
                {
                    GameObject newGo = Instantiate(quickPassResultCell) as GameObject;
                    if (newGo != null)
                    {
                        QuickPassSceneResultCell cellPrefab = newGo.transform.FindChild("QuickPassSceneResult").GetComponent<QuickPassSceneResultCell>();
                        prefabList.Add(newGo);
                        infoGrid.AddChild(newGo.transform);
                        cellPrefab.UpdateInfo(index, result.addExp, result.money, result.items, result.drops);
                        newGo.transform.localScale = Vector3.one;
                    }
                }
            }
            if (resultList.Count > 1)
            {
                infoView.SetDragAmount(0, 1, false);
                infoGrid.Reposition();
            }
        }
        // The button is shown even when no row was missing.
        this.button.SetActive(true);
    }
    #endregion
}
