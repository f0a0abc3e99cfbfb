/*
 * Panel for a one-time VIP 3 gift. Awake copies the configured reward entries into three parallel
 * four-slot arrays (id, count, type) and sets up the item displays. UpdateButtonState picks which
 * of three objects to show from the player's saved spend total and claim state. SendGetVip3GiftMsg
 * checks the claim state and VIP level before asking the server for the reward in a chosen slot.
 * OnSendGetVip3GiftMsgReply applies the returned items, shows them, stores the new claim state and
 * refreshes this panel's buttons and the parent boon panel.
 */
using UnityEngine;
using Messages;
using JsonFx.Json;
using Debug = UnityEngine.Debug;

public class UnparalleledLvbuPanel : PanelCommon
{
    private static UnparalleledLvbuPanel instance;

    public ShowItemInfo[] iteminfo;

    public GameObject vipInfoButton;

    public GameObject getAwardButton;

    public GameObject received;

    /// <summary>
    /// One entry per reward slot, filled from config in order. Slots with no config entry keep the
    /// array default of 0.
    /// </summary>
    private int[] itemId = new int[4];

    private int[] itemNum = new int[4];

    private int[] itemType = new int[4];

    public UILabel label1;

    public UILabel label2;

    public UILabel label3;

    public UILabel label4;

    public UILabel label5;

    public UILabel label6;

    public UILabel label7;

    public UILabel label8;

    public UILabel label10;

    public static UnparalleledLvbuPanel Instance { get { return instance; } }

    private void Awake()
    {
        for (int j = 0; j < GameConfigManager.gameConfig.vip3giftaward.Count; j++)
        {
            itemId[j] = GameConfigManager.gameConfig.vip3giftaward[j].itemID;
            itemNum[j] = GameConfigManager.gameConfig.vip3giftaward[j].itemNum;
            itemType[j] = GameConfigManager.gameConfig.vip3giftaward[j].itemtype;
        }
        for (int i = 0; i < 4; i++)
        {
            // An id of -1 marks a slot to hide. The null checks let the panel have fewer display
            // objects than slots.
            if (itemId[i] != -1 && iteminfo[i])
            {
                iteminfo[i].showEffect = true;
                iteminfo[i].showName = false;
                iteminfo[i].Init(itemId[i], itemNum[i]);
            }
            else if (iteminfo[i])
            {
                iteminfo[i].gameObject.SetActive(false);
            }
        }
        instance = this;
        Hide();
    }

    // Use this for initialization
    private void Start()
    {
        // Registers the claim reply handler on the shared network object, so replies come to this
        // instance.
        NetworkManager.Instance.getVip3Gift.OnTRCallBack = OnSendGetVip3GiftMsgReply;
        label1.text = DataTableManager.Instance.GetTxtDataByID(969);
        label10.text = DataTableManager.Instance.GetTxtDataByID(970);
        label2.text = DataTableManager.Instance.GetTxtDataByID(80422);
        label3.text = DataTableManager.Instance.GetTxtDataByID(80434);
        label4.text = DataTableManager.Instance.GetTxtDataByID(80435);
        label5.text = DataTableManager.Instance.GetTxtDataByID(80436);
        label6.text = DataTableManager.Instance.GetTxtDataByID(80437);
        label7.text = DataTableManager.Instance.GetTxtDataByID(80448);
        label8.text = DataTableManager.Instance.GetTxtDataByID(80418);
    }


    public override void Show()
    {
        BoonActivePanel.Instance.SetSelectPanelState();
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.UnparalleledLvbuPanel;
        }
        UpdateButtonState();
        base.Show();
    }

    public void ShowVip()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowVIP(3);
        }
    }

    public void ShowJadePayPanel()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
        }
    }

    public void goGet()
    {
        var group = new FlashSaleGroup();
        // Builds a temporary sale group from slots with positive ids only, leaving out -1 and
        // unfilled 0 slots. The group is shown in the buy panel in mode 3.
        int[] id = { itemId[0], itemId[1], itemId[2], itemId[3] };
        int[] num = { itemNum[0], itemNum[1], itemNum[2], itemNum[3] };
        for (int i = 0; i < 4; i++)
        {
            if (id[i] > 0)
            {
                var item = new SelectGetItem();
                item.item = id[i];
                item.num = num[i];
                group.itemlist.Add(item);
            }
        }
        ShowPanel.Inst.ShowTreasureShopBuyPanel(group, 3);
    }
    public void SendGetVip3GiftMsg(int index)
    {
        // A saved state above 0 means the gift was already claimed, so nothing is sent.
        int state = Player.Instance.PLAYERSAVEINFO.vip3gift;
        if (state > 0)
        {
            //领取过了
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81400), 0);
            }
            return;
        }
        if (Player.Instance.VipLevel < 3)
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(904), 0);
            }
            return;
        }
        var msg = new GetVip3Gift();
        // Only the chosen slot's item type and id are sent; the awarded quantities are read back
        // from the reply.
        msg.type = 2;
        msg.itemtype = itemType[index];
        msg.itemID = itemId[index];
        NetworkManager.Instance.getVip3Gift.SendMessage(msg);
    }

    public void OnSendGetVip3GiftMsgReply(GetVip3GiftReply reply)
    {
        if (reply.result == "ok")
        {
            Messages.TempItemInfos tempItemInfo = new Messages.TempItemInfos();
            // An empty awarditems string skips the item handling. The award panel is still shown
            // and the new state is still stored.
            if (reply.awarditems != string.Empty)
            {
                tempItemInfo = JsonReader.Deserialize<Messages.TempItemInfos>(reply.awarditems);
                if (tempItemInfo.items != null)
                {
                    for (int i = 0; i < tempItemInfo.items.Length; i++)
                    {
                        if (tempItemInfo.items[i] != null)
                        {
                            int curNum = Player.Instance.GetItemNumByExcelID(tempItemInfo.items[i].id);
                            // Integer division by 10000 groups ids; for example, 20015 / 10000 =
                            // 2, and group 2 is handled as a card.
                            int itemType = tempItemInfo.items[i].id / 10000;
                            if (itemType == 2)
                            {
                                bool isFragment = false;
                                Card card = Player.Instance.FindCardFromBagByID(tempItemInfo.items[i].id) as Card;
                                // A card found in the bag but not yet owned is shown as a whole
                                // card. In every other case, including when no bag entry is found,
                                // the award is shown as a fragment.
                                if (card != null && !card.haveCard)
                                {
                                    isFragment = false;
                                }
                                else
                                {
                                    isFragment = true;
                                }
                                // Cards show the reply's curNum as is. Other items show curNum
                                // minus the count held before, which is read before AddItem runs.
                                GetAwardPanel.Instance.SetItemToPanel(tempItemInfo.items[i].id, tempItemInfo.items[i].curNum, true, isFragment);
                            }
                            else
                            {
                                GetAwardPanel.Instance.SetItemToPanel(tempItemInfo.items[i].id, tempItemInfo.items[i].curNum - curNum);
                            }
                            Player.Instance.AddItem(tempItemInfo.items[i]);
                        }
                    }
                }
            }
            GetAwardPanel.Instance.ShowAwardPanel();
            // The server's state replaces the local one, so UpdateButtonState shows the received
            // mark when it is 1.
            Player.Instance.PLAYERSAVEINFO.vip3gift = reply.vipGiftSate;
            UpdateButtonState();
            // Panel type 0 refreshes the boon range of child panels; any other type refreshes the
            // money range.
            if (BoonActivePanel.Instance.myPanelType == 0)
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
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81500), 0);
            }
        }
        else if (reply.result == "errorviplevel")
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
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80501), 0);
            }
        }
        else
        {
            if (NoticePanel.Instance)
            {
                // Any unrecognised result is shown verbatim as the notice text.
                NoticePanel.Instance.ShowNotice(reply.result.ToString(), 0);
            }
        }
    }

    public void UpdateButtonState()
    {
        // Below the configured spend threshold, only the VIP info button shows, whatever the claim
        // state. At or above it, state 0 shows the claim button and state 1 shows the received
        // mark.
        if (Player.Instance.PLAYERSAVEINFO.giveJssgMoney < GameConfigManager.gameConfig.totalgivejssgmoney2)
        {
            vipInfoButton.SetActive(true);
            getAwardButton.SetActive(false);
            received.SetActive(false);
        }
        else
        {
            // A state other than 0 or 1 leaves all three objects as they were.
            if (Player.Instance.PLAYERSAVEINFO.vip3gift == 0)
            {
                vipInfoButton.SetActive(false);
                getAwardButton.SetActive(true);
                received.SetActive(false);
            }
            else if (Player.Instance.PLAYERSAVEINFO.vip3gift == 1)
            {
                vipInfoButton.SetActive(false);
                getAwardButton.SetActive(false);
                received.SetActive(true);
            }
        }
    }
}
