// Stand-in for the NGUI UI plugin: UICamera, the event system. There is no screen to ray-cast here, so a touch is
// simulated on a given object: Click/Press/Drag set the current touch and hovered object as a real touch would, then send
// NGUI's messages (OnPress, OnClick, OnDrag, ...) to the object with SendMessage, reaching UIButton, UIToggle,
// UIEventListener and any script on it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	public class MouseOrTouch
	{
		public GameObject current;

		public bool isOverUI
		{
			get { return current != null && current != fallThrough && current.layer == 5; }
		}
	}

	public static UICamera current;
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	public static ControlScheme currentScheme = ControlScheme.Touch;

	void Awake()
	{
		if (current == null) current = this;
	}

	void OnDestroy()
	{
		if (current == this) current = null;
	}

	// Sends an NGUI event message to the object (and to nothing else when it is inactive).
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	static void BeginTouch(GameObject go)
	{
		hoveredObject = go;
		currentTouch = new MouseOrTouch();
		currentTouch.current = go;
	}

	// A touch screen hovers nothing once the finger is lifted.
	static void EndTouch()
	{
		currentTouch = null;
		hoveredObject = null;
	}

	// A tap on the object: press, release, click, as NGUI sends them.
	public static void Click(GameObject go)
	{
		BeginTouch(go);
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		EndTouch();
	}

	public static void Press(GameObject go, bool isDown)
	{
		BeginTouch(go);
		Notify(go, "OnPress", isDown);
		EndTouch();
	}

	// A drag over the object by delta: press, drag, release.
	public static void Drag(GameObject go, Vector2 delta)
	{
		BeginTouch(go);
		Notify(go, "OnPress", true);
		Notify(go, "OnDrag", delta);
		Notify(go, "OnPress", false);
		EndTouch();
	}
}
