/*
 * Moves its object by restarting its TweenPosition from the current local position to the target
 * given to TweenTo; Awake caches both beforehand.
 */
using UnityEngine;

public class CardEquipIcon : MonoBehaviour {

    private Transform myTrans;
    private TweenPosition tween;

    private void Awake()
    {
        myTrans = this.transform;
        tween = this.GetComponent<TweenPosition>();
    }

    public void TweenTo(Vector3 pos)
    {
        tween.from = myTrans.localPosition;
        tween.to = pos;
        tween.tweenFactor = 0.0f;
        tween.PlayForward();
    }
}
