/*
 * Drives the first-purchase gift panel, with a buy button that sends a pay request, a claim button
 * that requests the gift and shows the granted gold, and shortcuts to other reward panels. Its
 * button state comes from two player flags, bought and claimed, which UpdateBuyBN and UpdateFlag
 * apply. Show, ReponsePayInfo and a successful claim reply rerun them. Start routes the claim
 * reply to this panel and fills the static labels from the text table.
 */
using UnityEngine;

public class BeginThirtyPanel : PanelCommon
{
    public static BeginThirtyPanel instance;
    public GameObject buyBN;
    public GameObject goBuyBN;
    public GameObject haveBuy;
    public GameObject awardBN;
    public GameObject haveGet;
    public GameObject flag;
    public UISprite goldIcon;
    public ShowItemInfo showItem;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;
    public UILabel txtLabel8;
    public UILabel txtLabel9;
    public UILabel txtLabel10;
    public UILabel txtLabel11;
    public UILabel txtLabel12;
    public UILabel txtLabel13;
    public UILabel txtLabel14;
    public UILabel txtLabel15;
    public UILabel txtLabel16;
    public UILabel txtLabel17;
    public UILabel txtLabel18;
    public UILabel txtLabel19;
    public UILabel txtLabel20;
    public UILabel txtLabel21;
    public UILabel txtLabel22;

    void Awake()
    {
        // Hides the panel at once so it starts closed, then exposes it through the static
        // instance.
        Hide();
        instance = this;
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.BeginThirtyPanel;
        }
        // Places the panel 50 units below centre each time it opens.
        transform.localPosition = new Vector3(0, -50, 0);
        SetIcon();
        // UpdateBuyBN runs first, so UpdateFlag's settings for goBuyBN and awardBN win. After a
        // claim, UpdateBuyBN turns awardBN on and UpdateFlag turns it back off.
        UpdateBuyBN();

        UpdateFlag();

        base.Show();
    }

    void SetIcon()
    {
        showItem = showItem.GetComponent<ShowItemInfo>();
        // The preview item is a fixed 1888 gold.
        showItem.Init(CommonItemID.gold, 1888);
    }
    // Use this for initialization
    void Start()
    {
        // From here on, claim replies are handled by OnGetFirstPayGiftReply.
        NetworkManager.Instance.getFirstPayGift.OnTRCallBack = OnGetFirstPayGiftReply;

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80501);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80502);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80503);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80504);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80505);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80506);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80507);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(80508);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(80509);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(80510);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(80511);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(80512);
        txtLabel13.text = DataTableManager.Instance.GetTxtDataByID(80513);
        txtLabel14.text = DataTableManager.Instance.GetTxtDataByID(80514);
        txtLabel15.text = DataTableManager.Instance.GetTxtDataByID(80515);
        // Labels 15 to 18 share one text entry, as do labels 19 and 22.
        txtLabel16.text = DataTableManager.Instance.GetTxtDataByID(80515);
        txtLabel17.text = DataTableManager.Instance.GetTxtDataByID(80515);
        txtLabel18.text = DataTableManager.Instance.GetTxtDataByID(80515);

        txtLabel19.text = DataTableManager.Instance.GetTxtDataByID(81558);
        txtLabel20.text = DataTableManager.Instance.GetTxtDataByID(80418);
        txtLabel21.text = DataTableManager.Instance.GetTxtDataByID(81559);
        txtLabel22.text = DataTableManager.Instance.GetTxtDataByID(81558);

    }


    //发送领取首充礼包协议
    void SendGetFirstPayGift()
    {
        Messages.GetFirstPayGift msg = new Messages.GetFirstPayGift();
        NetworkManager.Instance.getFirstPayGift.SendMessage(msg);
    }
    void OnGetFirstPayGiftReply(Messages.GetFirstPayGiftReply reply)
    {

        // The result is matched as an exact string, and any other value is ignored.
        if (reply.result == "ok")
        {
            int year = reply.year;
            int month = reply.month;
            int day = reply.day;
            // Stores the claim day as one decimal integer in year, month, day order: year*10000 +
            // month*100 + day.
            Player.Instance.PLAYERSAVEINFO.getfirstpaygiftDate = year * 10000 + month * 100 + day;
            // The granted amount is the server's gold total minus the local total, taken before
            // SetGold overwrites it. A local 100 and a reply of 1988 show 1888 gained.
            int num = reply.gold - Player.Instance.GOLD;
            Player.Instance.SetGold(reply.gold);

            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.gold, num, false, false, false, false, false);
            GetAwardPanel.Instance.ShowAwardPanel();
            // Hides the award panel's title item after the panel is shown.
            GetAwardPanel.Instance.titleItem.SetActive(false);
            UpdateFlag();
        }
        else if (reply.result == "noFirsrpayGift")
        {
            if (NoticePanel.Instance)
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80960), 0);
        }
    }


    public void Buy()
    {
        Messages.PayMsg msg = new Messages.PayMsg();

        // The purchase target is the configured first-pay gift ID, sent with a fixed type string.
        msg.id = GameConfigManager.gameConfig.first_pay_gift_id;
        msg.type = "LANNEVIK_ANDROID";
        NetworkManager.Instance.pay.SendMessage(msg);
    }

    public void ReponsePayInfo(string value)
    {
        // The value is unused; the panel only rereads the player's purchase flags.
        UpdateBuyBN();
        UpdateFlag();
    }

    public void UpdateFlag()
    {
        // There are three states. Not bought shows only the go-buy button. Bought but unclaimed
        // shows the claim button and the alert flag, both here and on the main menu. Bought and
        // claimed shows the claimed mark and clears the main-menu flag.
        if (Player.Instance.IsBuyBegingThirtyAward())
        {
            if (Player.Instance.HaveGetFirstpaygift())
            {
                awardBN.SetActive(false);
                haveGet.SetActive(true);
                flag.SetActive(false);
                goBuyBN.SetActive(false);

                if (MainMenuPanel.Instance)
                {
                    MainMenuPanel.Instance.beginThirtyFlag.SetActive(false);
                }
            }
            else
            {
                awardBN.SetActive(true);
                goBuyBN.SetActive(false);
                haveGet.SetActive(false);
                flag.SetActive(true);
                if (MainMenuPanel.Instance)
                {
                    MainMenuPanel.Instance.beginThirtyFlag.SetActive(true);
                }
            }

        }
        else
        {
            goBuyBN.SetActive(true);
            awardBN.SetActive(false);
            flag.SetActive(false);
            haveGet.SetActive(false);
        }
    }
    public void UpdateBuyBN()
    {
        // Toggles the buy and already-bought marks, and also sets goBuyBN and awardBN, which
        // UpdateFlag then settles.
        if (Player.Instance.IsBuyBegingThirtyAward())
        {
            buyBN.SetActive(false);
            haveBuy.SetActive(true);
            goBuyBN.SetActive(false);
            awardBN.SetActive(true);
        }
        else
        {
            buyBN.SetActive(true);
            haveBuy.SetActive(false);
        }
    }

    public void GetAward()
    {
        // Only sends the request; every state change waits for the reply.
        SendGetFirstPayGift();
    }

    public void GotoVip()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowVIP();

        }
    }
    /// <summary>
    /// These shortcuts switch the main menu to another reward panel and do nothing when no main
    /// menu exists.
    /// </summary>
    public void GotoBeginningFoud()
    {
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.BeginningFundPanel);
        }
    }

    public void SingleAward()
    {
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.BuyGoldSingleAwardPanel);
        }
    }

    public void MultiAward()
    {
        if (MainMenuPanel.Instance)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.BuyGoldAccumulateAwardPanel);
        }
    }
}
