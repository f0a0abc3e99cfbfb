/*
 * Runs an army war battle scene. It waits until the battle UI and the player exist, starts the
 * timer, and counts kills. When asked, it sends an end request and shows the army points gained.
 * TimeOver ends the fight by triggering the scene's fail event and killing the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;

public class ArmyWarController : MonoBehaviour
{
	public static ArmyWarController instance;
	/// <summary>
	/// Sent to the server as killEnemy when the battle ends; it is not set in this class.
	/// </summary>
	[HideInInspector]
	public long getHP = 0;
	
	[HideInInspector]
	public int killEnemyNum = 0;

	PlayerController playerController;
	/// <summary>
	/// Set by TimeOver; after that, kills are no longer counted.
	/// </summary>
	private bool endTrigger = false;
	#region MonoBehaviour Methods

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		NetworkManager.Instance.endArmyWarMsg.OnTRCallBack = OnEndArmyWarMsgReply;
		StartCoroutine(InitPanelInfo());
		StartCoroutine(SetPlayerController());
		killEnemyNum = 0;
	}

	void Update()
	{
	}
	#endregion
	
	#region pulic Methods
	public void SendEndArmyWarMsg()
	{
		EndArmyWarMsg msg = new EndArmyWarMsg();
		// Reports getHP, the war id and type, and the token held by ArmyWarPanel.
		msg.killEnemy = getHP;
		msg.requestId = LogicManage.Instance.ArmyWarID;
		msg.requestType = LogicManage.Instance.ArmyWarType;
		msg.token = ArmyWarPanel.instance.token;
		NetworkManager.Instance.endArmyWarMsg.SendMessage(msg);
	}
	#endregion
	
	#region Network Connect

	public void OnEndArmyWarMsgReply(EndArmyWarMsgReply reply)
	{
		if(reply.result == "ok")
		{
			// The gain is the difference from the old total, taken before it is overwritten; for
			// example, 120 to 150 gives 30, shown after 1.5 seconds.
			int addArmyPoint = reply.armyPoint - Player.Instance.PLAYERSAVEINFO.armyPoint;
			Player.Instance.PLAYERSAVEINFO.armyPoint = reply.armyPoint;
			StartCoroutine(DelayShowResule(addArmyPoint, 1.5f));
		}else
		{
			if(reply.result == "noinfo")
			{
				if(NoticePanel.Instance)
				{
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80319), 0);
				}
			}else if(reply.result == "errorinfo")
			{
				if(NoticePanel.Instance)
				{
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80320), 0);
				}
			}else if(reply.result == "noarmyinfo")
			{
				if(NoticePanel.Instance)
				{
					NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80321), 0);
				}
			}
		}
		
	}
	
	#endregion
	
	private IEnumerator InitPanelInfo()
	{
		// Polls every 0.1 seconds until the battle panel exists. The timer starts only when the
		// war data has a positive time.
		while(BattlePanel.Instance == null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		ArmyWarData data = DataTableManager.Instance.GetArmyWarDataByID(LogicManage.Instance.ArmyWarID);
		if(data != null && data.time > 0)
		{
			TimePanel.instance.InitTimePanel(data.time, 6);
		}
		BattlePanel.Instance.minMap.SetActive(false);
	}
	
	public void TimeOver()
	{
    	SceneEventFail fail = FindObjectOfType<SceneEventFail>();
    	if(fail)
		{
			// Starts the scene's fail event, if one exists, before killing the player.
			StartCoroutine(fail.OnEvent());
		}
		endTrigger = true;
		
		PlayerController.instance.DeathNow();
	}
	
	private IEnumerator DelayShowResule(int armyPoint, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		ShowPanel.Inst.ShowJjcResultPanel(null, armyPoint, 0, null, null);
		// Shows the result panel and then releases the scene info.
		SceneInfoManage.Instance.Release();
	}
	
    public IEnumerator SetPlayerController()
	{
        // Polls every 0.1 seconds until an object tagged "Player" carrying a PlayerController
        // exists, and then subscribes OnKillEnemy.
        while (GameObject.FindGameObjectWithTag("Player") == null || GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>() == null)
        {
            yield return new WaitForSeconds(0.1f);
        }
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        playerController.OnKillEnemy += OnKillEnemy;
	}
	
    public void OnKillEnemy(int enemyExcelID)
    {
		if(endTrigger)
			return;
    	++killEnemyNum;
    }
    
}
