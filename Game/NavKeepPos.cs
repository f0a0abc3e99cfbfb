/*
 * Pins the object's local position to its value at Start, undoing any movement every frame.
 */
using UnityEngine;

public class NavKeepPos : MonoBehaviour
{

    Transform myTrans;
    Vector3 keepPos;

    void Start ()
    {
        myTrans = transform;
        keepPos = myTrans.localPosition;
    }
	
    void Update ()
    {
        myTrans.localPosition = keepPos;
    }

}
