// Stand-in for the NGUI UI plugin: UIGrid (places its children in fixed-size cells, maxPerLine to a line) and
// UITable (places them in columns sized to their widgets). Both skip inactive children (hideInactive) and can
// sort them by name or position first.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
	}

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		if (trans.parent != transform) trans.parent = transform;
		Reposition();
	}

	/// <summary>
	/// Children are moved at once, with no smooth animation and nothing kept within a panel; NGUI's
	/// UIGrid can do both, through animateSmoothly and keepWithinPanel.
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList(transform, hideInactive, sorting);
		for (int i = 0; i < list.Count; ++i)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.Horizontal) { pos.x = along * cellWidth; pos.y = -across * cellHeight; }
			else { pos.x = across * cellWidth; pos.y = -along * cellHeight; }
			t.localPosition = pos;
		}
		if (onReposition != null) onReposition();
	}

	internal static List<Transform> GetChildList(Transform parent, bool hideInactive, Sorting sorting)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		// Names are compared ordinally here, so character codes decide the order; NGUI's UIGrid
		// sorts names with string.Compare, which follows the culture.
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	public delegate void OnReposition();

	public int columns;
	public Direction direction = Direction.Down;
	public UIGrid.Sorting sorting = UIGrid.Sorting.None;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public OnReposition onReposition;

	public void Reposition()
	{
		List<Transform> list = UIGrid.GetChildList(transform, hideInactive, sorting);
		int cols = columns > 0 ? columns : list.Count;
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[Mathf.Max(1, cols)];
		float[] rowHeight = new float[cols > 0 ? (list.Count + cols - 1) / cols : 0];
		for (int i = 0; i < list.Count; ++i)
		{
			bounds[i] = NGUITools.CalculateWidgetBounds(list[i], list[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
		}
		float y = 0f;
		for (int row = 0; row < rowHeight.Length; ++row)
		{
			float x = 0f;
			for (int col = 0; col < cols && row * cols + col < list.Count; ++col)
			{
				int i = row * cols + col;
				Transform t = list[i];
				Vector3 pos = t.localPosition;
				pos.x = x + padding.x - bounds[i].min.x;
				pos.y = direction == Direction.Down ? y - padding.y - bounds[i].max.y : y + padding.y - bounds[i].min.y;
				t.localPosition = pos;
				x += colWidth[col] + padding.x * 2f;
			}
			y += (direction == Direction.Down ? -1f : 1f) * (rowHeight[row] + padding.y * 2f);
		}
		if (onReposition != null) onReposition();
	}
}
