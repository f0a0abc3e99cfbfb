/*
 * Keeps a live list of the battle scene's enemies for other code. Awake publishes the singleton
 * and finds the player by tag. Each Update finds the player again if it is gone, adds newly active
 * and living EnemyAIBase objects, and drops destroyed or deactivated ones. guardCar, enemyCar and
 * friendList are set from outside and here only keep those objects out of enemyList.
 */
using UnityEngine;
using System.Collections.Generic;

//战斗场景里的对象: 主角、敌人、友军、护送车和敌方战车
public class SceneObjectManager : MonoBehaviour {

    public static SceneObjectManager Instance;

    [HideInInspector]
    public GameObject playerOne;
    [HideInInspector]
    public List<GameObject> enemyList = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> friendList = new List<GameObject>();
    [HideInInspector]
    public GameObject guardCar;    //护送对象
    [HideInInspector]
    public GameObject enemyCar;    //敌方战车

    void Awake()
    {
        Instance = this;
        playerOne = GameObject.FindGameObjectWithTag(ObjectTags.player);
    }

    void Update()
    {
        if (playerOne == null)
        {
            playerOne = GameObject.FindGameObjectWithTag(ObjectTags.player);
        }
        //出生(或从对象池取出)的敌人加入列表
        foreach (EnemyAIBase enemy in FindObjectsOfType<EnemyAIBase>())
        {
            GameObject go = enemy.gameObject;
            // A pooled enemy that is reactivated passes this test again, so it rejoins the list in
            // the frame it comes back; the Contains checks stop duplicates.
            if (go.activeInHierarchy && go != enemyCar && go != guardCar && !friendList.Contains(go) && !enemy.Death() && !enemyList.Contains(go))
            {
                enemyList.Add(go);
            }
        }
        // Destroyed objects compare equal to null in Unity, so this removes both destroyed enemies
        // and enemies returned to a pool.
        enemyList.RemoveAll(go => go == null || !go.activeInHierarchy);
    }

    public void RemoveEnemy(GameObject enemy)
    {
        enemyList.Remove(enemy);
    }

    //杀死场景中所有敌人
    public void KillAllEnemy()
    {
        // The loop runs over a copy, and the list is cleared first, so any change OnBeHit makes to
        // enemyList cannot disturb it. Enemies still active and not dead next frame are added back
        // by Update.
        List<GameObject> enemys = new List<GameObject>(enemyList);
        enemyList.Clear();
        foreach (GameObject enemy in enemys)
        {
            if (enemy == null)
            {
                continue;
            }
            EnemyAIBase ai = enemy.GetComponent<EnemyAIBase>();
            EnemyState state = enemy.GetComponent<EnemyState>();
            // Objects without both components, or already dead, are skipped. The others are hit
            // with the monster's HP value, with playerOne as the source.
            if (ai != null && state != null && !state.Death)
            {
                ai.OnBeHit(playerOne, null, state.monster.HP, 0, BeAttack_Type.Type_Normal);
            }
        }
    }
}
