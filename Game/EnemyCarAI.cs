/*
 * Moves an enemy car along a waypoint route and handles the hits it takes. InitCar stores the
 * route, a start time and whether the car should vanish at the end, then calls Init, which sets
 * the car to Idle unless it is already dead. Each frame, Update runs one step for the current
 * state. In Idle, the car waits for the start time and then switches to Move. In Move, it steers
 * the nav agent at the current waypoint and steps to the next one once within stopDistance. At the
 * end of the route the car stops, and may destroy itself after clearing SceneObjectManager's
 * enemyCar.
 */
using UnityEngine;

public class EnemyCarAI : EnemyAIBase, IDestroy {

    [HideInInspector]
    public Transform[] wayPoints;

    /// <summary>
    /// Index of the waypoint being driven to; this class only ever increments it.
    /// </summary>
    int currentPoint;
    bool arriveDisappear;
	
    /// <summary>
    /// Raised from OnBeHit on the hit that kills the car; later hits return early at the death
    /// check, so it is not raised again by them.
    /// </summary>
    public System.Action OnEnemyCarDead;
	
    public override void Init ()
    {
        base.Init ();

        // Keeps a dead car in Death so re-running Init cannot bring it back to Idle.
        if (logicType != AILogicType.Death)
        {
            logicType = AILogicType.Idle;
        }
    }
	
    public void InitCar (Transform[] points, float moveDelayTime, bool disappear)
    {
        wayPoints = points;
        // beAttackTime is reused here as the moment the car may start driving; for example,
        // Time.time 10 with moveDelayTime 3 gives 13.
        beAttackTime = Time.time + moveDelayTime;
        arriveDisappear = disappear;
        Init ();
    }
	
	// Update is called once per frame
    void Update ()
    {

  
        switch (logicType)
        {
            //----思考状态-（发呆）----
            case AILogicType.Idle:
                WaitToMove ();
                break;
            //----移动状态----
            case AILogicType.Move:
                MoveToPoint ();
                break;
        }
      
    }
	
    void WaitToMove ()
    {
        // Once the route is finished, or if wayPoints is empty, Idle never turns back into Move.
        if (currentPoint >= wayPoints.Length)
        {
            return;
        }
        if (Time.time > beAttackTime)
        {
            logicType = AILogicType.Move;
        }
    }
	
    void MoveToPoint ()
    {
        // At most one waypoint is passed per frame, and the index is advanced before the
        // end-of-route check; with 3 points, reaching index 2 makes it 3, so the car stops on that
        // frame.
        if ((myTransform.position - wayPoints [currentPoint].position).magnitude <= stopDistance)
        {
            currentPoint++;
        }
        if (currentPoint >= wayPoints.Length)
        {
            logicType = AILogicType.Idle;
            myAnimator.SetFloat (myAniHashID.speedFloat, 0);
            myNavAgent.Stop ();
            if (arriveDisappear)
            {
                // The manager's reference is cleared before Destroy, so it no longer points at
                // this car.
                SceneObjectManager.Instance.enemyCar = null;
                Destroy (gameObject);
            }
            return;
        }
        // The speed parameter and destination are set again every Move frame.
        myAnimator.SetFloat (myAniHashID.speedFloat, navAgentSpeed);
        myNavAgent.destination = wayPoints [currentPoint].position;
    }
	
    public override void OnBeHit (GameObject attack, GameObject bullet, long damage, long damageState, BeAttack_Type beAttackType)
    {
        if (enabled == false)
        {
            return;
        }
        //----强化相关处理----
        if (damage < 0)
        {
            // Negative damage is handled as strengthening and skips the god-mode and death checks
            // below.
            OnBeStrengthen (attack, damage, damageState, beAttackType);
            return;
        }
        if (myState.GODMODE)
        {
            return;
        }

        // An already dead car ignores hits, so the death branch runs only once.
        if (myState.Death)
        {
            return;
        }

        myState.GetDamage (damage, damageState);

        for (int i = 0; i < beAttackFlashs.Count; i++)
        {
            beAttackFlashs [i].BeginFlash (beAttackFlashSpeed);
        }

        /*受击事件*/
        if (myState.Death)
        {
            if (slowMotion)
            {
                CameraController cameraCtrl = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraController>();
                if (cameraCtrl)
                    cameraCtrl.LookClose (0.8f, 0.2f);
            }
            if (killAllEnemy)
            {
                if (SceneObjectManager.Instance != null)
                {
                    SceneObjectManager.Instance.KillAllEnemy();
                }
            }
            
            if(OnEnemyCarDead != null)
            {
                OnEnemyCarDead();
            }
            logicType = AILogicType.Death;
            
            if (SceneInfoManage.Instance)
                SceneInfoManage.Instance.DropItem(gameObject,myMonster.GetDataTable());
				
            // After death the player's collider ignores this car's collider, so the player is no
            // longer blocked by the wreck.
            if (playerOne != null && playerOne.activeSelf && gameObject.activeSelf)
            {
                Physics.IgnoreCollision (playerOne.collider, collider);
            }
            // With the agent disabled and nothing run for Death in Update, the wreck stays where
            // it died.
            myNavAgent.enabled = false;
            myAnimator.ResetTrigger (myAniHashID.beAttackTrigger);
			
            // 从战场中移除
            if (SceneObjectManager.Instance != null)
            {
                SceneObjectManager.Instance.RemoveEnemy (gameObject);
            }

            deathTime = Time.time;
            myAnimator.SetTrigger (myAniHashID.deathTrigger);
        }
        else
        {
            // A Type_None hit plays no reaction and leaves the state unchanged, so the car keeps
            // driving.
            if (beAttackType != BeAttack_Type.Type_None)
            {
                myAnimator.SetInteger (myAniHashID.beAttackIDInt, (int)beAttackType);
                myAnimator.SetTrigger (myAniHashID.beAttackTrigger);
            }
        }
    }

    public void OnDestroy()
    {
        // Releases this car's asset bundle whenever the object is destroyed, including by the
        // Destroy at the end of the route.
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName, LoadResType.Type_DynamicObj);
    }

}
