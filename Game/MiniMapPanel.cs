/*
 * Draws a minimap that follows the player's position and facing and marks enemies and pending
 * scene triggers. Start creates fixed pools of ten marker objects per kind, parks them far
 * off-screen, and picks the map sprite from the data table that matches the current logic mode.
 * Each frame, Update places and rotates the head marker, then refreshes the enemy and trigger
 * markers. All positions go through Map2MiniMap, which offsets world X/Z by half the sprite size.
 * The enemy list is taken from SceneObjectManager whenever it becomes available.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapPanel : PanelCommon
{
	public UISprite miniMap;
	public GameObject head;
	private Transform playerTransform;
	public GameObject arrPointTmp;
	public GameObject bigPointTmp;
	public GameObject littlePointTmp;
	
	private List<GameObject> littlePoint = new List<GameObject>();
	private List<GameObject> bigPoint = new List<GameObject>();
	private List<GameObject> arrPoint = new List<GameObject>();
	private List<GameObject> enemyList;
	
	public float xScale = 1f;
	public float yScale = 1f;
	
	private float miniMapX;
	private float miniMapY;
	
	/// <summary>
	/// Scratch buffers filled each frame; only the first smallIndex or bigIndex slots are read, so
	/// entries left from earlier frames are ignored.
	/// </summary>
	GameObject[] monster = new GameObject[10];
	GameObject[] boss = new GameObject[10];
	
	/// <summary>
	/// Reused by Map2MiniMap for every result, so its z stays 0.
	/// </summary>
	Vector3 tempVec = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		if(PlayerState.Instance)
			playerTransform = PlayerState.Instance.transform;
		
		for(int i=0;i<10;i++)
		{
			// Markers start at -10000,-10000, far outside the map, so pooled markers stay out of
			// view until Update first positions them.
			GameObject point = NGUITools.AddChild(gameObject,arrPointTmp);
			Transform trans = point.transform;
			trans.localPosition= new Vector3(-10000,-10000,0);
			arrPoint.Add(point);
		}
		
		for(int i=0;i<10;i++)
		{
			GameObject bigpoint = NGUITools.AddChild(gameObject,bigPointTmp);
			Transform trans = bigpoint.transform;
			trans.localPosition= new Vector3(-10000,-10000,0);
			bigPoint.Add(bigpoint);
		}
		
		for(int i=0;i<10;i++)
		{
			GameObject littlepoint = NGUITools.AddChild(gameObject,littlePointTmp);
			Transform trans = littlepoint.transform;
			trans.localPosition= new Vector3(-10000,-10000,0);
			littlePoint.Add(littlepoint);
		}
		
		if(SceneObjectManager.Instance!=null)
			enemyList = SceneObjectManager.Instance.enemyList;
		
		//显示地图
		if(LogicManage.Instance.m_eMode == LOGICMODE.OneVSThousand)
		{
			LkkitousenData data = DataTableManager.Instance.GetLkkitousenDataByID(LogicManage.Instance.SceneNum);
			if(data != null)
			{
				IconData idat = DataTableManager.Instance.GetIconDataByID(data.miniMap);
				if(idat != null)
					StartCoroutine(IconManage.instance.SetIcon(idat.atlas, miniMap, idat.name, true)); 
			}
		}
		else if(LogicManage.Instance.m_eMode == LOGICMODE.Campaign)
		{
			CampaignSceneData data = DataTableManager.Instance.GetCampaignSceneData(LogicManage.Instance.SceneNum);
			if(data != null)
			{
				IconData idat = DataTableManager.Instance.GetIconDataByID(data.miniMap);
				if(idat != null)
					StartCoroutine(IconManage.instance.SetIcon(idat.atlas, miniMap, idat.name, true)); 
			}
		}
		else if(LogicManage.Instance.m_eMode == LOGICMODE.BossComeOn)
		{
			BossComeonSceneData data = DataTableManager.Instance.GetBossComeonSceneDataByID(LogicManage.Instance.SceneNum);
			if(data != null)
			{
				IconData idat = DataTableManager.Instance.GetIconDataByID(data.miniMap);
				if(idat != null)
					StartCoroutine(IconManage.instance.SetIcon(idat.atlas, miniMap, idat.name, true)); 
			}
		}
		else if(LogicManage.Instance.m_eMode == LOGICMODE.OneChallenge)
		{
			LkkBossData data = DataTableManager.Instance.GetLkkBossDataByID(LogicManage.Instance.LkkBossNum);
			if(data != null)
			{
				IconData idat = DataTableManager.Instance.GetIconDataByID(data.miniMap);
				if(idat != null)
					StartCoroutine(IconManage.instance.SetIcon(idat.atlas, miniMap, idat.name, true)); 
			}
		}
		else if(LogicManage.Instance.m_eMode != LOGICMODE.DailyScene){
			SceneData data = DataTableManager.Instance.GetSceneDataByID(LogicManage.Instance.SceneNum);
			if(data != null)
			{
				
				IconData idat = DataTableManager.Instance.GetIconDataByID(data.miniMap);
				if(idat != null)
					StartCoroutine(IconManage.instance.SetIcon(idat.atlas, miniMap, idat.name, true)); 
				
				// Scenes whose chapterType is 100 still get their map sprite but are hidden.
				if(data.chapterType == 100){
					Hide();
				}
			}
		}
		else 
		{
			Hide();
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(PlayerState.Instance == null) 
			return;
		
		Vector3 headPosi = Map2MiniMap(playerTransform.position);
		head.transform.localPosition = headPosi;
		Vector3 headRotation = head.transform.localEulerAngles;
		// World yaw becomes UI roll: yaw 0 gives z = 90 and yaw 90 gives z = 0, so the marker
		// turns opposite to the world angle with a quarter-turn offset.
		headRotation.z = -playerTransform.localEulerAngles.y + 90;
		head.transform.localEulerAngles = headRotation;
		
		// SceneObjectManager may not exist during Start, so the list is picked up lazily here.
		if(enemyList == null && SceneObjectManager.Instance != null)
			enemyList = SceneObjectManager.Instance.enemyList;
		UpdateMonsterPoint();
		UpdateTriggerPoint();
		
	}
	
	void UpdateMonsterPoint()
	{
		if(enemyList == null)
			return;
		int smallIndex = 0;
		int bigIndex = 0;
		for(int i=0;i<enemyList.Count;i++)
		{
			if(enemyList[i] == null)
				continue;
			Monster player = enemyList[i].GetComponent<Monster>();
			if(player == null || player.PERSONDATA == null)
				continue;
			
			// Type 1 enemies fill the small-marker buffer and type 2 fill the big-marker buffer,
			// each capped at 10; anything past the cap or of another type gets no marker.
			if(player.PERSONDATA.type == 1 && NearPlayer(enemyList[i].transform.position) && smallIndex<10)
				monster[smallIndex++] = enemyList[i];
			else if(player.PERSONDATA.type == 2 && bigIndex<10)
				boss[bigIndex++] = enemyList[i];
		}
		
		int j=0;
		// Marker n shows buffered enemy j; markers beyond the buffered count are deactivated, and
		// activeSelf is checked first so SetActive is only called on a real change.
		for(int n=0;n<littlePoint.Count;n++)
		{		
			// The implicit Unity bool check also rejects enemies destroyed since they were
			// buffered.
			if(j<10 && j<smallIndex && monster[j])
			{
				littlePoint[n].SetActive(true);
				Vector3 pos = Map2MiniMap(monster[j].transform.position);
				littlePoint[n].transform.localPosition = pos;
				j++;
			}
			else if(littlePoint[n].activeSelf)
				littlePoint[n].SetActive(false);
		}
		
		int m=0;
		for(int k=0;k<bigPoint.Count;k++)
		{
			if(m<10 && m<bigIndex && boss[m] != null)
			{
				bigPoint[k].SetActive(true);
				Vector3 pos = Map2MiniMap(boss[m].transform.position);
				bigPoint[k].transform.localPosition = pos;
				m++;
			}
			else if(bigPoint[k].activeSelf)
				bigPoint[k].SetActive(false);
		}
	}
	
	void UpdateTriggerPoint()
	{
		// Only the first object tagged ActiveTrigger is used; if none exists, the arrow markers
		// keep whatever state they had last.
		GameObject obj = GameObject.FindGameObjectWithTag("ActiveTrigger");
		if(obj!= null)
		{
			SceneEventTrigger[] trigger = obj.GetComponentsInChildren<SceneEventTrigger>();
			int i =0;
			for(int n=0; n<arrPoint.Count;n++)
			{
				// Skips null and already-fired triggers, so arrow n marks the n-th pending trigger
				// among the children.
				while(i<trigger.Length && (trigger[i] == null || trigger[i].triggered))
					i++;
				if(i<trigger.Length && !trigger[i].triggered && trigger[i] != null)
				{
					arrPoint[n].SetActive(true);
					Vector3 pos = Map2MiniMap(trigger[i].transform.position);
					arrPoint[n].transform.localPosition = pos;
					i++;
				}
				else if(arrPoint[n].activeSelf)
					arrPoint[n].SetActive(false);			
			}
		}
	}
	
	bool NearPlayer(Vector3 vec)
	{
		return true;
	}
	
	Vector3 Map2MiniMap(Vector3 vec)
	{	
		// The half sizes are cached on first use; a zero-width sprite leaves miniMapX at 0, so the
		// lookup repeats on every call.
		if(miniMapX < 0.001)
		{
			miniMapX = miniMap.localSize.x / 2;
			miniMapY = miniMap.localSize.y / 2;
		}
		// World X maps to UI x and world Z to UI y, each shifted by half the sprite size; for a
		// 200x100 sprite, world (130, y, 70) maps to (30, 20).
		tempVec.x = vec.x - miniMapX;
		tempVec.y = vec.z - miniMapY;
		return tempVec;
	}
}
