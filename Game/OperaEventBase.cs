/*
 * Base for level script events. Subclasses set EventType, and OnEventTrigger runs every delegate
 * in eventTrigger through NGUI's EventDelegate.Execute, so an override should call the base to
 * keep those callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
public class OperaEventBase : MonoBehaviour {

    public enum OperaEventType
    {
        Type_KillEnemy_EnoughNum,          //杀死小怪数量
        Type_KillEnemy_Especial,           //杀死精英小怪
        Type_UseItem,                      //使用物品
        Type_Trigger_SceneEvent,           //触发场景事件
        Type_Player_Dead,                  //玩家死亡
        Type_GuardCar_Dead,                //车死亡
        Type_FriendDead_Especial,          //死亡好友
    }
    public OperaEventType EventType { get; set; }
    public List<EventDelegate> eventTrigger = new List<EventDelegate>();        //事件触发时要执行的回调函数

    public virtual void OnEventTrigger()
    {
        EventDelegate.Execute(eventTrigger);
    }
}
