/*
 * Hands this object's UILabel to FontManage.Instance once that singleton exists, polling at each
 * frame's end; objects without a UILabel skip it.
 */
using UnityEngine;
using System.Collections;

public class SetLocalLabelFont : MonoBehaviour {

	private UILabel localLabel;

	void Awake () {
		localLabel = gameObject.GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {
		if(localLabel){
			StartCoroutine(WaitSetLabel());
		}
	}
	
	private IEnumerator WaitSetLabel(){
		while(!FontManage.Instance){
			yield return new WaitForEndOfFrame();
		}
		FontManage.Instance.SetLabel(localLabel);
	}
}
