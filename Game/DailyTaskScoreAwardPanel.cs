/*
 * Shows the reward popup for one daily task score tier. A caller first stores the task id and
 * three reward item ids and counts with SetInfoToPanel. It then calls ShowTaskAwardPanel with a
 * claim state, which picks which of the claim button, the state marker and the claimed marker are
 * visible, then fills the three reward slots. The panel keeps one static instance, set in Awake,
 * and GetAward sends the claim request only while the stored state is claimable.
 */
using UnityEngine;
public class DailyTaskScoreAwardPanel : PanelCommon
{
    public GameObject item;
    public GameObject[] showItem = null;
    public BoxCollider bn;
    public GameObject getBn;
    public GameObject getState;
    public GameObject got;
    public UILabel txtLabel1;
    public UILabel txtLabel2;//Get
    /// <summary>
    /// Task id and claim state kept from the last SetInfoToPanel and ShowTaskAwardPanel calls;
    /// GetAward reads both.
    /// </summary>
    int taskID = 0;
    int couldGet = 0;
    /// <summary>
    /// Three fixed reward slots, indexed in step with showItem; an id of zero or below leaves its
    /// slot hidden.
    /// </summary>
    int[] itemID = new int[3];
    int[] itemNum = new int[3];
    static DailyTaskScoreAwardPanel instance = null;
    public static DailyTaskScoreAwardPanel Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        // The shared instance is set before hiding, so other code can reach the panel even while
        // it starts hidden.
        instance = this;
        Hide();
    }
    // Use this for initialization
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81582);//任务奖励
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80418);//领取
        // Clears all three reward slots to id 0 and count 0; SetInfoToPanel overwrites them.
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
    /// <summary>
    /// Copies exactly the first three entries of each array, so both arrays need at least three
    /// elements or the indexing throws.
    /// </summary>
    public void SetInfoToPanel(int taskid, int[] id, int[] num)
    {
        for (int i = 0; i < 3; i++)
        {
            itemID[i] = id[i];
            itemNum[i] = num[i];
        }
        taskID = taskid;
    }
    public void ShowTaskAwardPanel(int couldget)
    {
        couldGet = couldget;
        // State 0 means not claimable, so the claim button is hidden. State 1 shows the button
        // with its collider enabled so it can be pressed. State 2 keeps the button visible but
        // disables its collider and shows the claimed marker. Any other value leaves the previous
        // visibility as it was.
        if (couldGet == 0)
        {
            //can't get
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
        UpdatePanelInfo();
    }
    public void UpdatePanelInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            if (itemID[i] != 0)
            {


                Vector3 pos = new Vector3(174 - 87 * i, 38, 0);
                item.transform.localPosition = pos;


            }
            // Each branch for the listed currency ids, and the branch for any other positive id,
            // sets up the slot the same way: the name is shown and the count is raised to at least
            // 1. For example, a stored count of 0 for an item id displays as 1. Ids of zero or
            // below hide the slot.
            if (itemID[i] == CommonItemID.money)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(CommonItemID.money, num);
            }
            else if (itemID[i] == CommonItemID.gold)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(CommonItemID.gold, num);
            }
            else if (itemID[i] == CommonItemID.jjcMoney)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(CommonItemID.jjcMoney, num);
            }
            else if (itemID[i] == CommonItemID.bountyMoney)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(CommonItemID.bountyMoney, num);
            }
            else if (itemID[i] == CommonItemID.contributionMoney)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(CommonItemID.contributionMoney, num);
            }
            else if (itemID[i] == CommonItemID.destinyStuff)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(CommonItemID.destinyStuff, num);
            }
            else if (itemID[i] > 0)
            {

                ShowItemInfo itemInfo = showItem[i].GetComponent<ShowItemInfo>();
                itemInfo.showName = true;
                int num = itemNum[i];
                if (num <= 0)
                {
                    num = 1;
                }
                itemInfo.Init(itemID[i], num);
            }
            else
            {
                showItem[i].SetActive(false);
            }
        }
    }
    public void HideTaskAwardPanel()
    {
        // Goes through the static instance rather than this object, so it hides whichever panel
        // last registered in Awake.
        DailyTaskScoreAwardPanel.Instance.Hide();
    }
    public void GetAward()
    {
        // Only state 1 sends the claim. The collider is disabled right after sending, so a second
        // press can't send a duplicate request before the panel hides.
        if (couldGet == 1)
        {
            Messages.DailyLimitAwardMsg msg = new Messages.DailyLimitAwardMsg();
            msg.id = taskID;
            NetworkManager.Instance.dailyAward.SendMessage(msg);
            bn.enabled = false;
            Hide();

        }

    }




}
