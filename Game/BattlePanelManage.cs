/*
 * Preloads the battle scene's UI panel prefabs into static storage before the scene's manager
 * exists, then instantiates them when that manager wakes. BeforeInitPanel resets the shared
 * counters and starts one MyCreateWindow coroutine per entry in panelNames. Each coroutine raises
 * nowPanelNum and later stores its result in goList, so IsLoadOK and LoadProcess report progress
 * by comparing the two; DelayTimeOut forces completion after 30 seconds. Awake then builds
 * children from goList and releases the bundles queued in releaseList. AfterReleasePanel destroys
 * both the instances and the cached prefabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattlePanelManage : PanelLoadManage
{
		
		public static BattlePanelManage Instance;
		/// <summary>
		/// When false, Awake leaves NewPlayerGuidePanel out of the panels it builds from the
		/// preloaded cache.
		/// </summary>
		public bool openNewPlayerGuidePanel;
		public GameObject effectManager;

	
		/// <summary>
		/// Keyed by panel name. A failed load is stored as null, so the key still counts toward
		/// completion, but nothing is instantiated for it.
		/// </summary>
		public static Dictionary<string, Object> goList=new Dictionary<string, Object>();
		/// <summary>
		/// Bundle names whose release is put off until Awake has built panels from the cached
		/// objects.
		/// </summary>
		public static List<string> releaseList=new List<string>();
		private static bool initOK = false;
		/// <summary>
		/// Number of panel loads started; loading counts as done when goList.Count reaches it.
		/// </summary>
		public static int nowPanelNum = 0;
		public static List<Object> panList=new List<Object>();
		/// <summary>
		/// Kept so IsLoadOK can stop the 30-second timeout once every load has finished.
		/// </summary>
		private static Coroutine timeOutCoroutine;

		static string[] panelNames = {
			"FakeLoadingPanel",
			"NewSceneTalkPanel",
			"SceneTalk",
			"BattleNoticePanel",
			"NewPlayerGuidePanel",
			"BattlePanel",
			"GuidePanel",
			"NoticePanel",
			"VictoryPanel",
			"SkillHeadPanel",
			"JjcResultPanel",
			"WaitMsgPanel",
			"TipsPanel",
			"GetAwardPanel",
			"SuperSkillHeadPanel",
			"Announcement",
			"TimePanel"
		};

		void Awake()
		{

			Debug.LogInit("BattlePanelManage Awake: begin");
			Instance = this;
			
			if(effectManager){
				GameObject.Instantiate(effectManager);
			}
			
			// An empty cache means no preload results exist, so panels come from LoadPanel
			// instead.
			if (goList.Count == 0) {
				LoadPanel();
			} else {
				panList.Clear();
				foreach (var item in goList)
				{
					if (item.Value == null)
					{
						continue;
					}


					if ( item.Key == "NewPlayerGuidePanel" &&  !openNewPlayerGuidePanel)
					{
						continue;
					}

					// AddChild instantiates the cached prefab under this object; the cached object
					// itself stays in goList for AfterReleasePanel.
					var one = NGUITools.AddChild(gameObject, (GameObject)item.Value);
					if(item.Key == "NewPlayerGuidePanel"){
						one.SetActive(false);
					}
					panList.Add(one);
				}
				// Bundles are released only after every child has been created, and the list is
				// cleared so a later Awake does not release them again.
				foreach (var item in releaseList) {
					AssetBundleLoadManage.instance.ReleaseAssetBundle(item, LoadResType.Type_UI);
				}
				releaseList.Clear();
			}

			Debug.LogInit("BattlePanelManage Awake: end");
		}

		public static void BeforeInitPanel(){
			goList.Clear();
			nowPanelNum = 0;
			initOK = false;
			// StartCoroutine runs each MyCreateWindow up to its first yield at once, so
			// nowPanelNum already equals the 17 names on return, and panels whose bundle was not
			// still loading are already in goList.
			AsynLoadPanel();
			timeOutCoroutine = AssetBundleLoadManage.instance.StartCoroutine(DelayTimeOut());
			initOK = true;
		}

		public static void AfterReleasePanel(){
			Debug.Log("BattlePanelMnage Begin");
			foreach (var item in panList)
			{
				// The true argument lets DestroyImmediate remove asset objects as well as scene
				// instances, which the cached prefabs in goList need.
				Object.DestroyImmediate(item, true);
			}
			panList.Clear();
			foreach (var item in goList)
			{
				Object.DestroyImmediate(item.Value, true);
			}
			goList.Clear();
			nowPanelNum = 0;
			Debug.Log("BattlePanelMnage End");
		}

		public static bool IsLoadOK(){

			if(goList.Count == nowPanelNum){
				// Stopping the timeout here keeps it from firing after a successful load; the
				// reference is nulled so later calls skip the stop.
				if(timeOutCoroutine != null){
					AssetBundleLoadManage.instance.StopCoroutine(timeOutCoroutine);
					timeOutCoroutine = null;
				}
			}

			return goList.Count == nowPanelNum;
		}
		static IEnumerator DelayTimeOut(){
			yield return new WaitForSeconds(30f);
			// On a shortfall, each panel name absent from goList is logged, then nowPanelNum is
			// set to goList.Count so IsLoadOK turns true. For example, 15 of 17 loaded gives
			// nowPanelNum 15 and LoadProcess 1.
			if(goList.Count != nowPanelNum){
				foreach (var item in panelNames)
				{
					if(!goList.ContainsKey(item)){
						Debug.LogError("加载界面出问题：" + item);
					}
				}
				Debug.LogError("加载界面出问题,数量：" + goList.Count);
				nowPanelNum = goList.Count;
			}
		}

		public static float LoadProcess(){
			if(!initOK){
				return 0f;
			}
			if(nowPanelNum == 0){
				return 0f;
			}

			// For example, 12 of 17 panels stored gives about 0.71.
			return (float)goList.Count / (float)nowPanelNum;
		}

		public static  IEnumerator MyCreateWindow(string winName)
		{
			// Counted before the first yield so the total is complete as soon as every coroutine
			// has started, not when each finishes.
			nowPanelNum++;

			LoadResState loadState;
			Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
			// Only a bundle still loading is waited on and checked for State_Error; any other
			// state keeps what the first lookup returned.
			if(loadState == LoadResState.State_Loading){
				yield return StaticInstance.Instance.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName,LoadResType.Type_UI));
				obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
				if(loadState == LoadResState.State_Error){
					Debug.LogError("加载界面出错:" + winName);
					obj = null;
				}
			}
			releaseList.Add(winName);
			// The indexer overwrites a repeated name instead of throwing, but each repeat still
			// adds one to nowPanelNum.
			goList[winName] = obj;
		}
		/// <summary>
		/// Shows one panel on demand. A cached name is instantiated from goList and counts nothing
		/// new. An unknown name is counted, loaded, stored, instantiated and its bundle released
		/// immediately rather than queued.
		/// </summary>
		public IEnumerator AysnShowMyCreateWindow(string winName){
			
			
			Object ob;
			if (goList.TryGetValue(winName, out ob) )
			{

				if(ob != null){
					GameObject go = NGUITools.AddChild(this.gameObject, (GameObject)ob);
					panList.Add(go);
				}
				yield return null;
			}else{

				nowPanelNum++;

				LoadResState loadState;
				Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
				if(loadState == LoadResState.State_Loading){
					yield return StaticInstance.Instance.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName,LoadResType.Type_UI));
					obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
				}

				goList[winName] = obj;

				if(obj != null){
					GameObject go = NGUITools.AddChild(this.gameObject, (GameObject)obj);
					panList.Add(go);
				}
				AssetBundleLoadManage.instance.ReleaseAssetBundle(winName,LoadResType.Type_UI);
			}
		}

		
		/// <summary>
		/// Static methods need a MonoBehaviour to run coroutines, so StaticInstance.Instance hosts
		/// each one.
		/// </summary>
		static void AsynLoadPanel(){

			foreach (var item in panelNames)
			{
				
				StaticInstance.Instance.StartCoroutine(MyCreateWindow(item));
			}
		}

		
		/// <summary>
		/// Used by Awake when the cache is empty; starts CreateWindow for every panel name.
		/// </summary>
		void LoadPanel(){
			foreach (var item in panelNames)
			{
				StaticInstance.Instance.StartCoroutine(CreateWindow(item));
			}
		}
}
