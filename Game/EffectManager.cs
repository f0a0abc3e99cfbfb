/*
 * Caches animation-effect prefabs by effect ID, loading each from Resources on first request using
 * the effect name from the AniEffectData table. Callers instantiate the returned prefab
 * themselves. Instance is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

//动作特效: 按AniEffectData表加载特效预设(Prefabs/Effect/AniEffect/), 调用者实例化
public class EffectManager : MonoBehaviour {

    public static EffectManager Instance;

    /// <summary>
    /// Keyed by effect ID. A failed Resources.Load is stored as null and is not retried, while IDs
    /// missing from the table are not cached.
    /// </summary>
    private Dictionary<int, GameObject> effects = new Dictionary<int, GameObject>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject GetEffectObject(int id)
    {
        GameObject effect;
        if (!effects.TryGetValue(id, out effect))
        {
            AniEffectData data = DataTableManager.Instance.GetAniEffectDataByID(id);
            if (data == null)
            {
                return null;
            }
            effect = Resources.Load("Prefabs/Effect/AniEffect/" + data.effectName) as GameObject;
            effects[id] = effect;
        }
        return effect;
    }
}
