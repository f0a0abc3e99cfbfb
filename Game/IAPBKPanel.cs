/*
 * Singleton panel: the first instance becomes Instance, later copies destroy this component; all
 * start hidden.
 */
using UnityEngine;

public class IAPBKPanel : PanelCommon
{
    public static IAPBKPanel Instance;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
        Hide();
    }
}
