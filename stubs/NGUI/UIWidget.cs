// Stand-in for the NGUI UI plugin: UIWidget, a drawn rectangle (size, depth, colour, alpha) centred on its transform.
using UnityEngine;

public class UIWidget : UIRect
{
	[HideInInspector][SerializeField] Color mColor = Color.white;
	[HideInInspector][SerializeField] int mWidth = 100;
	[HideInInspector][SerializeField] int mHeight = 100;
	[HideInInspector][SerializeField] int mDepth;
	[HideInInspector][SerializeField] Material mMaterial;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	// Snaps the position to whole pixels and the scale to 1.
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
	}

	protected override void OnAnchor()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		float l, r, b, t;
		if (AnchorEdge(leftAnchor, parent, true, out l) & AnchorEdge(rightAnchor, parent, true, out r))
		{
			pos.x = (l + r) * 0.5f;
			width = Mathf.RoundToInt(r - l);
		}
		if (AnchorEdge(bottomAnchor, parent, false, out b) & AnchorEdge(topAnchor, parent, false, out t))
		{
			pos.y = (b + t) * 0.5f;
			height = Mathf.RoundToInt(t - b);
		}
		transform.localPosition = pos;
	}

	/// <summary>
	/// Only a UIWidget target gives an anchored edge a size here. Any other target counts as a
	/// single point at its position, including a panel or camera, which NGUI measures by its sides.
	/// </summary>
	static bool AnchorEdge(AnchorPoint ap, Transform parent, bool horizontal, out float edge)
	{
		edge = 0f;
		if (ap.target == null) return false;
		Vector3 c = parent != null ? parent.InverseTransformPoint(ap.target.position) : ap.target.position;
		UIWidget w = ap.target.GetComponent<UIWidget>();
		float half = w == null ? 0f : (horizontal ? w.width : w.height) * 0.5f;
		float center = horizontal ? c.x : c.y;
		edge = center - half + 2f * half * ap.relative + ap.absolute;
		return true;
	}
}
