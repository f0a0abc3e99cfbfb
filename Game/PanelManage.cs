/*
 * Manages the main scene's UI panels through two static caches. BeforeInitPanel preloads a fixed
 * set of 41 prefabs into goList once, counting each start in nowPanelNum. Awake later instantiates
 * every cached prefab under this object and releases the bundles gathered in releaseList. Panels
 * shown on demand go through AysnShowMyCreateWindow and are cached in goAsynList;
 * AfterReleasePanel destroys that cache but keeps goList. The class also hides the second-layer
 * panels recorded in layer2PanList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PanelManage : PanelLoadManage {
	#region 初始化界面
	
	public static PanelManage Instance;
	
	public PanelCommon layer1Panel;
	/// <summary>
	/// HideAllLayer2Panel casts each entry to PanelCommon, so an entry of any other type throws
	/// there.
	/// </summary>
	public List<Object> layer2PanList = new List<Object>();
	public bool firstHideLayer2 = true;
	
	public static Dictionary<string, Object> goList = new Dictionary<string, Object>();

	/// <summary>
	/// Holds only prefabs loaded on demand; unlike goList, it is emptied by AfterReleasePanel.
	/// </summary>
	public static Dictionary<string, Object> goAsynList = new Dictionary<string, Object>();
	public static List<string> releaseList = new List<string>();
	static bool initOK = false;

	public static int nowPanelNum = 0;


	public static List<Object> panList = new List<Object>();
	/// <summary>
	/// Set by Awake and never cleared in this class; from then on IsLoadOK always returns true.
	/// </summary>
	static bool initAwake = false;
	
	void Awake () {
		Debug.LogInit("PanelManage Awake: begin");
		Instance = this;
		//必须要先清空列表
		panList.Clear();
		foreach (var item in goList) {
			if( item.Value == null)
				continue;
			GameObject go = NGUITools.AddChild(gameObject,(GameObject)item.Value);
			panList.Add(go);
		}

		foreach(var item in releaseList){
			AssetBundleLoadManage.instance.ReleaseAssetBundle(item, LoadResType.Type_UI);
		}
		// Clearing keeps a later Awake from releasing the same bundles again, while goList stays
		// so the next Awake can instantiate from it.
		releaseList.Clear();
		initAwake = true;

		Debug.LogInit("PanelManage Awake: end");
	}
	
	public static void BeforeInitPanel() {
		//已经加载过
		if(goList.Count > 0)
			return;
		goList.Clear();
		nowPanelNum = 0;
		initOK = false;
		AsynLoadPanel();
		loadOK = false;
		AssetBundleLoadManage.instance.StartCoroutine(DelayTimeOut());
		initOK = true;
	}
	
	
	
	private static void AsynLoadPanel(){
		//生成通用弹出窗口
		//异步创建需要几帧
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("WaitMsgPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("TopPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("Announcement"));
		
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("ExchangeOrUseMakeSurePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("AuctionConfirmPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("BagPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("BoonActivePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("BountyRankingPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("BountyTaskPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("CampaignPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("CardInfoPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("CardPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("ChatPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("FriendPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("FriendPKRequestPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("FriendInfoPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("DailyTaskScoreAwardPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("EquipComposePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("FakeLoadingPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("GetAwardPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("GuidePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("ItemInfoPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("ItemPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("LuckyDrawPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("MoneyExchangePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("NewEquipPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("NewSceneTalkPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("NoticePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("OneVSThousandPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("QuickPassSceneResultPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("RankingListMainPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("RankingListPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("RuleTextPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("ScenePanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("TaskPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("IAPBKPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("TipsPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("VIPPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("EquipAttrTips"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("EquipInfoPanel"));
		StaticInstance.Instance.StartCoroutine(MyCreateWindow("MainWindow"));
	}
	
	
	
	public static void AfterReleasePanel() {
		panList.Clear();
		Debug.Log("JoinBattle:" + Time.time);
		// Only the cached on-demand prefabs are destroyed here; the instances in panList are just
		// dropped from the list.
		foreach (var item in goAsynList) {
			GameObject.DestroyImmediate(item.Value,true);
		}
		goAsynList.Clear();
	}
	
	public void ClosePanelByLevel(int panelLevel) {
		// Each panel is hidden only when its Instance exists.
		if(ChangeEquipPanel.Instance)
			ChangeEquipPanel.Instance.Hide();
		if(EquipIntensifyPanel.Instance)
			EquipIntensifyPanel.Instance.Hide();
		if(EquipRefineInfoPanel.Instance)
			EquipRefineInfoPanel.Instance.Hide();
		if(EquipInfoPanel.Instance)
			EquipInfoPanel.Instance.Hide();
	}
	
	public static bool loadOK = false;
	public static bool IsLoadOK() {
		// Raising loadOK here makes a later DelayTimeOut skip its report.
		if(goList.Count == nowPanelNum) loadOK = true;
		if(initAwake)
		return true;
		// Before any Awake has run, loading is complete only when every started preload has stored
		// its entry, for example 41 of 41.
		return goList.Count == nowPanelNum;
	}
	
	static IEnumerator DelayTimeOut(){
		yield return new WaitForSeconds(30);
		if(!loadOK){
			if(goList.Count != nowPanelNum){
				// These are the names that did load; the missing ones are the preload names absent
				// from these keys.
				foreach(var item in goList){
					Debug.LogError("加载界面出问题：" + item.Key);
				}
				Debug.LogError("加载界面出问题4,数量：" + goList.Count);
				// Accepting the current count lets IsLoadOK report completion after the 30-second
				// wait.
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
		// Example: 20 of 41 panels loaded gives about 0.49.
		return (float)goList.Count/(float)nowPanelNum;
	}
	
	public static IEnumerator MyCreateWindow(string winName) {
		++nowPanelNum;
		LoadResState loadState;
		Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI , out loadState);
		// The error state is checked only after waiting; a prefab returned at once is stored as it
		// is.
		if(loadState == LoadResState.State_Loading) {
			yield return StaticInstance.Instance.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
			obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
			if(loadState == LoadResState.State_Error) {
				Debug.LogError("加载界面出错:" + winName);
				obj = null;
			}
		}

		// The result is stored even when null, so a failed load still counts toward goList.Count.
		goList[winName] = obj;
		releaseList.Add(winName);
	}

	public IEnumerator AysnShowMyCreateWindow(string winName) {
		Object ob;
		// Only non-null prefabs are put into goAsynList, so a cache hit can be instantiated
		// directly.
		if(goAsynList.TryGetValue(winName , out ob)){
			GameObject go = NGUITools.AddChild(gameObject , (GameObject)ob);
			panList.Add(go);
			yield return null;
		}
		else{
			// This count gets no matching goList entry, and a failed load is not cached, so a
			// retry counts again.
			++nowPanelNum;
			LoadResState loadState;
			Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI , out loadState);
			if(loadState == LoadResState.State_Loading) {
				yield return StaticInstance.Instance.StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
				obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName,LoadResType.Type_UI,out loadState);
			}
			
			// The Unity null check fails once this object has been destroyed during the wait, so
			// no child is added to it.
			if(gameObject!=null && obj!=null)
			{
				goAsynList[winName] = obj;
				GameObject go = NGUITools.AddChild(gameObject,(GameObject)obj);
				panList.Add(go);
			}
			AssetBundleLoadManage.instance.ReleaseAssetBundle(winName , LoadResType.Type_UI);
		}
	}

	#endregion
	
	#region 隐藏关闭页面管理

	public void HideAllLayer2Panel() {

		// Cleared on the first call and never set back to true in this class.
		firstHideLayer2 = false;
		if (layer2PanList.Count > 0) {
			foreach (PanelCommon item in layer2PanList) {
				if(item != null) item.Hide();
			}
		}
		layer2PanList.Clear();
	}

	public void panelState(bool state){
		if (!state) {
			// A false state shows a notice; true does nothing here.
			NoticePanel.Instance.ShowNotice("尚未开启！",0);
		}
	}
	#endregion
}
