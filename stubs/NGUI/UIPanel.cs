// Stand-in for the NGUI UI plugin: UIPanel (alpha, depth and the clipping rectangle of the widgets under it)
// and SpringPanel (slides a panel to a position, keeping its clip area in place).
using UnityEngine;

public class UIPanel : UIRect
{
	[HideInInspector][SerializeField] float mAlpha = 1f;
	[HideInInspector][SerializeField] int mDepth;
	[HideInInspector][SerializeField] Vector4 mClipRegion;
	[HideInInspector][SerializeField] Vector2 mClipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Clip centre (x, y) and size (z, w) in the panel's space, before the clip offset.
	public Vector4 baseClipRegion
	{
		get { return mClipRegion; }
		set { mClipRegion = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// How far content spanning min..max must move to fill the clip area (or sit at its top-left when smaller).
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		float cx = mClipRegion.x + mClipOffset.x, cy = mClipRegion.y + mClipOffset.y;
		float hw = mClipRegion.z * 0.5f, hh = mClipRegion.w * 0.5f;
		return new Vector3(ConstrainAxis(min.x, max.x, cx - hw, cx + hw, true), ConstrainAxis(min.y, max.y, cy - hh, cy + hh, false), 0f);
	}

	static float ConstrainAxis(float min, float max, float viewMin, float viewMax, bool startAtMin)
	{
		if (max - min < viewMax - viewMin) return startAtMin ? viewMin - min : viewMax - max;
		if (min > viewMin) return viewMin - min;
		if (max < viewMax) return viewMax - max;
		return 0f;
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	UIPanel mPanel;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = before + (target - before) * Mathf.Clamp01(strength * Time.deltaTime);
		if ((target - after).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			mPanel.clipOffset = new Vector2(mPanel.clipOffset.x - moved.x, mPanel.clipOffset.y - moved.y);
		}
	}
}
