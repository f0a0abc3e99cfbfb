/*
 * Draws a debug line from start to end in the chosen color every frame; it shows in the editor's
 * Scene view.
 */
using UnityEngine;

//调试用: 画出一段轨迹(起点到终点)
public class DrawLocus : MonoBehaviour {

    public Vector3 start;
    public Vector3 end;
    public Color color = Color.white;

    void Update()
    {
        Debug.DrawLine(start, end, color);
    }
}
