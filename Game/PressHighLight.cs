/*
 * In Awake, sets this object's NGUI onPress handler to Press, replacing any handler already
 * assigned.
 */
using UnityEngine;

public class PressHighLight : MonoBehaviour {

	public GameObject go;
	
	// Use this for initialization
	void Awake () {
		UIEventListener.Get(gameObject).onPress = Press;
	}
	
	public void Press(GameObject gameObject, bool isPressed)
	{
		
	}
}
