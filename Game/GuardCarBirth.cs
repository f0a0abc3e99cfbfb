/*
 * Spawns one friendly guard car on Start at the first waypoint, parented to this object, from the
 * asset bundle named by its PersonData prefab. It waits for the bundle if it is still loading. It
 * then initialises GuardCarAI with the waypoints, subscribes sceneTriggers to the car's death and
 * gives that trigger the AI reference. It marks the health bar as a friendly non-boss and
 * publishes the car as SceneObjectManager's guardCar.
 */
using UnityEngine;
using System.Collections;

public class GuardCarBirth : MonoBehaviour {
    public int guardCarID;
    public float moveDelayTime;
    public Transform[] wayPoints;
    public bool arriveDisappear;
    public OperaEventTrigger sceneTriggers;

    private void Start() {
        StartCoroutine("BirthLogic");
    }

    IEnumerator BirthLogic() {
        PersonData guardData = DataTableManager.Instance.GetPersonDataByExcelID(guardCarID);
        // A missing data row stops the spawn before any asset is requested.
        if (guardData == null) {
            Debug.Log("Miss monster info" + guardCarID);
            yield break;
        }
        string enemyName = guardData.prefabName;
        LoadResState loadState;
        UnityEngine.Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
        // On State_Loading it waits for FinishLoadRes and then fetches the asset again.
        if (loadState == LoadResState.State_Loading) {
            yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(enemyName, LoadResType.Type_DynamicObj));
            obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
        }
        // Requires at least one waypoint, since index 0 gives the spawn position and rotation.
        GameObject enemyObject = obj == null ? null : Instantiate(obj, wayPoints[0].position, wayPoints[0].rotation) as GameObject;
      
        if (enemyObject == null) {
            Debug.LogError("GuardCarBirth Error!");
            yield break;
        }

        Debug.Log("Instantiate enemy");

        enemyObject.transform.parent = this.transform;
        // The same row is looked up again to fill the car's EnemyState.
        PersonData tempData = DataTableManager.Instance.GetPersonDataByExcelID(guardCarID);
        if (tempData != null) {
            EnemyState state = enemyObject.GetComponent<EnemyState>();
            if (state) {
                state.monster.PERSONDATA = tempData;
            } else {
                Debug.LogWarning("Miss EnemyState Component");

            }
        } else {
            Debug.Log("Miss monster info" + guardCarID);
        }
        GuardCarAI objAI = enemyObject.GetComponent<GuardCarAI>();
        if (objAI != null) {
            objAI.InitCar(wayPoints, moveDelayTime, arriveDisappear);
            if (sceneTriggers != null) {
                // The trigger both listens for the car's death and keeps a reference to its AI.
                objAI.OnGuardCarDead += sceneTriggers.OnGuardCarDead;
                sceneTriggers.guardCarAI = objAI;
            }
        }

        ShowNameAndBlood nab = enemyObject.GetComponent<ShowNameAndBlood>();
        if (nab != null) {
            // The bar is set up as a friendly, non-boss bar with one HP segment before Init runs.
            nab.isBoss = false;
            nab.bossHPNum = 1;
            nab.isFriendly = true;
			nab.Init();
        }

        if (SceneObjectManager.Instance != null) {
            SceneObjectManager.Instance.guardCar = enemyObject;
        }

        yield return null;
    }
}
