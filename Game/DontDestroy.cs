using UnityEngine;

public class DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	    DontDestroyOnLoad(gameObject);
	}
}
