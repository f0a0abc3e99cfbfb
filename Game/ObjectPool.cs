/*
 * Keeps deactivated objects in per-key stacks for reuse. DestoryObject disables an object and
 * pushes it, or destroys it once the key's stack has reached its cap. InstantiateObjectByKey
 * records that cap and pops and reactivates a stored object. The other two methods hide every
 * bullet in the scene, or every bullet's child objects.
 */
using UnityEngine;
using System.Collections.Generic;

//对象池: 死亡的敌人按表ID回收, 再出生时直接取用
public class ObjectPool : MonoBehaviour {

    public static ObjectPool instance;

    private Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();
    private Dictionary<string, int> maxNum = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
    }

    //取出一个回收的对象, 没有时返回null由调用者加载; num为该类对象最多保留的数量
    public GameObject InstantiateObjectByKey(string key, int num)
    {
        // Each call overwrites the cap for this key, so the latest num applies to later returns.
        maxNum[key] = num;
        Stack<GameObject> objs;
        // Popped entries that Unity reports as destroyed are discarded, and the loop continues
        // until it finds a live object or the stack is empty.
        while (pool.TryGetValue(key, out objs) && objs.Count > 0)
        {
            GameObject go = objs.Pop();
            if (go != null)
            {
                go.SetActive(true);
                return go;
            }
        }
        return null;
    }

    public void DestoryObject(string key, GameObject go)
    {
        Stack<GameObject> objs;
        if (!pool.TryGetValue(key, out objs))
        {
            objs = new Stack<GameObject>();
            pool[key] = objs;
        }
        int max;
        // A key that was never requested has no cap, so its objects are always pooled. With a cap
        // of 5 and 5 already stored, the next object returned is destroyed.
        if (maxNum.TryGetValue(key, out max) && objs.Count >= max)
        {
            Destroy(go);
            return;
        }
        go.SetActive(false);
        objs.Push(go);
    }

    //隐藏场景中的所有子弹
    public void UnActiveBullet()
    {
        foreach (BulletBase bullet in FindObjectsOfType<BulletBase>())
        {
            bullet.gameObject.SetActive(false);
        }
    }

    //隐藏子弹上的特效
    public void UnActiveBulletEffect()
    {
        foreach (BulletBase bullet in FindObjectsOfType<BulletBase>())
        {
            foreach (Transform child in bullet.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
