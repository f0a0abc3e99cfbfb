/*
 * Plays a position tween and a rotation tween back and forth forever: Start saves both tweens'
 * endpoints and duration, then every duration seconds DelayInvoke replays them with the direction
 * alternating.
 */
using UnityEngine;

public class ShaoDiAni : MonoBehaviour
{
    public TweenPosition tp;
    public TweenRotation tr;

    Vector3 tpFrom;
    Vector3 tpTo;
    Vector3 trFrom;
    Vector3 trTo;

    bool left2Right = true;
    float dur;

    void Start()
    {
        dur = tp.duration;

        tpFrom = tp.from;
        tpTo = tp.to;

        trFrom = tr.from;
        trTo = tr.to;

        InvokeRepeating("DelayInvoke", 0, dur);
    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start, while dur is still 0, so Start alone
        // schedules the first loop and no second schedule is added.
        if (dur > 0)
            InvokeRepeating("DelayInvoke", 0, dur);
    }

    void OnDisable()
    {
        CancelInvoke("DelayInvoke");
    }

    void DelayInvoke()
    {
        if (left2Right)
        {
            tp.from = tpFrom;
            tp.to = tpTo;

            tr.from = trFrom;
            tr.to = trTo;

            tp.ResetToBeginning();
            tp.PlayForward();

            tr.ResetToBeginning();
            tr.PlayForward();

            left2Right = !left2Right;
        }
        else
        {
            // Endpoints are swapped here; e.g. with dur 2, the call at 0s goes from→to and the
            // call at 2s returns to→from.
            tp.from = tpTo;
            tp.to = tpFrom;

            tr.from = trTo;
            tr.to = trFrom;

            tp.ResetToBeginning();
            tp.PlayForward();

            tr.ResetToBeginning();
            tr.PlayForward();

            left2Right = !left2Right;
        }
    }
}
