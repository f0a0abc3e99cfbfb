/*
 * Drives an escort car along waypoints, like EnemyCarAI, but a non-lethal hit halts it. The car
 * resumes toMoveTime seconds after the hit, and both the first departure and these resumes go
 * through WaitToMove and beAttackTime. On reaching the end of a disappearing route, the car may
 * show a notice chosen by the guard car's prefab name, then clears SceneObjectManager's guardCar
 * and destroys itself. On death it pulls the camera onto itself and clears the same reference.
 * PlayerFarAway measures the player's distance from the car's collider bounds against farAwayDis.
 */
using UnityEngine;

public class GuardCarAI : EnemyAIBase, IDestroy {

    /// <summary>
    /// In code this is the wait after beAttackTime before the car moves, used both at start and
    /// after every non-lethal hit.
    /// </summary>
    public float toMoveTime; //死亡到移动的时间

    [HideInInspector]
    public Transform[] wayPoints;
	
    public float farAwayDis;
	
    int currentPoint;
    bool arriveDisappear;
	
    public System.Action OnGuardCarDead;

    /// <summary>
    /// True from the moment the killing hit lands, because it reads health state rather than
    /// logicType.
    /// </summary>
    public override bool Death()
    {
        return myState.Death;
    }
	
    public override void Init ()
    {
        base.Init ();
		
        if (logicType != AILogicType.Death)
        {
            logicType = AILogicType.Idle;
        }
    }
	
    public void InitCar (Transform[] points, float moveDelayTime, bool disappear)
    {
        wayPoints = points;
        // toMoveTime is subtracted here because WaitToMove adds it back; with Time.time 10, delay
        // 3 and toMoveTime 2, beAttackTime is 11 and the car departs after 13.
        beAttackTime = Time.time + moveDelayTime - toMoveTime;
        arriveDisappear = disappear;
        Init ();
    }
	
	// Update is called once per frame
    void Update ()
    {

        switch (logicType)
        {
        case AILogicType.Idle:
                WaitToMove ();
                break;

        case AILogicType.Move:
                MoveToPoint ();
                break;
        }
    }
	
    void WaitToMove ()
    {
        if (currentPoint >= wayPoints.Length)
        {
            return;
        }
		
        // After a hit beAttackTime is the hit time, so the car restarts toMoveTime seconds later
        // and keeps the same currentPoint.
        if (Time.time > beAttackTime + toMoveTime)
        {
            logicType = AILogicType.Move;
        }
    }
	
    void MoveToPoint ()
    {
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
                if(BattleNoticePanel.Instance)
                {
                    // The notice text depends on the name of the manager's guard car; any other
                    // name shows no notice.
                    if(SceneObjectManager.Instance.guardCar.gameObject.name.Contains("YunLiangChe_prefab"))
                    {
                        BattleNoticePanel.Instance.ShowText(DataTableManager.Instance.GetTxtDataByID(80101));
                    }
                    else if(SceneObjectManager.Instance.guardCar.gameObject.name.Contains("Jiaozi_prefab")) 
                    {
                        BattleNoticePanel.Instance.ShowText(DataTableManager.Instance.GetTxtDataByID(80102));
                    }
                }

                // Cleared before Destroy, so the manager no longer points at this car.
                SceneObjectManager.Instance.guardCar = null;
                Destroy (gameObject);
            }
            return;
        }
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
            OnBeStrengthen (attack, damage, damageState, beAttackType);
            return;
        }
        if (myState.GODMODE)
        {
            return;
        }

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
                    cameraCtrl.LookClose (0.5f, 0.2f);
            }
            //---- camera fly ----
            CameraController cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CameraController>();
            if (cam != null)
            {
				cam.FollowTransform = null;
				cam.MoveTo(myTransform);
            }
            if (killAllEnemy)
            {
                if (SceneObjectManager.Instance != null)
                {
                    SceneObjectManager.Instance.KillAllEnemy();
                }
            }
            if(OnGuardCarDead != null)
            {
                OnGuardCarDead();
            }
            logicType = AILogicType.Death;
            myNavAgent.enabled = false;
            myAnimator.ResetTrigger (myAniHashID.beAttackTrigger);

            deathTime = Time.time;
            myAnimator.SetTrigger (myAniHashID.deathTrigger);

            // The death branch clears guardCar but calls neither DropItem nor RemoveEnemy.
            if (SceneObjectManager.Instance != null)
            {
                SceneObjectManager.Instance.guardCar = null;
            }
        }
        else
        {
            // A non-lethal hit stops the agent and drops back to Idle with a fresh beAttackTime,
            // so the escort pauses and then resumes its route toward the same waypoint.
            myNavAgent.Stop ();
            myAnimator.SetFloat (myAniHashID.speedFloat, 0);
			
            beAttackTime = Time.time;
            logicType = AILogicType.Idle;
			
            // Unlike EnemyCarAI, the reaction animation is triggered even for Type_None.
            myAnimator.SetInteger (myAniHashID.beAttackIDInt, (int)beAttackType);
            myAnimator.SetTrigger (myAniHashID.beAttackTrigger);
        }
    }
	
    /// <summary>
    /// Uses the nearest point on this car's bounds, so a long car is measured from its surface;
    /// with farAwayDis 5, a player 6 units from the bounds returns true, and a missing player
    /// counts as far away.
    /// </summary>
    public bool PlayerFarAway ()
    {
        if (playerTrans == null)
        {
            return true;
        }
        Vector3 close = myCollider.ClosestPointOnBounds (playerTrans.position);
        if ((playerTrans.position - close).magnitude > farAwayDis)
        {
            return true;
        }
        return false;
    }

    public void OnDestroy()
    {
        AssetBundleLoadManage.instance.ReleaseAssetBundle(AssetBundleName, LoadResType.Type_DynamicObj);
    }
}
