/*
 * Spawns enemies as children of this object in timed waves. StartBirth restarts the BirthTimer
 * coroutine, which waits firstBirthDeferTime, then repeatedly runs BirthLogic to completion and
 * waits trueBirthDaltTime. In Type_Once mode the number spawned since the last StartBirth caps
 * spawning. In Type_AutoRefresh mode the number of live children caps it, so deaths open room for
 * refills. Each spawn takes a pooled object keyed by its excel ID or instantiates one from an
 * asset bundle, configures its state, AI and health bar, and adds it to the shared scene enemy
 * list unless it is a trap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBirthPos : MonoBehaviour {
    public bool isTrap;
    public bool isNewRefreshEnemy;
    /// <summary>
    /// Each spawn picks one of these IDs at random; when isNewRefreshEnemy is set, entries from 0
    /// to 9 are first treated as slots in the scene's enemy pool and overwritten in Awake.
    /// </summary>
    public int[] enemyExcelids;
    public float firstBirthDeferTime;
    public float birthDaltTime;
    /// <summary>
    /// This is birthDaltTime raised to at least 0.05 seconds, so a configured 0 becomes 0.05 and
    /// the timer loop always waits between waves.
    /// </summary>
    private float trueBirthDaltTime;
    [HideInInspector]
    public BirthType type;
    public int maxEnemyNum;
    /// <summary>
    /// This is the upper bound on spawns in a single BirthLogic wave.
    /// </summary>
    public int maxBirthNum;
    public bool noBirthAni;
    public int birthAniID;
    public bool birthGoToDest;
    public Transform birthDestPos;
    public float birthRandomDis;
    public bool unActiveAI;
    public bool godMonster;
    public bool isBoss;
    public int bossHPNum = 1;
    public bool slowMotion;
    public bool killAllEnemy;
    public ENUM_SCENE_DROP dropType;
    /// <summary>
    /// This counts every direct child, and spawned enemies count because BirthLogic parents them
    /// here.
    /// </summary>
    private int NowEnemyNum { get { return transform.childCount; } }
    public int MaxEnemyNum { get { return maxEnemyNum; } }
    /// <summary>
    /// Reset to zero by StopBirth and incremented once per spawn attempt in BirthLogic.
    /// </summary>
    private int totalBirthEnemyNum;
    /// <summary>
    /// Holds a reference to SceneObjectManager's shared list, taken in Start, so additions here are
    /// seen scene-wide.
    /// </summary>
    private List<GameObject> enemyList;

    /// <summary>
    /// When set, its OnEventTrigger becomes each spawned enemy's OnEnemyDead callback.
    /// </summary>
    public SceneEventVictory OnEnemyDeath;

    // Use this for initialization
    public void Awake() {
        trueBirthDaltTime = birthDaltTime;
        if (birthDaltTime < 0.05f) {
            trueBirthDaltTime = 0.05f;
        }

        // Pool remap happens in place. An entry outside 0..9 is kept as a direct ID. An in-range
        // slot whose pool ID is not positive keeps its old value and logs an error. For example,
        // {3} becomes {1201} if pool slot 3 holds 1201.
        if (isNewRefreshEnemy) {
            var sceneId = SceneManager.Instance.curSceneID;
            var sceneEnemyPoolData = DataTableManager.Instance.GetSceneEnemyPoolDataByID(sceneId);
            if (sceneEnemyPoolData != null) {
                for (int i = 0; i < enemyExcelids.Length; i++) {
                    var pos = enemyExcelids[i];
                    if (pos >= 0 && pos <= 9) {
                        if (sceneEnemyPoolData.GetEnemyID(pos) > 0) {
                            enemyExcelids[i] = sceneEnemyPoolData.GetEnemyID(pos);
                        } else {
                            Debug.LogError("场景怪物池怪物出错，场景：" + sceneId + ",序号:" + pos);
                        }
                    }
                }
            }
            else {
                Debug.LogError("场景没找到怪物池！！");
            }
        }

    }

    public void Start() {
        if (SceneObjectManager.Instance != null) {
            enemyList = SceneObjectManager.Instance.enemyList;
        }
        if (enemyExcelids.Length > 1) {
            Debug.LogError("超过两个excelID会导致掉落权重分配异常");
        }
    }

    public void StartBirth() {
        // Stopping first ensures only one BirthTimer runs and the Type_Once count restarts from
        // zero.
        StopBirth();
        StartCoroutine("BirthTimer");
    }

    public void StopBirth() {
        // Coroutines started by name can only be stopped by the same name, so both loops are
        // stopped here, including a wave in progress.
        StopCoroutine("BirthTimer");
        StopCoroutine("BirthLogic");
        totalBirthEnemyNum = 0;
    }

    IEnumerator BirthTimer() {
        yield return new WaitForSeconds(firstBirthDeferTime);

        while (true) {
            // The global bCloseBirthAI flag ends the loop; it is checked again inside BirthLogic
            // before each spawn.
            if (SceneOverallParam.inst && SceneOverallParam.inst.bCloseBirthAI) break;

            // Type_Once stops looping once the total reaches the cap, while Type_AutoRefresh loops
            // forever, topping up after deaths.
            if (type == BirthType.Type_Once) {
                if (totalBirthEnemyNum < MaxEnemyNum) {
                    // Yielding on the nested coroutine makes the interval count from the end of a
                    // whole wave, not its start.
                    yield return StartCoroutine("BirthLogic");
                } else {
                    break;
                }
            } else {
                yield return StartCoroutine("BirthLogic");
            }
            yield return new WaitForSeconds(trueBirthDaltTime);
        }
    }

    IEnumerator BirthLogic() {
        // The predicate and BirthNum below use the same measure, total spawned or live children,
        // depending on type.
        Func<bool> fun;
        if (type == BirthType.Type_Once) {
            fun = () => { return totalBirthEnemyNum < MaxEnemyNum; };
        } else {
            fun = () => { return NowEnemyNum < MaxEnemyNum; };
        }
        if (fun()) {
            // Worked cases: Type_Once with cap 10, 7 already spawned and maxBirthNum 5 gives
            // min(5, 3) = 3. AutoRefresh with cap 4, 1 alive and maxBirthNum 2 gives 2. The size
            // is fixed at wave start.
            int BirthNum = Math.Min(maxBirthNum, MaxEnemyNum - (type == BirthType.Type_Once ? totalBirthEnemyNum : NowEnemyNum));
            while (BirthNum > 0) {

                if (SceneOverallParam.inst && SceneOverallParam.inst.bCloseBirthAI) yield break;

                if(MonsterBirthManage.Instance){
                    // Waits frame by frame until the birth manager allows another spawn; if no
                    // manager exists, there is no wait.
                    while(!MonsterBirthManage.Instance.CanBirth()){
                        yield return null;
                    }
                }

                Vector3 birthPos = this.transform.position;
                // Adds independent jitter of up to ±birthRandomDis on x and z, leaving y
                // unchanged; a radius of 0.1 or less disables it.
                if (birthRandomDis > 0.1f) {
                    birthPos.x += UnityEngine.Random.Range(-birthRandomDis, birthRandomDis);
                    birthPos.z += UnityEngine.Random.Range(-birthRandomDis, birthRandomDis);
                }

                // The integer Random.Range excludes its upper bound, so this picks a valid index
                // uniformly.
                int id = UnityEngine.Random.Range(0, enemyExcelids.Length);
                PersonData birthData = DataTableManager.Instance.GetPersonDataByExcelID(enemyExcelids[id]);
                string enemyName = birthData != null ? birthData.prefabName : string.Empty;
                // The pool is keyed by the excel ID as text; on a miss, the object is loaded from
                // its asset bundle using the prefab name.
                GameObject enemyObject = ObjectPool.instance.InstantiateObjectByKey(enemyExcelids[id].ToString(), 35);
                if (enemyObject == null) {
                    if (AssetBundleLoadManage.instance != null) {
                        LoadResState loadState = LoadResState.State_NoExist;
                        UnityEngine.Object res = null;
                        try {
                            res = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
                        } catch (Exception e) {
                            Debug.LogError("GetLoadedAssetbundle Error : " + enemyName + " " + e);
                        }
                        // If the bundle is still loading, this waits for it and queries again;
                        // exceptions are logged and leave res null.
                        if (loadState == LoadResState.State_Loading) {
                            yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(enemyName, LoadResType.Type_DynamicObj));
                            try {
                                res = AssetBundleLoadManage.instance.GetLoadedAssetbundle(enemyName, LoadResType.Type_DynamicObj, out loadState);
                            } catch (Exception e) {
                                Debug.LogError("GetLoadedAssetbundle Error1 : " + enemyName + " " + e);
                            }
                        }
                        if (res != null) {
                            enemyObject = Instantiate(res, birthPos, transform.rotation) as GameObject;
                        }
                    } else {
                        Debug.LogError("AssetBundleLoadManage.instance 实例为空！");
                    }
                } else {
                    // Pooled objects keep their last transform and AI state, so they are moved
                    // into place and their AI is reset and re-initialised.
                    enemyObject.transform.position = new Vector3(birthPos.x, birthPos.y, birthPos.z);
                    enemyObject.transform.rotation = new Quaternion(transform.rotation.x, transform.rotation.y, transform.rotation.z, transform.rotation.w);
                    enemyObject.GetComponent<EnemyAIBase>().ResetLogicType();
                    enemyObject.GetComponent<EnemyAIBase>().Init();
                }
                if (enemyObject != null) {
                    // Parenting here is what lets NowEnemyNum count this enemy and lets
                    // UnActiveGodMode reach it.
                    enemyObject.transform.parent = this.transform;
                    PersonData tempData = DataTableManager.Instance.GetPersonDataByExcelID(enemyExcelids[id]);
                    EnemyState state = enemyObject.GetComponent<EnemyState>();
                    if (tempData != null) {
                        if (state) {
                            state.monster.PERSONDATA = tempData;
                            state.GODMODE = godMonster;
                        } else {
                            Debug.LogWarning("Miss EnemyState Component");
                        }
                    } else {
                        Debug.Log("Miss monster info" + enemyExcelids[id]);
                    }

					EnemyAIBase enemyAI = enemyObject.GetComponent<EnemyAIBase>();
                    enemyAI.SetBirthAni(noBirthAni,birthAniID);
                    enemyAI.AssetBundleName = enemyName;
                    enemyAI.SetBirthDestPos(birthGoToDest, birthDestPos, birthRandomDis);
                    enemyAI.slowMotion = slowMotion;
                    enemyAI.killAllEnemy = killAllEnemy;
                    enemyAI.dropType = dropType;
                    if (OnEnemyDeath != null) {
                        enemyAI.OnEnemyDead = OnEnemyDeath.OnEventTrigger;
                    }
                    if (unActiveAI) {
						enemyAI.BirthUnActiveAI();
                    }
                    ShowNameAndBlood nab = enemyObject.GetComponent<ShowNameAndBlood>();
                    if (nab != null) {
                        nab.isBoss = isBoss;
						// For a boss in army-war mode, level and max HP come from ArmyWarData when
						// found, while current HP always comes from LogicManage's stored boss HP.
						if (LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene && nab.isBoss) {
                            Monster ms = enemyObject.GetComponent<Monster>();
                            ArmyWarData data = DataTableManager.Instance.GetArmyWarDataByID(LogicManage.Instance.ArmyWarID);
                            if (data != null) {
                                ms.LEVEL = data.enemyLevel;
                                state.monster.HPMax = data.armyNum;
                                nab.isBossHunting = true;
                            }
                            state.monster.HP = LogicManage.Instance.ArmyWarBossHP;
						}

						nab.bossHPNum = bossHPNum;
						nab.Init();
                    }

                    // Traps are spawned and parented like enemies but are kept out of the shared
                    // enemy list.
                    if (!isTrap) {
                        enemyList.Add(enemyObject);
                    }
                }
                // The counter advances even when no object was created, so a failed load still
                // uses up a Type_Once slot.
                totalBirthEnemyNum++;
                BirthNum--;
                // Yielding one frame spreads a wave over at least one frame per spawn.
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Type_Once returns the spawns still allowed, e.g. cap 10 with 7 spawned returns 3;
    /// AutoRefresh returns 1.
    /// </summary>
    public int GetOddBirthEnemyNum() {
        if (type == BirthType.Type_Once) {
            return MaxEnemyNum - totalBirthEnemyNum;
        }
        return 1;
    }

    public void UnActiveGodMode() {
        // Finds Monster components on this object and its active descendants, which include
        // spawned enemies, and turns off their GODMODE.
        Monster[] list = GetComponentsInChildren<Monster>();
        for (int i = 0; i < list.Length; i++) {
            list[i].GODMODE = false;
        }
    }


    public enum BirthType {
        Type_Once = 0,//刷一堆之后不再刷
        Type_AutoRefresh = 1,//死亡之后自动刷
    }
}
