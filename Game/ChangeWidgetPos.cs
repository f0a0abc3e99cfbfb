/*
 * Scales this widget uniformly by the screen aspect ratio times 1.5 and can also scale its x
 * position. In BaseOnWidthBottom mode it shifts the widget down when it shrinks, so that its
 * bottom edge stays close to where it was. Start forces one pass at once, and in play mode the
 * component disables itself after that pass.
 */
using UnityEngine;

public class ChangeWidgetPos : MonoBehaviour {
    public bool scaleX = false;

    public enum RectStyle
    {
        NULL,
        BaseOnWidthTop,
        BaseOnWidthBottom,
    }
    public RectStyle style = RectStyle.BaseOnWidthBottom;
    private bool runOnlyOnce = true;
    private UIWidget mWidget;
    private Vector3 scale;

	void Awake()
	{
		mWidget = GetComponent<UIWidget>();
	}

	// Use this for initialization
	void Start ()
	{
        Update();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (style != RectStyle.NULL)
	    {
	        // For example, 1920x1080 gives 1.778 * 1.5 = 2.667, and a 1080x1920 portrait screen
	        // gives 0.5625 * 1.5 = 0.844.
	        float s = ((1.0f*Screen.width)/Screen.height) * 1.5f;
	        scale = new Vector3(s, s, s);
            gameObject.transform.localScale = scale;

	        if (scaleX)
	        {
	            Vector3 vec = gameObject.transform.localPosition;
                vec.x *= s;
	            gameObject.transform.localPosition = vec;
	        }

	        if (style == RectStyle.BaseOnWidthBottom)
	        {
	            float resOffset = 0;
	            if (mWidget)
	            {
	                // This is half the height lost by scaling. For a widget 100 high at s = 0.844,
	                // it is (100 - 84.4) / 2 = 7.8.
	                resOffset = (mWidget.localSize.y - mWidget.localSize.y*scale.y)/2;
	            }

                Vector3 pos = gameObject.transform.localPosition;
                // The downward shift is applied only when the widget shrinks; at s >= 1 the
                // position stays as it is.
                if(scale.y < 1)
					pos.y -= resOffset;
                gameObject.transform.localPosition = pos;
	        }

            // runOnlyOnce is never cleared, so in play mode the first pass (from Start) is the
            // only one.
            if (runOnlyOnce && Application.isPlaying)
            {
                this.enabled = false;
            }
	    }
	}
}
