/*
 * Fills one row of the boss-hunt army ranking. UpdateInfo writes the rank label, draws the score
 * with one sprite per digit, shows the army name and lays out the rank's reward icons from the
 * hunting table. SetNotInfo switches the same row to its empty page. Reward icons come from a pool
 * kept in itemList across calls, so the row can be refilled for another rank without creating new
 * objects each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class BountyBossRankPrefab : MonoBehaviour {
	public UILabel			indexLabel;				//显示名次的标签
	public GameObject		pointLabel;				//积分预制位置	
	/// <summary>
	/// Digit slots, least significant first: pointNum[0] holds the ones digit. Six slots are used.
	/// </summary>
	public UISprite[]		pointNum;				//积分显示下标
	/// <summary>
	/// Shown only when the score was divided by 10000 before drawing.
	/// </summary>
	public GameObject		pointNumWan;

	public UILabel			armyNameLabel;			//军团名称

	public GameObject		haveinfo;				//有信息的信息页
	public GameObject		nohaveinfo;				//没有信息的信息页

	public UIScrollView		sv;
	public UIGrid			grid;
	public GameObject		showItem;

	/// <summary>
	/// Pool of reward items created from showItem. Items are never destroyed here; they are only
	/// hidden and reused.
	/// </summary>
	private List<GameObject> itemList = new List<GameObject>();



	/// <summary>
	/// Indexed by digit value, so numberSprite[d] is the sprite for digit d (0-9).
	/// </summary>
	private	string[]		numberSprite = {"Main_ZhanLi_0",
											"Main_ZhanLi_1",
											"Main_ZhanLi_2",
											"Main_ZhanLi_3",
											"Main_ZhanLi_4",
											"Main_ZhanLi_5",
											"Main_ZhanLi_6",
											"Main_ZhanLi_7",
											"Main_ZhanLi_8",
											"Main_ZhanLi_9"};
	

	public void UpdateInfo(int index, int point, string armyName)
	{
		nohaveinfo.SetActive(false);
		haveinfo.SetActive(true);
		//显示名次
		indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + index;
		indexLabel.color = GetColorByIndex(index);
		
		// Start position of the digit group; each hidden slot moves it 20 to the left. E.g. score
		// 1234567 becomes 123 with the large-unit mark: digits 3, 2, 1 fill slots 0-2, three slots
		// hide, and x ends at 120. Score 0 shows a single "0" and x ends at 80.
		Vector3 pointvec = new Vector3(180, 0, 0);
		//显示积分
		if(point > 999999)
		{
			point /= 10000;
			//显示万
			pointNumWan.SetActive(true);
		}
		else
		{
			pointNumWan.SetActive(false);
		}
		// Zero and negative scores both fall through to the i == 0 branch and show one "0".
		for(int i=0; i<6; i++)
		{
			//显示该位数
			if(point > 0)
			{
				pointNum[i].gameObject.SetActive(true);
				pointNum[i].spriteName = numberSprite[point%10];
				pointNum[i].MakePixelPerfect();
				
				point /= 10;
			}
			else if(i == 0)
			{
				pointNum[i].gameObject.SetActive(true);
				pointNum[i].spriteName = numberSprite[0];
				pointNum[i].MakePixelPerfect();
			}
			else
			{
				pointNum[i].gameObject.SetActive(false);
				pointvec.x -= 20;
			}

		}

		pointLabel.transform.localPosition = pointvec;


		armyNameLabel.text = armyName; 



		
		// awardIDList and awardNumList are read in parallel by position, so they must have the
		// same length.
		BossHuntingData huntingData = DataTableManager.Instance.GetBossHuntedDataByID(index);
		List<int> awardIDList = huntingData.GetArmyRankAwardIDList();
		List<int> awardNumList = huntingData.GetArmyRankAwardNumList();

		// Hide every pooled item first. Only the ones refilled below are shown again, so leftovers
		// from a previous rank with more rewards disappear.
		for(int i=0; i<itemList.Count; i++)
		{
			itemList[i].SetActive(false);
		}

		// j counts the rewards shown so far and is the next pool slot to fill.
		int j = 0;
		for(int i=0; i<awardIDList.Count; i++)
		{
			int iconID = -1;
			int awardNum = -1;

			// ITEM entries are skipped, and the three currency types map to fixed icon IDs. Any
			// other positive value is used as the icon ID itself, while zero or negative values
			// are dropped.
			if(awardIDList[i] == (int)AWARDTYPE.ITEM)
			{
				continue;
			}
			else if(awardIDList[i] == (int)AWARDTYPE.GOLD)
			{
				iconID = CommonItemID.gold;
				awardNum = awardNumList[i];
			}
			else if(awardIDList[i] == (int)AWARDTYPE.YUANBAO)
			{
				iconID = CommonItemID.bountyMoney;
				awardNum = awardNumList[i];
			}
			else if(awardIDList[i] == (int)AWARDTYPE.ARMYPOINT)
			{
				iconID = CommonItemID.armyPoint;
				awardNum = awardNumList[i];
			}
			else
			{
				if(awardIDList[i] > 0)
				{
					iconID = awardIDList[i];
					awardNum = awardNumList[i];
				}
			}

			if(iconID > 0)
			{
				// Grow the pool only when it holds fewer items than the rewards shown so far.
				if(j >= itemList.Count)
				{
					GameObject item =  Instantiate(showItem) as GameObject;
					grid.AddChild(item.transform);
					item.transform.localScale = Vector3.one;
					
					itemList.Add(item);

				}

				itemList[j].GetComponent<ShowItemInfo>().Init(iconID, awardNum);
				itemList[j].SetActive(true);
				j ++;
			}
		}

		// Lay out the grid after all items are toggled, then reset the scroll view's drag amount
		// to the start.
		grid.Reposition();
		sv.SetDragAmount(0, 0, false);
	}
	
	/// <summary>
	/// Ranks 1 to 5 use star colours 8 down to 4. Any other rank, including 0 or negative, uses
	/// star 2.
	/// </summary>
	private Color GetColorByIndex(int index)
	{
		Color color;

		if(index == 1)
		{
			color = FontColorManager.instance.GetItemNameColorByStar(8);
		}
		else if(index == 2)
		{
			color = FontColorManager.instance.GetItemNameColorByStar(7);
		}
		else if(index == 3)
		{
			color = FontColorManager.instance.GetItemNameColorByStar(6);
		}
		else if(index == 4)	
		{
			color = FontColorManager.instance.GetItemNameColorByStar(5);
		}
		else if(index == 5)	
		{
			color = FontColorManager.instance.GetItemNameColorByStar(4);
		}
		else
		{
			color = FontColorManager.instance.GetItemNameColorByStar(2);
		}


		return color;
	}


	/// <summary>
	/// Shows the empty page but still sets the rank label and its colour for the given index.
	/// </summary>
	public void		SetNotInfo(int index)
	{
		nohaveinfo.SetActive(true);
		haveinfo.SetActive(false);
		//显示名次
		indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + index;
		indexLabel.color = GetColorByIndex(index);
	}
}
