/*
 * Opens the new player guide panel and finishes next frame.
 */
using UnityEngine;
using System.Collections;

public class SceneEventOpenGuidePanel : SceneEventBase {

	public override IEnumerator OnEvent()
	{		
		ShowPanel.Inst.ShowNewPlayerGuidePanel();
		yield return null;
	}
}
