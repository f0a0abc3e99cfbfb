/// <summary>
/// 特效数据
/// 对应表aniEffect.bytes
/// 注意：该表型数据在引用时，不随游戏而删除，且ID请从100开始
/// </summary>
using UnityEngine;

public class AniEffectData : BaseData {
    // 特效显示名称
    public string desName;

    // 特效资源名称
    public string effectName;

    // 特效X轴旋转偏移
    public float rX;

    // 特效Y轴旋转偏移 
    public float rY;

    // 特效Z轴旋转偏移 
    public float rZ;

    // 特效是否跟随对应对象
    public bool follow;

    // 是否是临时资源
    public bool release;
}

/// <summary>
/// 特效数据附加Prefab物体
/// </summary>
public class AniEffectDataPrefab : AniEffectData {
    /// <summary>
    /// The only field not copied from AniEffectData.
    /// </summary>
    public GameObject effectPrefab;

    /// <summary>
    /// Copies id and the seven row fields, then sets effectPrefab to null explicitly, so a new
    /// instance holds no prefab until one is assigned.
    /// </summary>
    public AniEffectDataPrefab(AniEffectData data) {
        id = data.id;
        desName = data.desName;
        effectName = data.effectName;
        rX = data.rX;
        rY = data.rY;
        rZ = data.rZ;
        follow = data.follow;
        release = data.release;
        effectPrefab = null;
    }
}
