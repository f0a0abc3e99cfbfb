/*
 * Lists the ways to obtain a card in a scrolling grid of pooled rows. Awake builds 30 inactive
 * rows once, caching each row's GetCardWayInfoPrefab, and hides the panel. Show(cardid) looks the
 * card up and, when no entry exists, shows a notice and stays hidden. Otherwise it shows itself,
 * pauses EquipComposePanel's luck effect, fills rows through UpdateGetWayInfoListCell and resets
 * the scroll and grid layout. HidePanel turns the effects of EquipComposePanel and ArmyHeavenPanel
 * back on before hiding.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetCardWayPanel : PanelCommon {

	public UIScrollView infoView;
	public UIGrid infoGrid;
	public GameObject getCardWayPrefab;
	public UILabel titleLabel;

	/// <summary>
	/// Row root objects; entry i pairs with labelList entry i, which is a component on that row's
	/// child.
	/// </summary>
	private  List<GameObject> getCardWayPrefabList;
	private List<GetCardWayInfoPrefab> labelList;

	/// <summary>
	/// Set by each Awake, so Instance returns the most recently awakened panel.
	/// </summary>
	private static GetCardWayPanel instance;
	[HideInInspector]
	public int camSceneNum = -1;

	public static GetCardWayPanel Instance{
		get{return instance;}
	}

	public bool needReCardPanel; 

	void Awake(){
		instance = this;
		
		getCardWayPrefabList = new List<GameObject>();
		labelList = new List<GetCardWayInfoPrefab>();

		// These thirty rows are the whole pool, and both lists are never grown, so every source a
		// card lists must fit in them.
		for(int i = 0; i < 30;++i){
			GameObject item = NGUITools.AddChild(infoGrid.gameObject, getCardWayPrefab);
			// The row component sits on the child named GetCardWayInfoCell, not on the row root
			// that gets activated.
			labelList.Add(item.transform.FindChild("GetCardWayInfoCell").GetComponent<GetCardWayInfoPrefab>());
			getCardWayPrefabList.Add(item);
			getCardWayPrefabList[i].SetActive(false);
		}
		titleLabel.text = DataTableManager.Instance.GetTxtDataByID(81652);
		// Hidden right after setup, so the panel stays invisible until Show is called.
		Hide();
	}

	public void UpdateGetWayInfoListCell(int cardid)
	{
		int index = 0;
		// When the card has no entry the error is logged and the rows keep whatever the previous
		// card left in them.
		GetCardWayData getCardWayData = DataTableManager.Instance.GetgetCardWayDataByID(cardid);
		if (getCardWayData == null) 
		{
			Debug.LogError( "查找的卡牌ID有问题。" );
			return;
		}
		// Gathers the twenty battle columns so that one loop handles them; -1 marks an unused
		// column.
		int[] battleIdList = new int[20] {getCardWayData.battleId0 ,  getCardWayData.battleId1 ,  getCardWayData.battleId2 ,  getCardWayData.battleId3 ,  getCardWayData.battleId4 ,
										  getCardWayData.battleId5 ,  getCardWayData.battleId6 ,  getCardWayData.battleId7 ,  getCardWayData.battleId8 ,  getCardWayData.battleId9 ,
										  getCardWayData.battleId10,  getCardWayData.battleId11,  getCardWayData.battleId12,  getCardWayData.battleId13,  getCardWayData.battleId14,
										  getCardWayData.battleId15,  getCardWayData.battleId16,  getCardWayData.battleId17,  getCardWayData.battleId18,  getCardWayData.battleId19};
		for(int i = 0;i < battleIdList.Length;++i)
		{
			// index advances only on filled columns, so rows stay packed from row 0: battleId0 =
			// 5, battleId1 = -1, battleId2 = 7 fills rows 0 and 1 with 5 and 7.
			if(battleIdList[i] != -1)
			{
				labelList[index].Init(cardid,GETWAYTYPE.Battle,battleIdList[i]);		
				getCardWayPrefabList[index].SetActive(true);
				index++;
			}
		}
		// campaignBattle only gates this block; its own value is not shown, only the twenty ids
		// that follow.
		if(getCardWayData.campaignBattle!= -1)
		{
			int[] campaignBattleIdList = new int[20] {getCardWayData.campaignBattleId0 ,  getCardWayData.campaignBattleId1 ,  getCardWayData.campaignBattleId2 ,  getCardWayData.campaignBattleId3 ,  getCardWayData.campaignBattleId4 ,
										  getCardWayData.campaignBattleId5 ,  getCardWayData.campaignBattleId6 ,  getCardWayData.campaignBattleId7 ,  getCardWayData.campaignBattleId8 ,  getCardWayData.campaignBattleId9 ,
										  getCardWayData.campaignBattleId10,  getCardWayData.campaignBattleId11,  getCardWayData.campaignBattleId12,  getCardWayData.campaignBattleId13,  getCardWayData.campaignBattleId14,
										  getCardWayData.campaignBattleId15,  getCardWayData.campaignBattleId16,  getCardWayData.campaignBattleId17,  getCardWayData.campaignBattleId18,  getCardWayData.campaignBattleId19};
		
			for(int i = 0;i < campaignBattleIdList.Length;++i)
			{
				if(campaignBattleIdList[i] != -1)
				{
					labelList[index].Init(cardid,GETWAYTYPE.CampaignBattle,campaignBattleIdList[i]);		
					getCardWayPrefabList[index].SetActive(true);
					index++;
				}
			}
		}
		
		// From here each source is a single on/off column, shown in this fixed order after the
		// battle rows, with -1 passed as the id because no particular battle applies.
		if(getCardWayData.promote != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Promote,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.luckTurn != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.LuckyTurnTable,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.luckyDraw != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.LuckyDraw,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.carddecompose != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.CardDecompose,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.crosspk != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.CrossPK,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.pointrace != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.PointRace,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.dailyscene != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.DailyScene,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.onechallenge != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.OneChallenge,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.jjc != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Jjc,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.legion != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Legion,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.shakemoney != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.ShakeMoney,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.shop != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Shop,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.wanderShop != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.WanderShop,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.vipwelfare != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.VipWelfare,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.friend != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Friend,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}	
		if(getCardWayData.oneVSThousand != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.OneVSThousand,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}	
		if(getCardWayData.siege != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Siege,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}	
		if(getCardWayData.scene != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Scene,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}	
		if(getCardWayData.campaign != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.Campaign,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.bountyTask != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.BountyTask,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.bosshunting != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.BossHunting,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		if(getCardWayData.grabgrain != -1)
		{
			labelList[index].Init(cardid,GETWAYTYPE.GrabGrain,-1);
			getCardWayPrefabList[index].SetActive(true);
			index++;
		}
		// Hides rows left over from a longer earlier list: if the last card used 6 rows and this
		// one uses 4, rows 4 and 5 are turned off.
		for(int i = index;i < getCardWayPrefabList.Count;++i)
		{
			getCardWayPrefabList[i].SetActive(false);
		}

	}

	public void Show(int cardid)
	{
		// The lookup runs before base.Show, so a missing entry leaves the panel hidden and only
		// shows notice 81298.
		GetCardWayData getCardWayData = DataTableManager.Instance.GetgetCardWayDataByID(cardid);
		if (getCardWayData == null) 
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81298), NoticePanel.NOTICE_TYPE.平时);
			return;
		}
		//显示界面时，将装备符文界面的动画关闭，不然会堵塞当前界面响应。
		base.Show();
		if(EquipComposePanel.Instance != null)
		{
			EquipComposePanel.Instance.SetLuckEffectState(false);
		}
		// Rows are filled and activated before Reposition so the grid lays out the current set,
		// and the drag amount of 0,0 returns the scroll view to its start for each card.
		UpdateGetWayInfoListCell(cardid);
		infoView.SetDragAmount(0,0,false);
		infoGrid.Reposition();
	}

	public void HidePanel () 
	{
		//隐藏界面时，将装备符文界面的动画显示。
		if(EquipComposePanel.Instance != null)
		{
			EquipComposePanel.Instance.SetLuckEffectState(true);
		}
		// Both panels are null-checked, so hiding still works when either one is absent.
		if (ArmyHeavenPanel.Instance != null)
		{
			ArmyHeavenPanel.Instance.SetEffectState(true);
		}
		Hide();
	}
}
