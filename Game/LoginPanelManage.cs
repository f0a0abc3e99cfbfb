/*
 * Builds the login scene's panels, either from prefabs preloaded into the static goList or, when
 * that list is empty, by loading each panel directly. BeforeInitPanel starts one MyCreateWindow
 * coroutine per name in panelNames. Each coroutine counts itself in nowPanelNum and adds its
 * result to goList when it finishes. LoadProcess and IsLoadOK compare those two counts, and
 * DelayTimeOut keeps a stalled load from blocking past 30 seconds. Awake instantiates the cached
 * prefabs under this object and then releases their bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginPanelManage : PanelLoadManage {
	
	public static LoginPanelManage Instance;
	#region 初始化界面
	static string[] panelNames = new string[]
	{
		"WaitMsgPanel",
		"NoticePanel",
		"LannevikLoginPanel",
		"SystemAnnouncementPanel",
	};
	
	private bool release = false;
	private bool Release{
		get{
			release = true;
			return release;
		}
	}
	
	void Awake () {
		Debug.LogInit("LoginPanelManage Awake: begin");

		PlayerManager.instance.CreatePlayerPrefab();
		Instance = this;
		StaticInstance.Instance.CreateLoadingPanel();
		ChangeLoadingPanelPos(gameObject);
		//必须要先清空列表
		panList.Clear();
		// An empty goList means no preload has stored anything, so each panel is loaded through
		// CreateWindow instead.
		if(goList.Count == 0){
			LoadPanle();
		}
		else{
			foreach(GameObject item in goList){
				if( item == null)
					continue;
				if(Release){
						if(item.name == "LoginPanel2"){
							continue;
						}
				}

				GameObject go = NGUITools.AddChild(gameObject,item);
				if(item.name == "LoginPanel1"){
					go.SetActive(Release);
				}
				if(item.name == "LoginPanel2"){
					go.SetActive(!Release);
				}
				panList.Add(go);
			}

			foreach(GameObject item in goList){
					if( item == null)
					continue;
				// The release key is the loaded prefab's name, so it matches only when that name
				// equals the window name the prefab was loaded under.
				AssetBundleLoadManage.instance.ReleaseAssetBundle(item.name , LoadResType.Type_UI);
			}
		}
		Debug.LogInit("LoginPanelManage Awake: end");
	}

	public static List<Object> goList = new List<Object>();
	static bool initOK = false;
	
	public static int nowPanelNum = 0;
	
	public static List<Object> panList = new List<Object>();
	
	public static void BeforeInitPanel(MonoBehaviour root) {
		goList.Clear();
		nowPanelNum = 0;
		initOK = false;
		// Each MyCreateWindow increments nowPanelNum before its first yield, so nowPanelNum
		// already equals panelNames.Length (4) when this call returns.
		AsynLoadPanel(root);
		loadOK = false;
		AssetBundleLoadManage.instance.StartCoroutine(DelayTimeOut());
		initOK = true;
	}
	
	public static void AfterReleasePanel() {
		panList.Clear();
		foreach (var item in goList) {
			// Only the cached prefabs are destroyed here; the scene instances in panList are just
			// dropped from the list.
			GameObject.DestroyImmediate(item,true);
		}
		goList.Clear();
	}
	public static bool loadOK = false;
	public static bool IsLoadOK() {
		if(goList.Count == nowPanelNum) loadOK = true;
		return goList.Count == nowPanelNum;
	}
	
	static IEnumerator DelayTimeOut(){
		yield return new WaitForSeconds(30);
		if(!loadOK){
			if(goList.Count != nowPanelNum){
				for(int i=0;i < goList.Count; ++i){
					Debug.LogError("加载界面出问题：" + goList[i].name);
				}
				Debug.LogError("加载界面出问题,数量：" + goList.Count);
				// Accepting the current count makes IsLoadOK return true, so a stuck load stops
				// holding up the caller.
				nowPanelNum = goList.Count;
			}
		}
	}
	
	/// <summary>
	/// Loads the process.0~1.0
	/// </summary>
	/// <returns>The process.</returns>
	public static float LoadProcess() {
		if(!initOK) return 0;
		if(nowPanelNum == 0) return 0;
		// Example: 3 of 4 panels finished gives 0.75.
		return (float)goList.Count/(float)nowPanelNum;
	}
	
	public static IEnumerator MyCreateWindow(string winName, MonoBehaviour root) {
		++nowPanelNum;
		LoadResState loadState;
		Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI , out loadState);
		if(loadState == LoadResState.State_Loading) {
			yield return root.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
			obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
			if(loadState == LoadResState.State_Error) {
				Debug.LogError("加载界面出错:" + winName);
				obj = null;
			}
		}
		// Null results are added too, so a failed load still counts toward completion; Awake skips
		// them.
		goList.Add(obj);
	}
	
	private static void AsynLoadPanel(MonoBehaviour root){
		//生成通用弹出窗口
		//异步创建需要几帧
		for (int i = 0; i < panelNames.Length; i++) {
			root.StartCoroutine(MyCreateWindow(panelNames[i],root));
		}
	}
	
	void LoadPanle() {
		//生成通用弹出窗口
		//异步创建需要几帧
		for (int i = 0; i < panelNames.Length; i++) {
			if(panelNames[i] == "LoginPanel1"){
				StartCoroutine(CreateWindow(panelNames[i],Release));
			}
			else if(panelNames[i] == "LoginPanel2"){
				if(!Release){
					StartCoroutine(CreateWindow(panelNames[i],!Release));
				}
			}
			else{
				StartCoroutine(CreateWindow(panelNames[i]));
			}
		}
	}
	#endregion

}
