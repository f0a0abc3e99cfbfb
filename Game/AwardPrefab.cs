/*
 * Fills one reward row for either a maze reward (by point or by round) or a cross-server ranking
 * reward, and sends the claim request for that row. UpdateInfo or UpdateCrossRankAwardInfo must
 * run first: each sets myType and myId, fills a reused pool of item entries under the grid, and
 * picks one of three claim-state objects from dataex.state. SendGetAwardMsg later reads myType and
 * myId to choose and fill the network message. A row that was never updated keeps myType 0 and
 * sends nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardPrefab : MonoBehaviour
{
    public UILabel taskInfo;                //完成次数
    public ShowItemInfo showItemprefab;
    public GameObject getBN;
    public GameObject unFinishText;
    public GameObject haveGetText;

    public GameObject awardBK;
    public UILabel txtLabel;

    public UIGrid uiGrid;
    public UIScrollView uiSV;

    private GameObject prefabGo;
    [HideInInspector]
    public int myId;
    private int myType;                //1 奖励点，2 奖励轮次，3 跨服排名奖励
    private string[] rankingTypeName = new string[5];


    /// <summary>
    /// Pool of item entries, created on demand and reused across updates. It never shrinks, so
    /// every update first hides all entries and then shows only the ones it fills.
    /// </summary>
    private List<ShowItemInfo> itemPrefabList = new List<ShowItemInfo>();

    void Awake()
    {
        // Five ranking-type names that historyRankType indexes in UpdateCrossRankAwardInfo, so
        // that value must be 0 to 4.
        rankingTypeName[0] = DataTableManager.Instance.GetTxtDataByID(80922);
        rankingTypeName[1] = DataTableManager.Instance.GetTxtDataByID(80923);
        rankingTypeName[2] = DataTableManager.Instance.GetTxtDataByID(80924);
        rankingTypeName[3] = DataTableManager.Instance.GetTxtDataByID(80925);
        rankingTypeName[4] = DataTableManager.Instance.GetTxtDataByID(80926);

        txtLabel.text = DataTableManager.Instance.GetTxtDataByID(81639);
    }

    public void UpdateInfo(int type, SurpriseOfMazeAwardEx dataex)
    {
        // The maze layout uses these offsets and the ranking layout uses others. The grid and
        // scroll view are re-laid out after the move so the entries line up with the new place.
        awardBK.gameObject.transform.localPosition = new Vector3(-53f, 0f, 0f);
        uiSV.gameObject.transform.localPosition = new Vector3(130f, 0f, 0f);
        uiGrid.Reposition();
        uiSV.ResetPosition();

        myType = type;
        if (type == 1)
        {
            taskInfo.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80920), dataex.awardpointIndex);
            myId = dataex.awardpointIndex;

            for (int j = 0; j < itemPrefabList.Count; j++)
            {
                itemPrefabList[j].gameObject.SetActive(false);
            }
            // Point rewards have up to three slots and stop at the first slot whose mapped id is
            // not positive. Slots therefore fill strictly in order, and one AddOneShowItem per new
            // index keeps the pool at least i+1 long.
            for (int i = 0; i < 3; i++)
            {
                int id = ChangeItemID(dataex.GetSOMPointAwardId(i));
                if (id > 0)
                {
                    if (i >= itemPrefabList.Count)
                    {
                        AddOneShowItem();
                    }
                    itemPrefabList[i].GetComponent<ShowItemInfo>().Init(id, dataex.GetSOMPointAwardNum(i));
                    itemPrefabList[i].gameObject.SetActive(true);
                }
                else
                {
                    break;
                }
            }
        }
        else if (type == 2)
        {
            taskInfo.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80921), dataex.awardRoundIndex);
            myId = dataex.awardRoundIndex;

            for (int j = 0; j < itemPrefabList.Count; j++)
            {
                itemPrefabList[j].gameObject.SetActive(false);
            }
            // Round rewards have no break, so a zero slot is skipped and later slots are still
            // shown. For example, ids 0, 0, 5 need a pool of three: the while loop adds hidden
            // entries for the skipped indices, and only index 2 is shown.
            for (int i = 0; i < 3; i++)
            {
                int id = ChangeItemID(dataex.GetSOMRoundAwardId(i));
                if (id > 0)
                {
                    while (i >= itemPrefabList.Count)
                    {
                        AddOneShowItem();
                        itemPrefabList[itemPrefabList.Count - 1].gameObject.SetActive(false);
                    }
                    itemPrefabList[i].GetComponent<ShowItemInfo>().Init(id, dataex.GetSOMRoundAwardNum(i));
                    itemPrefabList[i].gameObject.SetActive(true);
                }
            }
        }

        // State 0 shows only getBN, 1 shows only unFinishText and 2 shows only haveGetText. Any
        // other value leaves all three as they were.
        if (dataex.state == 0)
        {
            getBN.SetActive(true);

            unFinishText.SetActive(false);
            haveGetText.SetActive(false);
        }
        else if (dataex.state == 1)
        {
            getBN.SetActive(false);

            unFinishText.SetActive(true);
            haveGetText.SetActive(false);
        }
        else if (dataex.state == 2)
        {
            getBN.SetActive(false);

            unFinishText.SetActive(false);
            haveGetText.SetActive(true);
        }
    }

    public void UpdateCrossRankAwardInfo(MultiserverJJCAwardEx dataex)
    {
        myType = 3;
        awardBK.gameObject.transform.localPosition = new Vector3(13f, 0f, 0f);
        uiSV.gameObject.transform.localPosition = new Vector3(203f, 0f, 0f);
        uiGrid.Reposition();
        uiSV.ResetPosition();

        // Only the first ranking award (historyRanawardID1) is shown, always in pool slot 0.
        taskInfo.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80927),
            rankingTypeName[dataex.historyRankType], dataex.historyRankIndex);
        // Here myId is the award's id, and SendGetAwardMsg sends it as awardIndex.
        myId = dataex.id;
        int id = ChangeItemID(dataex.historyRanawardID1);
        for (int j = 0; j < itemPrefabList.Count; j++)
        {
            itemPrefabList[j].gameObject.SetActive(false);
        }
        if (id > 0)
        {
            if (0 >= itemPrefabList.Count)
            {
                AddOneShowItem();
            }
            itemPrefabList[0].GetComponent<ShowItemInfo>().Init(id, dataex.historyRanawardNum1);
            itemPrefabList[0].gameObject.SetActive(true);
        }

        if (dataex.state == 0)
        {
            getBN.SetActive(true);

            unFinishText.SetActive(false);
            haveGetText.SetActive(false);
        }
        else if (dataex.state == 1)
        {
            getBN.SetActive(false);

            unFinishText.SetActive(true);
            haveGetText.SetActive(false);
        }
        else if (dataex.state == 2)
        {
            getBN.SetActive(false);

            unFinishText.SetActive(false);
            haveGetText.SetActive(true);
        }
    }

	/// <summary>
	/// Maps the codes 1 to 7 to the item ids of the matching common currencies so ShowItemInfo can
	/// display them. Any other value comes back unchanged, so 0 or a negative value still fails the
	/// callers' id &gt; 0 check.
	/// </summary>
	private int ChangeItemID(int id)
	{
		if(id == 1)
		{
			return CommonItemID.money;
		}
		else if(id == 2)
		{
			return CommonItemID.gold;
		}
		else if(id == 3)
		{
			return CommonItemID.silvernote;
		}
		else if(id == 4)
		{
			return CommonItemID.jjcMoney;
		}
		else if(id == 5)
		{
			return CommonItemID.bountyMoney;
		}
		else if (id == 6)
		{
			return CommonItemID.lkkitousenPoint;
		}
		else if (id == 7)
		{
			return CommonItemID.luckydrawPoint;
		}

		return id;
	}

    //加载一个物品层到预设中去
    private void AddOneShowItem()
    {
        ShowItemInfo tempInfo = Instantiate(showItemprefab) as ShowItemInfo;
        uiGrid.AddChild(tempInfo.transform);
        tempInfo.transform.localScale = Vector3.one;

        // New entries go to the end of the pool, which is why UpdateInfo can hide the last element
        // right after adding it.
        itemPrefabList.Add(tempInfo);
    }

    public void SendGetAwardMsg()
    {
        // A full bag stops the request and opens the bag-full panel instead.
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();

            return;
        }

        // Point and round rewards share one maze message, with myType telling them apart and myId
        // sent as point.
        if (myType == 1 || myType == 2)
        {
            Messages.SurpirseMazeGetAwardMsg msg = new Messages.SurpirseMazeGetAwardMsg();
            msg.point = myId;
            msg.type = myType;
            NetworkManager.Instance.surpirseMazeGetAwardMsg.SendMessage(msg);
        }
        else if (myType == 3)
        {
            Messages.RequsetGetMultiServerJJCHistoryRankingAward msg = new Messages.RequsetGetMultiServerJJCHistoryRankingAward();
            msg.awardIndex = myId;
            NetworkManager.Instance.crossRankHistoryAward.SendMessage(msg);
        }

    }

    
}
