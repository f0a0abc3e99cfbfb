/*
 * Sets up and animates one chapter node on the campaign curve, identified by nodeID. OnInit picks
 * the node's background, chapter number sprites and frame effect. It shows the lock chain when the
 * node lies beyond the chapter of the player's next campaign scene, and it sets the award flag.
 * When the curve moves a node to or from the middle, the node scales up and lights its frame, or
 * shrinks and hides it, and the new middle node makes CampaignPanel switch chapter.
 */
using UnityEngine;

public class CamSceneNodeEvent : UICurveEvent
{
	public GameObject[] frameEffect;

    public GameObject awardFlag;
	
    public GameObject oneTitle;
    public GameObject twoTitle;
    public UISprite titleNum;
    public UISprite titleLeftNum;
    public UISprite titleRightNum;

	TweenScale ts;

	public GameObject chainEffect;
	public TweenPosition[] chainTweenP;
	public TweenAlpha[] chainTweenA;
	public TweenRotation[] chainTweenR;
	
	private GameObject myFrameEffect;
	
	private string[] spritename={
		"JingYing_shili_01","JingYing_shili_02","JingYing_shili_03"
	};
	
	private string[] titlename={
		"Main_ZhangJie_one","Main_ZhangJie_Two","Main_ZhangJie_Three","Main_ZhangJie_Four","Main_ZhangJie_five","Main_ZhangJie_Six","Main_ZhangJie_Seven","Main_ZhangJie_Eight","Main_ZhangJie_Nine","Main_ZhangJie_Ten"
	};

    private void Awake()
    {
        // Cached here because the middle-node handlers skip scaling when no TweenScale is present.
        ts = this.gameObject.GetComponent<TweenScale>();
    }

    public override void OnInit()
    {
        UISprite sprite = this.gameObject.GetComponent<UISprite>();
        int key = 0;
        key = nodeID;
        // Backgrounds cycle through three sprites; for nonnegative IDs, both branches give
        // spritename[nodeID % 3].
        if (nodeID < spritename.Length)
        {
            sprite.spriteName = spritename[key];
			sprite.MakePixelPerfect();
        }
        else
        {
            sprite.spriteName = spritename[key % 3];
			sprite.MakePixelPerfect();
        }

        int num = 0;
        num = nodeID;
        // Node IDs below 10 use one number sprite. Larger IDs pair titlename[9] with
        // titlename[nodeID % 10]; for example, nodeID 12 uses the Ten and Three sprites.
        if (num < 10)
        {
            oneTitle.SetActive(true);
            twoTitle.SetActive(false);
            titleNum.spriteName = titlename[num];
			titleNum.MakePixelPerfect();
        }
        else
        {
            oneTitle.SetActive(false);
            twoTitle.SetActive(true);
            int tempnum = 0;
            tempnum = num % 10;
            titleLeftNum.spriteName = titlename[9];
            titleRightNum.spriteName = titlename[tempnum];
			titleLeftNum.MakePixelPerfect();
			titleRightNum.MakePixelPerfect();
        }
		
		int myKey = 0;
		myKey = nodeID;
		// Both branches choose frameEffect[nodeID % 3], so frameEffect needs at least three
		// entries. The frame stays hidden until this node reaches the middle.
		if (nodeID < frameEffect.Length)
		{
			myFrameEffect = frameEffect[myKey % 3];
		}
		else
		{
			myFrameEffect = frameEffect[myKey % 3];
		}
		myFrameEffect.SetActive(false);
		
		// The chain lock shows only when the chapter of the next campaign scene is lower than
		// nodeID; a negative lookup hides it.
		int chapter = DataTableManager.Instance.GetChapterIDByCampaignSceneID(Player.Instance.CampaignProgerss + 1);
        if (chapter < 0)
		{
			chainEffect.SetActive(false);
		}
		else{
			
			if(chapter >= nodeID)
			{
				chainEffect.SetActive(false);
			}
			else{
				chainEffect.SetActive(true);
			}
		}
        awardFlag.SetActive(false);

        UpdateFlagState();
    }

    public override void UpdateFlagState()
    {
        if (Player.Instance && Player.Instance.CanGetCamPaignSceneAward(nodeID))
            awardFlag.SetActive(true);
        else
            awardFlag.SetActive(false);
    }

	public override void PlayChainEffect()
	{
        chainEffect.SetActive(true);
        // Needs five entries in each chain tween array. Rotation starts at once, position after
        // 0.6 s and alpha after 0.8 s, and the chapter switch follows at 1.1 s. The lock-effect
        // flag is cleared right away, before that switch runs.
        for (int i = 0; i < 5; ++i)
        {
            chainTweenR[i].delay = 0;
            chainTweenP[i].delay = 0.6f;
            chainTweenA[i].delay = 0.8f;
            chainTweenR[i].ResetToBeginning();
            chainTweenP[i].ResetToBeginning();
            chainTweenA[i].ResetToBeginning();
            chainTweenR[i].PlayForward();
            chainTweenP[i].PlayForward();
            chainTweenA[i].PlayForward();
        }
        Invoke("GotoNextChapter", 1.1f);

		Player.Instance.isPlayChapterLockEffect = false;
	}
	
	void GotoNextChapter()
	{
		if (ScenePanel.Instance)
            ScenePanel.Instance.GotoNextChapter();
	}

    public override void OnMiddleNodeChange(GameObject oldGO, GameObject newGO)
    {
        // Only the node that became the middle one switches the panel's chapter.
        if (CampaignPanel.Instance && newGO && this == newGO.GetComponent<CamSceneNodeEvent>())
        {
            CampaignPanel.Instance.isSetLastScene = true;
            CampaignPanel.Instance.ChangeChapterPanel(nodeID);
        }
    }

    public override void OnMiddleNodeChangeBegin(GameObject oldGO, GameObject newGO)
    {
        // The node leaving the middle shrinks from full scale to 0.8 and hides its frame. The
        // arriving node grows back to full scale and hands its frame to CampaignPanel.
        if (oldGO && this == oldGO.GetComponent<CamSceneNodeEvent>() && ts)
        {
            myFrameEffect.SetActive(false);

            ts.from = new Vector3(1, 1, 1);
            ts.to = new Vector3(0.8f, 0.8f, 0.8f);
            ts.ResetToBeginning();
            ts.PlayForward();
        }
        if (newGO && this == newGO.GetComponent<CamSceneNodeEvent>() && ts)
        {
			myFrameEffect.SetActive(true);
			
			if (CampaignPanel.Instance)
			  CampaignPanel.Instance.frameEffect = myFrameEffect;
            ts.from = new Vector3(0.8f, 0.8f, 0.8f);
            ts.to = new Vector3(1, 1, 1);
            ts.ResetToBeginning();
            ts.PlayForward();
        }
    }
}
