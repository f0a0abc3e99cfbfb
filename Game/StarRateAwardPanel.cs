/*
 * Runs the store-rating reward flow. The rating button opens the rating page, and returning to the
 * app after long enough reports the rating as finished to the server. The claim button then
 * fetches the reward. Button visibility follows the player's SRPRate and SRPAward flags, and each
 * Show rebuilds the reward preview grid from the game config.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StarRateAwardPanel : PanelCommon
{
    const int RatingAppId = 0;

    public GameObject goButton;
    public GameObject getButton;
    public GameObject gotButtion;
    public GameObject itemPrefab;
    public UIGrid uiGrid;
    public UILabel tips;
    public UILabel txtLabel1;
    public UILabel txtLabel2;

    bool isRating;
    bool startTime;
    bool finish;
    bool isRunInBackGround;

    List<GameObject> itemGoList = new List<GameObject>();
    DateTime rateTick = new DateTime();

    static StarRateAwardPanel instance;

    public static StarRateAwardPanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Keeps the first instance; any later copy destroys its own game object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            UnityEngine.GameObject.Destroy(base.gameObject);
            return;
        }
    }
    void Start()
    {
        NetworkManager.Instance.getRateAward.OnTRCallBack = GetAwardReply;
        // The literal "nothing" means there is no custom text, in which case a text table entry is
        // used.
        if (Player.Instance.PPTL.fivestarTxt != "nothing")
        {
            tips.text = Player.Instance.PPTL.fivestarTxt;
        }
        else
        {
            tips.text = DataTableManager.Instance.GetTxtDataByID(981);
        }

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80412);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80237);
    }

    public override void Show()
    {
        for (int i = 0; i < GameConfigManager.gameConfig.starRateAward.Count; i++)
        {
            // Preview entries are created only when the list is shorter than the config, so
            // existing objects are reused and the list only grows.
            if (i >= itemGoList.Count)
            {
                GameObject go = Instantiate(itemPrefab) as GameObject;
                uiGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                itemGoList.Add(go);
            }

            itemGoList[i].GetComponent<ShowItemInfo>().Init(FakeItem.GetTrueItemID(GameConfigManager.gameConfig.starRateAward[i].itemID), GameConfigManager.gameConfig.starRateAward[i].itemNum);
        }

        UpdateButtonState();

        BoonActivePanel.Instance.SetSelectPanelState();
        base.Show();
    }

    /// <summary>
    /// Not rated shows the go button, rated but unclaimed shows the get button, and anything else
    /// shows the got button.
    /// </summary>
    public void UpdateButtonState()
    {
        if (Player.Instance.PPTL.SRPRate == 0)
        {
            goButton.SetActive(true);
            getButton.SetActive(false);
            gotButtion.SetActive(false);
        }
        else if (Player.Instance.PPTL.SRPAward == 0)
        {
            goButton.SetActive(false);
            getButton.SetActive(true);
            gotButtion.SetActive(false);
        }
        else
        {
            goButton.SetActive(false);
            getButton.SetActive(false);
            gotButtion.SetActive(true);
        }
    }
    //领取五星好评奖励
    public void GetAward()
    {
        Messages.GetRateAwardMsg msg = new Messages.GetRateAwardMsg();
        msg.minorVersion = VersionUpdater.Instance.LocalVersionInfo.version.minor;
        NetworkManager.Instance.getRateAward.SendMessage(msg);
    }

    //接受领取五星好评回复
    public void GetAwardReply(Messages.GetRateAwardMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // Sets the claimed flag locally, so the buttons switch to the got state as soon as the
            // reply arrives.
            Player.Instance.PPTL.SRPAward = 1;
            UpdateButtonState();

            if (reply.awards != null)
            {
                for (int i = 0; i < reply.awards.Count; i++)
                {
                    GetAwardPanel.Instance.SetItemToPanel(FakeItem.GetTrueItemID(reply.awards[i].itemID), reply.awards[i].itemNum, false, false, false, false);
                }
                GetAwardPanel.Instance.ShowAwardPanel();
            }
            BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
        }
        else if (reply.result == "noget")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81132));
            }
        }
        else if (reply.result == "havegot")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81133));
            }
        }
        else if(reply.result=="errorratestate")
        {
            if(NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(933));
            }
        }
        else if (NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(reply.result);
        }
    }

    //跳评
    public void GoRate()
    {
        // Setting isRating arms OnApplicationPause to time the visit to the rating page.
        isRating = true;
        isRunInBackGround = true;
        DalveRixIOSManage._Ratingbyid(RatingAppId);
    }
    void OnApplicationPause(bool isPause)
    {
        // On pause, the server time is stored. On the next resume, if at least ratefinishtime
        // seconds have passed, FinishRateMsg is sent: with a limit of 10, a 12-second absence
        // sends it. isRating is cleared on resume either way, so each GoRate allows a single
        // check.
        if (isPause && isRating)
        {
            Debug.LogInit("OnApplicationPause Hide");
            rateTick = ServersTimeManage.Instance.GetCurServersTime();
        }
        else if (!isPause && isRating)
        {
            DateTime now = ServersTimeManage.Instance.GetCurServersTime();
            TimeSpan span = now - rateTick;
            if (span.TotalSeconds >= GameConfigManager.gameConfig.ratefinishtime)
            {
                Messages.FinishRateMsg msg = new Messages.FinishRateMsg();
                NetworkManager.Instance.finishRateMsg.SendMessage(msg);
                finish = true;
            }
            isRating = false;
        }
    }

}
