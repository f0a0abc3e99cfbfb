/*
 * Plays a short intro overlay for a card's super skill, in which two heads, their names and a
 * skill-name sprite slide and fade in. Assigning CardInfoSuper runs InitRes, which reads the card
 * data, plays its super skill audio, loads the name sprite and both head textures through
 * coroutines started on the UIRoot, and fills the name labels. Show rewinds and plays forward the
 * position tweens on bkObj, partL and partR and the alpha tweens on the parts and the panel,
 * optionally pausing the main camera first. A static instance keeps a single panel.
 */
using UnityEngine;

public class SuperCardSkillHeadPanel : PanelCommon
{

    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static SuperCardSkillHeadPanel instance;

    public UITexture headL;
    public UITexture headR;
    public UILabel nameL;
    public UILabel nameR;
    public UISprite superSkillName;
    public GameObject partL;
    public GameObject partR;
    public GameObject bkObj;
    public Vector3 partLPosto;
    /// <summary>
    /// When true, Show asks the main camera's CameraController to run LookPause before the tweens
    /// start.
    /// </summary>
    public bool bPause = true;
    public bool begin;
    private ItemSaveInfo cardInfoSuper;

    public ItemSaveInfo CardInfoSuper
    {
        get { return cardInfoSuper; }
        // Every assignment reloads all resources, even for the same value; a null value logs an
        // error in InitRes and leaves the earlier visuals in place.
        set
        {
            cardInfoSuper = value;
            InitRes();
        }
    }

    public void Awake()
    {
        if (instance != null)
        {
            DestroyObject(gameObject);
            return;
        }

        instance = this;
        Hide();
    }

    /// <summary>
    /// Rewinds the three position tweens so each Show replays from the start rather than from where
    /// the last run ended.
    /// </summary>
    private void Init()
    {
        TweenPosition twPositionBK = bkObj.GetComponent<TweenPosition>();
        twPositionBK.ResetToBeginning();

        TweenPosition twPositionL = partL.GetComponent<TweenPosition>();
        twPositionL.ResetToBeginning();
        TweenPosition twPositionR = partR.GetComponent<TweenPosition>();
        twPositionR.ResetToBeginning();
    }

    public override void Show()
    {

        // In the Capital scene the component is destroyed and the method returns before base.Show,
        // so nothing appears.
        if (Application.loadedLevelName == "Capital")
        {
            DestroyObject(this);
            return;
        }

        if (bPause)
        {
            CameraController cc = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
            if (cc)
            {
                cc.LookPause(0.08f, 0.1f, false);
            }
        }

        Init();
        begin = true;
        base.Show();
        TweenPosition twPositionBK = bkObj.GetComponent<TweenPosition>();
        twPositionBK.PlayForward();
        TweenPosition twPositionL = partL.GetComponent<TweenPosition>();
        twPositionL.PlayForward();
        TweenPosition twPositionR = partR.GetComponent<TweenPosition>();
        twPositionR.PlayForward();

        //Alpha
        TweenAlpha twAlphaPartL = partL.GetComponent<TweenAlpha>();
        // The alpha tweens are rewound here rather than in Init, just before each one plays.
        twAlphaPartL.ResetToBeginning();
        twAlphaPartL.PlayForward();
        TweenAlpha twAlphaPartR = partR.GetComponent<TweenAlpha>();
        twAlphaPartR.ResetToBeginning();
        twAlphaPartR.PlayForward();
        TweenAlpha twAlpha = gameObject.GetComponent<TweenAlpha>();
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();
        begin = false;
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void Finish()
    {
    }

    public void InitRes()
    {
        if (cardInfoSuper == null)
        {
            Debug.LogError("SuperCardSkillHeadPanel InitRes No cardInfoSuper!");
            return;
        }

        // If the card has no data entry, no label, sound or icon is changed.
        CardData cardInfo = DataTableManager.Instance.GetCardDataByID(cardInfoSuper.id);
        if (cardInfo != null)
        {
			//变身必杀技读音
			SGUIPlaySound playsoundGUI = gameObject.GetComponent<SGUIPlaySound>();
            
			if(playsoundGUI != null)
			{		
				// A value of "0" means the card has no super skill audio and nothing is played.
				if (cardInfo.superSkillAudio != "0")
	            {
	                playsoundGUI.audioName = cardInfo.superSkillAudio;
	                playsoundGUI.ChangeClip();
	                playsoundGUI.Play();
	            }
			}
            

            CardSkillHeadInfo cardskillheadinfo;
            int cardskillheadid = cardInfo.superskillheadid;
                // The table is keyed by the id as a string, so superskillheadid 12 is looked up as
                // "12"; on a miss the sprite and both heads keep their previous images.
                if (DataTableManager.Instance.cardskillheadinfos.cardSkillHeadInfos.TryGetValue(cardskillheadid.ToString(), out cardskillheadinfo))
                {
                    transform.root.GetComponent<UIRoot>().StartCoroutine(IconManage.instance.SetIcon(cardskillheadinfo.nameAtlas, superSkillName, cardskillheadinfo.nameSprite, true, false, false));

                    //regular.
                    transform.root.GetComponent<UIRoot>().StartCoroutine(IconManage.instance.SetIcon(cardskillheadinfo.headTexture + "_Prefab", headL, null, () =>
                    {
                        // Runs only after the texture has loaded, then places headL and sets its
                        // flip from the horizontally flag.
                        headL.transform.localPosition = new Vector3(cardskillheadinfo.headPosx, cardskillheadinfo.headPosy, 0f);
                        if (cardskillheadinfo.horizontally)
                        {
                            //flip.
                            headL.flip = UIBasicSprite.Flip.Horizontally;
                        }
                        else
                        {
                            //regular.
                            headL.flip = UIBasicSprite.Flip.Nothing;
                        }
                    }));

                    //fit.
                    transform.root.GetComponent<UIRoot>().StartCoroutine(IconManage.instance.SetIcon(cardskillheadinfo.fitHeadTexture + "_Prefab", headR, null, () =>
                    {
                        // Same as the left head, but using the fit position and fitHorizontally
                        // flag.
                        headR.transform.localPosition = new Vector3(cardskillheadinfo.fitHeadPosx, cardskillheadinfo.fitHeadPosy, 0f);

                        if (cardskillheadinfo.fitHorizontally)
                        {
                           //flip.
                            headR.flip = UIBasicSprite.Flip.Horizontally;
                        }
                        else
                        {
                            //regular.
                            headR.flip = UIBasicSprite.Flip.Nothing;
                        }
                    }));
                }
           
        
            nameL.color = FontColorManager.instance.GetItemNameColorByStar(cardInfo.star);
            // The level prefix comes from cardAdvLevel and is followed by the localized card name.
            nameL.text = staticFun.GetCardLevelName(cardInfoSuper.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(cardInfo.name);

            // The right-hand name belongs to the card given by superskillcardid, and its level
            // comes from the player's equipment rather than from cardInfoSuper.
            CardData cardInfoR = DataTableManager.Instance.GetCardDataByID(cardInfo.superskillcardid);
            if (cardInfoR != null)
            {
                BaseItem itemInfo = null;
                // Only equip slots 6 to 9 are searched and the first ID match wins; with no match
                // levelInfo stays empty, so nameR shows the bare name.
                for (int i = 6; i < 10; i++)
                {
                    if (Player.Instance.EquipItems[i] != null && Player.Instance.EquipItems[i].ID == cardInfoR.id)
                    {
                        itemInfo = Player.Instance.EquipItems[i];
                        break;
                    }
                }

                string levelInfo = string.Empty;
                if (itemInfo != null)
                {
                    levelInfo = staticFun.GetCardLevelName(itemInfo.itemSaveInfo.cardAdvLevel);
                }
                nameR.color = FontColorManager.instance.GetItemNameColorByStar(cardInfoR.star);
                nameR.text = levelInfo + DataTableManager.Instance.GetTxtDataByID(cardInfoR.name);
            }
        }
    }

    public void UpdateHeadLPos()
    {
    }

}
