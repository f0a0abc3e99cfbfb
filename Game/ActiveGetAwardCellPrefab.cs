/*
 * Fills one reward row from one of three data records. Each Update method formats the condition
 * into the text, lists up to four reward items, picks the state widget and captures a claim
 * callback for that record. GetAward later runs that callback, so one of the Update methods has to
 * run first. The bag-full check happens before any claim is sent. Item rows come from a pool that
 * grows but never shrinks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活跃度/悬赏星级/跨服PK 领奖面板的一行: 条件说明、奖励道具和领取状态(0 可领取 1 未达成 2 已领取); 点击领取交给 ActiveGetAwardPanel。
/// </summary>
public class ActiveGetAwardCellPrefab : MonoBehaviour {

    public UILabel describe;
    public UIGrid itemGrid;
    public GameObject showItemPrefab;
    public GameObject getBN;
    public GameObject unfinish;
    public GameObject haveGet;

    List<GameObject> prefabList = new List<GameObject>();
    System.Action getAward;

    public void UpdateInfo(string describeStr, ActivityAwardDataEx data)
    {
        describe.text = string.Format(describeStr, data.condition);
        UpdateItems(new int[] { data.item0, data.item1, data.item2, data.item3 }, new int[] { data.num0, data.num1, data.num2, data.num3 });
        UpdateState(data.awardState);
        getAward = () => ActiveGetAwardPanel.Instance.SendGetAwardMessage(data.activityname, data.condition);
    }

    public void UpdateBountyAwardInfo(string describeStr, BountyAwardDataEx data)
    {
        describe.text = string.Format(describeStr, data.starAward);
        UpdateItems(new int[] { data.starItemID }, new int[] { data.starItemNum });
        UpdateState(data.state);
        getAward = () => ActiveGetAwardPanel.Instance.SendGetBountyAwardMsg(data.starAward);
    }

    public void UpdateMultiServerKofDataInfo(string describeStr, MultiServerKofDataEx data)
    {
        describe.text = string.Format(describeStr, data.killNum);
        UpdateItems(new int[] { data.item0, data.item1, data.item2, data.item3 }, new int[] { data.num0, data.num1, data.num2, data.num3 });
        UpdateState(data.awardState);
        getAward = () => ActiveGetAwardPanel.Instance.SendGetMultiserverKofDataMsg(data.id);
    }

    void UpdateItems(int[] items, int[] nums)
    {
        int count = 0;
        for (int i = 0; i < items.Length; i++)
        {
            // Slots with id 0 or -1, or with a count of 0 or less, are skipped. With items {101,
            // 0, 205, -1} and nums {1, 5, 2, 3}, only two rows are filled (101 ×1 and 205 ×2) and
            // count ends at 2.
            if (items[i] == -1 || items[i] == 0 || nums[i] <= 0)
            {
                continue;
            }
            if (prefabList.Count <= count)
            {
                GameObject go = Instantiate(showItemPrefab) as GameObject;
                itemGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                prefabList.Add(go);
            }
            prefabList[count].SetActive(true);
            prefabList[count].GetComponent<ShowItemInfo>().Init(FakeItem.GetTrueItemID(items[i]), nums[i]);
            count++;
        }
        // Pooled rows past count are hidden rather than destroyed, so a later record with more
        // items reuses them.
        for (int i = count; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }
        itemGrid.Reposition();
    }

    void UpdateState(int state)
    {
        // Any state other than 0, 1 or 2 hides all three widgets.
        getBN.SetActive(state == 0);
        unfinish.SetActive(state == 1);
        haveGet.SetActive(state == 2);
    }

    //领取
    public void GetAward()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        getAward();
    }
}
