/*
 * Keeps a title icon on the UI pinned above a world object: InitInfo sets the target, height
 * offset and icon, Start finds the world and UI cameras, and each Update projects the raised
 * target point into viewport space and moves the icon there.
 */
using UnityEngine;
using Messages;

public class TitleIcon : MonoBehaviour
{
    public UISprite titleIcon;

    private Transform myTrans;
    private Camera gameCamera;
    private Camera uiCamera;
	private bool mIsVisible;
    bool disableIfInvisible = true;
    private bool hideHP;
    private Transform targetTrans;
    private Monster targetState;
    private TitleAttrData targetData;
    private float targetHeight;

    // Use this for initialization
    void Awake()
    {
        myTrans = transform;
    }

    // Use this for initialization
    void Start()
    {
        if (targetTrans != null)
        {
            if (gameCamera == null)
            {
                gameCamera = NGUITools.FindCameraForLayer(targetTrans.gameObject.layer);
            }
            if (uiCamera == null)
            {
                uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            }
            SetVisible(false);
        }
        else
        {
            // Without a target set by InitInfo before Start, this component stops updating.
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (targetTrans)
        {
            Vector3 v = targetTrans.position;
            v.y += targetHeight;
            Vector3 p = gameCamera.WorldToViewportPoint(v);

            // Visible when in front of a perspective camera (any depth for orthographic) and, with
            // disableIfInvisible, strictly inside the 0–1 viewport rectangle.
            bool visible = (gameCamera.isOrthoGraphic || p.z > 0f) && (!disableIfInvisible  || (p.x > 0f && p.x < 1f && p.y > 0f && p.y < 1f));

            if (mIsVisible != visible)
            {
                SetVisible(visible);
            }

            if (visible)
			{
	            // The same viewport point is mapped back through the UI camera, then local x and y
	            // are floored to whole units and z is zeroed.
	            myTrans.position = uiCamera.ViewportToWorldPoint(p);
	            p = myTrans.localPosition;
	            p.x = Mathf.FloorToInt(p.x);
	            p.y = Mathf.FloorToInt(p.y);
	            p.z = 0f;
	            myTrans.localPosition = p;
			}
        }
        else
        {
            // Once the target is destroyed, the icon removes its own GameObject.
            Destroy(transform.gameObject);
        }
    }

    private void SetVisible(bool val)
    {
        mIsVisible = val;
        titleIcon.gameObject.SetActive(val);
    }

    public void InitInfo(Transform trans, TitleAttrData data, float height, bool inShowNameBK = false, int inFontSize = 20)
    {
        targetTrans = trans;
        targetHeight = height;

        if(data != null)
        {
            IconData iconData = DataTableManager.Instance.GetIconDataByID(data.titleIcon);
            // The icon load runs as a coroutine on StaticInstance.Instance, not on this component.
            if (iconData != null)
                StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.atlas, titleIcon, iconData.name, false, false, true));
        }
    }
}
