/*
 * Shows a ranked list of players' siege kill and attack counts, plus the local player's own
 * totals. Show turns off the ArmyWarPanel attack effect and sends a request, and Start registers
 * OnGetArmyWarRankMsgReply as the callback for the reply. The reply handler fills one row per
 * entry and adds row objects when the list is longer than the pool. It then sets rank icons or
 * numbers and the player's totals. UpdateInfo hides rows left over from longer earlier replies and
 * re-lays out the grid and scroll view.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;

public class ArmyBattleMemberInfoPanel : PanelCommon
{
	public static ArmyBattleMemberInfoPanel instance;
	public UILabel attckNum;
	public UILabel killNum;
	public UIScrollView armyWarInfoView;
	public UIGrid armyWarInfoPrefabGrid;
	public GameObject armyWarInfoPrefab;
	public UILabel text;
	
	public UILabel  txtLabel1;
	public UILabel  txtLabel2;
	public UILabel  txtLabel3;

	/// <summary>
	/// Parallel pools: entry i of both lists is the same row. Rows are added to both lists together
	/// and never removed, so they are reused across replies.
	/// </summary>
	List<GameObject> armyWarInfoGOList = new List<GameObject>();
	List<ArmyBattleMemberInfoPrefab> armyBattleMemberInfoPrefabList = new List<ArmyBattleMemberInfoPrefab>();
	List<ArmyWarInfo> armyWarInfo = new List<ArmyWarInfo>();
	/// <summary>
	/// Prefix for the top-three rank sprites with the 1-based rank appended, so rank 1 uses
	/// Main_BNRanking_NO1.
	/// </summary>
	string rankSpriteName = "Main_BNRanking_NO";

	void Awake()
	{
		instance = this;
		// The panel starts hidden, and Hide also restores the ArmyWarPanel attack effect if that
		// panel exists.
		Hide();
	}
	
	// Use this for initialization
	void Start ()
	{
		NetworkManager.Instance.getArmyWarPlayerMsg.OnTRCallBack = OnGetArmyWarRankMsgReply;
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81590) + ":";		//杀敌额:
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81589) + ":";		//蛮族围城战攻击次数:
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81591);		//蛮族围城战杀敌额:
	}
	// Update is called once per frame
	void Update (){}
	
	public override void Show()
	{
		if(ArmyWarPanel.instance)
		{
			ArmyWarPanel.instance.SetAttackEffect(false);
		}
		SendGetArmyWarPlayerMsg();
		base.Show();
	}
	public override void Hide()
	{
		if(ArmyWarPanel.instance)
		{
			ArmyWarPanel.instance.ShowAttackEffect();
		}
		base.Hide();
	}
	
	public void SendGetArmyWarPlayerMsg()
	{				
		GetArmyWarPlayerMsg msg = new GetArmyWarPlayerMsg();	
		NetworkManager.Instance.getArmyWarPlayerMsg.SendMessage(msg);
	}

	public void OnGetArmyWarRankMsgReply(GetArmyWarPlayerMsgReply reply)
	{
		// Cleared first so that a failed reply leaves an empty list and UpdateInfo hides every
		// row.
		armyWarInfo.Clear();
		if(reply.result == "ok")
		{
			armyWarInfo = reply.infoList;
			
			for(int i = 0; i < armyWarInfo.Count; i++)
			{
				UpdateArmyMemberInfo(i, armyWarInfo[i]);
			}
			
			for(int i = 0 ; i < reply.infoList.Count; i++ )
			{
				// Ranks 1 to 3 show a sprite. From index 3 on, the row shows its rank as text, so
				// index 3 shows 4.
				if(i<3)
				{
					armyBattleMemberInfoPrefabList[i].rankIcon.gameObject.SetActive(true);
					armyBattleMemberInfoPrefabList[i].rankLabel.gameObject.SetActive(false);
					
					armyBattleMemberInfoPrefabList[i].rankIcon.spriteName = rankSpriteName + (i+1).ToString();
					armyBattleMemberInfoPrefabList[i].rankIcon.MakePixelPerfect();
				}
				else
				{
					armyBattleMemberInfoPrefabList[i].rankIcon.gameObject.SetActive(false);
					armyBattleMemberInfoPrefabList[i].rankLabel.gameObject.SetActive(true);
					armyBattleMemberInfoPrefabList[i].rankLabel.text=(i+1).ToString();
				}
			}
			this.text.gameObject.SetActive(false);
			// A value of a million or more is divided by 10000 and followed by text 80224, so
			// 2500000 shows as 250 followed by that text.
			if(reply.myKillEnemy < 1000000)
			{
				killNum.text=reply.myKillEnemy.ToString();
			}
			else
			{
				killNum.text=(reply.myKillEnemy/10000).ToString() + DataTableManager.Instance.GetTxtDataByID(80224);
			}
			attckNum.text=reply.myWarNum.ToString();
		}
		else if(reply.result == "noinfo")
		{
			this.text.gameObject.SetActive(true);
			this.text.text =DataTableManager.Instance.GetTxtDataByID(80253);
			killNum.text="0";
			attckNum.text="0";
		}
		else
		{
			this.text.gameObject.SetActive(true);
			this.text.text =DataTableManager.Instance.GetTxtDataByID(80253);
			killNum.text="0";
			attckNum.text="0";
		}
		UpdateInfo();
	}
	
	void AddArmyMemberInfo()
	{
		GameObject goInfo = Instantiate(armyWarInfoPrefab) as GameObject;
		
		if(goInfo!=null)
		{
			ArmyBattleMemberInfoPrefab info = goInfo.GetComponent<ArmyBattleMemberInfoPrefab>();
			
			if(info!=null)
			{
				armyWarInfoPrefabGrid.AddChild(goInfo.transform);
				goInfo.transform.localScale = Vector3.one;
				goInfo.SetActive(true);
				
				armyWarInfoGOList.Add(goInfo);
				armyBattleMemberInfoPrefabList.Add(info);
			}
		}
	}
	
	void UpdateInfo()
	{
		
		for(int i = 0; i < armyWarInfo.Count; i++)
		{
			UpdateArmyMemberInfo(i, armyWarInfo[i]);
		}
		
		// These rows came from a longer earlier reply and are hidden, not destroyed.
		for(int i = armyWarInfo.Count; i < armyBattleMemberInfoPrefabList.Count; i++)
		{
			armyBattleMemberInfoPrefabList[i].gameObject.SetActive(false);
		}
		
		armyWarInfoPrefabGrid.Reposition();
		armyWarInfoView.ResetPosition();
	}
	
	void UpdateArmyMemberInfo(int index, ArmyWarInfo info)
	{
		// Reuses an existing row when the pool covers index. Otherwise it grows the pool by one
		// row and retries, so filling indexes in ascending order adds rows one at a time.
		if(index < armyBattleMemberInfoPrefabList.Count)
		{
			armyBattleMemberInfoPrefabList[index].UpdateInfo(info, armyWarInfoView);
			armyWarInfoGOList[index].SetActive(true);
		}
		else
		{
			AddArmyMemberInfo();
			UpdateArmyMemberInfo(index, info);
		}
	}
	
}
