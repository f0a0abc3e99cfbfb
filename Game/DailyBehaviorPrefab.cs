/*
 * Drives one row of the daily reward list: up to two reward icons, a progress line, and one of
 * three buttons chosen by the row's state. DailyBehaviorPanel fills the row through UpdateInfo.
 * The row keeps its id so the claim button can call back into that panel and the go button can
 * open the entry's configured panel. Reward icons are pooled in itemList and reused when the row
 * is refilled.
 */
using UnityEngine;
using System.Collections.Generic;


public class DailyBehaviorPrefab : MonoBehaviour
{
    
    public UILabel behaviorLabel;
  
    public GameObject getBt;
    public GameObject gotBt;
	public GameObject notBt;
	public UIScrollView svPanel;
    public UIGrid itemGrid;
    public GameObject showItem;
	public UILabel txtLabel1;
	public UILabel txtLabel2;

	private int myId;

    private List<GameObject> itemList = new List<GameObject>();

    private void Start()
    {
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80418);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80469);
    }

    
    public void UpdateInfo(DailyBehaviourAwardDataEx data)
    {
        myId = data.id;
        // The second reward is only considered when the first exists. Without a second reward, a
        // pooled second icon is hidden. If the first count is zero or less, the icons are left as
        // they were.
        if (data.awardNum_1 > 0)
        {
            UpdateItem(1, data.awardType_1, data.awardItemID_1, data.awardNum_1);
            if (data.awardNum_2 > 0)
            {
                UpdateItem(2, data.awardType_2, data.awardItemID_2, data.awardNum_2);
            }
            else if (itemList.Count > 1)
            {
                itemList[1].SetActive(false);
            }
            itemGrid.Reposition();
			// The scroll is set back to its start after the grid is laid out.
			svPanel.SetDragAmount(0, 0, false);
        }

        long finishtimes = 0;
		finishtimes = Player.Instance.GetdailyLimitTimes(data.behaviourName);

		// The progress format text depends on the week value, 2 to 6. Its arguments are finishnum,
		// the player's finished count, and finishnum again. Any other week value clears the label.
		if (data.week == 2)
		{
			behaviorLabel.text =  string.Format(DataTableManager.Instance.GetTxtDataByID(81116), data.finishnum, finishtimes, data.finishnum);
		}
		else if (data.week == 3)
		{
			behaviorLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81117), data.finishnum, finishtimes, data.finishnum);
		}
		else if (data.week == 4)
		{
			behaviorLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81118), data.finishnum, finishtimes, data.finishnum);
		}
		else if (data.week == 5)
		{
			behaviorLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81119), data.finishnum, finishtimes, data.finishnum);
		}
		else if (data.week == 6)
		{
			behaviorLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81120), data.finishnum, finishtimes, data.finishnum);
		}
		else
		{
			behaviorLabel.text = string.Empty;
		}
		
		// State 2 shows the claimed button, state 1 the not-ready button, and any other state the
		// claim button.
		if (data.state == 2)
        {
            gotBt.SetActive(true);
            getBt.SetActive(false);
			notBt.SetActive(false);
        }
        else if (data.state == 1)
        {
            gotBt.SetActive(false);
            getBt.SetActive(false);
			notBt.SetActive(true);
		}		
		else
        {
            gotBt.SetActive(false);
            getBt.SetActive(true);
			notBt.SetActive(false);
        }

	}


    /// <summary>
    /// count is a 1-based slot number. At most one icon is created per call, so slot 1 must be
    /// filled before slot 2. Types 1 to 4 map to currency item ids; any other type uses id as the
    /// item id.
    /// </summary>
    private void UpdateItem(int count, int type, int id, int num)
    {
        if (itemList.Count < count)
        {
            GameObject prefab = Instantiate(showItem) as GameObject;
            itemList.Add(prefab);
            itemGrid.AddChild(prefab.transform);
            prefab.transform.localScale = Vector3.one;
        }
        itemList[count - 1].SetActive(true);
        ShowItemInfo item = itemList[count - 1].GetComponent<ShowItemInfo>();
        if (item != null)
        {
			int itemID = -1;
			if(type == 1)
			{
				itemID = CommonItemID.money;
			}
			else if (type == 2)
			{
				itemID = CommonItemID.luckydrawPoint;
			}
			else if (type == 3)
			{
				itemID = CommonItemID.bountyMoney;
			}
			else if (type == 4)
			{
				itemID = CommonItemID.jjcMoney;
			}
			else
			{
				itemID = id;
			}
			item.Init(itemID, num);
        }
    }

    public void GetItem()
    {
        if (DailyBehaviorPanel.Instance)
        {
            DailyBehaviorPanel.Instance.GetDailyAward(myId);
        }
	}

    /// <summary>
    /// Looks the entry up again by id and opens the panel whose PANELTYPE value is stored in
    /// finishPanel. An unknown id does nothing.
    /// </summary>
    public void GoFinish()
    {
        DailyBehaviourAwardData data = DataTableManager.Instance.GetDailyBehaviorAwardDatabyId(myId);
        if (data != null)
        {
            PANELTYPE ptype = (PANELTYPE)data.finishPanel;
            MainMenuPanel.Instance.OpenPanel(ptype);
        } 
    }

}
