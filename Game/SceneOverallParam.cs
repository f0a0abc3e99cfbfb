/*
 * Exposes the scene-wide bCloseBirthAI flag through the static inst.
 */
using UnityEngine;

public class SceneOverallParam : MonoBehaviour
{
    public bool bCloseBirthAI = false;
    static public SceneOverallParam inst;
    void Awake()
    {
        inst = this;
    }
}
