/*
 * Spawns a reward drop at the given object for the item id that DailySceneController returns for
 * the current daily scene type and difficulty. Nothing spawns when there is no controller or the
 * id is not positive.
 */
using UnityEngine;

//天魔幻境: 怪物死亡时掉出本次副本的奖励物品(表现)
public class DailySceneManage : MonoBehaviour {

    public static DailySceneManage instance;

    void Awake()
    {
        instance = this;
    }

    public void DropItem(GameObject go, PersonData person)
    {
        if (DailySceneController.instance == null)
        {
            return;
        }
        int itemID = DailySceneController.instance.ItemID(LogicManage.Instance.DailySceneType, LogicManage.Instance.DailySceneDifficylty);
        if (itemID > 0)
        {
            SceneInfoManage.CreateDropItem(go, itemID, 0f);
        }
    }
}
