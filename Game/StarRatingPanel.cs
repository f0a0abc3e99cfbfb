/*
 * Shows a rating prompt and reports to the server when the player has spent long enough away from
 * the app after choosing to rate. ClickRating sets IsRating and calls the iOS SDK; a pause while
 * IsRating is set swaps to the middle button and records server time, and on resume FinishRateMsg
 * is sent and finish set if the time away reached ratefinishtime. ClickLeave and ClickThank then
 * either send the message again and clear finish, or restart the player's rating timer while
 * SRPTimes is below 3.
 */
using UnityEngine;

public class StarRatingPanel : PanelCommon {
    private const int AppStoreIdPlaceholder = 0;

    public GameObject leftbutton;
    public GameObject midbutton;
    public GameObject rightbutton;
    public UILabel tips;
    /// <summary>
    /// Set only by ClickRating and cleared on resume, so it gates both branches of
    /// OnApplicationPause.
    /// </summary>
    public bool IsRating { get; set; }
    /// <summary>
    /// Becomes true only after a resume with a long enough absence; ClickLeave and ClickThank clear
    /// it after sending.
    /// </summary>
    private bool finish = false;
    private static StarRatingPanel Instance;

    public static StarRatingPanel instance
    {
        get { return Instance; }
    }

    private System.DateTime startTime = new System.DateTime();
    private System.DateTime endTime = new System.DateTime();

    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            GameObject.Destroy(this);
        }

        midbutton.SetActive(false);
        Hide();
    }
    void Start() {
        tips.text = DataTableManager.Instance.GetTxtDataByID(975);
    }

    //开启
    public override void Show() {
        // Restores the two-button layout that a pause during rating swaps for the middle button.
        leftbutton.SetActive(true);
        rightbutton.SetActive(true);
        midbutton.SetActive(false);
        base.Show();
    }

    //离开
    public void ClickLeave() {
        if (finish)
        {
            Messages.FinishRateMsg finishmsg = new Messages.FinishRateMsg();
            NetworkManager.Instance.finishRateMsg.SendMessage(finishmsg);
            finish = false;
        }
        else 
        {
            if (Player.Instance.PPTL.SRPTimes < 3) 
            {
                Player.Instance.StartRatePanelTime();
            }
        }
        Hide();
    }

    //去评分
    public void ClickRating() {
        IsRating = true;
        CSSdkIOSManage._Ratingbyid(AppStoreIdPlaceholder);
    }
    //感谢情况
    public void ClickThank()
    {
        if (finish)
        {
            Debug.LogInit("finish");
            Messages.FinishRateMsg finishmsg = new Messages.FinishRateMsg();
            NetworkManager.Instance.finishRateMsg.SendMessage(finishmsg);
            finish = false;
            if (MainMenuPanel.Instance != null)
            {
                MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.StarRateAwardPanel);
            }
        }
        else
        {
            if (Player.Instance.PPTL.SRPTimes < 3)
            {
                Player.Instance.StartRatePanelTime();
            }
        }
        Hide();
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause && IsRating)//打开评论
        {
            leftbutton.SetActive(false);
            rightbutton.SetActive(false);
            midbutton.SetActive(true);
            // Server time is used for both ends of the interval, so the measurement does not
            // depend on the device clock.
            startTime = ServersTimeManage.Instance.GetCurServersTime();
        }
        else if (!isPause && IsRating)//评论完
        {
            endTime = ServersTimeManage.Instance.GetCurServersTime();
            System.TimeSpan interval = endTime - startTime;
            // If ratefinishtime is 10 and the player returns after 12 seconds, TotalSeconds is 12,
            // so the message is sent and finish becomes true; after 8 seconds nothing is sent and
            // finish keeps its value.
            if (interval.TotalSeconds >= GameConfigManager.gameConfig.ratefinishtime) {
                Messages.FinishRateMsg finishmsg = new Messages.FinishRateMsg();
                NetworkManager.Instance.finishRateMsg.SendMessage(finishmsg);
                finish = true;
            }
            // Cleared in both outcomes so a later pause does not swap the buttons again.
            IsRating = false;
        }
    }

}
