/*
 * Shows the quick-arena results in Player.Instance.PPTL.quickAPResultList one at a time. Show
 * starts a repeating call; each tick adds one cell, fills it through QuickArenaCell.UpdateInfo
 * (which also grants the rewards) and raises JjcCount. When every result has a cell, the repeat
 * stops and the button appears. Hide while results are pending adds all remaining ones at once and
 * keeps the panel open; a later Hide destroys the cells and closes it.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;
using JsonFx.Json;

public class QuickArenaPanel : PanelCommon
{
    public GameObject quickPassResultCell;
    public UIScrollView infoView;
    public UIGrid infoGrid;
    public GameObject button;

    public UILabel txtLabel1;

    private static QuickArenaPanel instance;
    public static QuickArenaPanel Instance { get { return instance; } }
    private int mySceneID;
    List<QuickJJcResult> resultList = new List<QuickJJcResult>();
    private List<GameObject> prefabList = new List<GameObject>();
    void Awake()
    {
        instance = this;
        // Both lists are empty at Awake, so Hide goes straight to cleanup and closes.
        Hide();
    }

    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80365);
    }

    public override void Hide()
    {
        // While results are pending, they are all added now, the panel stays open and Hide must be
        // called again. The repeating call is not cancelled here; its next tick finds nothing left
        // and cancels itself.
        if (prefabList.Count != resultList.Count)
        {
            AddaLeftResultTopanel();
            return;
        }
        infoView.SetDragAmount(0, 0, false);
        foreach (GameObject obj in prefabList)
        {
            DestroyImmediate(obj);
        }
        prefabList.Clear();
        // resultList is the same List object as Player.Instance.PPTL.quickAPResultList, because
        // Show assigns it without copying. Clearing it also empties the player's list.
        resultList.Clear();
        base.Hide();
    }

    public override void Show()
    {
        base.Show();
        resultList = Player.Instance.PPTL.quickAPResultList;
        button.SetActive(false);
        infoView.ResetPosition();
        infoGrid.Reposition();
        StartShowResult();
    }

    public void StartShowResult()
    {
        if (resultList == null) return;
        if (resultList.Count > 0)
        {
            // The first cell comes after 0.5 seconds, then one every 0.7 seconds. With an empty
            // list nothing is scheduled and the button stays hidden.
            InvokeRepeating("AddOneResultToPanel", 0.5f, 0.7f);
        }
    }

    public void AddOneResultToPanel()
    {
        if (prefabList.Count < resultList.Count)
        {
            Player.Instance.JjcCount = Player.Instance.JjcCount + 1;
            int n = 0;
            // n is 1-based. The result at position prefabList.Count is the first one without a
            // cell; n becomes its number and drives the tweens below.
            foreach (QuickJJcResult item in resultList)
            {
                n = n + 1;
                if ((n - 1) == prefabList.Count)
                {
                    AddOneResultCellToPanel();
                    if (prefabList.Count >= n)
                    {
                        prefabList[n - 1].transform.FindChild("QuickAreanaCellPrefab").GetComponent<QuickArenaCell>().UpdateInfo(n, item);
                    }
                    break;
                }                
            }
            if (resultList.Count <= 2)
            {
                infoView.ResetPosition();
                infoGrid.Reposition();
            }
            else
            {
                // With three or more results, the view scrolls to the bottom. Cell n-2 (from n=5)
                // and cell n-1 (from n=4) slide up, and cell n scales in. For example, at n=5
                // cells 3 and 4 slide and 5 scales; at n=3 only 3 scales.
                infoView.SetDragAmount(0, 1, false);
                infoGrid.Reposition();
                int i = 0;
                foreach (GameObject go in prefabList)
                {
                    i++;
                    if (n >= 5 && i == n - 2)
                    {
                        QuickArenaCell brokeCell = go.transform.FindChild("QuickAreanaCellPrefab").GetComponent<QuickArenaCell>();
                        brokeCell.PlayMyTweenPosition();
                    }
                    if (n >= 4 && i == n - 1)
                    {
                        QuickArenaCell brokeCell = go.transform.FindChild("QuickAreanaCellPrefab").GetComponent<QuickArenaCell>();
                        brokeCell.PlayMyTweenPosition();
                    }
                    if (i == n)
                    {
                        QuickArenaCell brokeCell = go.transform.FindChild("QuickAreanaCellPrefab").GetComponent<QuickArenaCell>();
                        brokeCell.PlayMyTweenScale();
                    }
                }
            }
        }
        else
        {
            if (resultList.Count > 1)
            {
                infoView.SetDragAmount(0, 1, false);
                infoGrid.Reposition();
            }
            CancelInvoke("AddOneResultToPanel");
            button.SetActive(true);
        }
        if (ArenaPanel.Instance)
        {
            // The arena panel's remaining count is refreshed on every tick, the final one
            // included.
            ArenaPanel.Instance.RefreshLeftCount();
        }
    }
    public void AddOneResultCellToPanel()
    {
        GameObject go = Instantiate(quickPassResultCell) as GameObject;
        if (go != null)
        {
            QuickArenaCell cell = go.transform.FindChild("QuickAreanaCellPrefab").GetComponent<QuickArenaCell>();
            prefabList.Add(go);
            infoGrid.AddChild(go.transform);
            // Scale is reset to one after the cell is reparented under the grid.
            go.transform.localScale = Vector3.one;
        }
    }
    public void AddaLeftResultTopanel()
    {
        if (prefabList.Count < resultList.Count)
        {
            int n = 0;
            foreach (QuickJJcResult item in resultList)
            {
                n = n + 1;
                // Only results from prefabList.Count on get a cell, its rewards and a JjcCount
                // step, without tweens. No result gets a second cell.
                if ((n - 1) >= prefabList.Count)
                {
                    Player.Instance.JjcCount = Player.Instance.JjcCount + 1;
                    AddOneResultCellToPanel();
                    if (prefabList.Count >= n)
                    {
                        prefabList[n - 1].transform.FindChild("QuickAreanaCellPrefab").GetComponent<QuickArenaCell>().UpdateInfo(n, item);
                    }
                }
            }
            if (resultList.Count > 1)
            {
                infoView.SetDragAmount(0, 1, false);
                infoGrid.Reposition();
            }
        }
        button.SetActive(true);
        if (ArenaPanel.Instance)
        {
            ArenaPanel.Instance.RefreshLeftCount();
        }
    }
}
