using UnityEngine;

public class FaceForward : MonoBehaviour
{

    void Awake ()
    {

    }
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        Vector3 v = transform.position + Vector3.forward  - Vector3.up ;
        transform.LookAt(v,Vector3.up);
	}
}
