/*
 * Holds public fields only and has no logic of its own.
 */
using UnityEngine;

/// <summary>
/// 技能特效：特效预设名和相对挂点的位置、旋转、缩放.
/// </summary>
public class SkillEffect
{
    public GameObject effectPrefab;
    public Vector3 offset;
    public Vector3 rotation;
    public Vector3 scale;
}
