/*
 * Switches a weapon icon between two visual states by tweening one ChangeTween in and the other
 * out, then moves the icon. The overloads that take a pair of Vector3 values animate the move from
 * sV to dV with the TweenPosition. The overloads that take a single Vector3 set the local position
 * at once, with no animation.
 */
using UnityEngine;

public class ChangeWeaponState : MonoBehaviour
{
    /// <summary>
    /// 炮弹。
    /// </summary>
    public ChangeTween ctLiang;

    /// <summary>
    /// 锚。
    /// </summary>
    public ChangeTween ctAn;

    //--------icon图标各种火力UI状态--------
    /// <summary>
    /// 火力切换的tween
    /// </summary>
    private TweenPosition tp;
    //--------icon图标各种火力UI状态--------

    void Awake()
    {
        // A TweenPosition must be on this GameObject, or every overload that takes a pair of
        // vectors throws a NullReferenceException on tp.
        tp = gameObject.GetComponent<TweenPosition>();   
    }

    public void Show(Vector3 sV, Vector3 dV)
    {
        ctLiang.TweenToShow();
        ctAn.TweenToHide();

        tp.from = sV;
        tp.to = dV;
        // Resetting first makes the move restart from sV, even if an earlier move is still playing
        // or has finished.
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void Hide(Vector3 sV, Vector3 dV)
    {
        ctLiang.TweenToHide();
        ctAn.TweenToShow();

        // Reuses HidePosition, so the motion works the same way as Show's; only the directions of
        // the ChangeTweens are swapped.
        HidePosition(sV, dV);
    }

    public void HidePosition(Vector3 sV, Vector3 dV)
    {
        tp.from = sV;
        tp.to = dV;
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void Show(Vector3 pos)
    {
        ctLiang.TweenToShow();
        ctAn.TweenToHide();

        this.gameObject.transform.localPosition = pos;
    }

    public void Hide(Vector3 pos)
    {
        ctLiang.TweenToHide();
        ctAn.TweenToShow();

        this.gameObject.transform.localPosition = pos;
    }
}
