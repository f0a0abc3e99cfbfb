// Stand-in for the NGUI UI plugin: UIRect, the base of widgets and panels, with its four edge anchors.
// An anchored widget places its edges at (target's edge span * relative + absolute) in its parent's space.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public abstract float alpha { get; set; }

	public bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	public void SetAnchor(GameObject go)
	{
		SetAnchor(go != null ? go.transform : null);
	}

	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		bottomAnchor.target = t;
		topAnchor.target = t;
		ResetAnchors();
	}

	public void ResetAnchors()
	{
		if (isAnchored) OnAnchor();
	}

	protected virtual void OnAnchor() { }

	protected void Start()
	{
		ResetAnchors();
	}

	protected void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) ResetAnchors();
	}
}
