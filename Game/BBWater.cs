/*
 * Keeps a height for each grid cell and writes the heights into the mesh's vertex y values.
 * SetDynamicDepth records a height and marks the water dirty; UpdateMesh copies the heights onto
 * the vertices only when something changed.
 */
using UnityEngine;

//水面：按格子记录动态深度，UpdateMesh 时把深度写入网格顶点
public class BBWater : MonoBehaviour
{
    public int gridWidth = 64;
    public int gridHeight = 64;
    public MeshFilter meshFilter;

    float[] depth;
    bool dirty;

    public void SetDynamicDepth(int x, int y, float h)
    {
        if (depth == null)
        {
            // Allocated on the first call, using the grid size at that moment. Cell (x, y) lives
            // at y * gridWidth + x, so (3, 2) on a 64-wide grid is index 131.
            depth = new float[gridWidth * gridHeight];
        }
        if (x < 0 || y < 0 || x >= gridWidth || y >= gridHeight)
        {
            return;
        }
        depth[y * gridWidth + x] = h;
        dirty = true;
    }

    public void UpdateMesh()
    {
        // dirty is only set after depth exists, so this check also keeps UpdateMesh from reading a
        // null array.
        if (!dirty || meshFilter == null || meshFilter.mesh == null)
        {
            return;
        }
        Vector3[] vertices = meshFilter.mesh.vertices;
        // Vertex i takes height i, so the mesh's vertex order must match the grid's row order; the
        // loop stops at the shorter array.
        for (int i = 0; i < vertices.Length && i < depth.Length; i++)
        {
            vertices[i].y = depth[i];
        }
        meshFilter.mesh.vertices = vertices;
        dirty = false;
    }
}
