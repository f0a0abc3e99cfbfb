/*
 * Drives one chapter node on a curved chapter map. OnInit picks the node's background sprite,
 * chapter-number title sprites and frame effect from nodeID, sets the award flag and decides
 * whether the chain lock shows. When the player has just reached the next chapter and the lock
 * effect is pending, Update schedules PlayChainEffect, which animates the chains and then asks
 * ScenePanel to move on. The middle-node callbacks scale the centred node up and the others down.
 */
using UnityEngine;

public class SceneNodeEvent : UICurveEvent {
	public UILabel chapterNum;
	public UILabel chapterName;
	public GameObject[] frameEffect;
	public GameObject awardFlag;
	
	/// <summary>
	/// Indexed by nodeID; any nodeID past the end falls back to entry 0.
	/// </summary>
	string[] spritename = 
	{
		"Main_shili_01",
		"Main_shili_02",
		"Main_shili_03",
		"Main_shili_04",
		"Main_shili_05",
		"Main_shili_06",
		"Main_shili_07",
		"Main_shili_08",
		"Main_shili_09",
		"Main_shili_10",
		"Main_shili_11",
		"Main_shili_10",
		"Main_shili_10",
		"Main_shili_12",
		"Main_shili_10",
		"Main_shili_04",
		"Main_shili_06",
		"Main_shili_03",
		"Main_shili_11",
		"Main_shili_01"
	};
	
	TweenScale ts;
	GameObject myFrameEffect;
	GameObject chapterPanel;
	
	/// <summary>
	/// Ten title sprites used as digits of the chapter number; entry 9 also serves as the tens part
	/// for IDs 10 to 18.
	/// </summary>
	string [] titlename =
	{
		"Main_ZhangJie_one",
		"Main_ZhangJie_Two" ,
		"Main_ZhangJie_Three" ,
		"Main_ZhangJie_Four" ,
		"Main_ZhangJie_five" ,
		"Main_ZhangJie_Six" ,
		"Main_ZhangJie_Seven" ,
		"Main_ZhangJie_Eight" ,
		"Main_ZhangJie_Nine" ,
		"Main_ZhangJie_Ten",
	};
	
	
	
	void  Awake (){
		ts = gameObject.GetComponent<TweenScale>();
	}
	
	public GameObject chainEffect;
	public TweenPosition[] chainTweenP;
	public TweenAlpha[] chainTweenA;
	public TweenRotation[] chainTweenR;
	public GameObject oneTitle;
	public GameObject twoTitle;
	public UISprite titleNum;
	public UISprite titleLeftNum;
	public UISprite titleRightNum;
	public UILabel starNum;
	bool isPlayEffect = false;
	
	public override void OnInit()
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		int index = 0;
		if(nodeID<spritename.Length) 
			index = nodeID;
		sprite.spriteName = spritename[index];
		sprite.MakePixelPerfect();
		int id = 0;
		id = nodeID;
		// Title digits: nodeID 7 uses titlename[7] alone, 13 uses titlename[9] then titlename[3],
		// and 23 uses titlename[2] then titlename[3].
		if(id<10)
		{
			oneTitle.SetActive(true);
			twoTitle.SetActive(false);
			titleNum.spriteName = titlename[id];
			titleNum.MakePixelPerfect();
		}
		else if(id>=10 && id<19)
		{
			oneTitle.SetActive(false);
			twoTitle.SetActive(true);
			int right = 0;
			right = id % 10;
			titleLeftNum.spriteName = titlename[9];
			titleRightNum.spriteName = titlename[right];
			titleLeftNum.MakePixelPerfect();
			titleRightNum.MakePixelPerfect();
		}
		else
		{
			oneTitle.SetActive(false);
			twoTitle.SetActive(true);
			int right = 0;
			int left = 0;
			right = id % 10;
			// Precondition: nodeID below 100 keeps left within the ten entries.
			left = id / 10;
			titleLeftNum.spriteName = titlename[left];
			titleRightNum.spriteName = titlename[right];
			titleLeftNum.MakePixelPerfect();
			titleRightNum.MakePixelPerfect();
		}
		
		int index2 = 0;
		if(nodeID<frameEffect.Length)
			index2 = nodeID;
		myFrameEffect = frameEffect[index2];
		
		myFrameEffect.SetActive(false);
		
		UpdateFlagState();
		
		if(DataTableManager.Instance != null)
		{
			int nowChapter = DataTableManager.Instance.GetChapterIDBySceneID(Player.Instance.MainProgerss);
			int nextChapter = DataTableManager.Instance.GetChapterIDBySceneID(Player.Instance.MainProgerss+1);
			// Chains show only on chapters after the current one; with nowChapter 3, nodes up to 3
			// are open and nodes from 4 on are chained.
			if(nowChapter>=nodeID)
			{
				chainEffect.SetActive(false);
			}
			else
			{
				chainEffect.SetActive(true);				
			}
			// The very next chapter either leaves the unlock animation to Update or, without the
			// player's pending flag, just hides its chains.
			if(nodeID != nowChapter && nodeID == nextChapter)
			{
				if(Player.Instance && Player.Instance.isPlayChapterLockEffect)
				{	
					isPlayEffect = true;
				}
				else
				{
					chainEffect.SetActive(false);				
				}
			}				
		}
	}
	
	void Update()
	{
		// The flag is cleared right after scheduling, so the effect is invoked once, 0.8 s after
		// it is seen.
		if(isPlayEffect)
		{		
			Invoke("PlayChainEffect",0.8f);			
			isPlayEffect = false;
		}
	}
	
	public override void UpdateFlagState()
	{
		if(Player.Instance && (Player.Instance.CanGetSceneAward(nodeID) || Player.Instance.CanGetSceneStarAward(nodeID)))
		{
			awardFlag.SetActive(true);
		}
		else
		{
			awardFlag.SetActive(false);			
		}
	}
	
	public override void PlayChainEffect()
	{
		chainEffect.SetActive(true);
		// Each chain tween array needs at least five entries. Rotation starts at once, position
		// after 0.6 s and alpha after 0.8 s.
		for(int i=0;i<5;i++)
		{
			chainTweenR[i].delay = 0f;
			chainTweenP[i].delay = 0.6f;
			chainTweenA[i].delay = 0.8f;
			chainTweenR[i].ResetToBeginning();
			chainTweenP[i].ResetToBeginning();
			chainTweenA[i].ResetToBeginning();
			
			chainTweenR[i].PlayForward();
			chainTweenP[i].PlayForward();
			chainTweenA[i].PlayForward();
		}
		
		// The chapter change waits 1.1 s for the tweens, and clearing the player's flag stops
		// other nodes from replaying the effect.
		Invoke("GotoNextChapter",1.1f);
		Player.Instance.isPlayChapterLockEffect = false;
	}
	
	void GotoNextChapter()
	{
		if(ScenePanel.Instance)
		{
			ScenePanel.Instance.GotoNextChapter();
		}
	}
	
	public override void OnMiddleNodeChange(GameObject oldGO,GameObject newGO)
	{
		// Only the node that became centred tells ScenePanel to switch chapter.
		if(newGO && newGO.GetComponent<SceneNodeEvent>() == this)
		{
			ScenePanel.Instance.ChangeChapterPanel(nodeID);
		}
	}
	
	public override void OnMiddleNodeChangeBegin(GameObject oldGO,GameObject newGO)
	{
		if(oldGO && oldGO.GetComponent<SceneNodeEvent>() == this)
		{
			if(ts)
			{
				// The node leaving the centre hides its frame effect and shrinks to 0.8; the
				// arriving node shows its effect, registers it with ScenePanel and grows to 1.
				myFrameEffect.SetActive(false);
				ts.from = new Vector3(1.0f,1.0f,1.0f);
				ts.to = new Vector3(0.8f,0.8f,0.8f);
				ts.ResetToBeginning();
				ts.PlayForward();
			}
		}
		
		if(newGO && newGO.GetComponent<SceneNodeEvent>() == this)
		{			
			if(ts)
			{
				myFrameEffect.SetActive(true);
				if(ScenePanel.Instance)
				{
					ScenePanel.Instance.frameEffect = myFrameEffect;
				}
				ts.from = new Vector3(0.8f,0.8f,0.8f);
				ts.to = new Vector3(1.0f,1.0f,1.0f);
				ts.ResetToBeginning();
				ts.PlayForward();
			}
		}
	}
	
	
}
