/*
 * Tracks the current stage: its token, star bits, elapsed seconds, and the items waiting to drop.
 * Init with the server reply calls Init(id), which resets everything through Release. It then
 * stores the token and queues the drop item ids. While inside a stage, Update refreshes passTime
 * every frame. Normal deaths may pop one queued item. A boss death drops all the rest. Drops are
 * only visual objects created from resource prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

//关卡信息: 进入关卡的令牌、星级、通关时间, 以及击杀掉落(掉落的物品由进入关卡的回复给出, 只做表现, 结算时由服务器发放)
public class SceneInfoManage : MonoBehaviour {

    public static SceneInfoManage Instance;

    //战斗中用到的预设
    public GameObject hudText;
    public GameObject autoFightIcon;
    public GameObject beAttackEffect;
    public GameObject showItemEffect;

    /// <summary>
    /// Taken from the stage-enter reply and reset to 0 by Release.
    /// </summary>
    [HideInInspector]
    public int token;
    [HideInInspector]
    public int starIndex;      //星级(按位)
    [HideInInspector]
    public int passTime;       //通关时间(秒)

    private int sceneID;
    private float startTime;
    private bool inScene = false;
    private List<int> dropItems = new List<int>();   //待掉落的物品

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (inScene)
        {
            // Whole seconds since Init, with the fraction dropped, so 65.8 becomes 65. After
            // Release the value is 0 and no longer advances.
            passTime = (int)(Time.time - startTime);
        }
    }

    public void Init(Messages.SceneEnterMsgReply msg)
    {
        // Init(id) runs Release first, so the drop list is empty before the reply's items are
        // added.
        Init(msg.sceneID);
        token = msg.token;
        // A null or empty items string gives no drops, and nothing is deserialised.
        Messages.TempItemInfos infos = string.IsNullOrEmpty(msg.items) ? null : JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(msg.items);
        if (infos != null && infos.items != null)
        {
            foreach (var info in infos.items)
            {
                dropItems.Add(info.id);
            }
        }
    }

    public void Init(int id)
    {
        Release();
        sceneID = id;
        startTime = Time.time;
        inScene = true;
    }

    public void ClearArr()
    {
        dropItems.Clear();
    }

    public void Release()
    {
        ClearArr();
        token = 0;
        starIndex = 0;
        passTime = 0;
        inScene = false;
    }

    public bool GetStarState(int index)
    {
        // Tests one bit. With starIndex 5 (binary 101), indexes 0 and 2 are true and index 1 is
        // false.
        return ((starIndex >> index) & 1) == 1;
    }

    //普通怪死亡时有机会掉出一个待掉落的物品
    public void DropItem(GameObject go, PersonData person)
    {
        // Random.Range(0, 100) gives 0 to 99, so values 0 to 29 mean a 30% chance. Items drop in
        // the order they were received.
        if (dropItems.Count > 0 && Random.Range(0, 100) < 30)
        {
            CreateDropItem(go, dropItems[0], 0f);
            dropItems.RemoveAt(0);
        }
    }

    //BOSS死亡时掉出剩下的所有物品
    public void BossDropItem(GameObject go, PersonData person)
    {
        for (int i = 0; i < dropItems.Count; i++)
        {
            // Item drops are staggered by 0.1 seconds each: 0, 0.1, 0.2 and so on.
            CreateDropItem(go, dropItems[i], i * 0.1f);
        }
        // The list is cleared so later normal deaths have nothing left to drop.
        dropItems.Clear();
    }

    public void DropHpBall(GameObject go, ENUM_SCENE_DROP type)
    {
        // The prefab is loaded from Resources on every call. If it is missing, nothing is spawned.
        GameObject prefab = Resources.Load("Prefabs/Item/HpBall") as GameObject;
        if (prefab == null)
        {
            return;
        }
        GameObject ball = Instantiate(prefab, go.transform.position, Quaternion.identity) as GameObject;
        HpBall hpBall = ball.GetComponent<HpBall>();
        if (hpBall != null)
        {
            hpBall.Init(type);
        }
    }

    internal static void CreateDropItem(GameObject go, int itemID, float delay)
    {
        GameObject prefab = Resources.Load("Prefabs/Item/SceneDropItem") as GameObject;
        if (prefab == null)
        {
            return;
        }
        GameObject obj = Instantiate(prefab, go.transform.position, Quaternion.identity) as GameObject;
        SceneDropItem item = obj.GetComponent<SceneDropItem>();
        if (item != null)
        {
            // Passes the item id, a random value between 0.5 and 1.5, and the stagger delay to
            // SceneDropItem.Init.
            item.Init(itemID, Random.Range(0.5f, 1.5f), delay);
        }
    }
}
