// Stand-in for the NGUI UI plugin: UIEventListener, delegates fired by the event messages its object receives.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	/// <summary>
	/// Only these four events fire delegates here; NGUI's UIEventListener also has hover, select,
	/// double-click, scroll, drop and key delegates.
	/// </summary>
	public VoidDelegate onClick;
	public VoidDelegate onSubmit;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
