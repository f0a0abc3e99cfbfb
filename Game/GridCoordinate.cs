/*
 * Converts between grid coordinates and positions for the object's transform. Only x and z are
 * scaled by Unit, and y passes through unchanged. World conversions wrap the local ones in
 * TransformPoint and InverseTransformPoint. When ShowGrid is set, the editor gizmo pass draws the
 * grid lines.
 */
using UnityEngine;

/// <summary>
/// 棋盘格坐标属性
/// </summary>
public class GridCoordinate : MonoBehaviour
{
    public const int Max = 46;
    public float Unit = 0.35f; public Vector2 Size = new Vector2(30, 30);
    public bool ShowGrid; public Color lineColor;


    
	void Start () {
       
	}

    public Vector3 Grid2Local(Vector3 gridPos)
    {
        // With Unit 0.35, grid (2, 1, 4) becomes local (0.7, 1, 1.4).
        float x = gridPos.x * Unit;
        float z = gridPos.z * Unit;
        return new Vector3(x, gridPos.y, z);
    }

    public Vector3 Local2Grid(Vector3 pos)
    {
        // This is the inverse of Grid2Local; a Unit of 0 gives infinite or NaN coordinates.
        float x = pos.x / Unit;
        float z = pos.z / Unit;
        return new Vector3(x, pos.y, z);
    }

    public Vector3 Grid2World(Vector3 pos)
    { return transform.TransformPoint(Grid2Local(pos)); }

    public Vector3 World2Grid(Vector3 pos)
    { return Local2Grid(transform.InverseTransformPoint(pos)); }

    /// <summary>
    /// OnDrawGizmos is an editor callback, so the grid is drawn only in the editor views.
    /// </summary>
    void OnDrawGizmos()
    {
        if (ShowGrid) { DrawGrid(); }
    }

    void DrawGrid()
    {
        Vector3 startPos, endPos;
        // Size.x cells need Size.x + 1 boundary lines; the default 30×30 grid draws 31 lines in
        // each direction.
        for (int i = 0; i < Size.x + 1; i++)
        {
            startPos = transform.TransformPoint(Grid2Local(new Vector3(i, 0, 0)));
            endPos = transform.TransformPoint(Grid2Local(new Vector3(i, 0, Size.y)));
            // Debug.DrawLine with no duration lasts one frame, so the lines are redrawn on every
            // gizmo pass.
            Debug.DrawLine(startPos, endPos, lineColor);
        }

        for (int i = 0; i < Size.y + 1; i++)
        {
            startPos = transform.TransformPoint(Grid2Local(new Vector3(0, 0, i)));
            endPos = transform.TransformPoint(Grid2Local(new Vector3(Size.x, 0, i)));
            Debug.DrawLine(startPos, endPos, lineColor);
        }
    }
}
