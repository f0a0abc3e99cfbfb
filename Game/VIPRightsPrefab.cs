/*
 * Sets one entry's text and routes its drags to a shared scroll view; callers stack entries using
 * the label height and reposition them through a transform cached in Awake.
 */
using UnityEngine;

public class VIPRightsPrefab : MonoBehaviour 
{
    public UILabel rightsLabel;
    public UIDragScrollView dragView;
    private Transform myTrans;                  //缓存

    private void Awake() 
    {
        // SetLocalPos and GetLocalPos use this cache, so calling them before Awake runs would
        // throw on a null reference.
        myTrans = transform;
    }

    public void SetLabel(string label, UIScrollView sceollView)
    {
        rightsLabel.text = label;
        dragView.scrollView = sceollView;
    }

    public float GetHeight()
    {
        return rightsLabel.height;
    }

    public void SetLocalPos(Vector3 pos)
    {
        myTrans.localPosition = pos;
    }

    public Vector3 GetLocalPos()
    {
        return myTrans.localPosition;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
