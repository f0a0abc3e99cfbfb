// Stand-in for the NGUI UI plugin: UIScrollView, which scrolls the widgets under its panel by moving the panel's
// transform while shifting the clip offset back (the view window stays, the content moves), and UIDragScrollView,
// which passes drags on an item to its scroll view.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	[HideInInspector] public UIProgressBar horizontalScrollBar;
	[HideInInspector] public UIProgressBar verticalScrollBar;

	UIPanel mPanel;
	bool mDragging;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// The rectangle covered by the widgets under the scroll view, in its own space.
	public Bounds bounds
	{
		get { return NGUITools.CalculateWidgetBounds(transform, transform); }
	}

	// Clip area centre and half size in the scroll view's space.
	void GetView(out Vector2 center, out Vector2 half)
	{
		Vector4 cr = panel.baseClipRegion;
		center = new Vector2(cr.x + panel.clipOffset.x, cr.y + panel.clipOffset.y);
		half = new Vector2(cr.z * 0.5f, cr.w * 0.5f);
	}

	// Scrolls to a share of the content: x 0 = left end, 1 = right end; y 0 = top, 1 = bottom.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.size.x == 0f && b.size.y == 0f) return;
		Vector2 center, half;
		GetView(out center, out half);
		float tx = Mathf.Lerp(b.min.x + half.x, b.max.x - half.x, x);
		float ty = Mathf.Lerp(b.max.y - half.y, b.min.y + half.y, y);
		if (b.size.x <= half.x * 2f) tx = b.min.x + half.x;
		if (b.size.y <= half.y * 2f) ty = b.max.y - half.y;
		Vector3 move = new Vector3(canMoveHorizontally ? center.x - tx : 0f, canMoveVertically ? center.y - ty : 0f, 0f);
		MoveRelative(move);
		if (updateScrollbars) UpdateScrollbars();
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
		UpdateScrollbars();
	}

	// Moves to the scroll bars' values.
	public void UpdatePosition()
	{
		SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
	}

	// Sets the scroll bars to where the view is and their bar size to the visible share.
	public void UpdateScrollbars()
	{
		Bounds b = bounds;
		Vector2 center, half;
		GetView(out center, out half);
		SetBar(horizontalScrollBar, center.x - half.x - b.min.x, b.size.x, half.x * 2f);
		SetBar(verticalScrollBar, b.max.y - (center.y + half.y), b.size.y, half.y * 2f);
	}

	static void SetBar(UIProgressBar bar, float scrolled, float contentSize, float viewSize)
	{
		if (bar == null) return;
		float hidden = contentSize - viewSize;
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null) sb.barSize = contentSize > 0f ? viewSize / contentSize : 1f;
		bar.value = hidden > 0f ? scrolled / hidden : 0f;
	}

	public void Press(bool pressed)
	{
		if (pressed || !mDragging) return;
		mDragging = false;
		if (onDragFinished != null) onDragFinished();
	}

	public void Drag(Vector2 delta)
	{
		if (!mDragging)
		{
			mDragging = true;
			if (onDragStarted != null) onDragStarted();
		}
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
		UpdateScrollbars();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag(delta);
	}
}
