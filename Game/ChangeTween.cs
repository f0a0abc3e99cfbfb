/*
 * Plays matching fade and scale tweens on the same object to show or hide it. Awake finds both
 * tween components, and every call rewrites their endpoints and restarts them from the start.
 */
using UnityEngine;

public class ChangeTween : MonoBehaviour 
{
    private TweenAlpha ta;
    private TweenScale ts;

    /// <summary>
    /// Selects the start scale for showing and the end scale for hiding. True uses 0.7 and false
    /// uses 1.45, so the object either grows from small or shrinks from large.
    /// </summary>
    public bool liang = true;
	void Awake () 
	{
        ta = gameObject.GetComponent<TweenAlpha>();
        ts = gameObject.GetComponent<TweenScale>();

	
	}

    private Vector3 scaleL = new Vector3(0.7f, 0.7f,0.7f);
    private Vector3 scaleA = new Vector3(1.45f, 1.45f,1.45f);

    public void TweenToShow()
    {
        ta.from = 0;
        ta.to = 1f;

        // Resetting before PlayForward makes the tween restart from the newly set from value, even
        // if it was halfway through a run.
        ta.ResetToBeginning();
        ta.PlayForward();

        if (liang)
        {
            ts.from = scaleL;
            ts.to = new Vector3(1f, 1f, 1f);
        }
        else
        {
            ts.from = scaleA;
            ts.to = new Vector3(1f, 1f, 1f);
        }

        ts.ResetToBeginning();
        ts.PlayForward();

    }

    /// <summary>
    /// Fades from 1 to 0 while scaling from 1 toward the same chosen scale, which reverses
    /// TweenToShow.
    /// </summary>
    public void TweenToHide()
    {
        ta.from = 1f;
        ta.to = 0f;
        
        ta.ResetToBeginning();
        ta.PlayForward();

        if (liang)
        {
            ts.from = new Vector3(1f, 1f, 1f);
            ts.to = scaleL;
        }
        else
        {
            ts.from = new Vector3(1f, 1f, 1f);
            ts.to = scaleA;
        }
        
        ts.ResetToBeginning();
        ts.PlayForward();
    }
}
