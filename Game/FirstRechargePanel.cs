/*
 * Shows the VIP gift panel and handles its claim. Awake loads up to four reward entries from game
 * config into the display slots. Start registers OnSendGetVipGiftMsgReply as the network reply
 * handler, so no reply is handled before then. SendGetVipGiftMsg checks the claimed flag and the
 * VIP level on the client, then sends the request. The reply applies the awarded item totals to
 * the player, shows them in the award panel, stores the new gift state and refreshes the buttons
 * and the parent activity panel. UpdateButtonState picks one of three button layouts from the
 * saved gift state.
 */
using UnityEngine;

public class FirstRechargePanel : PanelCommon
{
    static FirstRechargePanel instance;
    public static FirstRechargePanel Instance
    {
        get { return instance; }
    }

    public ShowItemInfo[] itemInfo;
    public TweenAlpha[] effects;

    public UISprite myIcon;
    public UISprite vipLevel;
    public GameObject VipIcon;

    //按钮
    public GameObject vipInfoButton;
    public GameObject getAwardButton;
    public GameObject received;

    //标签
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UILabel txtLabel6;
    public UILabel txtLabel7;

    /// <summary>
    /// These are parallel arrays indexed by reward slot, sized for the four itemInfo slots.
    /// </summary>
    private int[] itemId = new int[4];
    private int[] itemNum = new int[4];
    private int[] itemType = new int[4];

    private string vipLevelName = "UI_Common_VIP_Kuang_";

    void Awake()
    {
        //读取物品信息
        for (int i = 0; i < GameConfigManager.gameConfig.vipgiftaward.Count; i++)
        {
            itemId[i] = GameConfigManager.gameConfig.vipgiftaward[i].itemID;
            itemNum[i] = GameConfigManager.gameConfig.vipgiftaward[i].itemNum;
            itemType[i] = GameConfigManager.gameConfig.vipgiftaward[i].itemtype;
        }

        //设置物品信息
        for (int i = 0; i < 4; i++)
        {
            // A slot whose ID is -1 is hidden. The Unity bool conversion on itemInfo[i] also skips
            // slots with no assigned component, either destroyed or never set.
            if (itemId[i] != -1 && itemInfo[i])
            {
                // Only the first reward slot is shown without the item effect. Slots 1 to 3 show
                // it.
                if (i == 0)
                {
                    itemInfo[i].showEffect = false;
                }
                else
                {
                    itemInfo[i].showEffect = true;
                }
                itemInfo[i].showName = false; 
                itemInfo[i].Init(itemId[i], itemNum[i]);
            }
            else if (itemInfo[i])
            {
                itemInfo[i].gameObject.SetActive(false);
            }
        }

        // The instance is assigned before Hide so other panels can reach this one even though it
        // starts hidden.
        instance = this;
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80444);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80445);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80446);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80447);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80448);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(80422);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(80418);

        NetworkManager.Instance.getVipGift.OnTRCallBack = OnSendGetVipGiftMsgReply;
    }

    public override void Show()
    {
        BoonActivePanel.Instance.SetSelectPanelState();
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.FirstRechargePanel;
        }
        // The buttons are refreshed before the panel becomes visible, so it never shows stale
        // claim state.
        UpdateButtonState();
        base.Show();
    }

    public void ShowVipPanel()
    {
        //跳转到vip信息界面
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowVIP(1);
        }
    }

    public void SendGetVipGiftMsg()
    {
        // Any positive vipgift value is treated as already claimed, and the request is not sent.
        int giftState = Player.Instance.PLAYERSAVEINFO.vipgift;
        if (giftState > 0)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81200), 0);
            }
            return;
        }

        if (Player.Instance.VipLevel < 1)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(904), 0);
            }
            return;
        }
        Messages.GetVipGift getVipGift = new Messages.GetVipGift();
        // The request is sent with type 1.
        getVipGift.type = 1;
        NetworkManager.Instance.getVipGift.SendMessage(getVipGift);
    }

    public void OnSendGetVipGiftMsgReply(Messages.GetVipGiftReply reply)
    {
        if (reply.result == "ok")//成功
        {
            Messages.TempItemInfos tempItemInfos = new Messages.TempItemInfos();
            if (reply.awarditems != string.Empty)
            {
                // awarditems is a JSON payload of item entries. An empty string skips all item
                // updates, but the award panel is still shown.
                tempItemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.awarditems);

                if (tempItemInfos.items != null)
                {
                    for (int i = 0; i < tempItemInfos.items.Length; i++)
                    {
                        if (tempItemInfos.items[i] != null)
                        {
                            // ID 1 is treated as money. curNum is the new total, not the gain.
                            // With an old balance of 1000 and curNum 1500, the award panel shows
                            // 500 and the balance becomes 1500.
                            if (tempItemInfos.items[i].id == 1)
                            {
                                int oldMoney = Player.Instance.MONEY;
                                int itemNum = tempItemInfos.items[i].curNum - oldMoney;
                                GetAwardPanel.Instance.SetItemToPanel(CommonItemID.money, itemNum);
                                Player.Instance.SetMoney(tempItemInfos.items[i].curNum);
                            }
                            else
                            {
                                // The old count must be read before AddItem changes it, or the
                                // shown gain would be zero.
                                int oldNum = Player.Instance.GetItemNumByExcelID(tempItemInfos.items[i].id);
                                GetAwardPanel.Instance.SetItemToPanel(tempItemInfos.items[i].id, tempItemInfos.items[i].curNum - oldNum);
                                Player.Instance.AddItem(tempItemInfos.items[i]);
                            }
                        }
                    }
                }
            }

            GetAwardPanel.Instance.ShowAwardPanel();
          
            // The stored gift state comes from the server reply, so UpdateButtonState below
            // reflects what the server recorded.
            Player.Instance.PLAYERSAVEINFO.vipgift = reply.vipGiftSate;
            UpdateButtonState();

            // Only the child panels in the range for the current BoonActivePanel mode are
            // refreshed.
            if (BoonActivePanel.Instance.myPanelType == BOONACTIVEPANELTYPE.BOON_ACTIVE_PANEL)
            {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
            }
            else
            {
                BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.MoneyBegin, BOONACTIVETYPE.MoneyEnd);
            }
            
        }
        else if (reply.result == "IsGetThisAward")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81200), 0);
            }
        }
        else if (reply.result == "errorviplevel")//VIP等级不足
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(904), 0);
            }
        }
        else if (reply.result == "errorGiveMoney")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81201), 0);
            }
        }
        else
        {
            if (NoticePanel.Instance)
            {
                // Any result string not handled above is shown to the player as it stands.
                NoticePanel.Instance.ShowNotice(reply.result.ToString(), 0);
            }
        }
    }

    public void ShowJadePayPanel()
    {
        //跳转到钻石付款界面
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
        }

    }

    public void VipHeadEffect()
    {
        // Each tween restarts from its beginning, so repeated calls replay the effect in full.
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].ResetToBeginning();
            effects[i].PlayForward();
        }
    }

    public void UpdateButtonState()
    {
        // Below the configured threshold only the VIP info button is shown. At or above it,
        // vipgift 0 shows the claim button and 1 shows the received marker. Any other vipgift
        // value leaves the buttons as they were.
        if (Player.Instance.PLAYERSAVEINFO.giveJssgMoney < GameConfigManager.gameConfig.totalgivejssgmoney1)
        {
            vipInfoButton.SetActive(true);
            getAwardButton.SetActive(false);
            received.SetActive(false);
        }
        else
        {
            if (Player.Instance.PLAYERSAVEINFO.vipgift == 0)
            {
                vipInfoButton.SetActive(false);
                getAwardButton.SetActive(true);
                received.SetActive(false);
            }
            else if (Player.Instance.PLAYERSAVEINFO.vipgift == 1)
            {
                vipInfoButton.SetActive(false);
                getAwardButton.SetActive(false);
                received.SetActive(true);
            }
        }
    }


}
