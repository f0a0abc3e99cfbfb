/*
 * Show reads the one-versus-thousand result from PPTL, sets the win or fail title and the totals,
 * and rebuilds the reward icons under the grid. GotoCaptial calls PPTL's release step, then
 * switches the logic mode to the capital.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一骑当千(万人突击)战斗结算: 胜负标题、杀敌数、获得的银两、一骑当千点数和道具; 返回主城。
/// </summary>
public class OneVSThousandResultPanel : PanelCommon
{
    public static OneVSThousandResultPanel Instance;

    public GameObject winTitle;
    public GameObject failTitle;
    public UILabel killNum;
    public UILabel moneyNum;
    public UILabel pointNum;
    public UIGrid itemGrid;
    public ShowItemInfo itemPrefab;

    List<GameObject> itemGoList = new List<GameObject>();

    void Awake()
    {
        Instance = this;
        Hide();
    }

    public override void Show()
    {
        PlayerPanelTempInfo pptl = Player.Instance.PPTL;
        // ovrpState: 是否通关(进度未因失败加100)
        winTitle.SetActive(pptl.ovrpState);
        failTitle.SetActive(!pptl.ovrpState);
        killNum.text = pptl.GetCurKillIndex().ToString();
        moneyNum.text = pptl.ovrpMoney.ToString();
        pointNum.text = pptl.ovrpPoint.ToString();

        // Icons from an earlier Show are destroyed first, so showing the panel again does not
        // stack duplicates.
        foreach (GameObject go in itemGoList)
        {
            Destroy(go);
        }
        itemGoList.Clear();
        // A null item list leaves the grid empty, and Reposition still runs afterwards.
        if (pptl.ovrpItems != null)
        {
            foreach (BaseItem item in pptl.ovrpItems)
            {
                GameObject go = NGUITools.AddChild(itemGrid.gameObject, itemPrefab.gameObject);
                go.GetComponent<ShowItemInfo>().Init(item.ID, item.itemSaveInfo.curNum);
                itemGoList.Add(go);
            }
        }
        itemGrid.Reposition();
        base.Show();
    }

    public void GotoCaptial()
    {
        Player.Instance.PPTL.ShowOVRPRelease();
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }
}
