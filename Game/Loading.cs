/*
 * Scene-loading helpers. LoadStartImage fills its UITexture with a fixed start image. Loading
 * frees the previous scene's images, asset bundles and assets, then forwards the loading panel's
 * progress every frame.
 */
using UnityEngine;

public class LoadStartImage : MonoBehaviour {
	private UITexture ut;
	void Awake () {
		ut = GetComponent<UITexture>();
		if(ut){
			string realPath;
			Texture2D tex;
			realPath = "Loading/Texture_Loading3.dp";
			ImageDataLoadManage.LoadStartGameImage(realPath,out tex);
			ut.mainTexture = tex;
		}
	}
	void Update () {

	}
}

public class Loading : MonoBehaviour {

	public static Loading Instance;
	void Awake () {
		// Sets the shared progress to 0.02 before the release work below starts.
		SceneManager.Instance.progress = 0.02f;
		Instance = this;
		if(ImageDataLoadManage.Instance != null){
			ImageDataLoadManage.Instance.ChangeSceneReleaseImage();
		}
		if(AssetBundleLoadManage.instance){
			AssetBundleLoadManage.instance.ChangeRoomReleaseAsset();
		}

		StaticInstance.Instance.UnloadAssets();
		System.GC.Collect();
	}
	
	void Update () {
		LoadProcess();
	}
	
	void LoadProcess () {
		if(LoadingPanel.Inst){
			LoadingPanel.Inst.LoadProcess();
		}
	}
}
