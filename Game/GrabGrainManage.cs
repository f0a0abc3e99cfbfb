/*
 * Holds the shared state of one grain-plundering fight on a singleton that Awake sets. The state
 * covers the target's ID, plunder or revenge mode, the target's save data, the strong/weak flag
 * and the lucky gold won.
 */
using UnityEngine;

//掠夺粮草战斗数据
public class GrabGrainManage : MonoBehaviour {

    public static GrabGrainManage instance;

    [HideInInspector]
    public string beGrabdbID;      //被掠夺玩家ID
    [HideInInspector]
    public int curGrabStyle;       //0掠夺、1复仇
    [HideInInspector]
    public PlayerSaveInfo beGrabPlayer = new PlayerSaveInfo();
    [HideInInspector]
    public bool strong = true;     //true强，false弱
    [HideInInspector]
    public int luckyGold = 0;      //掠夺获得的幸运元宝

    void Awake()
    {
        instance = this;
    }
}
