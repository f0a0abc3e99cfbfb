/*
 * Plays back a batch result as twelve rows, shown one every half second: nine per-stage rows plus
 * a summary row after each group of three. Show reads the money, point and item totals from
 * Player.Instance.PPTL and passes them to SetInfo. SetInfo splits each total into nine rising
 * shares that add up to the total, then UpdateInfo clears old rows and starts the repeating
 * AddOneResultToPanel. Each stage row credits its share to the player as it appears. The isPlaying
 * flag stays set for the whole playback, so Hide and HideAndShowResultPanel do nothing until the
 * last tick shows the button.
 */
using Messages;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Desc: 千人抉择Panel
/// </summary>
public class QuickPassOneVSThousandResultPanel : PanelCommon
{
    #region Field - Private
    /// <summary>
    /// Instance
    /// </summary>
    private static QuickPassOneVSThousandResultPanel instance;

    /// <summary>
    /// 清除直到的奖励值
    /// </summary>
    private int[] moneyList = new int[9];
    /// <summary>
    /// Point shares built the same way as moneyList: slot i belongs to the (i+1)th stage row, and
    /// slots 0-2, 3-5 and 6-8 feed the three summary rows.
    /// </summary>
    private int[] pointList = new int[9];
    /// <summary>
    /// Totals last passed to SetInfo; SetInfo starts the ninth share from them so that it absorbs
    /// the truncation remainders.
    /// </summary>
    private int allMoney;
    private int allPoint;
    /// <summary>
    /// Items from the same result; GetDropItem reads it only for the third summary row.
    /// </summary>
    private TempItemInfos allGetItem;

    /// <summary>
    /// 正在播放结果，正在播放结果时背景不能关闭
    /// </summary>
    private bool isPlaying;

    /// <summary>
    /// 需要的Prefab的列表
    /// </summary>
    private List<GameObject> prefabList = new List<GameObject>();
    #endregion
    #region Field - Public
    /// <summary>
    /// cellPrefab文件
    /// </summary>
    public GameObject quickPassOvsTCell;

    /// <summary>
    /// Prefab for the fourth, eighth and twelfth rows, which sum up the three stage rows above
    /// them.
    /// </summary>
    public GameObject quickPassOvsTItemCell;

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
    /// <summary>
    /// Filled once in Awake from the text table.
    /// </summary>
    public UILabel txtLabel;
    #endregion

    #region Method - MonoBehaviour
    /// <summary>
    /// Instance
    /// </summary>
    public static QuickPassOneVSThousandResultPanel Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        instance = this;
        // 初始化一些内容
        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(80729);

        // isPlaying is still false here, so Hide does not return early and the panel starts
        // hidden.
        this.Hide();
    }
    #endregion

    #region Method - Override
    /// <summary>
    /// 隐藏Panel
    /// </summary>
    public override void Hide()
    {
        // Closing is refused while rows are still being added; only the last AddOneResultToPanel
        // tick cancels the repeating invoke and clears this flag.
        if (isPlaying)
            return;
        if (OneVSThousandPanel.Instance != null)
        {
            // Turns the other panel's city effect back on, undoing the switch-off done in Show.
            OneVSThousandPanel.Instance.SetCityEffectState(true);
        }
        base.Hide();
    }

    /// <summary>
    /// 显示Panel
    /// </summary>
    public override void Show()
    {
        if (OneVSThousandPanel.Instance != null)
        {
            OneVSThousandPanel.Instance.SetCityEffectState(false);
        }
        base.Show();
        // The finish button stays hidden until the final playback tick turns it on.
        button.SetActive(false);
        // Cleared before SetInfo; UpdateInfo sets it again when playback starts.
        isPlaying = false;

        int _allMoney = Player.Instance.PPTL.qpovstrpMoney;
        int _allPoint = Player.Instance.PPTL.qpovstrpPoint;
        Messages.TempItemInfos _allItemInfo = Player.Instance.PPTL.qpovstrpAllItemInfo;
        this.SetInfo(_allMoney, _allPoint, _allItemInfo);
    }

    #endregion

    #region Method - Public

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="money">Money.</param>
    /// <param name="point">Point.</param>
    /// <param name="allItemInfo">Items.</param>
    public void SetInfo(int money, int point, TempItemInfos allItemInfo)
    {
        allMoney = money;
        allPoint = point;
        allGetItem = allItemInfo;
        // Weights i+6 run from 6 to 14 and add up to 90, so each share is the total times its
        // weight over 90, truncated. The product money*(i+6) stays within int only while money is
        // at most int.MaxValue/14.
        for (int i = 0; i < 9; i++)
        {
            moneyList[i] = (money * (i + 6)) / 90;
            pointList[i] = (point * (i + 6)) / 90;
        }
        // Slot 8 is recomputed as the total minus the first eight shares, so the nine shares sum
        // exactly to the total. Example with money 1000: the shares 66, 77, 88, 100, 111, 122, 133
        // and 144 sum to 841, which leaves 159 rather than 155.
        moneyList[8] = allMoney;
        pointList[8] = allPoint;
        for (int i = 0; i < 8; i++)
        {
            moneyList[8] -= moneyList[i];
            pointList[8] -= pointList[i];
        }

        this.UpdateInfo();
    }


    /// <summary>
    /// 初始化内容
    /// </summary>
    public void UpdateInfo()
    {
        // Rows from an earlier playback are destroyed, so AddOneResultToPanel counts from zero
        // again.
        foreach (GameObject go in prefabList)
        {
            Destroy(go);
        }
        prefabList.Clear();

        // The first row appears after 0.2 s, then one every 0.5 s; the thirteenth call, at 6.2 s,
        // ends the playback.
        InvokeRepeating("AddOneResultToPanel", 0.2f, 0.5f);
        isPlaying = true;
    }

    /// <summary>
    /// 增加一条结果到Panel
    /// </summary>
    public void AddOneResultToPanel()
    {
        // prefabList.Count drives the whole sequence: each call adds the row at that position
        // until twelve exist.
        if (prefabList.Count < 12)
        {
            // Counts 3, 7 and 11 (rows 4, 8 and 12) become summary rows; every other count becomes
            // a stage row.
            if ((prefabList.Count + 1) % 4 != 0)
            {
                // Maps the row position to a share index by skipping the summary rows before it:
                // counts 0-2 give 0-2, counts 4-6 give 3-5, and counts 8-10 give 6-8.
                int myIndex = prefabList.Count - prefabList.Count / 4;
                GameObject newGo = Instantiate(quickPassOvsTCell) as GameObject;
                if (newGo != null)
                {
                    QuickPassOneVSThousandResultCell cellPrefab = newGo.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultCell>();
                    prefabList.Add(newGo);
                    infoGrid.AddChild(newGo.transform);
                    // The stage share goes into the player's money and points when its row
                    // appears, so the totals rise during playback; summary rows add nothing.
                    Player.Instance.SetMoney(Player.Instance.MONEY + moneyList[myIndex]);
                    Player.Instance.LkkitousenPoint += pointList[myIndex];
                    if (null != OneVSThousandPanel.Instance)
                    {
                        OneVSThousandPanel.Instance.UpdateCurPoint();
                    }
                    // Passes the 1-based stage number and the row's position in the list.
                    cellPrefab.UpdateInfo(myIndex + 1, moneyList[myIndex], pointList[myIndex], prefabList.Count);
                    newGo.transform.localScale = Vector3.one;
                }
            }
            else
            {
                GameObject newGo = Instantiate(quickPassOvsTItemCell) as GameObject;
                if (newGo != null)
                {
                    QuickPassOneVSThousandResultItemCell cellInfo = newGo.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultItemCell>();
                    prefabList.Add(newGo);
                    infoGrid.AddChild(newGo.transform);
                    if (null != OneVSThousandPanel.Instance)
                    {
                        OneVSThousandPanel.Instance.UpdateCurPoint();
                    }
                    List<BaseItem> dropItemInfo = new List<BaseItem>();
                    // After the add, Count is 4, 8 or 12, which gives group 1, 2 or 3.
                    int num = prefabList.Count / 4;
                    // GetDropItem returns null when table data is missing; an empty list is shown
                    // instead.
                    dropItemInfo = GetDropItem(num) ?? new List<BaseItem>();
                    int totalMoney = 0;
                    // Sums the three shares of this group: group 1 reads indices 2, 1 and 0, group
                    // 2 reads 5, 4 and 3, and group 3 reads 8, 7 and 6.
                    for (int i = 0; i < 3; i++)
                    {
                        totalMoney += moneyList[num * 3 - 1 - i];
                    }
                    int totalPoint = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        totalPoint += pointList[num * 3 - 1 - i];
                    }
                    cellInfo.UpdateAllGetInfo(totalMoney, totalPoint, dropItemInfo, prefabList.Count);
                    newGo.transform.localScale = Vector3.one;
                }
            }
           
            int length = prefabList.Count;
            // Pins the scroll view's vertical drag amount to 1 and re-lays the grid before the
            // tweens below are started.
            infoView.SetDragAmount(0, 1, false);
            infoGrid.Reposition();

            // Replays the position tween on the newest row and on up to three rows before it; each
            // row is treated as a stage cell or, when that script is absent, as a summary cell.
            int i1 = 0;
            foreach (GameObject go1 in prefabList)
            {
                i1++;
                if (length >= 4 && i1 == length - 3)
                {
                    // Only stage rows carry the stage-cell script; on a summary row this is null,
                    // so the summary script's tween is played instead.
                    QuickPassOneVSThousandResultCell cellPrefab = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultCell>();
                    if (cellPrefab != null)
                    {
                        cellPrefab.PlayMyTweenPosition();
                    }
                    else
                    {
                        QuickPassOneVSThousandResultItemCell cellInfo = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultItemCell>();
                        cellInfo.PlayMyTweenPosition();
                    }
                }
                if (length >= 3 && i1 == length - 2)
                {
                    QuickPassOneVSThousandResultCell cellPrefab = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultCell>();
                    if (cellPrefab != null)
                    {
                        cellPrefab.PlayMyTweenPosition();
                    }
                    else
                    {
                        QuickPassOneVSThousandResultItemCell cellInfo = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultItemCell>();
                        cellInfo.PlayMyTweenPosition();
                    }
                }
                if (length >= 2 && i1 == length - 1)
                {
                    QuickPassOneVSThousandResultCell cellPrefab = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultCell>();
                    if (cellPrefab != null)
                    {
                        cellPrefab.PlayMyTweenPosition();
                    }
                    else
                    {
                        QuickPassOneVSThousandResultItemCell cellInfo = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultItemCell>();
                        cellInfo.PlayMyTweenPosition();
                    }
                }
                if (length == i1)
                {
                    QuickPassOneVSThousandResultCell cellPrefab = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultCell>();
                    if (cellPrefab != null)
                    {
                        cellPrefab.PlayMyTweenPosition();
                    }
                    else
                    {
                        QuickPassOneVSThousandResultItemCell cellInfo = go1.transform.FindChild("QuickPassOneVSThousandResult").GetComponent<QuickPassOneVSThousandResultItemCell>();
                        cellInfo.PlayMyTweenPosition();
                    }
                }
            }
        }
        else
        {
            // Thirteenth tick: all twelve rows exist, so the repeat is cancelled, the button
            // appears and closing is allowed again.
            infoView.SetDragAmount(0, 1, false);
            infoGrid.Reposition();

            CancelInvoke("AddOneResultToPanel");

            button.SetActive(true);
            isPlaying = false;
        }
    }

    /// <summary>
    /// 设置掉落道具
    /// </summary>
    /// <returns></returns>
    private List<BaseItem> GetDropItem(int index)
    {
        // Drop tables come from the table row for the player's saved progress; if that row or the
        // drop table is missing, the caller shows no items.
        int process = Player.Instance.PLAYERSAVEINFO.lkkitousenProcess;
        LkkitousenData lkkitousenData = DataTableManager.Instance.GetLkkitousenDataByID(process);
        if (lkkitousenData == null)
            return null;

        DropAllItemData allitemDrop = DataTableManager.Instance.GetDropAllItemDataByID(lkkitousenData.dropbag0);
        // Group 1 uses dropbag0, group 2 uses dropbag1 and group 3 uses dropbag2; dropbag0 is
        // looked up first and replaced for groups 2 and 3.
        if (index == 2)
        {
            allitemDrop = DataTableManager.Instance.GetDropAllItemDataByID(lkkitousenData.dropbag1);
        }
        else if (index == 3)
        {
            allitemDrop = DataTableManager.Instance.GetDropAllItemDataByID(lkkitousenData.dropbag2);
        }
        if (allitemDrop == null)
            return null;

        // The ten id columns and the ten count columns are paired by position.
        int[] dropIDList = new int[]
        {
            allitemDrop.itemid0,
            allitemDrop.itemid1,
            allitemDrop.itemid2,
            allitemDrop.itemid3,
            allitemDrop.itemid4,
            allitemDrop.itemid5,
            allitemDrop.itemid6,
            allitemDrop.itemid7,
            allitemDrop.itemid8,
            allitemDrop.itemid9
        };
        int[] dropNumList = new int[]
        {
            allitemDrop.num0,
            allitemDrop.num1,
            allitemDrop.num2,
            allitemDrop.num3,
            allitemDrop.num4,
            allitemDrop.num5,
            allitemDrop.num6,
            allitemDrop.num7,
            allitemDrop.num8,
            allitemDrop.num9
        };
        List<BaseItem> list = new List<BaseItem>();
        for (int i = 0; i < 10; i++)
        {
            // A slot is used only if its id is not -1 and its count is positive; items that
            // CreateItem cannot build are skipped.
            if (dropIDList[i] != -1 && dropNumList[i] > 0)
            {
                BaseItem newBaseItem = Player.Instance.CreateItem(dropIDList[i]);
                if (newBaseItem != null)
                {
                    newBaseItem.itemSaveInfo.curNum = dropNumList[i];
                    list.Add(newBaseItem);
                }
            }
        }
        // Only the last summary row also lists result items that match either holiday drop id of
        // the current holiday; each of these shows the count from PPTL.lkkGetItemNum, not its own
        // count.
        if (allGetItem != null && allGetItem.items != null && index == 3)
        {
            HolidayDateData holidayDateData = DataTableManager.Instance.GetHolidayDateDataByID(Player.Instance.PPTL.actholidayid);
            for (int i = 0; i < allGetItem.items.Length; i++)
            {
                if (holidayDateData != null)
                {
                    if (allGetItem.items[i].id == holidayDateData.dropitem1ID || allGetItem.items[i].id == holidayDateData.dropitem2ID)
                    {
                        BaseItem newBaseItem = Player.Instance.CreateItem(allGetItem.items[i]);
                        int totalNum = Player.Instance.GetItemNumByExcelID(allGetItem.items[i].id);
                        if (newBaseItem != null)
                        {
                            newBaseItem.itemSaveInfo.curNum = Player.Instance.PPTL.lkkGetItemNum;
                            list.Add(newBaseItem);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 隐藏此界面 并打开 OneVSThousand界面
    /// </summary>
    public void HideAndShowResultPanel()
    {
        // Ignored during playback, so the other panel does not move on before every stage has been
        // credited.
        if (isPlaying)
            return;

        Hide();
        if (OneVSThousandPanel.Instance)
        {
            OneVSThousandPanel.Instance.UpdatePanelToLastCity();
            OneVSThousandPanel.Instance.UpdateLkkBuffList();
        }
    }
    #endregion
}
