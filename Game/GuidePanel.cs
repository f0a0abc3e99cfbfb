/*
 * Points the new-player guide at one UI object by temporarily reparenting it under this panel and
 * placing an arrow and an optional tip label at fixed offsets from it. UpdateInfo picks a target
 * by the player's guide step: it first returns any previous target, then starts a coroutine that
 * polls the scene once a second for the matching ScenePostInfo; SetGuideGO and SetCardPrefabGuide
 * take the target from the caller instead. While a target is held, Update keeps it at its original
 * world offset from its old parent, so it follows that parent, and drags the arrow and tip along.
 * ResetGuideGO undoes the reparenting and has to run before another target is taken, because
 * taking a new one does not return the previous.
 */
using UnityEngine;
using System.Collections;

public class GuidePanel : PanelCommon
{
    private static GuidePanel instance;
    public static GuidePanel Instance
    {
        get { return instance; }
    }
    private UIPanel cardPanel;              //卡牌列表
    private GameObject guideGO;             //指导目标
    private Transform guideGoParent;        //指导目标的原父物体
    public GameObject arrow;                //箭头
    public UILabel tips;                    //展示tips
    
    public GameObject clickBk;              //点击背景屏蔽框
    /// <summary>
    /// Restored by ResetGuideGO once the target is back under guideGoParent.
    /// </summary>
    private Vector3 guideLocalPos = Vector3.zero;       //指导目标的原localPosition
    /// <summary>
    /// Captured as parent.position minus target.position before reparenting; e.g. parent at
    /// (10,0,0) and target at (4,0,0) give (6,0,0), so Update keeps the target 6 units left of the
    /// parent.
    /// </summary>
    private Vector3 guideGoPos = Vector3.zero;          //指导目标的新position(和原position的差)
    private Vector3 arrowPos = Vector3.zero;            //箭头的localPosition
    private Vector3 tipsPos = Vector3.zero;             //tips的localPosition
    /// <summary>
    /// Hiding right after registration leaves the panel closed until Show or ShowGuide.
    /// </summary>
    void Awake()
    {
        instance = this;
        Hide();
    }

    void Update()
    {
        // Both references are needed; ResetGuideGO nulls them, which stops the tracking.
        if (guideGO != null && guideGoParent != null )
        {
            // The target follows its old parent in world space, while the arrow and tip take the
            // target's local position here plus their stored offsets.
            guideGO.transform.position = guideGoParent.position - guideGoPos;
            arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
            // A hidden tip is not moved and keeps its last position.
            if (tips.gameObject.activeSelf)
            {
                tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
            }
        }
    }

    /// <summary>
    /// Show always turns the click blocker on, while ShowGuide lets the caller choose; the
    /// main-screen effect is hidden only in the Main state and comes back in HideArrow.
    /// </summary>
    public override void Show()
    {
        clickBk.SetActive(true);
        if (MainMenuPanel.Instance.panelType == PANELTYPE.Main)
        {
            MainMenuPanel.Instance.HideMainEffect();
        }
        base.Show();
    }
    
    /// <summary>
    /// guide的显示和隐藏
    /// </summary>
    /// <param name="showBk"></param>将showbk改成false之后，guide显示完成之后背景是灰色的，不屏蔽鼠标点击事件
    public void ShowGuide(bool showBk)
    {
        // Unlike Show, this leaves the main-screen effect alone.
        if (showBk)
        {
            clickBk.SetActive(true);
        }
        else
        {
            clickBk.SetActive(false);
        }
        base.Show();
    }

    /// <summary>
    /// 更新提示人操作
    /// </summary>
    public void UpdateInfo()
    {
        // Each known step returns the previous target first and then starts its search coroutine
        // by name; any other step does nothing.
        switch (Player.Instance.NewPlayerGuide)
        {
            case GuideStep.Step_JoinBattle1:
                ResetGuideGO();
                StartCoroutine("FindFirstScene");
                break;
            case GuideStep.Step_JoinBattle2:
                ResetGuideGO();
                StartCoroutine("FindSecondScene");
                break;
            case GuideStep.Step_JoinBattle3:
                ResetGuideGO();
                StartCoroutine("FindThirdScene");
                break;
            //宝箱
            case GuideStep.Step_TreasureBox:
                ResetGuideGO();
                StartCoroutine("FindAward");
                break;
        }
    }
    /// <summary>
    /// 查找第一个关卡
    /// </summary>
    /// <returns></returns>
    private IEnumerator FindFirstScene()
    {
        // Searches all active ScenePostInfo objects once a second until one has scene number 1 and
        // type 1; there is no timeout, so the coroutine keeps polling for as long as none exists.
        guideGO = null;
        while (guideGO == null)
        {
            ScenePostInfo[] sceneInfos = FindObjectsOfType<ScenePostInfo>();
            foreach (ScenePostInfo info in sceneInfos)
            {
                if (info.GetSceneNum() == 1 && info.SceneType == 1)
                {   
                    guideGO = info.gameObject;
                    break;
                }
            }
            if (guideGO == null)
            {
                yield return new WaitForSeconds(1f);
            }
        }
        if (guideGO != null )
        {
            // Parent, local position and world offset are captured before the parent change,
            // because afterwards localPosition is relative to this panel.
            guideGoParent = guideGO.transform.parent;
            guideLocalPos = guideGO.transform.localPosition;
            guideGoPos = guideGoParent.position - guideGO.transform.position;
            // Assigning transform.parent keeps the world position, so the object does not jump;
            // the off/on pair makes its disable and enable callbacks run again under the new
            // parent.
            guideGO.transform.parent = this.gameObject.transform;
            guideGO.SetActive(false);
            guideGO.SetActive(true);

            // In this panel's local space, the tip sits 300 right and 280 up from the target, and
            // the arrow 230 up with no rotation.
            tips.width = 120;
            tips.text = DataTableManager.Instance.GetTxtDataByID(1512);
            tipsPos = new Vector3(300, 280, 0);
            tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
            tips.gameObject.SetActive(true);

            arrowPos = new Vector3(0, 230, 0);
            arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
            arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
            arrow.SetActive(true);
        }

        yield return null;
    }
    /// <summary>
    /// 查找第二个关卡
    /// </summary>
    /// <returns></returns>
    private IEnumerator FindSecondScene()
    {
        // Same as FindFirstScene except that it matches scene number 2.
        guideGO = null;
        while (guideGO == null)
        {
            ScenePostInfo[] sceneInfos = FindObjectsOfType<ScenePostInfo>();
            foreach (ScenePostInfo info in sceneInfos)
            {
                if (info.GetSceneNum() == 2 && info.SceneType == 1)
                {
                    guideGO = info.gameObject;
                    break;
                }
            }
            if (guideGO == null)
            {
                yield return new WaitForSeconds(1f);
            }
        }
        if (guideGO != null )
        {

            guideGoParent = guideGO.transform.parent;
            guideLocalPos = guideGO.transform.localPosition;
            guideGoPos = guideGoParent.position - guideGO.transform.position;
            guideGO.transform.parent = this.gameObject.transform;
            guideGO.SetActive(false);
            guideGO.SetActive(true);

            tips.width = 120;
            tips.text = DataTableManager.Instance.GetTxtDataByID(1512);
            tipsPos = new Vector3(300, 280, 0);
            tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
            tips.gameObject.SetActive(true);

            arrowPos = new Vector3(0, 230, 0);
            arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
            arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
            arrow.SetActive(true);
        }
        yield return null;
    }

    /// <summary>
    /// Same search again, matching scene number 3 with type 1.
    /// </summary>
    private IEnumerator FindThirdScene()
    {
        guideGO = null;
        while (guideGO == null)
        {
            ScenePostInfo[] sceneInfos = FindObjectsOfType<ScenePostInfo>();
            foreach (ScenePostInfo info in sceneInfos)
            {
                if (info.GetSceneNum() == 3 && info.SceneType == 1)
                {
                    guideGO = info.gameObject;
                    break;
                }
            }
            if (guideGO == null)
            {
                yield return new WaitForSeconds(1f);
            }
        }
        if (guideGO != null )
        {

            guideGoParent = guideGO.transform.parent;
            guideLocalPos = guideGO.transform.localPosition;
            guideGoPos = guideGoParent.position - guideGO.transform.position;
            guideGO.transform.parent = this.gameObject.transform;
            guideGO.SetActive(false);
            guideGO.SetActive(true);

            tips.width = 120;
            tips.text = DataTableManager.Instance.GetTxtDataByID(1512);
            tipsPos = new Vector3(300, 280, 0);
            tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
            tips.gameObject.SetActive(true);

            arrowPos = new Vector3(0, 230, 0);
            arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
            arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
            arrow.SetActive(true);
        }
        yield return null;
    }
    /// <summary>
    /// 查找赠送宝箱的关卡
    /// </summary>
    /// <returns></returns>
    private IEnumerator FindAward()
    {
        // Matches scene number 3 with type 2, uses a different tip text, and puts the tip 100 left
        // of the target instead of 300 right.
        guideGO = null;
        while (guideGO == null)
        {
            ScenePostInfo[] sceneInfos = FindObjectsOfType<ScenePostInfo>();
            foreach (ScenePostInfo info in sceneInfos)
            {
                if (info.GetSceneNum() == 3 && info.SceneType == 2)
                {
                    guideGO = info.gameObject;
                    break;
                }
            }
            if (guideGO == null)
            {
                yield return new WaitForSeconds(1f);
            }
        }
        if (guideGO != null )
        {

            guideGoParent = guideGO.transform.parent;
            guideLocalPos = guideGO.transform.localPosition;
            guideGoPos = guideGoParent.position - guideGO.transform.position;
            guideGO.transform.parent = this.gameObject.transform;
            guideGO.SetActive(false);
            guideGO.SetActive(true);

            tips.width = 120;
            tips.text = DataTableManager.Instance.GetTxtDataByID(1521);
            tipsPos = new Vector3(-100, 280, 0);
            tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
            tips.gameObject.SetActive(true);

            arrowPos = new Vector3(0, 230, 0);
            arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
            arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
            arrow.SetActive(true);
        }
        yield return null;
    }
    /// <summary>
    /// 隐藏箭头
    /// </summary>
    public void HideArrow()
    {
        // Only the arrow is hidden; the target stays reparented and the tip stays as it is until
        // ResetGuideGO.
        arrow.SetActive(false);
        if (MainMenuPanel.Instance && MainMenuPanel.Instance.panelType == PANELTYPE.Main)
        {
            MainMenuPanel.Instance.ShowMainEffect();
        }
    }

    /// <summary>
    /// 设置引导目标
    /// </summary>
    public void SetGuideGO(GameObject go, Vector3 arrowP, string text, Vector3 tipsP, int tipsWidth = 120, Vector3 rotation= new Vector3())
    {
        // A null target leaves the current guide state untouched.
        if(go == null)
        {
            
            return;
        }
        guideGO = go;
        arrowPos = arrowP;
        // Empty text hides the tip and leaves tipsPos unchanged; a tipsWidth of 0 or less keeps
        // the current width.
        if (string.IsNullOrEmpty(text))
        {
            tips.gameObject.SetActive(false);
        }
        else
        {
            if (tipsWidth > 0)
            {
                tips.width = tipsWidth;
            }
            tips.text = text;
            tipsPos = tipsP;
            
            // This position uses the target's local position before reparenting, so it is in the
            // old parent's space until Update places the tip again next frame.
            tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
            tips.gameObject.SetActive(true);
        }

        guideGoParent = guideGO.transform.parent;
        guideLocalPos = guideGO.transform.localPosition;
        guideGoPos = guideGoParent.position - guideGO.transform.position;
        guideGO.transform.parent = this.gameObject.transform;
        guideGO.SetActive(false);
        guideGO.SetActive(true);

        arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
        arrow.transform.localRotation = Quaternion.Euler(rotation);
        arrow.SetActive(true);
    }

    /// <summary>
    /// Unlike SetGuideGO, the arrow and tip are hidden first and the reparenting waits half a
    /// second in DelaySetGuideGo, so the target is captured where it sits after the wait.
    /// </summary>
    public void SetCardPrefabGuide(GameObject go, Vector3 arrowP, string text, Vector3 tipsP, int tipsWidth = 120, Vector3 rotation = new Vector3()) {
        if (go == null)
        {
            return;
        }

        tips.gameObject.SetActive(false);
        arrow.SetActive(false);
        guideGO = go;
        arrowPos = arrowP;
        if (string.IsNullOrEmpty(text))
        {
            tips.gameObject.SetActive(false);
            // Clearing the text is what tells DelaySetGuideGo to keep the tip hidden.
            tips.text = string.Empty;
        }
        else
        {
            if (tipsWidth > 0)
            {
                tips.width = tipsWidth;
            }
            tips.text = text;
            tipsPos = tipsP;
            tips.transform.localPosition = guideGO.transform.localPosition + tipsPos;
        }

        arrow.transform.localPosition = guideGO.transform.localPosition + arrowPos;
        arrow.transform.localRotation = Quaternion.Euler(rotation);

        StartCoroutine(DelaySetGuideGo());
    }

    /// <summary>
    /// guideGO is read only after the wait, so a call that changes guideGO during that half second
    /// decides which object is reparented.
    /// </summary>
    private IEnumerator DelaySetGuideGo() {
        yield return new WaitForSeconds(0.5f);
        guideGoParent = guideGO.transform.parent;
        guideLocalPos = guideGO.transform.localPosition;
        guideGoPos = guideGoParent.position - guideGO.transform.position;
        guideGO.transform.parent = this.gameObject.transform;
        guideGO.SetActive(false);
        guideGO.SetActive(true);
        tips.gameObject.SetActive(!string.IsNullOrEmpty(tips.text));
        arrow.SetActive(true);
    }

    /// <summary>
    /// 重设引导目标
    /// </summary>
    public void ResetGuideGO(bool hideGO = false)
    {
        // Returns at once when no target is held, so each guide step can call it unconditionally.
        if(guideGO ==null || guideGoParent == null)
        {
            return;
        }
        // Reassigning the parent keeps the world position, which is why the saved localPosition is
        // restored right after.
        guideGO.transform.parent = guideGoParent;
        guideGO.transform.localPosition = guideLocalPos;
        // Deactivated either way so its enable callbacks run again under the original parent; with
        // hideGO true it stays inactive.
        guideGO.SetActive(false);
        if(!hideGO)
        {
            guideGO.SetActive(true);
        }
        guideGO = null;
        guideGoParent = null;
        tips.gameObject.SetActive(false);
        arrow.SetActive(false);
    }
}
