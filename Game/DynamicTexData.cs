/*
 * A serializable record that pairs a UITexture and its UIPanel with a numeric id, -1 by default.
 */
using UnityEngine;

/// <summary>
/// 动态图片加载数据.
/// </summary>
[System.Serializable]
public class DynamicTexData 
{
    [HideInInspector]
    public UITexture tex;
    [HideInInspector]
    public UIPanel panel;
    public int id = -1;
}
