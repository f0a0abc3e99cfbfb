// Stand-in for the NGUI UI plugin: NGUITools, the helpers for building and switching UI objects.
using UnityEngine;

public static class NGUITools
{
	// Instantiates the prefab under the parent with a reset local transform and the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The camera whose culling mask draws the layer, the main camera if none does.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		return Camera.main;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// No audio output in this build: the clip is not played.
	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
	}

	// The rectangle covered by the active widgets of content (itself included), in relativeTo's space.
	internal static Bounds CalculateWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			Vector3 c = relativeTo.InverseTransformPoint(w.transform.position);
			Vector3 lo = new Vector3(c.x - w.width * 0.5f, c.y - w.height * 0.5f, 0f);
			Vector3 hi = new Vector3(c.x + w.width * 0.5f, c.y + w.height * 0.5f, 0f);
			min = any ? new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), 0f) : lo;
			max = any ? new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), 0f) : hi;
			any = true;
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
