/*
 * Shows this panel only in scenes whose SceneData has chapterType 100 and hides it elsewhere;
 * ShowBigMap flips the big map on each call, and the big map starts hidden.
 */
using UnityEngine;

public class CampaignMapPanel : PanelCommon 
{
	public GameObject BigMap;
	public GameObject MiniMap;
    bool showBigMap = false;
	private void Start() {
        SceneData sceneData = DataTableManager.Instance.GetSceneDataByID(LogicManage.Instance.SceneNum);
        if (sceneData != null && sceneData.chapterType == 100) {
            Show();
            BigMap.SetActive(showBigMap);
        } else {
            Hide();
        }
	}

	private void Update() {
	
	}

	public void ShowBigMap() {
        showBigMap = !showBigMap;
        BigMap.SetActive(showBigMap);
	}
}
