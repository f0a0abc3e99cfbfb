/*
 * Spawns one enemy car on Start at the first waypoint, parented to this object, from the asset
 * bundle named by its PersonData prefab. It waits for the bundle if it is still loading. It then
 * hands the waypoints, move delay and arrival behaviour to EnemyCarAI, subscribes carDeathTrigger
 * to the car's death event, and publishes the car as SceneObjectManager's enemyCar.
 */
using UnityEngine;
using System.Collections;

public class EnemyCarBirth : MonoBehaviour {
    public int enemyCarID;
    public float moveDelayTime;
    public Transform[] wayPoints;
    public bool arriveDisappear;
    public SceneEventTrigger carDeathTrigger;

    private void Start() {
       StartCoroutine("BirthLogic");
    }

    IEnumerator BirthLogic() {
        // A missing data row ends the coroutine before anything is loaded.
        PersonData enemyData = DataTableManager.Instance.GetPersonDataByExcelID(enemyCarID);
        if (enemyData == null) {
            Debug.Log("Miss monster info" + enemyCarID);
            yield break;
        }
        string enemyName = enemyData.prefabName;
        LoadResState loadState;
        UnityEngine.Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
        // On State_Loading it waits for FinishLoadRes and then queries again for the loaded asset.
        if (loadState == LoadResState.State_Loading) {
            yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(enemyName, LoadResType.Type_DynamicObj));
            obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
        }
        // wayPoints must hold at least one entry, since index 0 gives the spawn position and
        // rotation.
        GameObject enemyObject = obj == null ? null : Instantiate(obj, wayPoints[0].position, wayPoints[0].rotation) as GameObject;
      
        if (enemyObject == null) {
            Debug.LogError("EnemyCarBirth Error!");
            yield break;
        }

        Debug.Log("Instantiate enemy");

        enemyObject.transform.parent = this.transform;
        // The same row is looked up again here to fill the car's EnemyState.
        PersonData tempData = DataTableManager.Instance.GetPersonDataByExcelID(enemyCarID);
        if (tempData != null) {
            EnemyState state = enemyObject.GetComponent<EnemyState>();
            if (state) {
                state.monster.PERSONDATA = tempData;
            } else {
                Debug.LogWarning("Miss EnemyState Component");

            }
        } else {
            Debug.Log("Miss monster info" + enemyCarID);
        }
        EnemyCarAI objAI = enemyObject.GetComponent<EnemyCarAI>();
        if (objAI != null) {
            objAI.InitCar(wayPoints, moveDelayTime, arriveDisappear);
            if (carDeathTrigger != null) {
                // The handler is added with +=, so it runs alongside any others the car already
                // has.
                objAI.OnEnemyCarDead += carDeathTrigger.ExecuteTrigger;
            }
        }

        ShowNameAndBlood nab = enemyObject.GetComponent<ShowNameAndBlood>();
        if (nab != null) {
            nab.Init();
        }

        if (SceneObjectManager.Instance != null) {
            SceneObjectManager.Instance.enemyCar = enemyObject;
        }

        yield return null;
    }
}
