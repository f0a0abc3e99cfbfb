/*
 * Builds the siege battle scene's panels, either from prefabs preloaded into the static goList
 * dictionary keyed by window name or, when that is empty, by loading each one directly.
 * BeforeInitPanel starts one MyCreateWindow per name in panelNames on StaticInstance. Each one
 * counts itself in nowPanelNum and stores its result, and LoadProcess and IsLoadOK compare the
 * dictionary size with that count. Awake instantiates the cached prefabs and releases the bundles
 * named in releaseList. AfterReleasePanel destroys instances and prefabs and resets the count.
 * AysnShowMyCreateWindow adds a single panel afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SiegePanelManage: PanelLoadManage {
	
	public static SiegePanelManage Instance;
	#region 初始化界面
	static string[] panelNames = new string[]
	{
		"FakeLoadingPanel",
		"NoticePanel",
		"WaitMsgPanel",
		"SiegeBattlePanel",
		"SiegeResultPanel",
		"TipsPanel",
		"TimePanel",
		"JjcResultPanel",
		"NewSceneTalkPanel",
		"Announcement"
	};

	public GameObject effectManager;
	void Awake () {
		Debug.LogInit("SiegePanelManage Awake: begin");
		Instance = this;
		if(effectManager){
			GameObject.Instantiate(effectManager);
		}
		//必须要先清空列表
		if(goList.Count == 0){
			// An empty cache means nothing was preloaded, so each panel is loaded through
			// CreateWindow, which releases its own bundle.
			LoadPanel();
		}
		else{
			panList.Clear();
			foreach(var item in goList){
					if( item.Value == null)
					continue;
				GameObject go = NGUITools.AddChild(gameObject,(GameObject)item.Value);
				panList.Add(go);
			}

			foreach(var item in releaseList){
				AssetBundleLoadManage.instance.ReleaseAssetBundle(item, LoadResType.Type_UI);
			}
			// Clearing keeps a later Awake from releasing these bundles again.
			releaseList.Clear();
		}
		Debug.LogInit("SiegePanelManage Awake: end");
	}
	public static Dictionary<string, Object> goList = new Dictionary<string, Object>();
	public static List<string> releaseList = new List<string>();
	static bool initOK = false;
	
	public static int nowPanelNum = 0;
	
	public static List<Object> panList = new List<Object>();
	
	public static void BeforeInitPanel() {
		goList.Clear();
		nowPanelNum = 0;
		initOK = false;
		// All ten starts are counted before this call returns, because each MyCreateWindow
		// increments nowPanelNum before yielding.
		AsynLoadPanel();
		AssetBundleLoadManage.instance.StartCoroutine(DelayTimeOut());
		initOK = true;
	}
	
	public static void AfterReleasePanel() {
		foreach (var item in panList) {
			GameObject.DestroyImmediate(item,true);
		}
		panList.Clear();
		foreach (var item in goList) {
			GameObject.DestroyImmediate(item.Value,true);
		}
		goList.Clear();
		nowPanelNum = 0;
	}
	
	public static bool IsLoadOK() {
		// With ten names, this becomes true once all ten results, null or not, are stored.
		return goList.Count == nowPanelNum;
	}
	
	static IEnumerator DelayTimeOut(){
		yield return new WaitForSeconds(30);
		if(goList.Count != nowPanelNum){
			foreach(var item in panelNames){
				if(!goList.ContainsKey(item)){
					Debug.LogError("加载界面出问题：" + item);
				}
			}
			Debug.LogError("加载界面出问题0,数量：" + goList.Count);
			// Accepting the stored count lets IsLoadOK report true after the 30-second wait.
			nowPanelNum = goList.Count;
		}
	}
	
	/// <summary>
	/// Loads the process.0~1.0
	/// </summary>
	/// <returns>The process.</returns>
	public static float LoadProcess() {
		if(!initOK) return 0;
		if(nowPanelNum == 0) return 0;
		// Example: 5 of 10 stored gives 0.5.
		return (float)goList.Count/(float)nowPanelNum;
	}
	
	public static IEnumerator MyCreateWindow(string winName) {
		++nowPanelNum;
		LoadResState loadState;
		Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI , out loadState);
		if(loadState == LoadResState.State_Loading) {
			yield return StaticInstance.Instance.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
			obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
			if(loadState == LoadResState.State_Error) {
				Debug.LogError("加载界面出错:" + winName);
				obj = null;
			}
		}
		
		releaseList.Add(winName);
		// A failed load is stored as null, so it still counts toward completion.
		goList[winName] = obj;
	}

	public IEnumerator AysnShowMyCreateWindow(string winName) {
		Object ob;
		if(goList.TryGetValue(winName , out ob)){
			// A null cache entry from a failed preload is skipped, and nowPanelNum is left alone
			// because the name was already counted.
			if(ob != null) {
				GameObject go = NGUITools.AddChild(gameObject , (GameObject)ob);
				panList.Add(go);
			}
			yield return null;
		}
		else{
			++nowPanelNum;
			LoadResState loadState;
			Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI , out loadState);
			if(loadState == LoadResState.State_Loading) {
				yield return StaticInstance.Instance.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
				obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
			}
			if(loadState == LoadResState.State_Error || obj == null) {
				Debug.LogError("加载界面出错:" + winName);
				// Undoing the increment keeps IsLoadOK reachable, since nothing is stored for this
				// name.
				--nowPanelNum;
				yield break;
			}
			goList[winName] = obj;
			GameObject go = NGUITools.AddChild(gameObject,(GameObject)obj);
			panList.Add(go);
			AssetBundleLoadManage.instance.ReleaseAssetBundle(winName , LoadResType.Type_UI);
		}
	}
	
	private static void AsynLoadPanel(){
		//生成通用弹出窗口
		//异步创建需要几帧
		for (int i = 0; i < panelNames.Length; i++) {
			StaticInstance.Instance.StartCoroutine(MyCreateWindow(panelNames[i]));
		}
	}
	
	void LoadPanel() {
		//生成通用弹出窗口
		//异步创建需要几帧
		for (int i = 0; i < panelNames.Length; i++) {
			StaticInstance.Instance.StartCoroutine(CreateWindow(panelNames[i]));

		}
	}

	#endregion
}
