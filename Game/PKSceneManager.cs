/*
 * Singleton that holds SceneType, which starts as Arena until another script assigns it.
 */
using UnityEngine;

//PK场景类型(竞技场、好友切磋、全民乱斗、跨服...)，进入PK场景前由各面板设置
public class PKSceneManager : MonoBehaviour {

    public static PKSceneManager instance;

    [HideInInspector]
    public PKSceneType SceneType = PKSceneType.Arena;

    void Awake()
    {
        instance = this;
    }
}
