/*
 * Shows the VIP reward panel: which VIP level is on view, the privileges and up to four rewards
 * for it, whether its gift can be claimed, and the player's progress to the next level. Show or
 * ShowVipLevel sets showLevel, and UpdateVipInfo and UpdatePlayerInfo then redraw from it.
 * ShowLast and ShowNext step showLevel and redraw. GetGift sends a claim for showLevel; the reply,
 * routed to OnVIPAwardReply by Start, grants the rewards, stores the new claimed-gift bitmask and
 * redraws. Player.Instance.VipGift is read throughout as a bitmask where bit i set means the level
 * i gift has been claimed.
 */
using Messages;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
public class VIPPanel : PanelCommon 
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	public static VIPPanel instance;
	
	/// <summary>
	/// Effect slots by index: 0-3 are reset when a money reward shows. Slot 1 uses 4 onward, slot 2
	/// uses 8 onward and slot 3 uses 12 onward, picked by star rating. VipHeadEffect uses index 16,
	/// so the array needs at least 17 entries.
	/// </summary>
	public TweenAlpha[] effects;
	public UISprite titleLevelTens;				// 等级背景精灵 - 十位
	public UISprite titleLevelUnits;			// 等级背景精灵 - 个位
	public UILabel currentLevel;				// 当前等级
	
	public UISlider expSlider;					// 经验进度条
	public UILabel expNum;						// 当前经验/总经验
	
	public GameObject nextLevelObj;				// 距离下个 Vip 等级
	public UILabel needMoney;					// 所需经验
	public UILabel nextLevel;					// 下个等级
	
	public UIScrollView rights;					// 特权列表
	public GameObject rightsPrefab;				// 特权项预设

	public UISprite[] itemIcon;					// 可获得的物品图标
	public UISprite[] itemBK;					// 可获得的物品底板
	public UISprite[] itemBg;					// 可获得的物品背景
	public UILabel[] itemName;					// 可获得的物品名称
	public UILabel[] itemNum;					// 可获得的物品数量
	public UISprite[] scrap;					// 碎片标识
	
	public GameObject lastBN;					// 查看上一级奖励按钮
	public GameObject nextBN;					// 查看下一级奖励按钮
	public GameObject newIconleft;				// 可领取标记：左
	public GameObject newIconright;				// 可领取标记：右
	public GameObject canNotGet;				// “不能领取”按钮
	public UILabel needLevel;					// 需要达到的等级
	public GameObject canGet;					// “现在领取”按钮
	public GameObject haveGet;					// “已领取”按钮
	
	public UISprite myIcon;						// 主角头像
	public UISprite vipLevel;					// Vip 等级
	public GameObject VipIcon;					// Vip 图标

	public UILabel txtLabel1;
	public UILabel txtLabel2;
	public UILabel txtLabel3;
	public UILabel txtLabel4;
	public UILabel txtLabel5;
	public UILabel txtLabel6;
	public UILabel txtLabel7;
	public UILabel txtLabel8;
	public UILabel txtLabel9;
	public UILabel txtLabel10;
	public UILabel txtLabel11;
	public UILabel txtLabel12;
	/// <summary>
	/// Entries 1-3 hold the ids shown in reward slots 1-3 (vd.item0..item2), and -1 marks an empty
	/// slot. Entry 0 is set to -1 on each refresh that finds level data.
	/// </summary>
	public int[] itemid = new int[4]; // 物资

	/// <summary>
	/// Number of privilege rows filled during the current refresh; it is reset to 0 before the rows
	/// are filled, and AddRightsPrefab uses it as both the next row index and the count.
	/// </summary>
	private int rightsIndex;									// 特权索引
	private int showLevel;										// VIP显示等级
	/// <summary>
	/// Pool of privilege rows kept across refreshes; rows past rightsIndex are hidden, not
	/// destroyed.
	/// </summary>
	private List<VIPRightsPrefab> rightsList = new List<VIPRightsPrefab>();
	/// <summary>
	/// A two-digit level puts the tens sprite here. A one-digit level moves the same sprite to
	/// unitsPos and hides the units sprite.
	/// </summary>
	private Vector3 tensPos = new Vector3(40, -2, 0);			// 数字：十位的坐标
	private Vector3 unitsPos = new Vector3(50, -2, 0);			// 数字：个位的坐标
	/// <summary>
	/// Indexed directly by a decimal digit, so entry n is the sprite for digit n.
	/// </summary>
	private string[] numberSprite =	
	{
		"Main_VIP_0",
		"Main_VIP_1",
		"Main_VIP_2",
		"Main_VIP_3",
		"Main_VIP_4",
		"Main_VIP_5",
		"Main_VIP_6",
		"Main_VIP_7",
		"Main_VIP_8",
		"Main_VIP_9"
	};	//　数字图片 ：对应 0 - 9
	/// <summary>
	/// Suffix appended in UpdateVipInfo's head-frame switch to pick the frame sprite.
	/// </summary>
	string vipLevelName = "UI_Common_VIP_Kuang_";

	/// <summary>
	/// Sets the static reference, fills the static labels from the text table, then starts hidden
	/// until Show is called.
	/// </summary>
	void Awake()
	{
        instance = this;
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81656);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81657);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81562);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81658);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(70536);
        txtLabel6.text = DataTableManager.Instance.GetTxtDataByID(81659);
        txtLabel7.text = DataTableManager.Instance.GetTxtDataByID(81660);
        txtLabel8.text = DataTableManager.Instance.GetTxtDataByID(81661);
        txtLabel9.text = DataTableManager.Instance.GetTxtDataByID(81662);
        txtLabel10.text = DataTableManager.Instance.GetTxtDataByID(81663);
        txtLabel11.text = DataTableManager.Instance.GetTxtDataByID(81664);
        txtLabel12.text = DataTableManager.Instance.GetTxtDataByID(81665);
		Hide ();
	}
	
	void Start()
	{
		// Assigning, not adding, so this panel becomes the only receiver of gift-claim replies.
		NetworkManager.Instance.vipAward.OnTRCallBack = OnVIPAwardReply;
	}
	
	public override void Show()
	{
		// Picks the highest unclaimed level from 0 to VipLevel. Example: VipLevel 3 and VipGift
		// with only bits 0 and 2 set leaves bits 1 and 3 clear, so showLevel ends at 3.
		showLevel = 0;
		//遍历当前vip 等级到出 哪个级别的礼包没有领
        for (int i = 0; i <= Player.Instance.VipLevel; i++)
	    {
            if ((Player.Instance.VipGift >> i & 1) == 0)
			{
			    showLevel = i;
			}

            // If bit 15 is set, the level 15 page shows at once, whatever the lower bits hold.
            if ((Player.Instance.VipGift >> 15 & 1) == 1)
            {
                showLevel = 15;
                break;
            }
	    }
        //全领取过显示当前vip 下一级的等级
        if (Player.Instance.VipLevel > 0 && showLevel == 0)
        {
            showLevel = Player.Instance.VipLevel + 1;
        }
		
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.VIPPanel;
		}

		// The base panel is shown before the redraw, and both update calls then fill it for the
		// chosen showLevel.
		base.Show ();
		
		UpdateVipInfo();
		UpdatePlayerInfo();
	}
	
	// 显示指定等级的信息（需要外部调用）
	public void ShowVipLevel(int level)
	{
		// Not range-checked here; UpdateVipInfo logs and draws nothing for a level outside 0-15.
		showLevel = level;
		
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.panelType = PANELTYPE.VIPPanel;
		}
		
		base.Show ();
		
		UpdateVipInfo();
		UpdatePlayerInfo();
	}
	
	// 更新特定 showLevel 的信息
	public void UpdateVipInfo()
	{
		// Levels 0-15 match the 16 bits read from VipGift and the one- or two-digit title sprites.
		if (showLevel < 0 || showLevel > 15)
		{
			Debug.LogError("VIPPanel显示等级有误:"+showLevel);
			return;
		}		
		// 更新等级标签
		if (showLevel < 10)
		{
			titleLevelTens.transform.localPosition = unitsPos;
			titleLevelUnits.enabled = false;
			titleLevelTens.spriteName = numberSprite[showLevel];
            titleLevelTens.MakePixelPerfect();
		}
		else
		{
			titleLevelTens.transform.localPosition = tensPos;
			titleLevelUnits.enabled = true;
			// Example: showLevel 12 gives tens 1 and units 2, shown as digit sprites 1 and 2.
			int tens = showLevel/10; 			// 十位
			int units = showLevel%10;			// 个位
			titleLevelTens.spriteName = numberSprite[tens];
            titleLevelTens.MakePixelPerfect();
			titleLevelUnits.spriteName = numberSprite[units];
            titleLevelUnits.MakePixelPerfect();
		}
		
		// 更新查看上一级奖励按钮
		if (showLevel == 0)
		{
			lastBN.SetActive(false);
		}
		else
		{
			lastBN.SetActive(true);
		}
		
		// 更新查看下一级奖励按钮
		if (showLevel == 15)
		{
			nextBN.SetActive(false);
		}
		else
		{
			nextBN.SetActive(true);
		}
		
		// 刷新特权列表
		if (DataTableManager.Instance != null)
		{
			// With no data for the level, the privilege rows and reward slots keep what the
			// previous refresh showed.
			VIPAward vd = DataTableManager.Instance.GetVipDataByLevel(showLevel);	
			rightsIndex = 0;	
			if (vd != null)
			{
				// The text table splits entries with "\n[%#%]". It is turned into '&' for the
				// split, so a literal '&' in the text also starts a new row.
				string[] strArray = DataTableManager.Instance.GetTxtDataByID(vd.vipPrivilegeText).Replace("\n[%#%]","&").Split('&');
				for (int i=0; i<strArray.Length; i++)
				{
					AddRightsPrefab(strArray[i]);
				}
				// 将没有列出的Prefab隐藏，以免显示错误的信息
				for (int i = rightsIndex; i < rightsList.Count; i++)
				{
					rightsList[i].Hide();
				}

				// 页面更新完成后滑动复位
				rights.ResetPosition();

				// Slot 0 is the money reward. It has no count label or shard mark, so itemNum and
				// scrap index from 0 for slots 1-3.
				if (vd.money > 0)
				{
					itemIcon[0].gameObject.SetActive(true);
					itemBK[0].gameObject.SetActive(true);
					staticFun.UpdateMoneyIconInfo(vd.money,null,false,itemName[0],itemBK[0],itemIcon[0],itemBg[0]);

					for (int i = 0;i<effects.Length;i++)
					{
						effects[i].ResetToBeginning();
					}
				}
				else
				{
					itemIcon[0].gameObject.SetActive(false);
					itemBK[0].gameObject.SetActive(false);
					itemName[0].text = string.Empty;
				}

				// Slot 0 shows money, not an item, so it has no id for the tips buttons.
				itemid[0] = -1;
				// vd.item0 fills display slot 1 but uses itemNum[0], scrap[0] and itemid[1].
				if (vd.item0 > 0 && vd.num0 > 0)
				{
					// The id is looked up as an item first; if no item matches, it is treated as a
					// card id below.
					ItemData itemData = DataTableManager.Instance.GetItemDataByID(vd.item0);
					if (itemData != null)
					{
						itemIcon[1].gameObject.SetActive(true);
						itemBK[1].gameObject.SetActive(true);
						staticFun.UpdateItemIconInfo(itemName[1], itemBK[1], itemIcon[1], itemBg[1], itemData);
						// A count of 1 shows no multiplier; 3 shows "x3".
						if (vd.num0 > 1)
						{
							itemNum[0].text = "x" + vd.num0.ToString();
						}
						else
						{
							itemNum[0].text = string.Empty;
						}
						if (itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP)
						{
							scrap[0].gameObject.SetActive(true);
							staticFun.UpdateItemScrapIcon(scrap[0],itemData.star);
						}
						else
						{
							scrap[0].gameObject.SetActive(false);
						}
						// Clears this slot's effects and everything after, then lights one by
						// star. Star 5 maps to effects[4], star 6 to effects[5].
						for (int i = 4;i<effects.Length;i++)
						{
							effects[i].ResetToBeginning();
						}
						int star = itemData.star;
						if (star >= 5 && star - 5 <effects.Length)
						{							
							effects[star - 1].PlayForward();
						}
					}
					else
					{
						// Card rewards never show a count or a shard mark.
						CardData cardData = DataTableManager.Instance.GetCardDataByID(vd.item0);

						itemIcon[1].gameObject.SetActive(true);
						itemBK[1].gameObject.SetActive(true);
						staticFun.UpdateItemIconInfo(itemName[1], itemBK[1], itemIcon[1], itemBg[1], cardData);
						itemNum[0].text = string.Empty;

						scrap[0].gameObject.SetActive(false);

						for (int i = 4;i<effects.Length;i++)
						{
							effects[i].ResetToBeginning();
						}
						int star = cardData.star;
						if (star >= 5 && star - 5 <effects.Length)
						{							
							effects[star - 1].PlayForward();
						}
					}

					itemid[1] = vd.item0;
				}
				else
				{
					itemIcon[1].gameObject.SetActive(false);
					itemBK[1].gameObject.SetActive(false);
					itemName[1].text = string.Empty;
					itemid[1] = -1;
				}

				// Same as slot 1 for the second reward, shifted: display slot 2, itemNum[1],
				// scrap[1], and effects from 8, with star 5 mapping to effects[8].
				if (vd.item1 > 0 && vd.num1 > 0)
				{
					ItemData itemData = DataTableManager.Instance.GetItemDataByID(vd.item1);
					if (itemData != null)
					{
						itemIcon[2].gameObject.SetActive(true);
						itemBK[2].gameObject.SetActive(true);
						staticFun.UpdateItemIconInfo(itemName[2], itemBK[2], itemIcon[2], itemBg[2], itemData);
						if (vd.num1 > 1)
						{
							itemNum[1].text = "x" + vd.num1.ToString();
						}
						else
						{
							itemNum[1].text = string.Empty;
						}
						if (itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP)
						{
							scrap[1].gameObject.SetActive(true);
							staticFun.UpdateItemScrapIcon(scrap[1],itemData.star);
						}
						else
						{
							scrap[1].gameObject.SetActive(false);
						}
						for (int i = 8;i<effects.Length;i++)
						{
							effects[i].ResetToBeginning();
						}
						int star = itemData.star;
						if (star >= 5 && star - 5 <effects.Length)
						{							
							effects[star + 3].PlayForward();
						}
					}
					else
					{
						CardData cardData = DataTableManager.Instance.GetCardDataByID(vd.item1);
						
						itemIcon[2].gameObject.SetActive(true);
						itemBK[2].gameObject.SetActive(true);
						staticFun.UpdateItemIconInfo(itemName[2], itemBK[2], itemIcon[2], itemBg[2], cardData);
						itemNum[1].text = string.Empty;
						
						scrap[1].gameObject.SetActive(false);
						
						for (int i = 8;i<effects.Length;i++)
						{
							effects[i].ResetToBeginning();
						}
						int star = cardData.star;
						if (star >= 5 && star - 5 <effects.Length)
						{							
							effects[star + 3].PlayForward();
						}
					}
					itemid[2] = vd.item1;
				}
				else
				{
					itemIcon[2].gameObject.SetActive(false);
					itemBK[2].gameObject.SetActive(false);
					itemName[2].text = string.Empty;
					itemid[2] = -1;
				}

				// Third reward in display slot 3, using itemNum[2], scrap[2], and effects from 12,
				// with star 5 mapping to effects[12].
				if (vd.item2 > 0 && vd.num2 > 0)
				{
					ItemData itemData = DataTableManager.Instance.GetItemDataByID(vd.item2);
					if (itemData != null)
					{
						itemIcon[3].gameObject.SetActive(true);
						itemBK[3].gameObject.SetActive(true);
						staticFun.UpdateItemIconInfo(itemName[3], itemBK[3], itemIcon[3], itemBg[3], itemData);
						if (vd.num2 > 1)
						{
							itemNum[2].text = "x" + vd.num2.ToString();
						}
						else
						{
							itemNum[2].text = string.Empty;
						}
						if (itemData.itemType == ITEMTYPE.CARDSCRAP || itemData.itemType == ITEMTYPE.EQUIPSCRAP)
						{
							scrap[2].gameObject.SetActive(true);
							staticFun.UpdateItemScrapIcon(scrap[2], itemData.star);
						}
						else
						{
							scrap[2].gameObject.SetActive(false);
						}
						for (int i = 12;i<effects.Length;i++)
						{
							effects[i].ResetToBeginning();
						}
						int star = itemData.star;
						if (star >= 5 && star - 5 <effects.Length)
						{							
							effects[star + 7].PlayForward();
						}
					}
					else
					{
						CardData cardData = DataTableManager.Instance.GetCardDataByID(vd.item2);
						
						itemIcon[3].gameObject.SetActive(true);
						itemBK[3].gameObject.SetActive(true);
						staticFun.UpdateItemIconInfo(itemName[3], itemBK[3], itemIcon[3], itemBg[3], cardData);
						itemNum[2].text = string.Empty;
						
						scrap[2].gameObject.SetActive(false);
						
						for (int i = 12;i<effects.Length;i++)
						{
							effects[i].ResetToBeginning();
						}
						int star = cardData.star;
						if (star >= 5 && star - 5 <effects.Length)
						{							
							effects[star + 7].PlayForward();
						}
					}
					itemid[3] = vd.item2;
				}
				else
				{
					itemIcon[3].gameObject.SetActive(false);
					itemBK[3].gameObject.SetActive(false);
					itemName[3].text = string.Empty;
					itemid[3] = -1;
				}
			}
		}
		
		// 更新领取状态
		//如果 当前到达等级大于vip等级 遍历他 再向下找到第一个没领取的 点亮右侧领取按钮
		newIconleft.SetActive(false);
		// Left marker lights if any level below the shown one (capped at VipLevel) is unclaimed.
		// Example: showLevel 3 and VipLevel 5 check levels 0-2. For showLevel 0 the bound is -1,
		// the loop does not run, and the marker stays off.
		for(int i = 0;i <= (showLevel <= Player.Instance.VipLevel ?  showLevel - 1:  Player.Instance.VipLevel);i++)
		{
			if((Player.Instance.VipGift >> i & 1) != 1)
			{
				newIconleft.SetActive(true);
				break;
			}
			newIconleft.SetActive(false);
		}		

		// Right marker lights if any reached level above the shown one is unclaimed. The loop runs
		// only when showLevel is below VipLevel.
		for(int i = showLevel + 1;i <= Player.Instance.VipLevel;i++)
		{
			if((Player.Instance.VipGift >> i & 1) != 1)
			{
				newIconright.SetActive(true);
				break;
			}
			newIconright.SetActive(false);		
		}

		// Covers the case where the loop above did not run, so the marker cannot keep its state
		// from an earlier refresh.
		if(showLevel >= Player.Instance.VipLevel)
		{
			newIconright.SetActive(false);		
		}

		// Exactly one of the three claim buttons is active: level not reached, already claimed, or
		// claimable.
		if (Player.Instance.VipLevel < showLevel)
		{
			canNotGet.SetActive(true);
			needLevel.text = showLevel.ToString();
			canGet.SetActive(false);
			haveGet.SetActive(false);
		} 
		else if ((Player.Instance.VipGift >> showLevel & 1) == 1)
		{
			canNotGet.SetActive(false);
			canGet.SetActive(false);
			haveGet.SetActive(true);
		}
		else
		{
			canNotGet.SetActive(false);
			canGet.SetActive(true);
			haveGet.SetActive(false);
		}
		
		// 头像根据 Vip 等级显示
		switch (showLevel) 
		{
		case 1:
			VipIcon.SetActive(true);
			vipLevel.enabled = true;
			vipLevel.spriteName = vipLevelName+"1";
			VipHeadEffect();
			break;
		case 5:
			VipIcon.SetActive(true);
			vipLevel.enabled = true;
			vipLevel.spriteName = vipLevelName+"3";
			VipHeadEffect();
			break;
		case 8:
			VipIcon.SetActive(true);
			vipLevel.enabled = true;
			vipLevel.spriteName = vipLevelName+"4";
			VipHeadEffect();
			break;
		case 12:
			VipIcon.SetActive(true);
			vipLevel.enabled = true;
			vipLevel.spriteName = vipLevelName+"12";
			VipHeadEffect();
			break;
		default:
			VipIcon.SetActive(false);
			vipLevel.enabled = false;
			break;
		}
        vipLevel.MakePixelPerfect();
	}
	
	/// <summary>
	/// Restarts the head-frame effect from its first frame each time a framed level is shown.
	/// </summary>
	public void VipHeadEffect()
	{
		effects [16].ResetToBeginning ();
		effects [16].PlayForward ();
	}

	// 更新玩家头像及状态
	public void UpdatePlayerInfo()
	{
		// Uses the player's real VIP level, not showLevel, so paging through levels does not
		// change this section.
		currentLevel.text = Player.Instance.VipLevel.ToString();
		
		if (Player.Instance.VipLevel < 15)
		{
			nextLevelObj.SetActive(true);
			VIPAward vd = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel+1);
			if (vd != null)
			{
				// Guards the division. Example: VipExp 300 and needExp 1000 give a 0.3 bar,
				// "300/1000", and 700 still needed. With needExp 0, the bar and text keep their
				// old values.
				if (vd.needExp > 0)
				{
					expSlider.value = ((float)Player.Instance.VipExp / (float)vd.needExp);
					expNum.text = Player.Instance.VipExp + "/" + vd.needExp;
				}
				needMoney.text = (vd.needExp - Player.Instance.VipExp).ToString();
				nextLevel.text = (Player.Instance.VipLevel + 1).ToString();
			}
		}
		else
		{
			// At level 15 there is no next level, so the bar is full and shows that level's own
			// requirement twice.
			nextLevelObj.SetActive(false);
			expSlider.value = 1.0f;
			VIPAward vd = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
			expNum.text = vd.needExp + "/" + vd.needExp;
		}
	}
	
	/// <summary>
	/// Reuses the pooled row at rightsIndex or adds a new one, then stacks it under the previous
	/// row with an 8-unit gap. Example: previous row at y -40 with height 30 puts this row at y
	/// -78.
	/// </summary>
	private void AddRightsPrefab(string text)
	{		
		if (rightsIndex < rightsList.Count)
		{
			// 如果列表中已经存在该Prefab，则直接复用
			rightsList[rightsIndex].SetLabel(text, rights);
		}
		else 
		{
			// 否则才实例化Prefab
			GameObject go = Instantiate(rightsPrefab) as GameObject;
			if (go != null)
			{
				go.transform.parent = rights.transform;
				go.transform.localScale = Vector3.one;
				VIPRightsPrefab tempCom = go.GetComponent<VIPRightsPrefab>();
				if (tempCom != null)
				{
					rightsList.Add(tempCom);
					tempCom.SetLabel(text, rights);
				}
			}
		}
		
		// Reached when instantiation or the component lookup failed. rightsIndex is not advanced,
		// so the next text tries the same index again.
		if (rightsIndex >= rightsList.Count)
		{
			Debug.LogError ("VIPPanel添加Prefab出错!Index:" + rightsIndex + ",Count:" + rightsList.Count);
			return;
		}
		
		if (rightsIndex == 0)
		{
			rightsList[rightsIndex].SetLocalPos(Vector3.zero);
		}
		else if (rightsIndex > 0) 
		{
			Vector3 pos = rightsList[rightsIndex-1].GetLocalPos();
			pos.y = pos.y - rightsList[rightsIndex-1].GetHeight() - 8;
			rightsList[rightsIndex].SetLocalPos(pos);
		}
		rightsList[rightsIndex].Show();
		rightsIndex++;
	}
	
	// 查看低级别奖励
	public void ShowLast()
	{
		// Stays within 0-15. Only the level page is redrawn; player progress does not depend on
		// showLevel.
		if (showLevel > 0)
		{
			showLevel--;
			UpdateVipInfo();
		}
	}
	
	// 查看高级别奖励
	public void ShowNext()
	{
		if (showLevel < 15)
		{
			showLevel++;
			UpdateVipInfo();
		}
	}
	
	public void OnVIPAwardReply(GetVIPAwardMsgReply reply)
	{

		// "ok" carries a JSON list of granted entries; any other result shows a notice and changes
		// no state.
		if(reply.result == "ok")
		{
			TempOpenEmailGetItem getItems;
			getItems = JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);
			for (int i = 0;i < getItems.getitems.Length;i++)
			{
				if (getItems.getitems[i] != null)
				{
					if (getItems.getitems[i].type == "money")
					{
						// The money value is the new total, so the amount shown is the difference.
						// Example: 500 before and 800 received shows 300.
						int mNum = int.Parse(getItems.getitems[i].value);
						int mOldNum = Player.Instance.MONEY;
						Player.Instance.SetMoney(mNum);
						GetAwardPanel.Instance.SetItemToPanel(-1,mNum - mOldNum,false,false,false,false,false);
					}
					else if (getItems.getitems[i].type == "item")
					{
						TempItemInfos tempItems = new TempItemInfos();
						tempItems = JsonReader.Deserialize<TempItemInfos>(getItems.getitems[i].value);
						ItemSaveInfo[] items = tempItems.items;
						foreach (var iItem in items)
						{
							// The amount shown is the change in the held count around AddItem, not
							// a count taken from the message.
							int hasNum = Player.Instance.GetItemNumByExcelID(iItem.id);
							Player.Instance.AddItem(iItem);
							int nowNum = Player.Instance.GetItemNumByExcelID(iItem.id);
							GetAwardPanel.Instance.SetItemToPanel(iItem.id,nowNum - hasNum,false,false,false,false,false);
						}
					}
				}
			}

			GetAwardPanel.Instance.ShowAwardPanel();
			// The server's bitmask replaces the local one before the redraw, so the claim buttons
			// and markers reflect the claim.
			Player.Instance.VipGift = reply.vipAward;
			UpdateVipInfo();
			TopPanel.Instance.UpdateButtonState();
		}
		else if(reply.result == "get")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81527), 0);
		}
		else if(reply.result == "low")
		{
			// "low" and "error" show the same text.
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81528), 0);
		}
		else if(reply.result == "error")
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81528), 0);
		}
	}

	public void ShowJadePayPanel()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
		}
	}
	
	// 领取Vip等级礼包
	public void GetGift()
	{
		// These checks match the buttons UpdateVipInfo shows. A claim is sent only for a reached,
		// unclaimed level when the bag has room.
		if (Player.Instance.VipLevel < showLevel)
		{
			return;
		}
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		if (((Player.Instance.VipGift >> showLevel) & 1) == 1)
		{
			return;
		}

		GetVIPAwardMsg getVIP = new GetVIPAwardMsg();
		getVIP.vipLevel = showLevel;
		NetworkManager.Instance.vipAward.SendMessage(getVIP);
	}
	
	public void ShowItemTips0()
	{
	    // -1 marks an empty slot, so tapping it shows nothing.
	    if (itemid[0] != -1)
	    {
			TipsPanel.Instance.ShowItemTipsAtCurPos(itemid[0], false);
		}
		else
		{
			return;
		}
	}
	
	public void ShowItemTips1()
	{
	    if (itemid[1] != -1)
	    {
			TipsPanel.Instance.ShowItemTipsAtCurPos(itemid[1], false);
		}
		else
		{
			return;
		}
	}
	
	public void ShowItemTips2()
	{
	    if (itemid[2] != -1)
	    {
			TipsPanel.Instance.ShowItemTipsAtCurPos(itemid[2], false);
		}
		else
		{
			return;
		}
	}

	public void ShowItemTips3()
	{
	    if (itemid[3] != -1)
	    {
			TipsPanel.Instance.ShowItemTipsAtCurPos(itemid[3], false);
		}
		else
		{
			return;
		}
	}
	
	public void HidePanel()
	{
		// Hides only the tips panel, not this panel.
		TipsPanel.Instance.Hide();
	}
}
