/*
 * Loads a UI particle effect prefab looked up by this GameObject's name and adds it as a child on
 * Awake, unless an effect is already assigned. It then caches the effect's ParticleSystem so that
 * Play and Stop can drive it; when no particle system was found, both only log a message.
 */
using UnityEngine;

public class AddUIEffect : MonoBehaviour {
    [HideInInspector]
    public GameObject effect;
    [HideInInspector]
    public ParticleSystem particle;
	void Awake () 
    {
        if (effect == null)
        {
            CreateEffectPrefab();
        }
	}

    void CreateEffectPrefab() 
    {
        GameObject go = UIAssetManage.Inst.GetUIEffectPrefabByName(this.gameObject.name);
        if (go)
        {
            effect = NGUITools.AddChild(this.gameObject, go);
            particle = effect.GetComponent<ParticleSystem>();
            // Falls back to the first ParticleSystem among the children when the effect root has
            // none.
            if (particle == null)
                particle = effect.GetComponentInChildren<ParticleSystem>();
        }
        else
        {
            Debug.LogError("特效加载失败："+this.gameObject.name);
        }
    }

    public void Play()
    {
        if (particle != null) particle.Play();
        else Debug.Log("特效系统未找到!");
    }

    public void Stop() 
    {
        if (particle != null) particle.Stop();
        else Debug.Log("特效系统未找到!");
    }
}
