/*
 * Shows one talk line on one side of the conversation. SetTalk loads the speaker icon, sets the
 * name and material, restarts the tween toward toPotision and clears the label. OnMoveOver then
 * starts the character-by-character reveal and the optional voice clip. When the text has been
 * fully shown and held for liveTime, ShowTalk hides this panel and tells parentPanel to move on to
 * the next entry.
 */
using UnityEngine;
using System.Collections;

public class TalkSubPanel : MonoBehaviour {
    public SceneTalkPanel parentPanel;
    public float talkShowSpeed;
    public UITexture texture;
    public UILabel label;
    public UILabel personName;
    private TweenPosition tp;
    public Transform toPotision;
    private TalkInfo info;
    private float liveTime = 0;
    private bool beginShowStr=false;
    /// <summary>
    /// The texture's x is recorded on the first SetTalk, so each entry's iconPosXOffsize is added
    /// to the original position rather than to the previous one.
    /// </summary>
    float startPosx=0;
    bool startPosxSet=false;
    private string nowShowTalk= string.Empty;  
    public string TexName { get; set; }
	void Awake () {
        tp = GetComponent<TweenPosition>();	
	}
    private IEnumerator ShowTalk()
    {
        yield return StartCoroutine(UpdateTalk());
        gameObject.SetActive(false);
        parentPanel.OnEndSubTalk();
        // nowShowTalk is cleared after OnEndSubTalk, which may already have called SetTalk again,
        // so the next reveal still starts from an empty string.
        nowShowTalk = string.Empty;
        yield return null;
    }
    private IEnumerator UpdateTalk()
    {
        // OnMoveOver sets this just before starting ShowTalk; if it is false, the reveal ends at
        // once.
        if (beginShowStr)
        {           
            while (true)
            {
                // Each pass adds one character: a 5-character chat takes 5 waits of talkShowSpeed
                // seconds, then waits liveTime before ending.
                if (nowShowTalk.Length < info.chat.Length)
                {
                    nowShowTalk = info.chat.Substring(0,nowShowTalk.Length+1);
                    label.text = nowShowTalk;
                    yield return new WaitForSeconds(talkShowSpeed);
                }
                else
                {
                    yield return new WaitForSeconds(liveTime);
                    break;
                }
            }
        }
    }
    public void SetTalk(TalkInfo info, float liveTime)
    {
        if(!startPosxSet)
        {
            startPosx = texture.transform.localPosition.x;
            startPosxSet = true;
        }
        this.info = info;
        string texName = info.leftTexture != null ? info.leftTexture : info.rightTexture;
        string resname = texName + "_Prefab";
        // Coroutines run on StaticInstance rather than here, because this object may be inactive
        // at this point and is deactivated inside ShowTalk, which would stop any coroutines it
        // owns.
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(resname, texture, null, () =>
        {
            texture.width = 300;
            texture.height = 300;
            texture.transform.localPosition = new Vector3(info.iconPosXOffsize+startPosx, texture.transform.localPosition.y, texture.transform.localPosition.z);
        }));

        personName.text = info.leftName!=null? info.leftName:info.rightName;
        RefreshMaterial();
        tp.to = toPotision.localPosition;
        tp.ResetToBeginning();
        tp.PlayForward();
        this.liveTime = liveTime;
        beginShowStr = false;
        label.overflowMethod = UILabel.Overflow.ResizeHeight;
        label.text = info.chat;
        label.text = string.Empty;
        gameObject.SetActive(true);
    }
    public void OnMoveOver()
    {       
        beginShowStr = true;
        StaticInstance.Instance.StartCoroutine(ShowTalk());
        if (LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo.Talk)
        {
            AudioClip a = Resources.Load("Audio/" + info.audioName) as AudioClip;
            if (a != null)
                AudioSource.PlayClipAtPoint(a, Vector3.zero);
        }
    }
    void RefreshMaterial()
    {
        // The shader values, UV offset and flip are applied only when the texture already has a
        // mainTexture.
        if(texture.mainTexture!=null)
        {
            Material m = texture.material;
            if (info.leftTransparence)
            {
                m.SetFloat("_Left", 0);
            }
            else
            {
                m.SetFloat("_Left", 1);
            }
            m.SetFloat("_Offsize", info.transparenceOffisze);
            texture.material = null;
            texture.material = m;
            texture.uvRect = new Rect(0, info.iconuvYOffsize, 1, 1);
            if (info.horizontally)
            {
                texture.flip = UIBasicSprite.Flip.Horizontally;
            }
            else
            {
                texture.flip = UIBasicSprite.Flip.Nothing;
            }
        }
    }
}
