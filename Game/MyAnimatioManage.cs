/*
 * Replays a UISpriteAnimation on a repeating timer measured with the wall-clock DateTime. The
 * delay is either fixed at time seconds or drawn again between minTime and maxTime after each
 * play. Delays are kept in tenths of a second. The timer is checked only while the animation
 * component is active and enabled.
 */
using System;
using UnityEngine;

public class MyAnimatioManage : MonoBehaviour
{
    //播放时间
    public float time = 1f;

    //随机时长，启用时启用区间随机时间
    public float minTime = 1f;
    public float maxTime = 2f;
    public bool isRand;
    protected UISpriteAnimation mSprite;

    // Time ＊ 10
    protected long spaceTime = 10;

    /// <summary>
    /// The wall-clock moment of the last play (or of Start). A replay fires once spaceTime tenths
    /// of a second have passed since then.
    /// </summary>
    private DateTime lasttime;

    void Start()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISpriteAnimation>();
        }

        lasttime = DateTime.Now;

        if (isRand == true)
        {
            // Ordering the bounds lets minTime and maxTime be set in either order. With 1 and 2
            // seconds, the delay is drawn between 10 and 20 tenths and then truncated to a whole
            // number.
            long min = (minTime * 10) < (maxTime * 10) ? (long)(minTime * 10) : (long)(maxTime * 10);
            long max = (minTime * 10) < (maxTime * 10) ? (long)(maxTime * 10) : (long)(minTime * 10); 
            spaceTime = (long)UnityEngine.Random.Range((float)min, (float)max);
        }
        else
        {
            spaceTime = (long)(time * 10);
        }
    }

    void Update()
    {
        if (mSprite && mSprite.isActiveAndEnabled)
        {
            DateTime nowTime = DateTime.Now;
            // A tick is 100 ns, so dividing by 1,000,000 gives whole tenths of a second; for
            // example, 2.35 s elapsed gives 23.
            long deltaTime = (nowTime.Ticks - lasttime.Ticks) / 1000000;


            if (spaceTime <= deltaTime)
            {
                mSprite.Play();
                lasttime = DateTime.Now;

                // A new delay is drawn after every play, so the random intervals vary from cycle
                // to cycle.
                if (isRand == true)
                {
                    long min = (minTime * 10) < (maxTime * 10) ? (long)(minTime * 10) : (long)(maxTime * 10);
                    long max = (minTime * 10) < (maxTime * 10) ? (long)(maxTime * 10) : (long)(minTime * 10);
                    spaceTime = (long)UnityEngine.Random.Range((float)min, (float)max);
                }
                else
                {
                    spaceTime = (long)(time * 10);
                }
            }
        }
    }
}
