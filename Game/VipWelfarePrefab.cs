/*
 * A row of a VIP welfare list: Init takes a VIP level, fills the row's grid with that level's
 * award items and shows the get button, the go button or the received mark according to the
 * player's welfare state for that level. UpdateInfo recomputes the state from the player's
 * "vipWelfare" daily-limit record and current VIP level. ClickBtn acts on whichever state was set
 * last. Awake must run before Init, because it finds the grid, received mark and level label that
 * Init uses.
 */
using UnityEngine;
using Messages;

public class VipWelfarePrefab : MonoBehaviour
{
    public GameObject showItem;
    UIGrid uiGrid;

    UILabel btnLabel;
    UILabel vipLabel;
    public GameObject getBN;
    public GameObject goBN;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    GameObject received;
    int index;
    /// <summary>
    /// The row's state: 0 shows go, 1 shows get, 2 shows the received mark. Init treats any other
    /// value like 0, while ClickBtn answers it with the same notice as 2.
    /// </summary>
    int atomState;
    void Awake()
    {
        UIPanel panel = gameObject.GetComponentInChildren<UIPanel>();
        // Award cells go into the first UIGrid under the first UIPanel found among the children.
        uiGrid = panel.GetComponentInChildren<UIGrid>();
        received = transform.FindChild("Received").gameObject;
        vipLabel = transform.FindChild("vipLabel").GetComponent<UILabel>();
    }
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80418);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80422);
    }
   
    public void Init(int i)
    {
        index = i;
        VipWelfareData cishJ = DataTableManager.Instance.GetVipWelfareDataByID(index);

        getBN.gameObject.SetActive(false);
        goBN.gameObject.SetActive(true);
        // The received mark stays hidden unless the state below is 2.
        received.SetActive(false);

        atomState = Player.Instance.GetWelfwardState(index);

        if (atomState == 0)
        {
            goBN.gameObject.SetActive(true);
            getBN.gameObject.SetActive(false);
        }
        else if (atomState == 1)
        {
            getBN.gameObject.SetActive(true);
            goBN.gameObject.SetActive(false);
        }
        else if (atomState == 2)
        {
            received.SetActive(true);
            getBN.gameObject.SetActive(false);
            goBN.gameObject.SetActive(false);
        }
        else
        {
            goBN.gameObject.SetActive(true);
            getBN.gameObject.SetActive(false);
        }

        // The guard covers a "vipLabel" child that has no UILabel component.
        if (vipLabel)
        {
            vipLabel.text = "VIP" + index.ToString() + DataTableManager.Instance.GetTxtDataByID(80421);
        }

        int[] awardTypelist = new int[] { cishJ.awardType0, cishJ.awardType1, cishJ.awardType2, cishJ.awardType3, cishJ.awardType4 };
        int[] itemlist = new int[] { cishJ.item0, cishJ.item1, cishJ.item2, cishJ.item3, cishJ.item4 };
        int[] numlist = new int[] { cishJ.num0, cishJ.num1, cishJ.num2, cishJ.num3, cishJ.num4 };

        // A slot whose award type is -1 is empty and adds no cell. For example, with only slot 3
        // set to -1, the grid gets four cells.
        for (int slot = 0; slot < 5; slot++)
        {
            if (awardTypelist[slot] != -1)
            {
                // A nonzero result replaces the slot's item id. Zero keeps the item listed in the
                // welfare table.
                int fakeId = FakeItem.GetFackItemByAwarkType((ENUM_EXCEL_AWARD_TYPE)awardTypelist[slot]);
                int itemId = 0;
                if (fakeId == 0)
                {
                    itemId = itemlist[slot];
                }
                else
                {
                    itemId = fakeId;
                }
                AddPrefabToGrid(itemId, numlist[slot]);
            }
        }

        // Lays out all the cells once, after the loop has added them.
        uiGrid.Reposition();
    }

    public void UpdateInfo()
    {
        DailyLimitAtom data = Player.Instance.GetDailyLimitData("vipWelfare");

        getBN.gameObject.SetActive(true);
        goBN.gameObject.SetActive(false);
        received.SetActive(false);
        if (data == null)
        {
            // With no daily record, only the row for the player's current VIP level becomes
            // claimable; every other row shows go.
            if (index == Player.Instance.VipLevel)
            {
                getBN.gameObject.SetActive(true);
                goBN.gameObject.SetActive(false);

                atomState = 1;
            }
            else
            {
                goBN.gameObject.SetActive(true);
                getBN.gameObject.SetActive(false);
                atomState = 0;
            }
        }
        else
        {
            if (index == Player.Instance.VipLevel)
            {
                // For example, with VipLevel 5, an award of 5 or more marks the row received,
                // while an award of 3 leaves it claimable.
                if (data.award >= Player.Instance.VipLevel)
                {
                    received.SetActive(true);
                    getBN.gameObject.SetActive(false);
                    goBN.gameObject.SetActive(false);
                    atomState = 2;
                }
                else
                {
                    getBN.gameObject.SetActive(true);
                    goBN.gameObject.SetActive(false);
                    atomState = 1;
                }

            }
            else
            {
                goBN.gameObject.SetActive(true);
                getBN.gameObject.SetActive(false);
                atomState = 0;
            }
        }
    }

    void AddPrefabToGrid(int id, int num)
    {
        GameObject itemObject = Instantiate(showItem) as GameObject;
        if (itemObject != null)
        {
            itemObject.GetComponent<ShowItemInfo>().Init(id, num);

            uiGrid.AddChild(itemObject.transform);
            // The scale is set after AddChild, so the cell's final scale under the grid is one.
            itemObject.transform.localScale = Vector3.one;
        }
    }

    public void ClickBtn()
    {
        // A full bag stops every branch, so even states 0 and 2 show only the bag-full panel.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        if (atomState == 0)
        {
            if (MainMenuPanel.Instance != null)
            {
                MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
            }
        }
        else if (atomState == 1)
        {

            GetVIPWelfareMsg msg = new GetVIPWelfareMsg();
            NetworkManager.Instance.vipWelfare.SendMessage(msg);
        }
        else if (atomState == 2)
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80247), 0);
        }
        else
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80247), 0);
        }
    }
}
