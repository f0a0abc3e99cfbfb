/*
 * Draws the campaign minimap: the player's head icon, markers for small and leader monsters, and
 * arrows for untriggered scene triggers. Start creates ten pooled markers of each kind and parks
 * them off-screen. Every Update then repositions and toggles the markers from SceneObjectManager's
 * enemy list and the ActiveTrigger object. With mapMoveMode set, the map texture scrolls under the
 * head and monster markers share that offset. Otherwise the head moves over a fixed map and
 * trigger arrows are drawn too.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampaignMap : MonoBehaviour
{
	public bool mapMoveMode = false;
	public UITexture miniMap;
	public GameObject head;
	public GameObject arrPointTmp;
	public GameObject bigPointTmp;
	public GameObject littlePointTmp;
	public float xScale = 1f;
	public float yScale = 1f;

	private List<GameObject> littlePoint = new List<GameObject>();
	private List<GameObject> bigPoint   = new List<GameObject>();
	private List<GameObject> arrPoint	 = new List<GameObject>();
	private List<GameObject> enemyList;

	void Start() {
		// create the array of point;
		for(int i =0;i<10;i++)
		{
			GameObject gameObject = NGUITools.AddChild(this.gameObject, arrPointTmp);
			Transform tObject = gameObject.transform;
			// Parking at (-10000, -10000) keeps markers that have not been placed yet outside the
			// visible map.
			tObject.localPosition 	= new Vector3(-10000, -10000, 0);
			arrPoint.Add(gameObject);
		}

		for(int i =0;i<10;i++)
		{
			GameObject gameObject = NGUITools.AddChild(this.gameObject, bigPointTmp);
			Transform tObject = gameObject.transform;
			tObject.localPosition 	= new Vector3(-10000, -10000, 0);
			bigPoint.Add(gameObject);
		}

		for(int i =0;i<10;i++)
		{
			GameObject gameObject = NGUITools.AddChild(this.gameObject, littlePointTmp);
			Transform tObject = gameObject.transform;
			tObject.localPosition 	= new Vector3(-10000, -10000, 0);
			littlePoint.Add(gameObject);
		}
		if (SceneObjectManager.Instance != null)
		{
			enemyList = SceneObjectManager.Instance.enemyList;
		}
	}
	
	void Update() 
	{
		// Retried each frame because SceneObjectManager may not have existed yet when Start ran.
		if (enemyList == null && SceneObjectManager.Instance != null)
			enemyList = SceneObjectManager.Instance.enemyList;
		if(mapMoveMode)
			MapMove();
		else
			PlayerMove();
	}

	/// <summary>
	/// 地図ながす
	/// </summary>
	private void MapMove()
	{
		if(PlayerState.Instance == null)
			return;
		Vector3 mapPostion = Map2MiniMap(PlayerState.Instance.transform.position);
		// Shifting the map by the negative of the player's minimap position keeps the player at
		// the origin; a player at (44, -156) moves the map to (-44, 156).
		miniMap.transform.localPosition = -mapPostion;

		Vector3 tmpv = head.transform.localEulerAngles;
		// World yaw becomes the icon's z rotation, negated and offset by 90 degrees: yaw 0 gives
		// 90, yaw 90 gives 0.
		tmpv.z = -PlayerState.Instance.transform.localEulerAngles.y + 90;
		head.transform.localEulerAngles = tmpv;
		// The same offset is passed so monster markers scroll with the map.
		UpdateMonsterPoint1(-mapPostion);
	}
	
	/// <summary>
	/// 主地図固定
	/// </summary>
	private void PlayerMove()
	{
		if(PlayerState.Instance == null)
			return;
		Vector3 headPostion = Map2MiniMap(PlayerState.Instance.transform.position);
		head.transform.localPosition = headPostion;
		Vector3 tmpv = head.transform.localEulerAngles;
		tmpv.z = -PlayerState.Instance.transform.localEulerAngles.y + 90;
		head.transform.localEulerAngles = tmpv;
		
		UpdateMonsterPoint();
		UpdateTriggerPoint();
	}

	/// <summary>
	/// モンスター位置更新
	/// </summary>
	private void UpdateMonsterPoint1(Vector3 v)
	{
		if (enemyList == null)
			return;
		GameObject[] subordinateMonsters = new GameObject[10];
		GameObject[] leaderMonsters = new GameObject[10];
		int length1 = 0;
		int length2 = 0;
		foreach (GameObject item in enemyList)
		{
			if(item == null)
				continue;
			Monster monster = item.GetComponent<Monster>();
			if(monster == null||monster.PERSONDATA == null)
				continue;

			// Type 1 fills the small-marker array and type 2 the leader array, each capped at ten
			// to match the pools; NearPlayer returns true, so distance filters nothing.
			if(monster.PERSONDATA.type == 1 && NearPlayer(item.transform.position) && length1 <10)// 小怪
				subordinateMonsters[length1++] = item;
			else if (monster.PERSONDATA.type == 2 && length2 < 10) // 大怪
				leaderMonsters[length2++] = item;
		}

		int idx =0;
		foreach (GameObject item in littlePoint)
		{
			// The arrays are filled from index 0 without gaps, so markers show in order until the
			// first empty slot; Unity's bool conversion also treats a destroyed object as empty.
			if(idx < 10 && subordinateMonsters[idx])
			{
				item.SetActive(true);
				Vector3 monsterPos = Map2MiniMap(subordinateMonsters[idx].transform.position);
				item.transform.localPosition = monsterPos + v;
				idx ++;
			}
			else
				item.SetActive(false);
		}


		int idx2 =0;
		foreach (GameObject item2 in bigPoint)
		{
			if(idx2 < 10 && leaderMonsters[idx2] != null)
			{
				item2.SetActive(true);
				Vector3 monsterPos = Map2MiniMap(leaderMonsters[idx2].transform.position);
				item2.transform.localPosition = monsterPos + v;
				idx2 ++;
			}
			else
				item2.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Same selection as UpdateMonsterPoint1, but positions get no offset because the map stays
	/// fixed.
	/// </summary>
	private void UpdateMonsterPoint()
	{
		if (enemyList == null)
			return;
		GameObject[] subordinateMonsters = new GameObject[10];
		GameObject[] leaderMonsters = new GameObject[10];
		int length1 = 0;
		int length2 = 0;
		foreach (GameObject item in enemyList)
		{
			if(item == null)
				continue;
			Monster monster = item.GetComponent<Monster>();
			if(monster == null||monster.PERSONDATA == null)
				continue;

			if(monster.PERSONDATA.type == 1 && NearPlayer(item.transform.position) && length1 <10)// 小怪
				subordinateMonsters[length1++] = item;
			else if (monster.PERSONDATA.type == 2 && length2 < 10) // 大怪
				leaderMonsters[length2++] = item;
		}
		
		int idx =0;
		foreach (GameObject item in littlePoint)
		{
			if(idx < 10 && subordinateMonsters[idx])
			{
				item.SetActive(true);
				Vector3 monsterPos = Map2MiniMap(subordinateMonsters[idx].transform.position);
				item.transform.localPosition = monsterPos;
				idx ++;
			}
			else
				item.SetActive(false);
		}
		
		
		int idx2 =0;
		foreach (GameObject item2 in bigPoint)
		{
			if(idx2 < 10 && leaderMonsters[idx2] != null)
			{
				item2.SetActive(true);
				Vector3 monsterPos = Map2MiniMap(leaderMonsters[idx2].transform.position);
				item2.transform.localPosition = monsterPos;
				idx2 ++;
			}
			else
				item2.SetActive(false);
		}
	}
	
	private void UpdateTriggerPoint()
	{
		GameObject tmp = GameObject.FindGameObjectWithTag("ActiveTrigger");
		// With no object tagged ActiveTrigger, the arrows keep their previous state.
		if(tmp!=null)
		{
			SceneEventTrigger[] triggers = tmp.GetComponentsInChildren<SceneEventTrigger>();
            int idx = 0;
			foreach (GameObject item in arrPoint)
            {
                // idx advances only when an arrow is shown, so once an already triggered trigger
                // is reached, every remaining arrow is hidden.
                if (idx < triggers.Length && !triggers[idx].triggered && triggers[idx] != null)
				{
					item.SetActive(true);
                    Vector3 postion = Map2MiniMap(triggers[idx].transform.position);
					item.transform.localPosition = postion;
					idx++;
                }
				else
					item.SetActive(false);
			}
		}
	}
	
	private bool NearPlayer(Vector3 vec)
	{
		return true;
	}

	/// <summary>
	/// 主地图の座標値から、地図位置の座標値に変え
	/// </summary>
	private Vector3 Map2MiniMap(Vector3 vec)
	{
		Vector3 newPosition = new Vector3(0,0,0);
		// Subtracting half the texture size centres world coordinates on the map, and world z
		// becomes minimap y; with a 512×512 map, world (300, 0, 100) gives (44, -156, 0).
		newPosition.x = (vec.x -  miniMap.localSize.x/2 ) ;
		newPosition.y = (vec.z -  miniMap.localSize.y/2);
		return newPosition;
	}
	
	/// <summary>
	/// 地図位置の座標値から、主地図の座標値に変え
	/// </summary>
	private Vector3 MiniMap2Map(Vector3 vec)
	{
		Vector3 newPosition = new Vector3(0,0,0);
		// Adds a quarter of the texture size on each axis and takes the input z as the result's y.
		newPosition.x = (vec.x  + miniMap.localSize.x / 4 );
		newPosition.y = (vec.z  + miniMap.localSize.y/4 );
		return newPosition;
	}
}
