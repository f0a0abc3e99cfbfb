/*
 * Applies layerName as the sorting layer of every Renderer on this GameObject once, at Start.
 */
using UnityEngine;

public class RenderSort : MonoBehaviour
{
    public string layerName;
    void Start()
    {

        if (layerName == null)
        {
            return;
        }
        Renderer[] renders = gameObject.GetComponents<Renderer>();
        foreach (Renderer r in renders)
        {
            r.sortingLayerName = layerName;
        }
    }
}
