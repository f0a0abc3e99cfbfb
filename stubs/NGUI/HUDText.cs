// Stand-in for the HUDText add-on of the NGUI UI plugin: HUDText (floating numbers/texts over a unit, each kept
// for its stay time plus a second of fading), HUDRoot (the object the HUD texts live under) and UIFollowTarget
// (keeps a HUD object over a target in the world).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float stay;
		public float time;
	}

	const float fadeTime = 1f;

	List<Entry> mList = new List<Entry>();

	public List<Entry> entries { get { return mList; } }

	public void Add(object obj, Color c, float stayDuration)
	{
		Entry e = new Entry();
		e.text = obj != null ? obj.ToString() : "";
		e.color = c;
		e.stay = stayDuration;
		mList.Add(e);
	}

	void Update()
	{
		float delta = Time.deltaTime;
		for (int i = mList.Count - 1; i >= 0; --i)
		{
			mList[i].time += delta;
			if (mList[i].time > mList[i].stay + fadeTime) mList.RemoveAt(i);
		}
	}
}

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	Camera gameCamera;
	Camera uiCamera;

	// Where the target shows on the game camera's screen, mapped through the UI camera.
	void LateUpdate()
	{
		if (target == null) return;
		if (gameCamera == null) gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (gameCamera == null || uiCamera == null) return;
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		pos = uiCamera.ViewportToWorldPoint(pos);
		pos.z = 0f;
		transform.position = pos;
	}
}
