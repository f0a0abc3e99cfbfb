/*
 * Shows up to three sacrifice rewards and a claim button, reached through a static instance that
 * Awake sets. ShowHeavenAwardPanel stores the claim state and progress, toggles the widgets, shows
 * the panel, pauses the ArmyHeavenPanel effect and refreshes the slots from the player's PPTL Jisi
 * arrays. GetAward sends the claim only in state 1. The effect is restored when the panel is
 * hidden through HideHeavenAwardPanel.
 */
using UnityEngine;
using Messages;

public class ArmyHeavenAwardPanel : PanelCommon {

    public GameObject item;

    public GameObject[] showItem;
    public BoxCollider bn;
    public GameObject getBn;
    public GameObject getState;

    /// <summary>
    /// Three reward slots, copied again from the player data on every refresh.
    /// </summary>
    int[] itemID = new int[3];
    int[] itemNum = new int[3];

    public GameObject got;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    
    /// <summary>
    /// The progress passed to ShowHeavenAwardPanel, sent back as awardlevel when claiming.
    /// </summary>
    private int JisiProgress;
    private int couldGet;//0-无法领取 1-可以领取 2-已经领取
    static ArmyHeavenAwardPanel instance;

    public static ArmyHeavenAwardPanel Instance
    {
        get
        {
            return instance;
        }

    }




    void Awake()
    {
        // Registers the instance and hides the panel, so it starts closed until
        // ShowHeavenAwardPanel is called.
        instance = this;
        Hide();
    }

	// Use this for initialization
	void Start () {
		txtLabel1.text = "获得奖励";
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80418);
        for (int i = 0; i < 3; i++)
        {
            itemID[i] = 0;
            itemNum[i] = 0;
        }
	}
    public override void Hide()
    {
        base.Hide();
    }

    //每次打开的时候设置前三个物品信息
    public void SetInfoToPanel()
    {
        for (int i = 0; i < 3; i++)
        {
            // Expects both source arrays to hold at least three entries.
            itemID[i] = Player.Instance.PPTL.JisiitemID[i];
            itemNum[i] = Player.Instance.PPTL.JisiitemNum[i];
        }
    }

    public void ShowHeavenAwardPanel(int couldget, int progress)
    {
        JisiProgress = progress;
        couldGet = couldget;

        // State 0 shows the status widget without a button; 1 shows an active button; 2 shows the
        // button with its collider disabled and the claimed marker.
        if (couldGet == 0)
        {
            got.SetActive(false);
            getState.SetActive(true);
            getBn.SetActive(false);
        }
        else if (couldGet == 1)
        {
            getBn.SetActive(true);
            bn.enabled = true;
            got.SetActive(false);
            getState.SetActive(true);
        }
        else if (couldGet == 2)
        {
            getBn.SetActive(true);
            bn.enabled = false;
            got.SetActive(true);
            getState.SetActive(false);
        }

        Show();
        if (ArmyHeavenPanel.Instance != null)
        {
            ArmyHeavenPanel.Instance.SetEffectState(false);
        }
        UpdatePanelInfo();
    }
    public void UpdatePanelInfo()
    {
        SetInfoToPanel();
        for (int i = 0; i < 3; i++)
        {
            if (itemID[i] != 0)
            {
                // Each non-empty slot moves the shared item object, so the last one wins: three
                // rewards leave it at x = 174 - 87*2 = 0, while one reward leaves it at 174.
                item.transform.localPosition = new Vector3(174 - 87 * i, 38, 0);
            }

            // Reward ids 1, 2 and 3 map to money, gold and army points, and ids above 3 are used
            // directly; counts of 0 or less are shown as 1. Ids of 0 or below hide the slot.
            if (itemID[i] == 1)
            {
                ShowItemInfo info = showItem[i].GetComponent<ShowItemInfo>();
                info.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                info.Init(CommonItemID.money, num);
            }
            else if (itemID[i] == 2)
            {
                ShowItemInfo info = showItem[i].GetComponent<ShowItemInfo>();
                info.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                info.Init(CommonItemID.gold, num);
            }else if (itemID[i] == 3)
            {
                ShowItemInfo info = showItem[i].GetComponent<ShowItemInfo>();
                info.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                info.Init(CommonItemID.armyPoint, num);
            }
            else if (itemID[i] > 3)
            {
                ShowItemInfo info = showItem[i].GetComponent<ShowItemInfo>();
                info.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                info.Init(itemID[i], num);
            }
            else
                showItem[i].SetActive(false);
        }
    }

    public void HideHeavenAwardPanel()
    {
        if (ArmyHeavenPanel.Instance != null)
        {
            ArmyHeavenPanel.Instance.SetEffectState(true);
            ArmyHeavenAwardPanel.Instance.Hide();
        }
    }

    public void GetAward()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        // The collider is disabled before hiding to block a second claim while the reply is
        // pending.
        if (couldGet == 1)  //只有在可以领取的时候才发送领取消息
        {
            SendGetSacrificeAwardMsg();
            bn.enabled = false;
            HideHeavenAwardPanel();
        }
    }

    public void SendGetSacrificeAwardMsg()
    {
        var sendData = new GetSacrificeAwardMsg();
        sendData.armyId = Player.Instance.PLAYERSAVEINFO.armyinfo.armyId;
        sendData.awardlevel = JisiProgress;
        NetworkManager.Instance.getSacrificeAwardMsg.SendMessage(sendData);
    }
}
