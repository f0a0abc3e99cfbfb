/*
 * Shows one entry in a chapter's stage list: a normal stage (OnInit with SceneData, SceneType 1)
 * or a chapter reward chest (OnInit with SceneAwardData, SceneType 2). Init sets the name, icon,
 * stars, level limit and locked look. Update then re-checks the player's progress every frame, so
 * entries unlock and reward states change without a new init. A pending unlock animation runs
 * through isPlayEffect and isPlayingEffect, and the lock stays visible until SetPlayStop clears
 * the latter. OnMyClick opens the battle panel for entries that are open.
 */
using UnityEngine;

public class ScenePostInfo : MonoBehaviour {
	
	public UISprite sceneIcon;
	public UILabel nameLabel;
	public UILabel postNum;
	
	public GameObject star;
	public UISprite star0;
	public UISprite star1;
	public UISprite star2;
	
	[HideInInspector]
	public int sceneNum;
	[HideInInspector]
	public int starNum;
	[HideInInspector]
	public int passPostNum;
	[HideInInspector]
	public int index;
	
	public GameObject lockScene;
	public UISprite sceneType;
	
	/// <summary>
	/// Indexed by sceneType, and only values 1 to 3 are used, so entry 0 is never read.
	/// </summary>
	string [] sceneName = 
	{
		"Main_Boss",
		"Main_Car",
		"Main_City",
		"Main_Boss"
	};
	
	SceneData mySceneData;
	SceneData finalSceneData;
	
	CampaignSceneData myCampaignSceneData;
	CampaignSceneData finalCampaignSceneData;
	
	bool isAwardScene = false;
	
	public GameObject baoXiang;
	
	public GameObject haveGet;
	
	public GameObject levelLimit;
	
	public UILabel needLevel;
	
	public GameObject awardFalg;
		
	SceneAwardData myAwardData;
	
	/// <summary>
	/// True while the unlock animation owns the lock sprite; Update does not hide the lock while it
	/// is set.
	/// </summary>
	bool isPlayingEffect = false;
	
	/// <summary>
	/// Set by OnInit and consumed by the next Update, which schedules PlayLockEffect once, after
	/// 0.5 s.
	/// </summary>
	bool isPlayEffect = false;
	bool haveGetActive = false;
	
	public UISprite bk;
	
	public int SceneType{
		get;set;
	}
	
	
	void Update()
	{
		if(isPlayEffect)
		{
			Invoke("PlayLockEffect",0.5f);
			isPlayEffect = false;
		}		
		// Read before the branches below, so the award check runs only until haveGet is shown.
		haveGetActive = haveGet.activeSelf;
		
		if(lockScene.activeSelf)
		{
			if(isAwardScene)
			{
				// An award entry is open when there is no next stage or its chapterType is not
				// beyond the next stage's; with the next stage at chapter type 2, award entries of
				// types 1 and 2 open.
				if(finalSceneData == null || mySceneData.chapterType <= finalSceneData.chapterType)
				{
					if(!isPlayingEffect)
					{
						lockScene.SetActive(false);
					}
					awardFalg.SetActive(true);
					sceneIcon.color = Color.white;
					bk.color = Color.white;
					sceneType.color = Color.white;
					UISprite baoSprite = baoXiang.GetComponent<UISprite>();
					baoSprite.color = Color.white;
				}
			}
			else
			{
				// Normal stages open up to one past MainProgerss; with MainProgerss 5, every
				// sceneNum of 6 or less opens.
				if(sceneNum <= Player.Instance.MainProgerss+1)
				{
					if(!isPlayingEffect)
					{
						lockScene.SetActive(false);
					}
				}
			}
		}
		else if(isAwardScene && !haveGetActive)
		{
			// List<int>.Find returns the match, or 0 when there is none, so a result above 0 means
			// this scene's id is in SceneAwardInfo.
			if(Player.Instance.SceneAwardInfo.Find(i=> i==mySceneData.id) > 0)			
			{
				haveGet.SetActive(true);
				awardFalg.SetActive(false);
				
				sceneIcon.color = Color.white;
				bk.color = Color.white;
				sceneType.color = Color.white;
				baoXiang.SetActive(false);
			}
			else if(myAwardData.id > Player.Instance.MainProgerss)
			{
				awardFalg.SetActive(false);
			}
			else
			{
				awardFalg.SetActive(true);
				sceneIcon.color = Color.white;
				bk.color = Color.white;
				sceneType.color = Color.white;
				UISprite baoSprite = baoXiang.GetComponent<UISprite>();
				baoSprite.color = Color.white;
				haveGet.SetActive(false);
			}
		}
		else if(isAwardScene && haveGetActive)
		{
			
				// Reasserts the collected look every frame once haveGet is shown.
				haveGet.SetActive(true);
				awardFalg.SetActive(false);
				
				sceneIcon.color = Color.white;
				bk.color = Color.white;
				sceneType.color = Color.white;
				
				UISprite baoSprite = baoXiang.GetComponent<UISprite>();
				baoSprite.color = Color.white;
				baoXiang.SetActive(false);
		}
	}
	
	public void OnInit(int inIndex,SceneData tempData)
	{
		mySceneData = tempData;
		sceneNum = mySceneData.id;
		
		starNum = Player.Instance.GetProgerssStar(mySceneData.id);
		index = inIndex;

		SceneType = 1;
		
		IconData icon = DataTableManager.Instance.GetIconDataByID(mySceneData.postBk);
		
		StartCoroutine(IconManage.instance.SetIcon(icon.atlas,sceneIcon,icon.name,()=>
		{
			
		}));
		
		nameLabel.text = "" + DataTableManager.Instance.GetTxtDataByID(mySceneData.postName);
		// The post number fills a text template with the 1-based position, so inIndex 0 becomes 1.
		postNum.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80225),staticFun.PostNum(index+1));
		SceneInfoData myInfo = DataTableManager.Instance.GetSceneInfoData(mySceneData.id);
		// A limit of zero or less hides the level requirement.
		if(0>= myInfo.limitLevel)
		{
			levelLimit.SetActive(false);
		}
		else
		{
			levelLimit.SetActive(true);
			needLevel.text = myInfo.limitLevel.ToString() + DataTableManager.Instance.GetTxtDataByID(80226);
		}
		if(0<mySceneData.sceneType && mySceneData.sceneType<=3)
		{
			sceneType.gameObject.SetActive(true);
			sceneType.spriteName = sceneName[mySceneData.sceneType];
		}
		else
			sceneType.gameObject.SetActive(false);
		
		string starSpite = "Main_XingXing";
		string noStarSprite ="Main_XingXingBJ";
		
		// progress counts the stars earned; 2 fills star0 and star1 and leaves star2 empty.
		int progress = Player.Instance.GetProgerssStar(sceneNum);
		star.SetActive(true);
		if(progress>0)
			star0.spriteName = starSpite;
		else
			star0.spriteName = noStarSprite;
		if(progress>1)
			star1.spriteName = starSpite;
		else
			star1.spriteName = noStarSprite;
		if(progress>2)
			star2.spriteName = starSpite;
		else
			star2.spriteName = noStarSprite;
		if(sceneNum<=Player.Instance.MainProgerss+1)
		{
			lockScene.SetActive(false);
			sceneIcon.color = Color.white;
			bk.color = Color.white;
			sceneType.color = Color.white;
		
			// Only the newly reachable stage (MainProgerss+1) plays the unlock animation, and only
			// while the player's flag is set; the lock stays visible for it.
			if(Player.Instance.isPlaySceneLockEffect && sceneNum == Player.Instance.MainProgerss+1)
			{			
				isPlayingEffect = true;
				lockScene.SetActive(true);
				isPlayEffect = true;
			}
		}
		else
		{			
			isPlayEffect = false;
			// A locked entry drops any pending unlock animation and resets the lock sprite to full
			// alpha.
			CancelInvoke("PlayLockEffect");
			lockScene.GetComponent<UISprite>().alpha = 1.0f;
			lockScene.GetComponent<UISprite>().spriteName = "Main_Suo";
			lockScene.GetComponent<UISprite>().MakePixelPerfect();
			sceneIcon.color = Color.black;
			bk.color = Color.black;
			sceneType.color = Color.black;
			lockScene.SetActive(true);
		}

		isAwardScene = false;
		baoXiang.SetActive(false);
		haveGet.SetActive(false);
	}
	
	public void OnInit(SceneAwardData tempData)
	{
		myAwardData = tempData;
		sceneNum = myAwardData.id;
		
		SceneType = 2;
		
		StartCoroutine(IconManage.instance.SetIcon("UI_SceneMiniPic_Prefab", sceneIcon, "UI_Scene_JL",()=>
		{
			
		}));
		
		
		nameLabel.text = DataTableManager.Instance.GetTxtDataByID(80212);
		
		postNum.text = DataTableManager.Instance.GetTxtDataByID(80227);
		sceneType.gameObject.SetActive(false);
		star.SetActive(false);
		
		// The next stage sets how far award entries unlock.
		finalSceneData = DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss+1);
		mySceneData = DataTableManager.Instance.GetSceneDataByID(sceneNum);
		
		if(Player.Instance.SceneAwardInfo.Find(i=> i==mySceneData.id)>0)
		{
			haveGet.SetActive(true);
			awardFalg.SetActive(false);
			
			sceneIcon.color = Color.white;
			bk.color = Color.white;
			sceneType.color = Color.white;
				
			UISprite baoSprite = baoXiang.GetComponent<UISprite>();
			baoSprite.color = Color.white;
			
			baoXiang.SetActive(false);
		}
		else
		{
			haveGet.SetActive(false);
			awardFalg.SetActive(true);
			sceneIcon.color = Color.white;
			bk.color = Color.white;
			sceneType.color = Color.white;
				
			UISprite baoSprite = baoXiang.GetComponent<UISprite>();
			baoSprite.color = Color.white;
			
			baoXiang.SetActive(true);
		}

		if(finalSceneData == null || mySceneData.chapterType <= finalSceneData.chapterType)
		{
			lockScene.SetActive(false);
		}
		else
		{
			lockScene.SetActive(true);
			sceneIcon.color = Color.black;
			bk.color = Color.black;
			sceneType.color = Color.black;
			awardFalg.SetActive(false);
		}
		
		isAwardScene = true;
		levelLimit.SetActive(false);
		
		
		// These final lines tint every icon black after the branches above. Update sets them back
		// to white when the lock is still showing and the entry now qualifies, when the award is
		// collected, or when its id is within MainProgerss.
		sceneIcon.color = Color.black;
		bk.color = Color.black;
		sceneType.color = Color.black;
		UISprite baoSprite2 = baoXiang.GetComponent<UISprite>();
		baoSprite2.color = Color.black;
		
	}
	
	public void OnMyClick()
	{
		if(isAwardScene)
		{
			SceneData finalScene = DataTableManager.Instance.GetSceneDataByID(Player.Instance.MainProgerss+1);
			// Uses the same open rules as Update; otherwise a notice text is shown.
			if(finalScene == null || mySceneData.chapterType <= finalScene.chapterType)
			{
				ShowPanel.Inst.ShowJoinBattlePanel(null,myAwardData,false);
			}
			else
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80215),0);	
			}
		}
		else
		{
			if(sceneNum<=Player.Instance.MainProgerss+1)
			{
				ShowPanel.Inst.ShowJoinBattlePanel(mySceneData,null,false);
			}
			else
			{
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80215),0);	
			}
		}
	}
	
	
	
	public int GetSceneNum()
	{
		return sceneNum;
	}
	
	public void PlayLockEffect()
	{	
		// Rotation starts at once and alpha after 0.6 s; clearing the player's flag stops other
		// entries from replaying the effect.
		lockScene.GetComponent<TweenRotation>().delay = 0f;
		lockScene.GetComponent<TweenAlpha>().delay = 0.6f;
		lockScene.GetComponent<TweenRotation>().ResetToBeginning();
		lockScene.GetComponent<TweenAlpha>().ResetToBeginning();
		lockScene.GetComponent<TweenRotation>().PlayForward();
		lockScene.GetComponent<TweenAlpha>().PlayForward();
		Player.Instance.isPlaySceneLockEffect = false;
	}
	
	public void ChangeLockPic()
	{
		lockScene.GetComponent<UISprite>().spriteName = "Main_Suo1";
		lockScene.GetComponent<UISprite>().MakePixelPerfect();		
	}
	
	public void SetPlayStop()
	{
		isPlayingEffect = false;
	}
	
	
	
	
}
