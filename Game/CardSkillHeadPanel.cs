/*
 * Shows a card's skill cut-in panel. Show reads the current card from the player's state, and
 * assigning it through CardInfo loads the name sprite, portrait, label and optional voice clip.
 * Init then resets the background, name and head children to tween endpoints captured in Awake,
 * and their position tweens play forward. Finish reverses those tweens and fades the children, at
 * most once per Show. Hide is counted against Show, so the panel only hides when every Show has
 * been matched.
 */
using UnityEngine;

public class CardSkillHeadPanel : PanelCommon
{
    public static CardSkillHeadPanel instance;

    public GameObject bkObj,nameObj,headObj;

    public UISprite nameSprite;
    public UITexture head;
    public UILabel label;

    /// <summary>
    /// Starts at 1 so the Hide call in Awake brings it to 0 and really hides; each Show adds 1 and
    /// each Hide subtracts 1.
    /// </summary>
    private int count = 1;

    
    public ItemSaveInfo CardInfo
    {
        get
        {
            return cardInfo;
        }
        set
        {
            cardInfo = value;

            // Assigning a card immediately reloads its art, label and voice through InitRes.
            InitRes();
        }
    }
    public string CardName
    {
        set
        {
            label.text = value;
        }
    }
    /// <summary>
    /// Set by Show and cleared by Finish, so repeated Finish calls reverse the tweens only once.
    /// </summary>
    public bool begin = false;

    private Vector3 bkPosfrom;
    private Vector3 bkPosto;

    private Vector3 headPosfrom;
    private Vector3 headPosto;

    private Vector3 namePosfrom;
    private Vector3 namePosto;

    private float headdelay;

    private int cardSkillHeadId;

    private ItemSaveInfo cardInfo;


    public void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;


        // Endpoints are copied here because Finish overwrites the head tween's from and delay, and
        // Init restores all three tweens from these copies before each Show.
        TweenPosition tp = bkObj.GetComponent<TweenPosition>();
        bkPosfrom = tp.from;
        bkPosto = tp.to;

        TweenPosition np = nameObj.GetComponent<TweenPosition>();
        namePosfrom = np.from;
        namePosto = np.to;

        TweenPosition hp = headObj.GetComponent<TweenPosition>();
        headPosfrom = hp.from;
        headPosto = hp.to;
        headdelay = hp.delay;

        Hide();
    }

    public void Finish()
    {
        if (begin)
        {
            TweenPosition tp = bkObj.GetComponent<TweenPosition>();
            TweenAlpha tpa = bkObj.GetComponent<TweenAlpha>();
            tp.PlayReverse();
            tpa.ResetToBeginning();
            tpa.PlayForward();

            TweenPosition np = nameObj.GetComponent<TweenPosition>();
            TweenAlpha npa = nameObj.GetComponent<TweenAlpha>();
            np.PlayReverse();
            npa.ResetToBeginning();
            npa.PlayForward();

            TweenPosition hp = headObj.GetComponent<TweenPosition>();
            TweenAlpha hpa = headObj.GetComponent<TweenAlpha>();
            // Reversing now ends at x -200 rather than the original start, with no delay, while
            // the alpha tween fades the head from 1 to 0.
            hp.from = new Vector3(-200f, hp.from.y, hp.from.z);
            hp.delay = 0f;
            hpa.from = 1.0f;
            hpa.to = 0.0f;
            hp.PlayReverse();
            hpa.ResetToBeginning();
            hpa.PlayForward();

            begin = false;
        }
    }

    private void Init()
    {
        TweenPosition bkTp = bkObj.GetComponent<TweenPosition>();
        TweenAlpha bkTa = bkObj.GetComponent<TweenAlpha>();
        bkTp.from = bkPosfrom;
        bkTp.to = bkPosto;
        bkTp.transform.localPosition = new Vector3(bkPosfrom.x, bkPosfrom.y, bkPosfrom.z);
        bkTa.value = 1.0f;
        bkTa.enabled = false;

        TweenPosition nameTp = nameObj.GetComponent<TweenPosition>();
        TweenAlpha nameTa = nameObj.GetComponent<TweenAlpha>();
        UIPanel panel = nameObj.GetComponent<UIPanel>();
        nameTp.from = namePosfrom;
        nameTp.to = namePosto;
        nameTp.transform.localPosition = new Vector3(namePosfrom.x, namePosfrom.y, namePosfrom.z);
        nameTa.enabled = false;
        panel.alpha = 1.0f;

        TweenPosition headTp = headObj.GetComponent<TweenPosition>();
        TweenAlpha headTa = headObj.GetComponent<TweenAlpha>();
        UIPanel headPanel = headObj.GetComponent<UIPanel>();
        headTp.from = headPosfrom;
        headTp.to = headPosto;
        headTp.delay = headdelay;
        headTp.transform.localPosition = new Vector3(headPosfrom.x, headPosfrom.y, headPosfrom.z);
        headPanel.alpha = 1.0f;
        headTa.value = 1.0f;
        // Both alpha endpoints are set to 1, so until Finish changes them the head's fade tween
        // leaves it fully visible.
        headTa.ResetToBeginning();
        headTa.from = 1.0f;
        headTa.to = 1.0f;
    }

    public override void Show()
    {
		// In the capital scene only this component is destroyed; the game object and its children
		// stay.
		if(Application.loadedLevelName == "Capital")
		{
			Destroy(this);
			return;
		}
		CardInfo = Player.Instance.PPTL.cshpcardInfo;
        count += 1;
        Init();
        begin = true;
        base.Show();

        TweenPosition bkTp = bkObj.GetComponent<TweenPosition>();
        bkTp.PlayForward();

        TweenPosition nameTp = nameObj.GetComponent<TweenPosition>();
        nameTp.PlayForward();

        TweenPosition headTp = headObj.GetComponent<TweenPosition>();
        headTp.PlayForward();
    }

    public override void Hide()
    {
        count -= 1;

        // If Show ran twice, for example, count is 2 and the first Hide leaves the panel visible.
        if (count <= 0)
        {
            base.Hide();
        }
    }

    public void InitRes()
    {
        if (cardInfo == null)
            return;
        CardData info = DataTableManager.Instance.GetCardDataByID(cardInfo.id);
        if (info != null)
        {
            CardSkillHeadInfo chInfo;
            SGUIPlaySound sSound = gameObject.GetComponent<SGUIPlaySound>();
            // A skillAudio of "0" means no clip; the clip also needs the sound component and the
            // sound effect setting to be on.
            if (sSound != null && info.skillAudio != "0" && LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null && LocalInfoManage.Instance.localInfo.SoundEffect)
            {
                sSound.audioName = info.skillAudio;
                sSound.ChangeClip();
                sSound.Play();
            }
            int headid = info.skillheadid;

            // Head ids are string keys; if none matches, the name sprite and portrait keep their
            // previous contents, though the label below still updates.
            if (DataTableManager.Instance.cardskillheadinfos.cardSkillHeadInfos.TryGetValue(headid.ToString(), out chInfo))
            {
                StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(chInfo.nameAtlas, nameSprite, chInfo.nameSprite));
                // Position and flip are applied in the load callback, after the portrait texture
                // has been set asynchronously.
                StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(chInfo.headTexture + "_Prefab", head, null, delegate ()
                {
                    head.transform.localPosition = new Vector3(chInfo.headPosx, chInfo.headPosy);
                    if (chInfo.horizontally == true)
                    {
                        head.flip = UIBasicSprite.Flip.Horizontally;
                    }
                    else
                    {
                        head.flip = UIBasicSprite.Flip.Nothing;
                    }
                }));
            }
            label.color = FontColorManager.instance.GetItemNameColorByStar(info.star);
            // Text is the advancement-level name followed by the card's localized name, coloured
            // by its star count.
            label.text = staticFun.GetCardLevelName(cardInfo.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(info.name);
        }

    }
}
