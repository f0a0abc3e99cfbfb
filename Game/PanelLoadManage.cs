/*
 * Base behaviour for the scene panel managers. It instantiates UI prefabs as children of its own
 * GameObject and records the instances in panelList. CreateWindow fetches a prefab from
 * AssetBundleLoadManage, waits while the bundle is still loading, instantiates the prefab and
 * releases the bundle whether or not a prefab was found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelLoadManage : MonoBehaviour {
	protected List<GameObject> panelList = new List<GameObject>();

	public void AddPanel(GameObject go) {
		// A null prefab is logged and ignored, so nothing is added to panelList.
		if(go == null) {
			Debug.LogError("cant' find this panel!");
			return;
		}
		GameObject panelGo = NGUITools.AddChild(gameObject , go);
		panelList.Add(panelGo);
	}

	public void AddPanel(GameObject go , bool active) {
		if(go == null) {
			Debug.LogError("cant' find this panel!");
			return;
		}
		GameObject panelGo = NGUITools.AddChild(gameObject, go);
		panelGo.SetActive(active);
		panelList.Add(panelGo);
	}
	
	public IEnumerator CreateWindow(string winName) {
		LoadResState loadState;
		Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI, out loadState);
		if(loadState == LoadResState.State_Loading) {
			// The wait runs on this behaviour, so destroying its GameObject stops it.
			yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
			// The asset is queried again because the first result was taken before the bundle
			// finished loading.
			obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI,out loadState);
		}

		if(obj == null) {
			Debug.LogError("cant' find this panel!");
			// The bundle is released here as well, so every path that ends the coroutine releases
			// it.
			AssetBundleLoadManage.instance.ReleaseAssetBundle(winName , LoadResType.Type_UI);
			yield break;
		}
		GameObject go = NGUITools.AddChild(gameObject , (GameObject)obj) ;

		panelList.Add(go);
		
		//载入完毕,释放ab资源.
		AssetBundleLoadManage.instance.ReleaseAssetBundle(winName , LoadResType.Type_UI);
	}
	
	public IEnumerator CreateWindow(string winName, bool active) {
		LoadResState loadState;
		Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI, out loadState);
		if(loadState == LoadResState.State_Loading) {
			yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(winName, LoadResType.Type_UI));
			obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(winName, LoadResType.Type_UI,out loadState);
		}
		if(obj == null) {
			Debug.LogError("cant' find this panel!");
			AssetBundleLoadManage.instance.ReleaseAssetBundle(winName , LoadResType.Type_UI);
			yield break;
		}
		GameObject go = NGUITools.AddChild(gameObject, (GameObject)obj);
		// The active state is set before the instance is recorded, so panelList already holds it
		// in its final state.
		go.SetActive(active);
		panelList.Add(go);
		
		//载入完毕,释放ab资源.
		AssetBundleLoadManage.instance.ReleaseAssetBundle(winName , LoadResType.Type_UI);
	}

	public PanelCommon GetScriptIns(string name) {
		return null;
	}
	
	//设置loading 图片到最前面
	public void ChangeLoadingPanelPos(GameObject parent) {
		LoadingPanel.Inst.ChagePosition(parent);
	}
}
