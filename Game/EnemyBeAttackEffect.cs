/*
 * Moves a hit effect to the hit point and restarts it by toggling its active state.
 */
using UnityEngine;

//敌人受击特效: 移到受击位置重新播放
public class EnemyBeAttackEffect : MonoBehaviour {

    public void RePlay(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
        // Turning the object off and on restarts playback even when it is already active.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
