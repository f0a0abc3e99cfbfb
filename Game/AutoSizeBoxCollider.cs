using UnityEngine;

public class AutoSizeBoxCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		BoxCollider bc = GetComponent<BoxCollider>();
		UIWidget uiw = GetComponent<UIWidget>();
		if(bc != null && uiw != null)
		{
			bc.size = new Vector3(uiw.localSize.x,uiw.localSize.y,1f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
