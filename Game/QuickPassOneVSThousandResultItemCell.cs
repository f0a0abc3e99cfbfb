/*
 * Builds the summary row of a OneVSThousand quick pass. It puts money and points at the front of
 * the given item list, spawns one showItem per entry under allGetInfo, and offers the same slide
 * and scale tweens as the per-fight rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickPassOneVSThousandResultItemCell : MonoBehaviour
{
    public UILabel title;
    public GameObject allGetInfo;
    public GameObject showItem;
    public TweenPosition myTweenP;
    public TweenScale myTweenS;
    private int myPosition;
    public void UpdateAllGetInfo(int money, int point, List<BaseItem> items, int position)
    {
        myPosition = position;
        title.text = DataTableManager.Instance.GetTxtDataByID(80727);
        if (money > 0)
        {
            BaseItem baseitem = Player.Instance.CreateItem(CommonItemID.money);
            if (baseitem != null)
            {
                baseitem.itemSaveInfo.curNum = money;
                // The caller's list is changed in place. Money goes first when positive; a zero or
                // negative amount adds no entry.
                items.Insert(0, baseitem);
            }
        }
        if (point > 0)
        {
            BaseItem baseitem = Player.Instance.CreateItem(CommonItemID.lkkitousenPoint);
            if (baseitem != null)
            {
                baseitem.itemSaveInfo.curNum = point;
                // Points go at index 1, or 0 when the list is empty. After money they come second,
                // but with no money and items A, B the list becomes A, points, B.
                items.Insert(Mathf.Min(1, items.Count), baseitem);
            }
        }

        

        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = Instantiate(showItem) as GameObject;
            go.transform.parent = allGetInfo.transform;
            go.transform.localScale = Vector3.one;
            // Entries are spaced 90 units apart starting at -403, so the third sits at -223.
            go.transform.localPosition = new Vector3(-403 + i * 90, -20, 0);

            int weekDay = (int)ServersTimeManage.Instance.GetCurServersTime().DayOfWeek;
            // DayOfWeek 0 is Sunday. On Sunday with DAILYBEHAVIOR switched on, only point entries
            // get the double-award flag, which is set before Init.
            if (DataTableManager.Instance.GetSwitchState(SYSSWITCHER.DAILYBEHAVIOR) && weekDay == 0 && items[i].ID == CommonItemID.lkkitousenPoint)
            {
                go.GetComponent<ShowItemInfo>().showDoubleAward = true;
            }
            else
            {
                go.GetComponent<ShowItemInfo>().showDoubleAward = false;
            }
            go.GetComponent<ShowItemInfo>().Init(items[i].ID, items[i].itemSaveInfo.curNum);
        }
    }
    public void PlayMyTweenPosition()
    {
        // Same 186-unit row slide as the per-fight row, using the position stored by
        // UpdateAllGetInfo.
        float posY = -186 * (myPosition - 1);
        myTweenP.from = new Vector3(0, posY - 186, 0);
        myTweenP.to = new Vector3(0, posY, 0);
        myTweenP.ResetToBeginning();
        myTweenP.PlayForward();
    }

    public void PlayMyTweenScale()
    {
        myTweenS.ResetToBeginning();
        myTweenS.PlayForward();
    }
}
