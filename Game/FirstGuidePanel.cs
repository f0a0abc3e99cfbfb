/*
 * Plays a scripted intro overlay: a black sprite fades out or in over several frames, and a
 * callback runs when each fade completes. The same sequence shows numbered guide texts, a movie
 * backdrop and a title object, then switches the game logic to the capital. Callers start a fade
 * with BlackBkFadeOut or BlackBkFadeIn and chain the next step inside the callback. Update
 * advances the active fades each frame. One static instance is exposed for those callers.
 */
using UnityEngine;

public class FirstGuidePanel : PanelCommon
{
    public GameObject movieBk;
    public UISprite blackBk;
    public GameObject titleName;
    public FirstGuideText[] texts;

    public UILabel textTitle;
    public UILabel[] textLabels;

    //渐变特效
    System.Action AfterBlackBkFadeOut;
    System.Action AfterBlackBkFadeIn;
    bool blackBkFadeOut; 
    bool blackBkFadeIn;
    float blackBkFadeSpeed;

    static FirstGuidePanel instance;
    public static FirstGuidePanel Instance
    {
        get { return instance;}
    }

    void Awake()
    {
        instance = this;
        blackBkFadeOut = false;
        blackBkFadeIn = false;
        // Every guide text starts hidden; ShowText activates them one at a time.
        foreach (FirstGuideText text in texts)
        {
            text.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        textTitle.text = DataTableManager.Instance.GetTxtDataByID(81757);
        // Label i takes the text with ID 81750 + i, so the order of the array decides which text
        // each label gets.
        for (int i = 0; i < textLabels.Length; i++)
        {
            textLabels[i].text = DataTableManager.Instance.GetTxtDataByID(81750 + i);
        }
    }

    void Update()
    {
        //渐隐渐现
        if (blackBkFadeOut)
        {
            // Alpha falls linearly. With speed 2 and a 0.02 s frame it drops 0.04 per frame, so
            // from 1 it goes below 0.1 after about 23 frames.
            blackBk.alpha -= blackBkFadeSpeed * Time.deltaTime;
            if (blackBk.alpha < 0.1f)
            {
                // Alpha snaps to exactly 0 and the flag is cleared before the callback runs. The
                // callback therefore fires once and may safely start another fade.
                blackBk.alpha = 0f;
                blackBkFadeOut = false;
                if (AfterBlackBkFadeOut != null) AfterBlackBkFadeOut();
            }
        }

        if (blackBkFadeIn)
        {
            blackBk.alpha += blackBkFadeSpeed * Time.deltaTime;
            if (blackBk.alpha > 0.9f)
            {
                blackBk.alpha = 1f;
                blackBkFadeIn = false;
                if (AfterBlackBkFadeIn != null) AfterBlackBkFadeIn();

            }
        }
    }

    public void BlackBkFadeOut(float speed, System.Action afterFade)
    {
        blackBkFadeSpeed = speed;
        AfterBlackBkFadeOut = afterFade;
        blackBkFadeOut = true;
    }

    public void BlackBkFadeIn(float speed, System.Action afterFade)
    {
        blackBkFadeSpeed = speed;
        AfterBlackBkFadeIn = afterFade;
        blackBkFadeIn = true;
    }

    public void ShowText(int num, System.Action afterShowAll)
    {
        // An out-of-range index is ignored, and the afterShowAll callback is never invoked.
        if (num < 0 || num >= texts.Length)
            return ;

        texts[num].gameObject.SetActive(true);
        texts[num].ShowFirst(afterShowAll);
    }

    public void HideText(int num)
    {
        if (num < 0 || num >= texts.Length)
            return;

        texts[num].gameObject.SetActive(false);
    }
   
    public void ReturnCapital()
    {
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }

    public void ShowMovieBk()
    {
        movieBk.SetActive(true);
    }
    public void HideMovieBk()
    {
        movieBk.SetActive(false);
    }

    public void ShowTitleName()
    {
        titleName.SetActive(true);
    }

}
