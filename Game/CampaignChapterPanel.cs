/*
 * Builds one chapter's stage cards once, then keeps the scroll bar pinned to a chosen stage and
 * replays a slide-in tween each time the panel opens. Awake caches the tween and scroll view, and
 * wires drag start. Show and OnEnable reset scrolling, re-arm the tween and clear
 * CampaignPanel.Instance.setLastScene. The Init coroutine spawns the cards and sets the first
 * scroll value. LateUpdate then re-applies oldScrollValue every frame until a drag sets
 * setLastScene back to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;	

public class CampaignChapterPanel : PanelCommon 
{
	public	GameObject  postTemplet;
	
	public	float		spaceX;
	
	public	float		offsetY;
	
	[HideInInspector]
	public	int			chapterID;
	
	private	UIScrollView				usv;
	
	private	bool						isInit;
	
	private TweenPosition				tp;
	
	public	UIScrollBar					sub;
	
	private	bool						initTP;
	
	private	bool						haveCaleValue;
	
	private	float						oldScrollValue;
	
	void Awake()
	{
		tp = gameObject.GetComponentInChildren<TweenPosition>();

		usv = gameObject.GetComponent<UIScrollView>();
		
		// A drag sets setLastScene to true, which stops LateUpdate from forcing the scroll bar
		// back to its stored value.
		if( usv ) usv.onDragStarted = DragStart;

		Hide();
	}
	
	public override void Show ()
	{
		gameObject.SetActive(true);
		
		// isInit is set at the start of Init, so cards are built only once; later calls to Show
		// only reset scrolling and re-arm the slide-in.
		if( !isInit ) StartCoroutine("Init");
		else
		{
			usv.ResetPosition();
			
			initTP = true;
		}
		
		
		
		CampaignSceneData data = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.LastCampaignSceneID);
		
		if(data != null)
		{
			if(data.chapterType == chapterID)
			{
				CampaignPanel.Instance.setLastScene = false;
			}
		}
		
		// Makes LateUpdate recompute the target scroll value once on its next pass.
		haveCaleValue = false;
		
		
	}
	
	void OnEnable()
	{
		
		Transform panel = gameObject.transform.FindChild("Post");
		
		CampaignFrame[] imgs = panel.GetComponentsInChildren<CampaignFrame>();
		
		for(int i = 0; i < imgs.Length; i++)
		{
			if(imgs[i])
				imgs[i].InitBossPic();
		}
		
		usv.ResetPosition();
		
		initTP = true;
		
		CampaignSceneData data = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.LastCampaignSceneID);
		
		if(data != null)
		{
			if(data.chapterType == chapterID)
			{
				CampaignPanel.Instance.setLastScene = false;
			}
		}
		
		haveCaleValue = false;

	}
	
	void DelayTP()
	{
		// LateUpdate can queue several delayed calls while initTP is true, but the first call
		// clears the flag, so the tween plays once per arming.
		if(initTP && tp)
		{
			initTP = false;
			
			tp.ResetToBeginning();
			
			tp.PlayForward();

			tp.AddOnFinished(this.usv.ResetPosition);


		}
	}
	
	public override void Hide ()
	{
		gameObject.SetActive(false);
	}
	
	
	public void OnInit(int nodeID)
	{
		chapterID = nodeID;
	}
	
	IEnumerator Init()
	{
		isInit = true;
		
		while(!gameObject.activeInHierarchy) yield return null;
		
		Transform ts = gameObject.transform.FindChild("Post");
		
		Dictionary<int,CampaignSceneData> tempTable = DataTableManager.Instance.GetCampaignSceneTable();
		
		int index = 0;
		
		int		dataNum	= 0;
		
		Vector3 vTemp = Vector3.zero;
		
		vTemp.y = offsetY;
		
		UIPanel up = gameObject.GetComponent<UIPanel>();
		
		// This is the x of the first card. With a clip width of 1000, a clip x of 0 and spaceX of
		// 200, it is -(500 - 0 - 100) = -400, and later cards sit at -200, 0 and so on.
		vTemp.x = -(up.baseClipRegion.z/2.0f - up.baseClipRegion.x - spaceX/2.0f);
		
		CampaignFrame spi = null;
		
		foreach(KeyValuePair<int,CampaignSceneData> i in tempTable)
		{
			CampaignSceneData tempData = i.Value;
			
			// Skips stages from other chapters; cards follow the dictionary's enumeration order.
			if(tempData.chapterType != chapterID)
				continue;
			
			GameObject scenePostGO = NGUITools.AddChild(ts.gameObject,postTemplet);
			
			scenePostGO.transform.localPosition = vTemp;
			
			if(scenePostGO)
			{
				spi = scenePostGO.GetComponent<CampaignFrame>();
				
				spi.OnInit(index,tempData,-1,false);
				
				vTemp.x += spaceX;
				
				index++;
				
				dataNum++;
			}
		}
		
		// Deactivates every child whose index is dataNum or higher.
		if(dataNum != ts.childCount)
		{
			while(dataNum < ts.childCount)
			{
				ts.GetChild(dataNum).gameObject.SetActive(false);
				
				dataNum++;
			}
		}
		
		index = 0;
		spi = null;

		
		// Looks for the card whose sceneNum equals CampaignProgerss; spi is cleared on each miss,
		// so it stays null when nothing matches.
		while(index < ts.childCount)
		{
			spi = ts.GetChild(index).GetComponent<CampaignFrame>();
			
			if(spi != null)
			{
				if(spi.sceneNum == Player.Instance.CampaignProgerss)
				{
					break;
				}
			}
			spi = null;
			index++;
		}
		
		if(spi != null)
		{
			float rigion = up.baseClipRegion.z; 
			
			// width is the length that can be scrolled, so factor1 is the scroll value for one
			// card. With 10 cards, spaceX 200 and a clip width of 1000: factor1 is 0.2, and index
			// 5 gives 0.6. Indexes below 2 give a negative value.
			float width = (spaceX * ts.childCount) - rigion;
			
			if(width > 0)
			{
				float factor1 = spaceX / width;		
				
				float value = (spi.index - 2) * factor1;
				
				oldScrollValue = value;
				
				if(sub != null)
					sub.value = value;
			}
		}
		else
		{
			sub.value = 0f;
		}
		
		// Arms the slide-in tween, which LateUpdate starts.
		initTP = true;
	}
	
	
	void DragStart()
	{
		CampaignPanel.Instance.setLastScene = true;
	}
	
	void LateUpdate()
	{
		// Runs only while setLastScene is false, meaning no drag since the panel was last shown.
		if(!CampaignPanel.Instance.setLastScene)
		{
			if( sub != null)
			{
				if(!haveCaleValue)
				{
					Transform ts = gameObject.transform.FindChild("Post");
					
					int index = 0;
					
					ScenePostInfo spi = null;
					
					while(index < ts.childCount)
					{
						// This pass matches ScenePostInfo components against LastCampaignSceneID,
						// not against progress.
						spi = ts.GetChild(index).GetComponent<ScenePostInfo>();
						
						if(spi != null)
						{
							if(spi.sceneNum == Player.Instance.LastCampaignSceneID)
							{
								break;
							}
						}
						spi = null;
						index++;
					}
					
					if(spi != null)
					{
						UIPanel up = gameObject.GetComponent<UIPanel>();
						
						float rigion = up.baseClipRegion.z; 
						
						float width = (spaceX * ts.childCount) - rigion;
						
						if(width > 0)
						{
							float factor1 = spaceX / width;		
							
							float value = (spi.index - 2) * factor1;
							
							oldScrollValue = value;
							
							if(sub != null)
								sub.value = value;
						}
					}
					else
					{
						sub.value = 0f;
					}
					
					
					haveCaleValue = true;
				}
				
				
				
				CampaignSceneData data = DataTableManager.Instance.GetCampaignSceneData(Player.Instance.LastCampaignSceneID);
				
				
				if(data != null)
				{
					if(data.chapterType == chapterID)
					{
						// Holds the bar at the stored value every frame while the last-played
						// stage belongs to this chapter.
						if(sub.value != oldScrollValue)
							sub.value = oldScrollValue;
						
					}
				}
				
			}
		}
		
		if(initTP)
		{
			Invoke("DelayTP",0.05f);
		}
		
		
	}
	
	void StopMoving()
	{
		UIPanel up = gameObject.GetComponent<UIPanel>();
		
		
		// 根据提供的参数限定想要的裁剪偏移量
		Bounds b = usv.bounds;
		
		Vector3 v = up.CalculateConstrainOffset( b.min, b.max );
		
		
		
		// When the clip offset is below -25, springs the panel to x 502 at strength 18.
		if(up.clipOffset.x < -25)
		{
			Vector3 pos = usv.transform.localPosition + v;
			
			
			pos.x = 502f;
			
			// 对面板的位置设置动画
			SpringPanel sp = SpringPanel.Begin(up.gameObject,pos,13);
			
			sp.strength = 18f;
		}
}
	
}
