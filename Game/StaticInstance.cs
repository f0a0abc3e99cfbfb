/*
 * Persistent bootstrap object. The first instance becomes the static Instance, and on the first
 * Awake it clones instanceGO prefabs (skipping two callback objects by name). It parents clones of
 * uiRootGO under the scene's "UI Root" and marks these clones, staticGO and itself
 * DontDestroyOnLoad. It also calls GameConfigManager.Init once. Any later instance destroys its
 * own GameObject. It also spawns locus drawers, unloads unused assets while tracking completion in
 * unloadOK, and creates one persistent loading panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class StaticInstance : MonoBehaviour {
	
	[HideInInspector]
	public LSManager ls = null;	//由于根ui节点在进入游戏场景前创建,这期间不会初始化LSManager,防止下次进入主菜单时LSManager为空
	public GameObject[] instanceGO;
	public GameObject[] staticGO;
	public GameObject[] uiRootGO;
	private GameObject loading=null;	
	
	//是否连对方的服务器
	public static bool useNetWork;	
	public bool UseNetWork;
	
	public static StaticInstance Instance = null;
	
	private static bool bInit = false;
	
	//由于在主菜单里会切换场景，但是gameInstance不会销毁，里面的脚本初始化只有一次，所以需要里面某些脚本在进入主菜单后
	//替换掉原来的gameInstance新增下来的gameObject
	//1.cameraExtend 如果新增加了一个进游戏后，在主菜单里也会随即出现一个相机(AnysdkCallBack)，导致背景相机有两个
	private List<GameObject> instanceList;
	
	//ui根节点在进入战场前需要创建的元素添加给主菜单ui根节点
	private List<GameObject> uiRootList;
	private GameObject uiRoot;
	
	public GameObject drawLocus;
	

	//卸载资源，设置成台标志
	[HideInInspector]
	public bool unloadOK = true;
	public AsyncOperation opLoad  = null;
	
	private void Awake()
	{
		// The static bInit flag additionally keeps the one-time setup from running again.
		if (Instance == null)
			Instance = this;
		else
		{
			GameObject.DestroyObject(this.gameObject);
			return;
		}

		// Copied on every surviving Awake, before the one-time block.
		useNetWork = this.UseNetWork;
		if (!bInit)
		{
			instanceList = new List<GameObject>();
			uiRootList = new List<GameObject>();
			
			foreach(GameObject go in instanceGO)
			{
				if (go.name == "AnysdkCallBack") continue;
				if (go.name == "CSsdkCallBack") continue;
				GameObject newGo = GameObject.Instantiate(go) as GameObject;
				instanceList.Add(newGo);
			}
			// uiRootGO clones are made only if an object named "UI Root" exists at this moment.
			uiRoot = GameObject.Find("UI Root");
			if (uiRoot)
			{
				foreach(GameObject go in uiRootGO)
				{
					GameObject newGo = GameObject.Instantiate(go) as GameObject;
					newGo.transform.parent = uiRoot.transform;
					// Scale is reset after parenting so the clone is not affected by the root's
					// scale.
					newGo.transform.localScale = Vector3.one;
					uiRootList.Add(newGo);
				}
			}
	
			foreach(GameObject go in instanceList)
			{
				DontDestroyOnLoad(go);
			}
			
			foreach(GameObject go in staticGO)
			{
				DontDestroyOnLoad(go);
			}
			
			foreach(GameObject go in uiRootList)
			{
				DontDestroyOnLoad(go);
			}
			DontDestroyOnLoad(this.gameObject);
		
			GameConfigManager.Init();
			bInit = true;
		}
	}
	public void DrawLocus(Vector3 start, Vector3 end, Color color, string name)
	{
		GameObject go = GameObject.Instantiate(drawLocus, start, new Quaternion()) as GameObject;
		go.name = "Locus_"+name;
		// If the prefab lacks DrawLocus, the object is still spawned but left unconfigured.
		DrawLocus locus = go.GetComponent<DrawLocus>();
		if (locus)
		{
			locus.start = start;
			locus.end = end;
			locus.color = color;
		}
	}
	
	
	public void UnloadAssets()
	{
		Debug.Log("JoinBattleA" + Time.time);
		// unloadOK stays false until HideLoadingPanel sees the unload finish.
		unloadOK = false;
		opLoad = Resources.UnloadUnusedAssets();
		StartCoroutine(HideLoadingPanel());		
	}
	
	public IEnumerator HideLoadingPanel()
	{
		// Polls opLoad once per frame end, so opLoad must be assigned first, as UnloadAssets does.
		while(opLoad.progress < 1)
		{
			yield return new WaitForEndOfFrame();
		}
		LoadingPanel.Inst.Hide();
		unloadOK = true;
		Debug.Log("JoinBattleB" + Time.time);
	}
	
	public void CreateLoadingPanel()
	{
		// A second call returns early, keeping a single panel.
		if (loading != null)
			return;
		GameObject go = Resources.Load("Prefabs/UI/LoadingPanel") as GameObject;
		loading = GameObject.Instantiate(go) as GameObject;
		DontDestroyOnLoad(loading);
	}
}
