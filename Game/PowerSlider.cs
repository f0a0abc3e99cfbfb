/*
 * Keeps a heavy-attack charge bar over a PlayerController. Each frame it copies the charge into
 * the slider, projects the target position plus targetHeight from the game camera onto the UI
 * camera, and shows or hides its children by visibility. InitInfo must run before Start, or Start
 * disables the component.
 */
using UnityEngine;

public class PowerSlider : MonoBehaviour {
	
	public UISprite power;
	public UISlider powerSlider;
	
	Transform myTrans;
	Camera gameCamera;
	Camera uiCamera;
	bool mIsVisible = false;
	
	Transform targetTrans;
	PlayerController targetState;
	float targetHeight;
	bool disableIfInvisible = true;
	
	void Awake()
	{
		myTrans = transform;
	}
	void  Start (){
		
		if (targetTrans != null)
		{
			if (gameCamera == null)
				gameCamera = NGUITools.FindCameraForLayer(targetTrans.gameObject.layer);
				
			if (uiCamera == null)
				uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
				
			SetVisible(false);
		}
		else
		{
			enabled = false;
		}
	}
	
	void Update()
	{
		if(targetTrans)
		{
			if(targetState == null)
			{
				// The bar destroys itself once its target transform or controller is gone.
				Destroy(transform.gameObject);
				return;
			}
			
			// A full or absent charge shows an empty bar.
			if(targetState.IsHeavyAttack && targetState.HeavyPowerSlider < 1.0f)
			{
				powerSlider.value = targetState.HeavyPowerSlider;
			}
			else
			{
				powerSlider.value = 0;
			}
			
			Vector3 pos = targetTrans.position;
			pos.y += targetHeight;
			Vector3 viewportpos = gameCamera.WorldToViewportPoint(pos);
			// Visible when the camera is orthographic or the point is in front of it (z > 0), and,
			// with disableIfInvisible set, when x and y both lie inside the viewport range 0 to 1.
			bool visible = (gameCamera.isOrthoGraphic || viewportpos.z > 0) ? (!disableIfInvisible || (viewportpos.x > 0f && viewportpos.x < 1f && viewportpos.y > 0f && viewportpos.y < 1f))
			: false;
			
			if (mIsVisible != visible)
				SetVisible(visible);
			
			if (visible)
			{
				myTrans.position = uiCamera.ViewportToWorldPoint(viewportpos);
				
				Vector3 localpos = myTrans.localPosition;
				// Floors x and y, so 12.7 becomes 12.
				localpos.x = Mathf.FloorToInt(localpos.x);
				localpos.y = Mathf.FloorToInt(localpos.y);
				localpos.z = 0;
				
				myTrans.localPosition = localpos;
			}
		}
		else
		{
			Destroy(transform.gameObject);
		}
	}
	
	void SetVisible(bool val)
	{
		mIsVisible = val;
		
		for (int i = 0, imax = myTrans.childCount; i < imax; ++i)
		{
			NGUITools.SetActive(myTrans.GetChild(i).gameObject, val);
		}
	}
	
	public void InitInfo(Transform trans, PlayerController state, float height, float size)
	{
		targetTrans = trans;
		targetState = state;
		targetHeight = height;
		power.width = (int)size;
	}
}
