/*
 * Keeps NGUI anchor settings on a prefab as target names plus relative and absolute offsets, and
 * applies them to this object's UIRect. AutoUpdate captures the settings from the current UIRect.
 * RefreshAnchor, called from Awake, finds each target by name with GameObject.Find and writes the
 * settings back. Start then disables the component. When onceAnc is set, the anchors are first
 * kept for two seconds, then cleared by InvokeCloseAnc.
 */
using UnityEngine;

public class PrefabSetAnchors : MonoBehaviour {
    [HideInInspector]
    public SGAnchorType mAnchorType = SGAnchorType.None;
    [HideInInspector]
    public string leftAnchorName;
    [HideInInspector]
    public string rightAnchorName;
    [HideInInspector]
    public string bottomAnchorName;
    [HideInInspector]
    public string topAnchorName;
    [HideInInspector]
    public UIRect.AnchorUpdate execute = UIRect.AnchorUpdate.OnStart;
    [HideInInspector]
    public UIRect.AnchorPoint leftAnchor = new UIRect.AnchorPoint();
    [HideInInspector]
    public UIRect.AnchorPoint rightAnchor = new UIRect.AnchorPoint();
    [HideInInspector]
    public UIRect.AnchorPoint bottomAnchor = new UIRect.AnchorPoint();
    [HideInInspector]
    public UIRect.AnchorPoint topAnchor = new UIRect.AnchorPoint();
    /// <summary>
    /// When true, the anchors are active only for the first two seconds after Start, and then
    /// cleared.
    /// </summary>
    public bool onceAnc;
    
    void Awake()
    {
        // Runs in Awake so the anchor targets are set before the UIRect uses them in Start (the
        // default execute is OnStart).
        RefreshAnchor();
    }

    void Start()
    {
        if (mAnchorType == SGAnchorType.None)
        {
            this.enabled = false;
        }
        else
        {
            if (onceAnc)
            {
                // Stays enabled until InvokeCloseAnc runs two seconds later and clears the
                // anchors.
                Invoke("InvokeCloseAnc",2);
                return;
            }
            this.enabled = false;
        }    
    }

    public void RefreshAnchor()
    {
        if (mAnchorType == SGAnchorType.None)
        {
            // With no anchor type, the UIRect is left untouched.
            this.enabled = false;
            return;
        }

        UIRect uirect = this.gameObject.GetComponent<UIRect>();
        if (uirect)
        {
            uirect.updateAnchors = execute;
            // GameObject.Find looks up active objects by name, so a target that is inactive at
            // Awake is not found.
            GameObject go = GameObject.Find(leftAnchorName);
            if (GameObject.Find(leftAnchorName))
            {
                uirect.leftAnchor.target = go.transform;
            }
            // The offsets are copied even when the target was not found; the UIRect then keeps
            // whatever target it already had.
            uirect.leftAnchor.relative = leftAnchor.relative;
            uirect.leftAnchor.absolute = leftAnchor.absolute;

            go = GameObject.Find(rightAnchorName);
            if (go)
            {
                uirect.rightAnchor.target = go.transform;
            }
            uirect.rightAnchor.relative = rightAnchor.relative;
            uirect.rightAnchor.absolute = rightAnchor.absolute;

            go = GameObject.Find(bottomAnchorName);
            if (go)
            {
                uirect.bottomAnchor.target = go.transform;
            }
            uirect.bottomAnchor.relative = bottomAnchor.relative;
            uirect.bottomAnchor.absolute = bottomAnchor.absolute;

            go = GameObject.Find(topAnchorName);
            if (go)
            {
                uirect.topAnchor.target = go.transform;
            }
            uirect.topAnchor.relative = topAnchor.relative;
            uirect.topAnchor.absolute = topAnchor.absolute;
        }
    }

    public void InvokeCloseAnc()
    {
        UIRect uirect = this.gameObject.GetComponent<UIRect>();
        if (uirect)
        {
            Transform t = null;
            // Setting a null Transform on SetAnchor detaches all four anchors, so the widget stops
            // following its targets.
            uirect.SetAnchor(t);
        }
        onceAnc = false;
        this.enabled = false;
    }

    public void AutoUpdate()
    {
        UIRect uirect = this.gameObject.GetComponent<UIRect>();
        if (uirect)
        {
            // If all four targets are equal, the type is None when they are null and Unified when
            // they share one target; any difference means Advanced.
            if (uirect.leftAnchor.target == uirect.rightAnchor.target &&
                uirect.leftAnchor.target == uirect.bottomAnchor.target &&
                uirect.leftAnchor.target == uirect.topAnchor.target)
            {
                if (uirect.leftAnchor.target == null)
                {
                    mAnchorType = SGAnchorType.None;
                }
                else
                {
                    mAnchorType = SGAnchorType.Unified;
                }
            }
            else
            {
                mAnchorType = SGAnchorType.Advanced;
            }

            execute = uirect.updateAnchors;

            // Only target names are stored, because a prefab cannot hold references to scene
            // objects; RefreshAnchor resolves the names again at runtime.
            leftAnchorName = uirect.leftAnchor.target != null ? uirect.leftAnchor.target.name : "";
            leftAnchor.relative = uirect.leftAnchor.relative;
            leftAnchor.absolute = uirect.leftAnchor.absolute;
            rightAnchorName = uirect.rightAnchor.target != null ? uirect.rightAnchor.target.name : "";
            rightAnchor.relative = uirect.rightAnchor.relative;
            rightAnchor.absolute = uirect.rightAnchor.absolute;
            bottomAnchorName = uirect.bottomAnchor.target != null ? uirect.bottomAnchor.target.name : "";
            bottomAnchor.relative = uirect.bottomAnchor.relative;
            bottomAnchor.absolute = uirect.bottomAnchor.absolute;
            topAnchorName = uirect.topAnchor.target != null ? uirect.topAnchor.target.name : "";
            topAnchor.relative = uirect.topAnchor.relative;
            topAnchor.absolute = uirect.topAnchor.absolute;
        }
    }
}
