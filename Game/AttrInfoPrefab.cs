/*
 * Shows one attribute as "name  value" on a label, shows or hides the object, and starts the
 * label's alpha tween when asked.
 */
using UnityEngine;

using Messages;

public class AttrInfoPrefab : MonoBehaviour
{
    public UILabel attrLabel;
    TweenAlpha tweenLabel;

    void Awake()
    {
        // ShowEffect uses the TweenAlpha cached here, so Awake must run first.
        tweenLabel = attrLabel.GetComponent<TweenAlpha>();
    }

    public void ShowAttr(string showName, string showValue)
    {
        attrLabel.text = showName + "  " + showValue;
        gameObject.SetActive(true);
    }

    public void ShowEffect()
    {
        tweenLabel.enabled = true;
    }

    public void HideAttr()
    {
        gameObject.SetActive(false);
    }
}
