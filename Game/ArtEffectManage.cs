/*
 * Keeps a scene-wide static reference so effect objects, buff effects included, can be deactivated
 * and destroyed through one call that ignores null.
 */
using UnityEngine;

//美术特效(buff特效等)的回收
public class ArtEffectManage : MonoBehaviour {

    public static ArtEffectManage Instance;

    void Awake()
    {
        Instance = this;
    }

    public void DestroyBuffEffectObj(GameObject effect)
    {
        DestroyEffectObj(effect);
    }

    public void DestroyEffectObj(GameObject effect)
    {
        if (effect != null)
        {
            effect.SetActive(false);
            Destroy(effect);
        }
    }
}
