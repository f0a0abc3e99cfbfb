/*
 * Spawns animation effects at an anchor transform: Awake uses this transform when it carries an
 * EnemyAIBase, and otherwise uses the parent's transform. PlayEffect(num) looks up the effect data
 * and the prefab by the same ID, instantiates the prefab at the anchor's position and rotation,
 * and applies the data's extra rotation.
 */
using UnityEngine;

public class EffectEvent : MonoBehaviour
{
    Transform myTransform;

    void Awake()
    {
        if (this.gameObject.GetComponent<EnemyAIBase>() != null)
            myTransform = this.transform;
        else
        {
            GameObject gameObject = this.transform.parent.gameObject;
            myTransform = gameObject.transform;
        }
    }

    void PlayEffect(int num)
    {
        AniEffectData aniEffectData = DataTableManager.Instance.GetAniEffectDataByID(num);
        if (aniEffectData != null)
        {
            GameObject obj = EffectManager.Instance.GetEffectObject(num);
            GameObject gameObject = Instantiate(obj, myTransform.position, myTransform.rotation) as GameObject;
            if (gameObject != null)
            {
                // Rotate adds the table's Euler offsets on top of the anchor rotation rather than
                // replacing it.
                gameObject.transform.Rotate(aniEffectData.rX, aniEffectData.rY, aniEffectData.rZ);
                // When follow is set, parenting makes the effect move with the anchor after it
                // spawns.
                if (aniEffectData.follow)
                {
                    gameObject.transform.parent = myTransform;
                }
            }
        }
        else
        {
            Debug.LogWarning("找不到对应的动作特效：" + num);
        }


    }
}
